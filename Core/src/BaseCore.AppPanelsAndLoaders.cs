/*
 * Handles clicks on a captured-desktop picture and the selection of app panels, and loads
 * published app data from the local SQLite store, MySQL and the server version check. A click on
 * the capture is mapped to a sub-app region, and a timer then grows that sub-app's image across
 * the panel. When the animation ends, the matching panel in NewPanel2 is shown. The click handlers
 * set SharedDataStructures.publishedApID, which tab-stop handling and procedure queuing then read.
 * Desktop loading runs as a chain: DesktopIconsDataLoader_DoWork, its completed handler,
 * DataLoader_DoWork, then Worker_RunWorkerCompleted. The frame fields and the shared static
 * structures carry state between the steps.
 */
using Folio.Win.CustomControls;
using Folio.Win;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing;
using System.Linq;
using System.Reflection.Emit;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;
using Panel = System.Windows.Forms.Panel;
using static Folio.Win.DrawControls;
using static Core.BaseCore;
using Newtonsoft.Json;
using Flurl;
using Flurl.Http;
using System.Web;
using System.Timers;
using Timer = System.Windows.Forms.Timer;
using System.Collections.Concurrent;
using System.Data.SQLite;

namespace Core;

public partial class BaseCore : BaseCoreCtlr
{
    /// <summary>
    /// Holds the lambda currently attached to ClickAnimationTimer.Tick, so that the next click can
    /// detach it.
    /// </summary>
    private static EventHandler clickAnimationTickHandler;
    /// <summary>
    /// The frame bitmap last assigned to the capture panel's Image, kept so it can be disposed once
    /// a newer frame replaces it.
    /// </summary>
    private static Bitmap clickAnimationFrame;

    /// <summary>
    /// Maps the click from panel coordinates to appCapture coordinates and starts the zoom
    /// animation for the first region hit. For example, with appCapture 1200 wide and the panel 600
    /// wide, scaleX is 2 and a click at X 100 tests X 200.
    /// </summary>
    private void CapturePanel_MouseClick(object sender, MouseEventArgs e)
    {
        PictureBox CapturePanel = (PictureBox)sender;

        float scaleX = Convert.ToSingle(appCapture.Width) / Convert.ToSingle(CapturePanel.Width);
        float scaleY = Convert.ToSingle(appCapture.Height) / Convert.ToSingle(CapturePanel.Height);

        Point location = e.Location;
        PointF translatedLocation = new PointF(location.X * scaleX, location.Y * scaleY);

        // Regions are tested in reverse enumeration order and the loop breaks on the first hit, so
        // later entries win where regions overlap.
        foreach (var item in DrawControls.CaptureRegionList.Reverse())
        {
            if (item.Value.Contains(translatedLocation))
            {
                animationBitmap = DrawControls.SubAppCapturesList[item.Key];

                RectangleF rec = DrawControls.CaptureRegionList[item.Key];

                // The animation starts from the sub-app capture's own pixel size and grows from
                // there on each tick.
                frameWidth = animationBitmap.Width;
                frameHeight = animationBitmap.Height;

                ClickAnimationTimer.Interval = 5;
                // The previous click's Tick handler is removed before the new one is attached, so
                // one timer tick runs only the handler for the latest panel and app ID.
                if (clickAnimationTickHandler != null)
                {
                    ClickAnimationTimer.Tick -= clickAnimationTickHandler;
                }
                clickAnimationTickHandler = (sender2, e2) => { AnimationTimer_Tick(sender2, e2, CapturePanel, item.Key); };
                ClickAnimationTimer.Tick += clickAnimationTickHandler;
                ClickAnimationTimer.Start();

                // The hit region is converted back to panel coordinates, so the first frame is
                // drawn where the region appears on screen; for example, rec.X 400 at scaleX 2
                // gives frameX 200.
                animationRec = new RectangleF(rec.X / scaleX, rec.Y / scaleY, rec.Width / scaleX, rec.Height / scaleY);
                frameX = rec.X / scaleX;
                frameY = rec.Y / scaleY;
                // The click point in panel coordinates sets the per-tick step sizes in
                // AnimationTimer_Tick.
                initialY = location.Y;
                initialX = location.X;
                break;
            }
        }
    }

