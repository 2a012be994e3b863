/*
 * Starts a stored app inside the desktop window and hands its procedure lines to the line runner.
 * runClick2Method clears every shared list entry keyed by the running ID and builds a fresh hidden
 * host panel. It docks that panel into the active app's container or into a given parent, reads
 * the app's name and on-open procedure from MySQL or SQLite, and loads or refreshes the app's
 * lines in ProcedurelinesDictionary. It then sets the shared app IDs and queues the start lines
 * (procedure -1) and the on-open procedure through queueProcedureLines2. queueProcedureLines2
 * picks lines by ProcedureID from the dictionary entry of publishedApID, so that shared ID must
 * name the run before each call.
 */
using Core;
using Folio.SharedDataStructure;
using Folio.Win;
using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;
using ServiceTemplate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Windows.Forms.AxHost;
using static Folio.SharedDataStructure.SharedDataStructures;
using Folio.Win.CustomControls;
using Image = System.Drawing.Image;
using Color = System.Drawing.Color;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        public List<FileService> FileServiceList { get; private set; }

        /// <summary>
        /// runAppID selects the stored app's rows, while runningID keys every in-memory structure
        /// for this run. currentTableName is used only on the SQLite path, and IsMysql selects the
        /// MySQL path instead. With parentControl null the panel goes into the desktop container
        /// and is added to CodingAppPanelsList; otherwise it fills parentControl.
        /// </summary>
        private async Task runClick2Method(int runAppID, int runningID, string currentTableName, bool IsMysql = false, Control parentControl = null)
        {
            // Holds the CalledProcedureID of the app's header row; 0 means no on-open procedure is
            // queued.
            int OnOpenBoxVal = 0;
            // All four channels are 255, so the inner panel starts as opaque white.
            int alpha = 255;
            int red = 255;
            int green = 255;
            int blue = 255;

            // Dropping every entry tagged with runningID first means a repeat run under the same
            // ID starts from empty lists instead of adding duplicates.
            SharedDataStructures.SQLConstructionList.RemoveAll(x => x.AppID == runningID);
            SharedDataStructures.AppComponentsList.RemoveAll(x => x.AppID == runningID);
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == runningID);
            // These control lists store the owning running ID as text in AccessibleName, so each
            // control in them needs a numeric AccessibleName for Convert.ToInt32.
            DrawControls.DrawLabelAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);
            DrawControls.DrawTextboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);
            // Panel and custom combobox lists are kept per running ID in dictionaries, so they are
            // filtered only when an entry for this ID exists.
            if (DrawControls.DrawPanelAppProcedureListBox.ContainsKey(runningID))
            {
                DrawControls.DrawPanelAppProcedureListBox[runningID].RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);
            }
            if (DrawControls.DrawCustomComboboxAppProcedureListBox.ContainsKey(runningID))
            {
                DrawControls.DrawCustomComboboxAppProcedureListBox[runningID].RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);
            }

            DrawControls.DrawListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);
            DrawControls.DrawImageListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);
            DrawControls.DrawMapAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);
            DrawControls.DrawWebBrowserTabControlListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);

            // The browser dictionary maps a process ID to a running ID, so the key is found by
            // searching the values.
            var processIDObj = DrawControls.BrowswerProcessIDDictionary.FirstOrDefault(x => x.Value == runningID).Key;
            DrawControls.BrowswerProcessIDDictionary.Remove(processIDObj);
            DrawControls.DrawPdfControlAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == runningID);



            DrawControls.AppPanelBackgroundDictionary.Remove(runningID);
            // Unlike the removals above, this clears all audio entries, not only those of this
            // run.
            DrawControls.AudioDictionary.Clear();
            DrawControls.DrawImageAppProcedure2.Remove(runningID);
            // A new shared NewPanel replaces the previous one and stays hidden until the end of
            // the method, while its lines are queued.
            DrawControls.NewPanel = new Panel();
            // Adding it to the form first gives the panel a parent even when no container below
            // matches.
            Form.Controls.Add(DrawControls.NewPanel);
            DrawControls.NewPanel.Visible = false;
            if (parentControl == null)
            {
                // At this point publishedApID still names the app that was active before this run.
                // The panel docks into that app's "App Apps" child, and if several children match,
                // the last one wins.
                foreach (var par in DrawControls.CodingAppPanelsList)
                {
                    if (par.Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                    {
                        foreach (var child in par.Controls.OfType<Panel>())
                        {
                            if (child.AccessibleDescription == "App Apps")
                            {
                                DrawControls.NewPanel.Parent = child;
                                DrawControls.NewPanel.Dock = DockStyle.Fill;
                                DrawControls.NewPanel.Size = child.Size;
                            }
                        }
                    }
                }
            }
            else
            {
                DrawControls.NewPanel.Parent = parentControl;
                DrawControls.NewPanel.Dock = DockStyle.Fill;
                DrawControls.NewPanel.Size = parentControl.Size;
            }
            DrawControls.NewPanel.Location = new System.Drawing.Point(0, 0);
            DrawControls.NewPanel.Cursor = Cursors.Default;
            DrawControls.NewPanel.AccessibleDefaultActionDescription = "empty";

            // innerPanel carries the same "App Apps" description that containers are searched by,
            // so later runs can dock their own panels into it.
            var innerPanel = new Panel();
            DrawControls.NewPanel.Controls.Add(innerPanel);
            innerPanel.Dock = DockStyle.Fill;
            innerPanel.Visible = true;
            innerPanel.BackColor = Color.FromArgb(alpha, red, green, blue);
            innerPanel.Click += selectActiveApp;
            innerPanel.DoubleClick += selectActiveAppDoubleClick;
            innerPanel.Tag = runningID.ToString();
            // Records the previously active app ID, while Tag holds this run's ID.
            innerPanel.AccessibleName = SharedDataStructures.publishedApID.ToString();
            innerPanel.AccessibleDescription = "App Apps";
            innerPanel.PreviewKeyDown += newPanel2_PreviewKeyDown;
            innerPanel.MouseEnter += newPanel_MouseEnter;
            innerPanel.MouseLeave += newPanel_MouseLeave;
            // When the registry gives this run a parent app, publishedApID switches to the parent,
            // so the loop below docks into the parent's visible panel.
            var appRegistryObj = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == runningID);
            if (appRegistryObj?.ParentAppID > 0)
            {
                SharedDataStructures.publishedApID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == runningID).ParentAppID;
            }

            if (parentControl == null)
            {
                // Subsititute active App with new app first
                for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                {
                    // Matches the first visible NewPanel2 entry tagged with publishedApID, skipped
                    // when that ID is the desktop app. The break stops after one match.
                    if (DrawControls.NewPanel2[i] != null && DrawControls.NewPanel2[i].Visible &&
                        DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString() && desktopAppID != SharedDataStructures.publishedApID)
                    {
                        foreach (var panel in DrawControls.NewPanel2[i].Controls.OfType<Panel>())
                        {
                            if (panel.AccessibleDescription == "App Apps")
                            {
                                panel.Controls.Add(DrawControls.NewPanel);
                                DrawControls.NewPanel.Dock = DockStyle.Fill;
                                DrawControls.NewPanel.Size = panel.Size;
                                // The panel with "App Apps" here is innerPanel, so its white
                                // BackColor is passed on for the rounded bitmap.
                                foreach (var appPanel in DrawControls.NewPanel.Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        // The corner size follows ScreenMode: 25 for mode 1, 12
                                        // for modes 2 and 3, and no padding for any other mode.
                                        if (ScreenMode == 1)
                                        {
                                            SetAppPanelRoundedBitmap(DrawControls.NewPanel2[i], appPanel.BackColor, 25);
                                        }
                                        else if (ScreenMode == 2 || ScreenMode == 3)
                                        {
                                            SetAppPanelRoundedBitmap(DrawControls.NewPanel2[i], appPanel.BackColor, 12);
                                        }
                                        else
                                        {
                                            DrawControls.NewPanel2[i].Padding = new Padding(0, 0, 0, 0);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }

            // From here publishedApID is this run's ID; the call to queueProcedureLines2 below
            // reads lines from this ID's entry.
            SharedDataStructures.publishedApID = runningID;

            DrawControls.NewPanel.Tag = SharedDataStructures.publishedApID;
            DrawControls.NewPanel.AccessibleName = SharedDataStructures.publishedApID.ToString();
            DrawControls.NewPanel.BackColor = Color.Transparent;
            DrawControls.NewPanel.DoubleClick += selectActiveAppDoubleClick;

            // Check first if this is a user's app or the system's App
            if (IsMysql)
            {
                using (var mconnection = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionString))
                {
                    mconnection.Open();
                    // Reads the app's header row (ProcedureID 0, ProcedureLine 0). If several rows
                    // match, the last one read wins; if none match, appName keeps its old value
                    // and OnOpenBoxVal stays 0.
                    var msql = "Select String1,CalledProcedureID from valuesdb.codinglines where AppID =" + runAppID.ToString() + " and ProcedureID=0 and ProcedureLine=0  and Active=1 and IsActive=1 and UserID =" + SharedDataStructures.user_id + ";";
                    cmd = new MySql.Data.MySqlClient.MySqlCommand(msql, mconnection);
                    reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        SharedDataStructures.appName = Convert.ToString(reader["String1"]);
                        OnOpenBoxVal = Convert.ToInt32(reader["CalledProcedureID"]);
                    }
                    reader.Close();
                }

                // Load Data from the Datastructures.procedurelinesDictionary omly
                //            Load everything from the DB first
                // After this data has been loaded as many times as the user clicks the app button, data is loaded from DS
                if (!SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningID))
                {
                    // Passes false on the first load of this running ID and true when its entry
                    // already exists.
                    await LoadCodingDataToDataStructure(runAppID, runningID, false);
                }
                else
                {
                    await LoadCodingDataToDataStructure(runAppID, runningID, true);
                }
            }
            else
            {
                // Unlike the MySQL query, this one also requires Type=1 and reads from the table
                // named by currentTableName.
                var sql = "Select String1,CalledProcedureID from " + currentTableName + " where AppID =" + runAppID.ToString() +
                        " and ProcedureID=0 and ProcedureLine=0  and Active=1 and Type=1 and UserID =" + SharedDataStructures.user_id + ";";
                command = new SQLiteCommand(sql, localConnection);

                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    SharedDataStructures.appName = Convert.ToString(reader["String1"]);
                    OnOpenBoxVal = Convert.ToInt32(reader["CalledProcedureID"]);
                }
                reader.Close();

                // Load Data from the Datastructures.procedurelinesDictionary omly
                //            Load everything from the DB first
                // After this data has been loaded as many times as the user clicks the app button, data is loaded from DS
                if (!SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningID))
                {
                    LoadDatafromCurrentAppToDataStructure(runAppID, runningID, currentTableName);
                }
                else
                {
                    // Lines are reloaded only when the table holds a higher AppSpecificID than the
                    // cached lines. For example, cached 40 against stored 42 reloads, while 42
                    // against 42 keeps the cache. First() needs the cached list to be non-empty.
                    var maxAppSpecificIDFromDS = SharedDataStructures.ProcedurelinesDictionary[runningID].OrderByDescending(item => item.AppSpecificID).First().AppSpecificID;
                    var sql2 = "Select max(AppSpecificID) from " + currentTableName + " where AppID =" + runAppID.ToString() +
                        " and Type=1 and UserID =" + SharedDataStructures.user_id + ";";
                    command = new SQLiteCommand(sql2, localConnection);

                    var maxAppSpecificIDFromDB = Convert.ToInt32(command.ExecuteScalar());
                    if (maxAppSpecificIDFromDB > maxAppSpecificIDFromDS)
                    {
                        LoadDatafromCurrentAppToDataStructure(runAppID, runningID, currentTableName);

                    }
                }
            }

            Cursor.Current = Cursors.WaitCursor;

            // All three shared IDs are set to runningID before any line is queued, because the
            // line runner reads them.
            SharedDataStructures.AppID = runningID;
            SharedDataStructures.publishedApID = SharedDataStructures.AppID;
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.AppID;
            SharedDataStructures.ifCoding = 1;
            SharedDataStructures.startDesktopApp = 1;

            // Under __lockObj the start lines and the on-open procedure are queued back to back,
            // with start lines first.
            lock (__lockObj)
            {
                queueProcedureLines2(-1);
                if (OnOpenBoxVal != 0)
                {
                    queueProcedureLines2(OnOpenBoxVal);
                }
            }
            
            // Only panels placed in the desktop container are registered as coding app panels;
            // panels hosted in a given parentControl are not.
            if (parentControl == null)
            {
                DrawControls.CodingAppPanelsList.Add(DrawControls.NewPanel);
            }

            // Count and FirstOrDefault use the same filter, so FirstOrDefault cannot return null
            // inside this block.
            if (SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Count(x => x.CommandID == 6041 && x.Integer1 == 540) > 0)
            {
                var afterOpenCallProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                    .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 540).CalledProcedureID;

                // BeginInvoke posts the call to the UI thread's message queue, so it runs after
                // the current UI work. Passing runningID makes queueProcedureLines2 reset
                // publishedApID to this run, even if another app became active meanwhile.
                if (afterOpenCallProcedureID > 0)
                {
                    // Create Control after App Starts, and Before Loading Codeline to avoid conflict
                    Form.BeginInvoke(new System.Action(() =>
                    {                       

                        // Pass in the CalledProcedureID(lookup) and Start Processing
                        queueProcedureLines2(afterOpenCallProcedureID, 0 , runningID);

                    }));
                }
            }

            // The panel is shown and raised only after its lines are queued.
            DrawControls.NewPanel.Visible = true;
            DrawControls.NewPanel.BringToFront();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// An async void method: callers cannot await it. An exception of a line goes to the error
        /// log and the error report, not to the caller.
        /// </summary>
        public override async void queueProcedureLines2(int clickEvent, int callCommandID = 0, int passedInAppID = 0)
        {
            try
            {

            // A value of 0 keeps the current publishedApID. A positive value switches the shared
            // active app before lines are read, and every later reader of publishedApID sees that
            // change.
            if (passedInAppID > 0)
            {
                SharedDataStructures.publishedApID = passedInAppID;
            }

            // clickEvent picks the lines of that procedure (ProcedureID). -1 selects the app's
            // start lines.
            var procedureList = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                                            .Where(x => x.ProcedureID == clickEvent).ToList();
             // If publishedApID has no dictionary entry, the indexer above throws
             // KeyNotFoundException, and the catch below logs it.
             if (clickEvent == -1)
            {
                // ?.AppID is null when the running ID has no registry entry, which compares
                // unequal and takes the normal path.
                if (SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID)?.AppID == 105714)
                {
                    // Getting two procedures for the uploader, because i have to run it on a different thread
                    var firstHalf = procedureList.Where(x => x.CommandID > 6000 && x.CommandID < 7000).ToList();
                    // The first batch holds lines with CommandID strictly between 6000 and 7000.
                    // Except leaves every other line in its original order, and it also drops
                    // duplicate entries.
                    var secondHalf = procedureList.Except(firstHalf).ToList();

                    // Invoke runs both batches one after the other on the UI thread and blocks
                    // until they finish; both batches share one client.
                    Form.Invoke(new Action(() =>
                    {
                        courierWebserviceClient client = new courierWebserviceClient();
                        HandleProcedure(firstHalf, client);


                        // The display list is replaced with an empty list between the batches, so
                        // the second batch starts with a fresh one.
                        DrawControls.ProcedureLineDisplayAppProcedureListBox = new List<ProcedurelinesClass>();

                        

                        HandleProcedure(secondHalf, client);
                    }));
                }
                else
                {
                    // Create a courier client
                    courierWebserviceClient client = new courierWebserviceClient();
                    // that_class is set before HandleProcedure on this path. The split path above
                    // does not set it here.
                    that_class = this;
                    HandleProcedure(procedureList, client);
                }

            } else
            {
                // Create a courier client
                courierWebserviceClient client = new courierWebserviceClient();
                that_class = this;
                HandleProcedure(procedureList, client);
            }
            }
            catch (Exception ex)
            {
                // A line that fails is logged with the procedure line it ran (ErrorLogging,
                // BaseCore.EventsPublishingAndLogging.cs) and reported to the server (ReportError).
                ErrorLogging(ex);
                // Both the log and the report receive the same exception, and execution then
                // returns normally to the caller.
                ReportError.reportError(ex);
            }
        }
    }
}
