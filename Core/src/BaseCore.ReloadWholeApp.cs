/*
 * Tears down every running app except app 1 and returns the window to the login panel.
 * reloadWholeApp first sets stopLoading, then prunes each shared list and dictionary of entries
 * that belong to another app. The owning app is read from a control's AccessibleName, a registry
 * RunningID or a dictionary key. It then walks NewPanel2, whose Tag holds each panel's app ID, and
 * for every other app reads its appCloseCall variable, may restore the window layout and queue
 * resize and autorun procedures for the remaining app, unhooks its notifier and disposes its
 * panel. Finally it records the logout, clears the user, disconnects the SignalR hubs and shows
 * LoginPanel.
 */
using Folio.SharedDataStructure;
using Folio.Win;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Core
{
    public partial class BaseCore : Folio.SharedDataStructure.BaseCoreCtlr
    {
        /// <summary>
        /// Being async void, callers cannot await completion; the method returns to its caller at
        /// the first await that does not finish synchronously, and the rest runs afterwards.
        /// </summary>
        public async void reloadWholeApp()
        {
            int originalCalledAppID;
            // Raised before any collection is pruned, so the flag is already set while the
            // teardown below runs.
            stopLoading = true;
            Debug.WriteLine("stopLoading!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            originalCalledAppID = 0;
            // App 1 is the one survivor throughout: every list below drops entries whose app ID is
            // anything other than 1.
            SharedDataStructures.AppComponentsList.RemoveAll(x => x.AppID != 1);
            SharedDataStructures.SQLConstructionList.RemoveAll(x => x.AppID != 1);
            // The drawn controls carry their owning app ID as text in AccessibleName, so each
            // filter converts it to an int before comparing with 1.
            DrawControls.DrawLabelAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);
            DrawControls.DrawTextboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);
            DrawControls.DrawImageListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);
            DrawControls.DrawMapAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);

            // Browsing data is cleared for every tab before the tab-control list is pruned; the
            // empty catch lets the rest of the teardown run even if clearing fails.
            try
            {
                foreach (var tabControl in DrawControls.DrawWebBrowserTabControlListBox)
                {
                    foreach (TabPage tabPage in tabControl.TabPages)
                    {
                        var webView2 = tabPage.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>().FirstOrDefault();
                        // Delete CoreWebView2 cache files
                        if (webView2.CoreWebView2 != null)
                        {
                            await webView2.CoreWebView2.Profile.ClearBrowsingDataAsync();
                        }
                    }
                }
            }
            catch{}
            DrawControls.DrawWebBrowserTabControlListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);

            // Looks up the browser process entry mapped to the current publishedApID; when none
            // matches, FirstOrDefault yields a default pair whose uint Key is 0.
            var target = DrawControls.BrowswerProcessIDDictionary.FirstOrDefault(x => x.Value == SharedDataStructures.publishedApID);
            uint key = target.Key;
            DrawControls.BrowswerProcessIDDictionary.Remove(key);
            DrawControls.DrawListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);
            // For CustomComboBox
            // Main
            foreach (var outerPair in DrawControls.DrawCustomComboboxAppProcedureListBox.ToList())
            {
                if (outerPair.Key > 1)
                {
                    DrawControls.DrawCustomComboboxAppProcedureListBox.Remove(outerPair.Key);
                }
            }

            // For Panel
            // Main
            foreach (var outerPair in DrawControls.DrawPanelAppProcedureListBox.ToList())
            {
                if (outerPair.Key > 1)
                {
                    DrawControls.DrawPanelAppProcedureListBox.Remove(outerPair.Key);
                }
            }


            DrawControls.DrawPdfControlAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);

            // The capture list and its current index are reset together, so the index never points
            // past an empty list.
            DrawControls.SubAppCapturesList.Clear();
            DrawControls.SubAppCapturesCurrentIndex = 0;

            ///////timer////
            var filteredTimer = DrawControls.DrawTimerAppProcedureListBox.Where(x => Convert.ToInt32(x.AccessibleName) != 1);
            // Timers for other apps are disposed first, while they are still reachable through the
            // lazy Where query, and only then removed from the list.
            foreach (var control in filteredTimer)
            {
                control.Dispose();
            }
            DrawControls.DrawTimerAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) != 1);

            // ifCoding is zeroed here, so the table-name lookup inside the loop always passes
            // user_id 0.
            SharedDataStructures.ifCoding = 0;
            SharedDataStructures.desktopFinishLoading = false;
            SharedDataStructures.RunningAppNumber = 1;
            SharedDataStructures.AppRegistryList.RemoveAll(x => x.RunningID != 1);
            foreach (var outerPair in DrawControls.DrawImageAppProcedure2.Where(kv => kv.Key != 1).ToList())
            {
                DrawControls.DrawImageAppProcedure2.Remove(outerPair.Key);
            }
            foreach (var outerPair in ((Dictionary<int, Dictionary<string, List<object>>>)SharedDataStructures.buildArrayList).Where(kv => kv.Key != 1).ToList())
            {
                ((Dictionary<int, Dictionary<string, List<object>>>)SharedDataStructures.buildArrayList).Remove(outerPair.Key);
            }
            // These two dictionaries are emptied completely, including any entries for app 1.
            DrawControls.AppPanelBackgroundDictionary.Clear();
            DrawControls.AudioDictionary.Clear();
            if (DrawControls.NewPanel != null && DrawControls.NewPanel.Visible)
            {
                DrawControls.NewPanel.Visible = false;
            }

            //close all other app/////////////////////
            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
            {
                // Panels are matched by their Tag string; only the panel tagged "1" is left open.
                if (DrawControls.NewPanel2[i].Tag.ToString() != "1")
                {
                    //pass variable from last app
                    try
                    {
                        var curApp = Convert.ToInt32(DrawControls.NewPanel2[i].Tag.ToString());
                        // originalCalledAppID starts at 0 and is only overwritten when the closing
                        // app has an appCloseCall variable, so a panel without one sees the value
                        // left by the previous panel.
                        AppVariables appCloseCall = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == "appCloseCall" && x.AppID == curApp);
                        if (appCloseCall != null)
                        {
                            originalCalledAppID = appCloseCall.appCloseCall;
                        }
                        if (originalCalledAppID == 1001)//calledAppID
                        {
                            // This takes the registry entry whose RunningID equals Count - 1. After the
                            // pruning above only RunningID 1 is left, so the desktop's 1 is used.
                            SharedDataStructures.publishedApID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == (SharedDataStructures.AppRegistryList.Count - 1))?.RunningID ?? 1;
                            // Reads the window preference of the remaining app from its local
                            // General table, in the row with idGeneral 1.
                            var TableName = getLocalTableNameFor1001("General", SharedDataStructures.publishedApID, (SharedDataStructures.ifCoding == 1) ? SharedDataStructures.user_id : 0);
                            string windowPreference = $"select WindowPreference from {TableName} where idGeneral = 1;";
                            SQLiteCommand cmdwindowPreference = new SQLiteCommand(windowPreference, BaseCore.localConnection);

                            // 1 gives a borderless window covering the primary screen, 2 gives
                            // half the working-area width at full height, and any other value
                            // gives an inset bordered window.
                            SharedDataStructures.fullScreenMode = Convert.ToInt32(cmdwindowPreference.ExecuteScalar());
                            Console.WriteLine(SharedDataStructures.fullScreenMode);
                            if (SharedDataStructures.fullScreenMode == 1)
                            {
                                Form.FormBorderStyle = FormBorderStyle.None; // Remove title bar and borders
                                Form.Bounds = Screen.PrimaryScreen.Bounds; // Set the form's bounds to cover the entire screen
                                DrawControls.LoginPanel.Size = Form.Size;

                            }
                            else if (SharedDataStructures.fullScreenMode == 2)
                            {
                                // For a 1920x1040 working area, width 1920 / 2 = 960 and height
                                // stays 1040, so the form becomes 960x1040.
                                int halfFormWidth = Screen.PrimaryScreen.WorkingArea.Width;// Set the form's size to half of the working area
                                int halfFormHeight = Screen.PrimaryScreen.WorkingArea.Height;
                                int finalWidth = halfFormWidth / 2;
                                int finalHeight = halfFormHeight;
                                Form.Size = new Size(finalWidth, finalHeight);
                                Form.StartPosition = FormStartPosition.CenterScreen; // Center the form
                                DrawControls.LoginPanel.Size = Form.Size;

                            }
                            else
                            {
                                Form.Location = new Point(3, 3);
                                // On a 1920x1080 screen the form is placed at (3,3) and sized
                                // 1914x1040, leaving a 3-pixel margin at each side.
                                Form.Size = new Size(DrawControls.screen.Width - 6, DrawControls.screen.Height - 40);
                                DrawControls.LoginPanel.Size = Form.Size;
                                Form.FormBorderStyle = FormBorderStyle.FixedDialog;
                                Form.WindowState = FormWindowState.Normal;
                                Console.WriteLine(Form.Width);

                            }

                            // The row with ProcedureID 0 and ProcedureLine 0 carries the app's
                            // OnResize procedure ID; only a positive ID is queued.
                            var resizeProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnResize;
                            Console.WriteLine(resizeProcedureID);
                            if (resizeProcedureID > 0)
                            {
                                queueProcedureLines2(resizeProcedureID);
                            };

                            Console.WriteLine(SharedDataStructures.publishedApID);
                            //added for @autorun - START
                            var call_ProcedureID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == 9993)?.CalledProcedureID ?? 0;
                            Console.WriteLine(call_ProcedureID);
                            if (call_ProcedureID > 0)
                            {
                                queueProcedureLines2(call_ProcedureID);
                            }
                            //added for @autorun - END
                        }
                        // The closing app's variables are dropped only after its appCloseCall
                        // value has been read above.
                        SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == curApp);
                        fromLogOut = true;

                        //Dispose all remaining global components
                        SharedDataStructures.FileManagerList.Clear();
                        if (DrawControls.AudioPlayer != null) DrawControls.AudioPlayer.Ctlcontrols.stop();
                        // When curApp has no notifier, the default pair has a null Value and this
                        // block is skipped; otherwise all three handlers are detached before the
                        // notifier is disposed and its key removed.
                        var keyValuePair = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == curApp);
                        if (keyValuePair.Value != null)
                        {
                            keyValuePair = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == curApp);
                            keyValuePair.Value.MinuteChanged -= MinuteChangedEvent;
                            keyValuePair = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == curApp);
                            keyValuePair.Value.HourChanged -= HourChangedEvent;
                            keyValuePair = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == curApp);
                            keyValuePair.Value.DayChanged -= DayChangedEvent;
                            keyValuePair = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == curApp);
                            keyValuePair.Value.Dispose();
                            MidnightNotifierDictionary.Remove(curApp);
                        }

                        SharedDataStructures.ProcedurelinesDictionary.Remove(curApp);
                    }
                    catch { }
                    // The panel is hidden, its text boxes are cleared and it is disposed in its
                    // own try, so a failure in the app cleanup above does not leave the panel on
                    // screen.
                    try
                    {
                        DrawControls.NewPanel2[i].Visible = false;
                        ClearAllTextBoxesInPanel(DrawControls.NewPanel2[i]);
                        DrawControls.NewPanel2[i].Dispose();
                        // The slot is set to null rather than removed, which keeps the loop index
                        // valid; the null slots are compacted after the loop.
                        DrawControls.NewPanel2[i] = null;
                        GC.Collect();
                    }
                    catch { }
                }
            }
            // Runs while user_id and user_name still hold the current user's values; they are
            // reset straight afterwards.
            userLogOutSessionRecord();
            SharedDataStructures.user_id = 0;
            SharedDataStructures.user_name = null;
            // Removes any procedure lines still held for other apps, including those whose
            // per-panel removal was skipped by an exception in the loop.
            foreach (var kv in SharedDataStructures.ProcedurelinesDictionary.Where(kv => kv.Key != 1).ToList())
            {
                SharedDataStructures.ProcedurelinesDictionary.Remove(kv.Key);
            }
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID != 1);
            // Removes the null slots left by the disposed panels, so NewPanel2 holds only live
            // panels.
            DrawControls.NewPanel2.RemoveAll(i => i == null);
            // clear Communication connection from server
            if (SignalR.ChatHubConnection != null) await SignalR.DisconnectChatHubAsync();
            await SignalR.DisconnectAppHistoryHubAsync();
            await SignalR.DisconnectUserDesktopHubAsync();
            // LoginPanel is shown last, after every hub disconnect has completed.
            DrawControls.LoginPanel.Visible = true;
        }
    }
}