    //Animation timer that draws into the canvas
    private void AnimationTimer_Tick(object sender, EventArgs e, PictureBox capturePanel, int appID)
    {
        capturePanel.Image = null;
        var newWidth = capturePanel.Width;

        var newHeight = capturePanel.Height;

        // The step sizes are ratios to the click's Y. With a 600x400 panel and a click at
        // (300,100), each tick adds 180 to the width and 120 to the height, and moves frameX left
        // by 90 and frameY up by 30.
        float scaleX = Convert.ToSingle(initialX) / Convert.ToSingle(initialY);
        float scaleY = Convert.ToSingle(capturePanel.Width) / Convert.ToSingle(initialY);
        float scaleZ = Convert.ToSingle(capturePanel.Height) / Convert.ToSingle(initialY);

        int offset = 30;

        // This is recomputed on each tick from the shrinking frameY, while frameNumber rises. For
        // a start frameY of 300, the tick-k check is k >= 11-k, so the timer stops on the sixth
        // tick. A frameY below 30 stops it on the first tick.
        int numberOfFrames = (int)(frameY / offset); //To control the animation speed, changing the divitor will affect the speed of the animation. Directly decreasing the number of frames.

        // The frame is drawn on a fresh panel-sized bitmap, so earlier frames are not left beneath
        // it.
        Bitmap image = new Bitmap(newWidth, newHeight);
        {
            using (Graphics g = Graphics.FromImage(image))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                // Draw over the previous frame
                g.DrawImage(animationBitmap, frameX, frameY, frameWidth, frameHeight);
                // The bitmap stays alive while the panel shows it and is disposed once the next
                // frame replaces it; the next tick clears Image before drawing again.
                capturePanel.Image = image;
                clickAnimationFrame?.Dispose();
                clickAnimationFrame = image;

                capturePanel.Refresh();
                capturePanel.Update();

                // The width and height grow only while the grown size stays below the panel size,
                // so the frame stops one step short of the edge.
                if (frameWidth < capturePanel.Width && frameWidth + (offset * scaleY) < capturePanel.Width)
                {
                    frameWidth += offset * scaleY;
                }

                if (frameHeight < capturePanel.Height && frameHeight + (offset * scaleZ) < capturePanel.Height)
                {
                    frameHeight += offset * scaleZ;
                }

                // The checks come before the subtraction, so the last move can take frameX or
                // frameY below zero.
                if (frameX > 0)
                {
                    frameX -= offset * scaleX;
                }

                if (frameY > 0)
                {
                    frameY -= offset;
                }


            }
        }
        frameNumber += 1;

        //stop timer
        if (frameNumber >= numberOfFrames)
        {
            ClickAnimationTimer.Stop();
            //to remove the image from the canvas, so next time the animation can start from zero width and height, eliminating wrongly drawn image
            frameWidth = 0;
            frameHeight = 0;
            frameNumber = 0;
            frameX = 0;
            frameY = 0;

            // The ID of the app that was clicked becomes the published app. The last panel whose
            // Tag matches is chosen. If none matches, index stays 0 and the first panel is shown.
            SharedDataStructures.publishedApID = appID;
            int index = 0;
            for (int i = 0; i < NewPanel2.Count; i++)
            {
                if (NewPanel2[i] != null)
                {
                    if (NewPanel2[i].Tag != null && NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                    {
                        index = i;
                    }
                }

            }

            NewPanel2[index].Visible = true;
            NewPanel2[index].BringToFront();
            NewPanel2[index].Focus();
            // The capture picture is hidden so that the revealed app panel is not drawn over.
            capturePanel.Visible = false;
        }
    }

    public void tempSignOutReset()
    {
    }

    private void tempOpenApp2()
    {
        string subName = null;

        var myControl = DrawControls.DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == "Temp App List ComboBox");
        if (myControl != null)
        {
            subName = myControl.Text;
        }

        // The user ID is concatenated into the SQL text and only the sub-app name is passed as a
        // parameter; the connection is opened here and disposed when this method ends.
        using MySqlConnection connection = new MySqlConnection(SharedDataStructures.connectionString);
        connection.Open();
        string selectAppIDquery = "Select AppID,String1 from valuesdb.codinglines where UserID=" + SharedDataStructures.user_id + " and ProcedureID = 0 and ProcedureLine = 0 and IsActive=1 and String1=@subName and Active=1 ;";
        MySqlCommand selectCommand1 = new MySqlCommand(selectAppIDquery, connection);
        selectCommand1.Parameters.AddWithValue("@subName", subName ?? "");
        using MySqlDataReader reader = selectCommand1.ExecuteReader();
        // If several rows match, the last row read wins. If none match, AppID and appName keep
        // their earlier values.
        while (reader.Read())
        {
            SharedDataStructures.AppID = Convert.ToInt32(reader["AppID"]);
            SharedDataStructures.appName = Convert.ToString(reader["String1"]);
        }

        reader.Close();

        // A registry entry with the current ifCoding type and this AppID must exist, because
        // RunningID is read straight from the FirstOrDefault result.
        SharedDataStructures.RunningAppNumber = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.AppID == SharedDataStructures.AppID).RunningID;
        LoadCodingDataToDataStructure(SharedDataStructures.AppID, SharedDataStructures.RunningAppNumber);

    }

    /// <summary>
    /// Returns the machine's current time shifted by SharedDataStructures.duration; a duration of
    /// +2 hours at 10:00 gives 12:00.
    /// </summary>
    public static DateTime GetLocalTime_datetime()
    {


        DateTime UTC = DateTime.Now;
        DateTime localTime = UTC.Add(SharedDataStructures.duration);

        return localTime;
    }

    /// <summary>
    /// Goes only one level down: it sets TabStop on TransparentTextBoxes that sit directly inside
    /// PictureBoxes that sit directly on the page, and deeper ones are not touched.
    /// </summary>
    public static void TabstopTab(Panel page, bool enable)
    {
        foreach (var pb in page.Controls.OfType<PictureBox>())
        {
            foreach (var tb in pb.Controls.OfType<TransparentTextBox>())
            {
                Console.WriteLine(tb.Tag);
                Console.WriteLine(tb.Name);
                tb.TabStop = enable;
            }
        }
    }

    /// <summary>
    /// The panel's Tag must parse as an integer, or int.Parse throws. The same value is used as the
    /// registry RunningID when looking up ifCoding.
    /// </summary>
    private void selectActiveApp(object sender, EventArgs e)
    {
        Panel panel = (Panel)sender;
        string appID = panel.Tag.ToString();

        SharedDataStructures.publishedApID = int.Parse(appID);
        SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
        Console.WriteLine(SharedDataStructures.publishedApID);

        panel.FindForm().ActiveControl = panel;
        Console.WriteLine(panel.AccessibleDescription);

        SharedDataStructures.ifCoding = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppType;

        // For each other visible panel, tab stops are switched on for the active app's controls
        // and off for that panel's text boxes. EnableTabStop gives the same result on every
        // repeat.
        for (int i = 0; i < NewPanel2.Count; i++)
        {
            if (NewPanel2[i] != null)
            {
                if (NewPanel2[i].Visible)
                {

                    if (NewPanel2[i].Tag.ToString() != SharedDataStructures.publishedApID.ToString())
                    {
                        EnableTabStop(SharedDataStructures.publishedApID.ToString());
                        TabstopTab(NewPanel2[i], false);
                    }
                }
            }
        }
    }

    private void selectActiveAppDoubleClick(object sender, EventArgs e)
    {
        Panel panel = (Panel)sender;
        string appID = panel.Tag.ToString();

        SharedDataStructures.publishedApID = int.Parse(appID);
        Console.WriteLine(SharedDataStructures.publishedApID);

        panel.FindForm().ActiveControl = panel;

        for (int i = 0; i < NewPanel2.Count; i++)
        {
            if (NewPanel2[i] != null)
            {
                if (NewPanel2[i].Visible)
                {

                    if (NewPanel2[i].Tag.ToString() != SharedDataStructures.publishedApID.ToString())
                    {
                        ProcedurelinesClass targetProcedure = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0);
                        int callProcedureID = targetProcedure.onDoubleClick;
                        Console.WriteLine(callProcedureID);

                        // An onDoubleClick of 0 means no procedure is set, so the scan moves on
                        // without queuing.
                        if (callProcedureID != 0)
                        {
                            queueProcedureLines2(callProcedureID, 0, 0);
                            return;
                        }
                    }
                }
            }
        }

        // With no other app panel visible the loop queues nothing, so the header's procedure is
        // queued here.
        int ownProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).onDoubleClick;
        if (ownProcedureID != 0)
        {
            queueProcedureLines2(ownProcedureID, 0, 0);
        }
    }

    /// <summary>
    /// Returns a new 1200x900 bitmap holding a white rounded rectangle with a corner radius of 25,
    /// and the caller takes ownership of it. Because a new Bitmap starts transparent, the corners
    /// outside the curve stay transparent.
    /// </summary>
    public Bitmap roundedPanel()
    {
        Bitmap appBitmap = new Bitmap(1200, 900);
        SolidBrush mySolidBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        Rectangle rect = new Rectangle(0, 0, 1200, 900);

        using (System.Drawing.Graphics graph2 = System.Drawing.Graphics.FromImage(appBitmap))
        {

            ImageEditorClass.FillRoundedRectangle(graph2, mySolidBrush, rect, 25);

        }
        mySolidBrush.Dispose();

        return appBitmap;
    }

    /// <summary>
    /// Clears every TransparentTextBox at any depth below the panel.
    /// </summary>
    public static void ClearAllTextBoxesInPanel(Panel panel)
    {
        // Start recursion with the parent control (panel in this case)
        ClearTextBoxesRecursive(panel);
    }

    private static void ClearTextBoxesRecursive(Control parent)
    {
        // Iterate through each control in the parent's Controls collection
        foreach (Control control in parent.Controls)
        {
            // Check if the current control is a TextBox and clear it
            if (control is TransparentTextBox)
            {
                ((TransparentTextBox)control).Clear();
            }
            // If the control has its own Controls, recursively call this method on it
            else if (control.HasChildren)
            {
                ClearTextBoxesRecursive(control);
            }
        }
    }

    /// <summary>
    /// Controls whose AccessibleName equals ActiveAppID get a tab stop and all others lose it. The
    /// text box and list box lists cover every app. Only the combo boxes stored under the current
    /// publishedApID are updated, and those of other apps keep their state.
    /// </summary>
    public override void EnableTabStop(string ActiveAppID)
    {
        foreach (var item in DrawControls.DrawTextboxAppProcedureListBox)
        {
            if (item.AccessibleName == ActiveAppID)
            {
                item.TabStop = true;
            }
            else 
            {
                item.TabStop = false;
            }
        }

        if (DrawControls.DrawCustomComboboxAppProcedureListBox.ContainsKey(SharedDataStructures.publishedApID))
        {

            foreach (var item in DrawControls.DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID])
            {
                if (item.AccessibleName == ActiveAppID)
                {
                    item.TabStop = true;
                }
                else
                {
                    item.TabStop = false;
                }
            }
        }

        foreach (var item in DrawControls.DrawListboxAppProcedureListBox)
        {
            if (item.AccessibleName == ActiveAppID)
            {
                item.TabStop = true;
            }
            else
            {
                item.TabStop = false;
            }
        }
    }

    /// <summary>
    /// Reads the lowest locally stored published version of the app (0 when none is stored). It
    /// runs the server version check and returns true when that check gives a non-null result. It
    /// then loads the app from the client database unless its running ID is already in the
    /// dictionary. It has no await, so it completes synchronously.
    /// </summary>
    public override async Task<bool> clientBottomPublishedApps3(int loadAppID, int runningID, string? AppName = null, bool cacheFiles = false)
    {
        bool x = false;

        string statement = "Select IFNULL(min(AppVersion),0) from PublishAppProcedures where AppID = " + loadAppID.ToString() + " ;";
        SQLiteCommand selectCommand = new SQLiteCommand(statement, localConnection);
        SQLiteDataReader reader1 = selectCommand.ExecuteReader();
        List<int> appIDs = new List<int>();

        int ClientMaxVersion = 0;

        while (reader1.Read())
        {
            // The column is read by its expression text, so this key must match the SELECT list
            // exactly.
            ClientMaxVersion = Convert.ToInt32(reader1["IFNULL(min(AppVersion),0)"]);
        }
        reader1.Close();

        // Both branches run the same two steps, so the version and the app ID do not change the
        // outcome here.
        if (ClientMaxVersion > 0 && loadAppID != 1001)
        {
            if (checkAppversionWithServer(loadAppID, runningID, ClientMaxVersion, cacheFiles) != null) 
            {
                x = true;
            }

            if (!SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningID))
            {
                LoadDatafromClientDBToDataStructure(loadAppID, runningID);
            }
        }
        else
        {
            if (checkAppversionWithServer(loadAppID, runningID, ClientMaxVersion, cacheFiles) != null)
            {
                x = true;
            }

            if (!SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningID))
            {
                LoadDatafromClientDBToDataStructure(loadAppID, runningID);
            }
        }

        return x;
    }

    /// <summary>
    /// Reads the highest locally stored version (0 when none is stored) and starts the server check
    /// on a new thread. The check's result is dropped inside that thread, so the method returns
    /// false and does not wait for it.
    /// </summary>
    public async Task<bool> clientBottomPublishedAppsForSearch(int loadAppID, int runningID, string? AppName = null, bool cacheFiles = false)
    {
        bool x = false;

        string statement = "Select IFNULL(max(AppVersion),0) from PublishAppProcedures where AppID = " + loadAppID.ToString() + " ;";
        SQLiteCommand selectCommand = new SQLiteCommand(statement, localConnection);
        SQLiteDataReader reader1 = selectCommand.ExecuteReader();
        List<int> appIDs = new List<int>();

        int ClientMaxVersion = 0;

        while (reader1.Read())
        {
            ClientMaxVersion = Convert.ToInt32(reader1["IFNULL(max(AppVersion),0)"]);
        }
        reader1.Close();

        if (ClientMaxVersion > 0 && loadAppID != 1001)
        {
            if (AppName != null)
            {
                // The lock covers only the 500 ms pause and the thread start, not the check
                // itself. Callers are therefore spaced at least 500 ms apart while their checks
                // can still overlap.
                lock (SharedDataStructures.__lockCachePublished_Subapps)
                {

                    Thread thread = new Thread(() => { var x = checkAppversionWithServer(loadAppID, runningID, ClientMaxVersion, cacheFiles); });
                    Thread.Sleep(500);

                    thread.Start();

                }
            }
            else
            {

                lock (SharedDataStructures.__lockCachePublished_Subapps)
                {
                    Thread thread = new Thread(() => { var x = checkAppversionWithServer(loadAppID, runningID, ClientMaxVersion, cacheFiles); });
                    Thread.Sleep(500);
                    thread.Start();
                }

            }


        }
        else
        {

            lock (SharedDataStructures.__lockCachePublished_Subapps)
            {
                Thread thread = new Thread(() => { var x = checkAppversionWithServer(loadAppID, runningID, ClientMaxVersion, cacheFiles); });
                Thread.Sleep(500);
                thread.Start();
            }
        }

        return x;
    }


    //This function can and should be called to refresh any Desktop, and will bring in the Static structures required.
    private void DataLoader_DoWork(object sender, DoWorkEventArgs e)
    {
        // e.Argument must be a Tuple<int, DataTable> with the desktop ID first and the table
        // second.
        var parameters = (Tuple<int, DataTable>)e.Argument;

        DataTable table = parameters.Item2;
        int DesktopId = parameters.Item1;

        // The fill is waited on here, so RunWorkerCompleted fires only after fillSqlite is done.
        fillSqlite(table, SharedDataStructures.publishedApID, false).GetAwaiter().GetResult();


        string str = "Loaded data";
        e.Result = str;
    }
    /// <summary>
    /// Runs after fillSqlite has finished. It raises the file-sync-complete event, marks the
    /// desktop as loaded and resets the update counters and dt for the next load.
    /// </summary>
    private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        DesktopEvent.FileSyncCompleteChangeFire();
        SharedDataStructures.desktopFinishLoading = true;

        LastUpdateID = 0;
        DesktopIconUpdateID = 0;
        dt = null;
    }

    //This function can and should be called to refresh any Desktop, and will bring in the Static structures required.
    private void DesktopIconsDataLoader_DoWork(object sender, DoWorkEventArgs e)
    {
        var parameters = (Tuple<int, DataTable>)e.Argument;

        DataTable table = parameters.Item2;
        int DesktopId = parameters.Item1;

        if (DesktopId > 0)
        {
            // The transaction is committed before DoWork returns, so the completed handler
            // runs after it.
            using (var transaction = localConnection.BeginTransaction())
            {
                var (min, max) = fillDesktopIcon(DesktopId, false);

                // The search table is filled from min only when fillDesktopIcon reports max above
                // min; when they are equal, no search rows are added.
                if (max > min)
                {
                    fillSearchTable(SharedDataStructures.publishedApID, min);
                }
                transaction.Commit();
            }
        }
        else
        {

            using (var transaction = localConnection.BeginTransaction())
            {
                var (min, max) = fillDesktopIcon(DesktopId, false, false, true);

                fillSearchTableForFirstLoading(SharedDataStructures.publishedApID).GetAwaiter().GetResult();
                transaction.Commit();
            }
        }

        string str = "Loaded data";
        // The input tuple is passed on as the result, so the completed handler can start the data
        // loader with the same desktop ID and table.
        e.Result = parameters;
    }
    /// <summary>
    /// Runs after the icon transaction has committed. It builds the icon dictionary with the
    /// current app's "Web Link" bitmap, which must exist as an app variable. It queues any
    /// procedure linked from the matching line, then starts DataLoader_DoWork unless stopLoading is
    /// set.
    /// </summary>
    private void DesktopIconsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        var parameters = (Tuple<int, DataTable>)e.Result;
        DataTable table = parameters.Item2;
        int DesktopId = parameters.Item1;


        //get call procedure ID 
        fillDesktopIconDictionary("Icon Images", "Web Links", (Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == "Web Link" && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ImageBitmap);

        ProcedurelinesClass targetLine = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 708);

        if (targetLine != null)
        {
            if (targetLine.CalledProcedureID > 0)
            {
                lock (SharedDataStructures.__lockObj)
                {
                    // BeginInvoke posts the queuing to the UI thread and returns at once, so the
                    // lock is held only while the call is posted.
                    this.Form.BeginInvoke(new Action(() => {
                        queueProcedureLines2(targetLine.CalledProcedureID);
                    }));

                }
            }
        }

        if (!stopLoading)
        {
            // A new worker is created for each load. Its completed handler marks the desktop
            // finished, so desktopFinishLoading stays unchanged while stopLoading is set.
            BackgroundWorker backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.DoWork += new DoWorkEventHandler(DataLoader_DoWork);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            backgroundWorker1.RunWorkerAsync(new Tuple<int, DataTable>(DesktopId, table));
        }
    }



}
