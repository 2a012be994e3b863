/*
 * Turns key presses on the host form into actions on the published app panels in NewPanel2. Each
 * panel's Tag holds its running ID as text, and its AccessibleDescription marks its role.
 * publishedApID and GlobalPublishedApID decide which panel and which per-app lists a shortcut acts
 * on. Ctrl+W closes a coding panel or snapshots and hides a panel, Ctrl+. and Ctrl+, cycle hidden
 * panels into the current panel's place, and Ctrl+Q tears down an app and registers it again. Esc
 * sets focus, Ctrl+0 to Ctrl+3 set the screen layout, Ctrl+4 swaps the side panels, and Ctrl+E
 * logs out or ends the process. The layout shortcuts end in SetAppPanelBackground and
 * ResizeServiceAppPanel, and ResizeServiceAppPanel calls PlaceServiceAppPanel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;
using static Folio.Win.DrawControls;
using MetroFramework.Controls;
using static Folio.SharedDataStructure.SharedDataStructures;

namespace Core
{
    public partial class BaseCore:BaseCoreCtlr
    {
        /// <summary>
        /// Runs on every key press, even ones that match no shortcut, because the ID resolution and
        /// EnableTabStop come before any key test. Awaits inside the Ctrl+W and Ctrl+Q branches
        /// hand control back to the message loop, so the rest of those branches runs later. Shared
        /// lists can change between those steps.
        /// </summary>
        private async void Form_KeyDownAsync(object sender, KeyEventArgs e)
        {
            // Local alias for this, used to call the rounded-background helpers when a parent
            // panel is repainted in the Ctrl+W branch.
            BaseCore Core = this;

            // Check if there is any running app that has been published to the taskbar
            if (AppRegistryList.FirstOrDefault(x => x.RunningID == publishedApID)?.ParentAppID > 0)
            {
                // Climbs only one level. Example: if running app 7 has ParentAppID 3,
                // publishedApID becomes 3, even when app 3 has a parent of its own.
                publishedApID = AppRegistryList.FirstOrDefault(x => x.RunningID == publishedApID).ParentAppID;
            }
            // Snapshot of the resolved ID. The Ctrl+Q and Escape branches match panels against
            // this value, while other branches read publishedApID or GlobalPublishedApID directly.
            var thisAPPid = publishedApID;

            // Called with the text form of the resolved ID on every key press, before the key is
            // examined.
            EnableTabStop(publishedApID.ToString());

            // this thisAPPid stores what app is currently being published to the taskbar

            Console.WriteLine($"GlobalID: {GlobalPublishedApID}");
            Console.WriteLine($"thisAPPid: {thisAPPid}");

            // Ctrl+W has two outcomes. If the newest coding panel is visible and tagged with
            // GlobalPublishedApID, that coding panel is disposed. Otherwise the visible published
            // panel for GlobalPublishedApID is captured as an image and hidden, and the app stays
            // alive.
            if (e.Control && e.KeyCode == Keys.W)
            {
                // Checks if there are any publised apps count more than 0
                // Checks if there are any app panel visible

                if (CodingAppPanelsList.Count > 0 && CodingAppPanelsList.LastOrDefault().Visible && CodingAppPanelsList.LastOrDefault().Tag.ToString() == GlobalPublishedApID.ToString()) // this means that the last panel that got published is visible
                {
                    // The desktop and pre-desktop IDs keep all their per-app state. For them only
                    // the coding panel disposal at the end of this block runs.
                    if (GlobalPublishedApID != desktopAppID && GlobalPublishedApID != PredesktopAppID)
                    {
                        // The per-app lists are filtered by AppID, but the value compared is the
                        // running ID in GlobalPublishedApID, so each entry's AppID field holds a
                        // running ID here.
                        AppComponentsList.RemoveAll(x => x.AppID == GlobalPublishedApID);
                        AppVariablesList.RemoveAll(x => x.AppID == GlobalPublishedApID);
                        SQLConstructionList.RemoveAll(x => x.AppID == GlobalPublishedApID);
                        // Ctrl+W adds one to VisiblePanel, while the Ctrl+Q branch subtracts one.
                        VisiblePanel = VisiblePanel + 1;

                        DrawImageAppProcedure2.Remove(GlobalPublishedApID);// remove image app panel text dictionary
                        // This test reads publishedApID, the parent-resolved ID from the top of
                        // the handler, not GlobalPublishedApID. It clears ifCoding only when that
                        // registry entry's AppID is 100307.
                        if (AppRegistryList.FirstOrDefault(x => x.RunningID == publishedApID)?.AppID == 100307)
                        {
                            ifCoding = 0;
                        }
                        // FirstOrDefault on a dictionary returns a default pair with a null Value
                        // when the key is absent, so the null check that follows is the only
                        // guard. The lookups repeated below return the same entry each time.
                        var appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == GlobalPublishedApID);
                        if (appPanelsforMidnight.Value != null)
                        {
                            appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == GlobalPublishedApID);
                            // All three notifier events are unsubscribed before Dispose, so a
                            // later tick can't call the handlers for an app that is gone. The
                            // entry is then removed so the key can be used again.
                            appPanelsforMidnight.Value.MinuteChanged -= MinuteChangedEvent;
                            appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == GlobalPublishedApID);
                            appPanelsforMidnight.Value.HourChanged -= HourChangedEvent;
                            appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == GlobalPublishedApID);
                            appPanelsforMidnight.Value.DayChanged -= DayChangedEvent;
                            appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == GlobalPublishedApID);
                            appPanelsforMidnight.Value.Dispose();
                            MidnightNotifierDictionary.Remove(GlobalPublishedApID);
                        }

                        // Disconnects whenever any chat hub connection exists, whichever app
                        // opened it.
                        if (SignalR.ChatHubConnection != null)
                        {
                            await SignalR.DisconnectChatHubAsync();
                        }

                        // Each control records its owner's running ID in AccessibleName as text.
                        // Convert.ToInt32 turns a null name into 0 and throws FormatException on
                        // non-numeric text, which would stop the cleanup at that list.
                        DrawRichTextboxAppProcedure.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        DrawVideoAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        DrawImageListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        DrawMapAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        DrawWebBrowserTabControlListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);


                        // This lookup matches on publishedApID, not GlobalPublishedApID. With no
                        // match the default pair has Key 0, and Remove(0) then removes only an
                        // entry whose key is 0.
                        var bi = BrowswerProcessIDDictionary.Where(kv => kv.Value == publishedApID).FirstOrDefault(); // to find if db entry exists
                        uint targetProcessId = bi.Key; // this will get the current key of the dictionary which returns the process id.
                        BrowswerProcessIDDictionary.Remove(targetProcessId);

                        DrawLabelAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        DrawTextboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        // Some draw collections are removed by key (Remove(id)) and others are
                        // filtered by AccessibleName (RemoveAll), so each collection is keyed in
                        // its own way.
                        DrawPanelAppProcedureListBox.Remove(GlobalPublishedApID);
                        DrawListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        DrawCustomComboboxAppProcedureListBox.Remove(GlobalPublishedApID);
                        DrawPdfControlAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID);
                        AppPanelBackgroundDictionary.Remove(GlobalPublishedApID);
                        // Clears every audio entry, not only this app's, and stops the shared
                        // AudioPlayer when one exists.
                        AudioDictionary.Clear();
                        if (AudioPlayer != null)
                        {
                            AudioPlayer.Ctlcontrols.stop();
                        }

                        // Dropping the app's procedure lines means later OnResize lookups for this
                        // ID find no entry.
                        ProcedurelinesDictionary.Remove(GlobalPublishedApID);
                        // Timers are disposed while the list is only being read, so they stop
                        // firing. Only after that does RemoveAll change the list, because changing
                        // a List during its own foreach would throw.
                        foreach (var dic in DrawTimerAppProcedureListBox.Where(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID)) // dispose timer
                        {
                            dic.Dispose();
                        }
                        DrawTimerAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == GlobalPublishedApID); // remove timer from the dictionary
                        buildArrayList.Remove(GlobalPublishedApID);
                        // Clears the whole file manager list, whatever app the entries belong to.
                        FileManagerList.Clear();

                        // Check if there is an app running in a child app panel
                        if (AppRegistryList.FirstOrDefault(x => x.RunningID == GlobalPublishedApID)?.ParentAppID > 0)
                        {
                            // Same registry lookup as the condition above. It can't return null
                            // here because the condition already found an entry with ParentAppID
                            // above 0.
                            int tempParentAppID = AppRegistryList.FirstOrDefault(x => x.RunningID == GlobalPublishedApID).ParentAppID;
                            for (int i = 0; i < NewPanel2.Count; i++)
                            {
                                if (NewPanel2[i] != null && NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() == tempParentAppID.ToString() && (desktopAppID != SharedDataStructures.publishedApID))
                                {
                                    foreach (Panel j in NewPanel2[i].Controls.OfType<Panel>())
                                    {
                                        if (j.AccessibleDescription == "App Apps")
                                        {
                                            if (ScreenMode == 1)
                                            {
                                                Core.SetAppPanelRoundedBitmap(NewPanel2[i], j.BackColor, 25);
                                            }
                                            else if (ScreenMode == 2 || ScreenMode == 3)
                                            {
                                                Core.SetAppPanelRoundedBitmap(NewPanel2[i], j.BackColor, 12);
                                            }
                                            else
                                            {
                                                NewPanel2[i].Padding = new Padding(0, 0, 0, 0);
                                            }
                                        }
                                    }
                                    // Stops after the first matching parent panel, even if several
                                    // panels share the tag.
                                    break;
                                }
                            }
                        }

                        // Retrieve the top level published app parent
                        int tempAppID = 0;
                        if (AppRegistryList.FirstOrDefault(x => x.RunningID == GlobalPublishedApID)?.ParentAppID > 0)
                        {
                            // Retrieve the running ID of the App that owns the Parent Panel
                            tempAppID = AppRegistryList.FirstOrDefault(x => x.RunningID == GlobalPublishedApID).ParentAppID; // Get the Parent Panel ID of the current run app

                            // Retrieve the App Type
                            ifCoding = AppRegistryList.FirstOrDefault(x => x.RunningID == tempAppID).AppType;
                        }
                        // Must come after every use of the closed app's ID above, because it
                        // replaces that ID with the parent's ID or 0.
                        GlobalPublishedApID = tempAppID;

                        // Get the Published data of the parent panel being accessed
                        void queueProcedureLinesAsync()
                        {
                            try
                            {
                                if (ProcedurelinesDictionary.ContainsKey(SharedDataStructures.publishedApID))
                                {
                                    int ifOnResizeExist = ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnResize;
                                    Console.WriteLine(ifOnResizeExist);
                                    if (ifOnResizeExist != 0)
                                        queueProcedureLines2(ifOnResizeExist, 0, 0);
                                }
                            }
                            catch { }
                        }
                        queueProcedureLinesAsync();
                    }
                    // Runs for desktop IDs too. Dispose comes first, then the second LastOrDefault
                    // still returns the same panel because the list has not changed yet, and
                    // Remove takes it out. GC.Collect forces a collection right after.
                    CodingAppPanelsList.LastOrDefault().Dispose();
                    CodingAppPanelsList.Remove(CodingAppPanelsList.LastOrDefault());
                    GC.Collect();
                    e.SuppressKeyPress = true;
                }
                else
                {
                    // Finds the visible published panel tagged GlobalPublishedApID and renders its
                    // current contents into a bitmap. A rounded copy with a fixed radius of 25 is
                    // stored under that ID, whatever the screen mode. The panel is then hidden,
                    // while its app and state are kept.
                    for (int i = 0; i < NewPanel2.Count; i++)
                    {
                        if (NewPanel2[i] != null)
                        {
                            Console.WriteLine(desktopAppID);
                            if (NewPanel2[i].Visible && NewPanel2[i].AccessibleDescription == "published Apps" &&
                                NewPanel2[i].Tag.ToString() == GlobalPublishedApID.ToString()) // this means that the last panel that got published is visible
                            {
                                // Create a new Bitmap with the size of the panel
                                Bitmap capturedImage = new Bitmap(NewPanel2[i].Width, NewPanel2[i].Height);

                                // Draw the panel's contents onto the Bitmap
                                NewPanel2[i].DrawToBitmap(capturedImage, new Rectangle(0, 0, NewPanel2[i].Width, NewPanel2[i].Height));

                                // For an existing key, Remove then Add replaces the old capture.
                                // SubAppCapturesCurrentIndex is set to Count - 1 in both cases.
                                if (!SubAppCapturesList.ContainsKey(GlobalPublishedApID))
                                {
                                    SubAppCapturesList.Add(GlobalPublishedApID, Core.SetAppPanelRoundedImageBitmapReturn(NewPanel2[i], capturedImage,25));
                                    SubAppCapturesCurrentIndex = SubAppCapturesList.Count - 1;
                                }
                                else
                                {                                    
                                    SubAppCapturesList.Remove(GlobalPublishedApID);
                                    SubAppCapturesList.Add(GlobalPublishedApID, Core.SetAppPanelRoundedImageBitmapReturn(NewPanel2[i], capturedImage,25));
                                    SubAppCapturesCurrentIndex = SubAppCapturesList.Count - 1;
                                }

                                // Only the first matching panel is captured and hidden. break ends
                                // the search so no second panel with the same tag is touched.
                                NewPanel2[i].Visible = false;
                                break;
                            }
                        }
                    }
                    e.SuppressKeyPress = true;
                }
            }
            else if (e.Control && e.KeyCode == Keys.OemPeriod) // To Reposition 
            {
                // Ctrl+. hides the current published panel and remembers its location and size. It
                // then shows the next hidden published panel in that same rectangle and makes it
                // current. Example: with 4 slots and the current panel at index 2, it checks 3,
                // then 0, then 1, and reaches 2 again only if none of those qualify.
                int locationX = 0;
                int locationY = 0;
                Size newSize = new Size();
                int appPanelIndex = -1;
                for (int i = 0; i < NewPanel2.Count; i++)
                {
                    if (NewPanel2[i] != null)
                    {
                        Console.WriteLine(desktopAppID);
                        if (NewPanel2[i].Visible && NewPanel2[i].AccessibleDescription == "published Apps" &&
                            NewPanel2[i].Tag.ToString() == GlobalPublishedApID.ToString()) // this means that the last panel that got published is visible
                        {
                            NewPanel2[i].Visible = false;

                            // Store Location
                            locationX = NewPanel2[i].Location.X;
                            locationY = NewPanel2[i].Location.Y;
                            newSize = NewPanel2[i].Size;
                            appPanelIndex = i;
                            break;
                        }
                    }
                }
                // With no visible published panel tagged GlobalPublishedApID, nothing has been
                // hidden and the shortcut does nothing.
                if (appPanelIndex == -1)
                {
                    return;
                }
                // Starts just after the current index. The modulo wraps when the current panel is
                // last: with 3 slots and index 2, the search starts at 0.
                for (int i = (appPanelIndex + 1) % NewPanel2.Count; i <= NewPanel2.Count - 1; i++)
                {
                    //get the latest one and make visible, this sets as if the first panel has a placeholder body
                    //when the next panel get published it is taken
                    if (NewPanel2[i] != null && !NewPanel2[i].Visible && NewPanel2[i].AccessibleDescription == "published Apps")
                    {
                        NewPanel2[i].Location = new Point(locationX, locationY);
                        NewPanel2[i].Size = newSize;
                        NewPanel2[i].Visible = true;
                        // Both IDs come from the newly shown panel's Tag, so later shortcuts act
                        // on it. A non-numeric Tag throws FormatException after the panel is
                        // already visible.
                        SharedDataStructures.publishedApID = Convert.ToInt32(NewPanel2[i].Tag.ToString());
                        SharedDataStructures.GlobalPublishedApID = Convert.ToInt32(NewPanel2[i].Tag.ToString());
                        break;
                    }
                    // Wraps to the start. The loop's i++ then makes the next index 0. The loop ends
                    // at the latest on the current panel, hidden above, which is shown again.
                    if (i == NewPanel2.Count - 1)
                    {
                        i = -1;
                    }
                }

            }
            else if (e.Control && e.KeyCode == Keys.Oemcomma) // To Reposition 
            {
                // Ctrl+, mirrors Ctrl+. and searches backward for a hidden published panel to put
                // in the current panel's place.
                int locationX = 0;
                int locationY = 0;
                Size newSize = new Size();
                int appPanelIndex = -1;
                for (int i = 0; i < NewPanel2.Count; i++)
                {
                    if (NewPanel2[i] != null)
                    {
                        Console.WriteLine(desktopAppID);
                        if (NewPanel2[i].Visible && NewPanel2[i].AccessibleDescription == "published Apps" &&
                            NewPanel2[i].Tag.ToString() == GlobalPublishedApID.ToString()) // this means that the last panel that got published is visible
                        {
                            NewPanel2[i].Visible = false;

                            // Store Location
                            locationX = NewPanel2[i].Location.X;
                            locationY = NewPanel2[i].Location.Y;
                            newSize = NewPanel2[i].Size;
                            appPanelIndex = i;
                            break;
                        }
                    }
                }
                if (appPanelIndex == -1)
                {
                    return;
                }
                // Adding Count before the modulo keeps the start index non-negative. Example: with
                // 3 slots and the current panel at 0, (0 + 3 - 1) % 3 = 2, the last slot.
                for (int i = (appPanelIndex + NewPanel2.Count - 1) % NewPanel2.Count; i >= 0; i--)
                {
                    //get the latest one and make visible, this sets as if the first panel has a placeholder body
                    //when the next panel get published it is taken
                    if (NewPanel2[i] != null && !NewPanel2[i].Visible && NewPanel2[i].AccessibleDescription == "published Apps")
                    {
                        NewPanel2[i].Location = new Point(locationX, locationY);
                        NewPanel2[i].Size = newSize;
                        NewPanel2[i].Visible = true;
                        SharedDataStructures.publishedApID = Convert.ToInt32(NewPanel2[i].Tag.ToString());
                        SharedDataStructures.GlobalPublishedApID = Convert.ToInt32(NewPanel2[i].Tag.ToString());
                        break;
                    }
                    // Setting i to Count makes the loop's i-- continue from the last index. The loop
                    // ends at the latest on the current panel, hidden above, which is shown again.
                    if (i == 0)
                    {
                        i = NewPanel2.Count;
                    }
                }

            }
            else if (e.Control && e.KeyCode == Keys.Q) // To set back only
            {
                // Ctrl+Q closes the visible published panel tagged thisAPPid. For apps other than
                // the desktop it removes the app's per-app state and registers the same AppID
                // again under a new running ID. The panel is then disposed and taken out of
                // NewPanel2.
                for (int i = 0; i < NewPanel2.Count; i++)
                {
                    if (NewPanel2[i] != null)
                    {
                        Console.WriteLine(NewPanel2[i].Tag.ToString());
                        if (NewPanel2[i].Visible && NewPanel2[i].AccessibleDescription == "published Apps" &&
                            NewPanel2[i].Tag.ToString() == thisAPPid.ToString()) // this means that the last panel that got published is visible
                        {
                            NewPanel2[i].Visible = false;
                            // A failure while stopping video is swallowed, and videoPlayer is
                            // cleared only when stop succeeds.
                            if (videoPlayer != null)
                            {
                                try
                                {
                                    videoPlayer.Ctlcontrols.stop();
                                    videoPlayer = null;
                                }
                                catch { }
                            }
                            if (SharedDataStructures.publishedApID != desktopAppID && SharedDataStructures.publishedApID != PredesktopAppID)
                            {
                                BaseCore actMain = this;
                                // Ctrl+Q subtracts one from VisiblePanel, the opposite of the
                                // Ctrl+W branch.
                                VisiblePanel = VisiblePanel - 1;
                                AppComponentsList.RemoveAll(x => x.AppID == SharedDataStructures.publishedApID);
                                SQLConstructionList.RemoveAll(x => x.AppID == SharedDataStructures.publishedApID);
                                AppVariablesList.RemoveAll(x => x.AppID == SharedDataStructures.publishedApID);
                                ProcedurelinesDictionary.Remove(SharedDataStructures.publishedApID);
                                DrawImageAppProcedure2.Remove(SharedDataStructures.publishedApID);// remove image app panel text dictionary
                                DrawRichTextboxAppProcedure.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                                DrawVideoAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                                // Timers are disposed before they are removed from the list, as in
                                // the Ctrl+W branch, so none keeps firing for the closed app.
                                foreach (var dic in DrawTimerAppProcedureListBox.Where(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID)) // dispose timer
                                {
                                    dic.Dispose();
                                }
                                DrawTimerAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID); // remove timer from the dictionary

                                DrawImageListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                                DrawMapAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                                // WebviewList refers to the same List object, not a copy. Browsing
                                // data is cleared for the WebView2 in each tab page that has a
                                // live CoreWebView2, and only after that are the tab controls
                                // removed.
                                List<MetroTabControl> WebviewList = DrawWebBrowserTabControlListBox;
                                foreach (var tab in WebviewList.Where(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID))
                                {
                                    foreach (TabPage tabPage in tab.TabPages)
                                    {
                                        var db = tabPage.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>().FirstOrDefault();

                                        if (db.CoreWebView2 != null)
                                        {
                                            // Awaited once for each tab page in turn, so the
                                            // handler yields to the message loop several times
                                            // before the cleanup below continues.
                                            await db.CoreWebView2.Profile.ClearBrowsingDataAsync();
                                        }
                                    }

                                }
                                DrawWebBrowserTabControlListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                                // With no matching entry, the default pair has Key 0, and
                                // Remove(0) removes only an entry whose key is 0.
                                var bi = BrowswerProcessIDDictionary.Where(kv => kv.Value == SharedDataStructures.publishedApID).FirstOrDefault(); // to find if db entry exists
                                uint targetProcessId = bi.Key; // this will get the current key of the dictionary which returns the process id.
                                BrowswerProcessIDDictionary.Remove(targetProcessId);

                                DrawLabelAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                                DrawTextboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                                DrawCustomComboboxAppProcedureListBox.Remove(SharedDataStructures.publishedApID);
                                DrawPanelAppProcedureListBox.Remove(SharedDataStructures.publishedApID);
                                DrawListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                                DrawPdfControlAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                                // Drops any image stored by Ctrl+W for this running ID.
                                SubAppCapturesList.Remove(SharedDataStructures.publishedApID);

                                if (SignalR.ChatHubConnection != null)
                                {
                                    await SignalR.DisconnectChatHubAsync();
                                }

                                // The AppID is read before RemoveAll deletes the registry entry,
                                // because it is needed to register the app again below.
                                int rePreloadAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID;
                                SharedDataStructures.AppRegistryList.RemoveAll(x => x.RunningID == SharedDataStructures.publishedApID);


                                if (AudioPlayer != null)
                                {
                                    AudioPlayer.Ctlcontrols.stop();
                                }

                                FileManagerList.Clear();
                                AppPanelBackgroundDictionary.Remove(SharedDataStructures.publishedApID);
                                AudioDictionary.Clear();
                                buildArrayList.Remove(SharedDataStructures.publishedApID);
                                // Same notifier teardown as in Ctrl+W: unsubscribe all three
                                // events, dispose, then remove the key.
                                if (MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID).Value != null)
                                {
                                    var appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID);
                                    appPanelsforMidnight.Value.MinuteChanged -= MinuteChangedEvent;
                                    appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID);
                                    appPanelsforMidnight.Value.HourChanged -= HourChangedEvent;
                                    appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID);
                                    appPanelsforMidnight.Value.DayChanged -= DayChangedEvent;
                                    appPanelsforMidnight = MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID);
                                    appPanelsforMidnight.Value.Dispose();
                                    MidnightNotifierDictionary.Remove(SharedDataStructures.publishedApID);
                                }

                                // A new registry entry for rePreloadAppID is added unless some
                                // entry's RunningID equals rePreloadAppID. Its running ID is one
                                // past the largest in use: with running IDs 1, 4 and 9 it gets 10.
                                // Max throws InvalidOperationException on an empty registry. When
                                // no entry is added, RunningAppNumber keeps its earlier value.
                                if (!SharedDataStructures.AppRegistryList.Any(x => x.RunningID == rePreloadAppID))
                                {
                                    SharedDataStructures.RunningAppNumber = SharedDataStructures.AppRegistryList.Max(x => x.RunningID) + 1;
                                    SharedDataStructures.AppRegistryList.Add(new AppRegistry
                                    {
                                        AppID = rePreloadAppID,
                                        AppType = ifCoding,
                                        IfServiceApp = false,
                                        RunningID = SharedDataStructures.RunningAppNumber,
                                        IfTrayApp = false

                                    });
                                }

                                // .Result blocks the UI thread until clientBottomPublishedApps3
                                // completes for this AppID, the current RunningAppNumber and
                                // appName.
                                bool flag = actMain.clientBottomPublishedApps3(rePreloadAppID, SharedDataStructures.RunningAppNumber, SharedDataStructures.appName, false).Result;
                            }

                            // Reset for every closed panel, the desktop included.
                            SharedDataStructures.ifCoding = 0;
                            try
                            {
                                // Text boxes are cleared before Dispose, and the slot is set to
                                // null. Errors in this block are swallowed, so the slot may stay
                                // non-null if Dispose throws.
                                ClearAllTextBoxesInPanel(NewPanel2[i]);

                                NewPanel2[i].Dispose();
                                NewPanel2[i] = null;
                                GC.Collect();
                            }
                            catch { }
                            // Compacting the list removes every null slot, not just this one, and
                            // moves later panels to lower indexes. That is why the loop must break
                            // below instead of going on with i.
                            NewPanel2.RemoveAll(p => p == null);


                            e.SuppressKeyPress = true;
                            break;
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Sets focus on each visible panel tagged thisAPPid in turn, of any
                // AccessibleDescription, so the last match in list order becomes the active
                // control.
                for (int i = 0; i < NewPanel2.Count; i++)
                {
                    if (NewPanel2[i] != null && NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() == thisAPPid.ToString())
                    {
                        this.Form.ActiveControl = NewPanel2[i];
                    }
                }
            }
            else if (e.Control && e.KeyCode == Keys.D1) // Screen mode 1
            {
                // Ctrl+1 applies only while at most two published panels are visible. It moves the
                // current panel to the mode-1 rectangle and repaints its background with radius
                // 25. It then runs the app's OnResize and the service panel placement.
                if (NewPanel2.Where(x => x != null).Count(y => y.Visible && y.AccessibleDescription == "published Apps") <= 2)
                {
                    for (int i = 0; i < NewPanel2.Count; i++)
                    {
                        if (NewPanel2[i] != null && NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() == publishedApID.ToString() && NewPanel2[i].AccessibleDescription == "published Apps")
                        {
                            NewPanel2[i].SendToBack();
                            NewPanel2[i].ScreenMode = 1;
                            ScreenMode = 1;
                            if (CodingAppPanelsList.Count > 0)
                            {
                                NewPanel.Visible = false;
                            }
                            NewPanel2[i].Location = new Point(AppPanelMode1X, AppPanelMode1Y);
                            NewPanel2[i].Size = new Size(AppPanelMode1Width, AppPanelMode1Height);
                            NewPanel2[i].BackgroundImageLayout = ImageLayout.Stretch;
                            Console.WriteLine(CodingAppPanelsList.Count);
                            if (CodingAppPanelsList != null && CodingAppPanelsList.Any())
                            {
                                Console.WriteLine("ctrl 1");
                                NewPanel.Visible = false;
                                foreach (Panel appPanel in NewPanel.Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        // For NewPanel's inner panels the background key comes
                                        // from Tag, while the else branch below takes it from
                                        // AccessibleName.
                                        SetAppPanelBackground(NewPanel2[i], appPanel, Convert.ToInt32(appPanel.Tag), 25);
                                    }
                                }
                                foreach (Panel appPanel in NewPanel2[i].Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        // Every coding panel takes the host's full size, while
                                        // NewPanel takes the inner app panel's size, which
                                        // excludes the host padding.
                                        foreach (Panel codingPanel in CodingAppPanelsList)
                                        {
                                            codingPanel.Height = NewPanel2[i].Height;
                                            codingPanel.Width = NewPanel2[i].Width;
                                        }
                                        NewPanel.Height = appPanel.Height;
                                        NewPanel.Width = appPanel.Width;
                                    }
                                }
                                NewPanel.Visible = true;
                            }
                            else
                            {
                                foreach (Panel appPanel in NewPanel2[i].Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        SetAppPanelBackground(NewPanel2[i], appPanel, Convert.ToInt32(appPanel.AccessibleName), 25);
                                    }
                                }
                            }
                            // The indexer needs an entry for GlobalPublishedApID and throws
                            // KeyNotFoundException otherwise. A missing header row makes
                            // FirstOrDefault return null. publishedApID is set to
                            // GlobalPublishedApID before the OnResize procedure is queued.
                            int onResize = ProcedurelinesDictionary[GlobalPublishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnResize;
                            Console.WriteLine(onResize);
                            if (onResize != 0)
                            {
                                publishedApID = GlobalPublishedApID;
                                queueProcedureLines2(onResize, 0, 0);
                            }
                            // Runs after the host has its new bounds, because the service panel is
                            // sized and centred from them.
                            ResizeServiceAppPanel(NewPanel2[i]);
                            NewPanel2[i].Visible = true;
                            NewPanel2[i].BringToFront();
                        }
                    }
                }
            }
            else if (e.Control && e.KeyCode == Keys.D0) // Full screen
            {
                // Ctrl+0 acts only while at most two published panels are visible, and does
                // nothing when the current app's panel is marked DesktopAppPanel. That check takes
                // the first panel tagged publishedApID, so the lookup throws if no such panel
                // exists.
                if (NewPanel2.Where(x => x != null).Count(y => y.Visible && y.AccessibleDescription == "published Apps") <= 2)
                {
                    if (NewPanel2.FirstOrDefault(x => x != null && x.Tag.ToString() == publishedApID.ToString()).AccessibleDescription != "DesktopAppPanel")
                    {
                        for (int i = 0; i < NewPanel2.Count; i++)
                        {
                            if (NewPanel2[i] != null && NewPanel2[i].AccessibleDescription == "published Apps")
                            {
                                // Every other visible published panel is hidden, so only the
                                // current one fills the form.
                                if (NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() != publishedApID.ToString())
                                {
                                    NewPanel2[i].Visible = false;
                                }
                                if (NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() == publishedApID.ToString())
                                {
                                    NewPanel2[i].SendToBack();
                                    NewPanel2[i].ScreenMode = 0;
                                    ScreenMode = 0;
                                    // Full screen uses the form's client area, radius 0 and no
                                    // padding, and ScreenMode 0 makes the Ctrl+W parent repaint
                                    // drop the padding.
                                    NewPanel2[i].Location = new Point(0, 0);
                                    NewPanel2[i].Padding = new Padding(0, 0, 0, 0);
                                    NewPanel2[i].Size = new Size(this.Form.ClientSize.Width, this.Form.ClientSize.Height);
                                    if (CodingAppPanelsList.Count > 0)
                                    {
                                        NewPanel.Visible = false;
                                    }
                                    foreach (Panel appPanel in NewPanel2[i].Controls.OfType<Panel>())
                                    {
                                        if (appPanel.AccessibleDescription == "App Apps")
                                        {
                                            int backgroundKey = Convert.ToInt32(appPanel.AccessibleName);
                                            if (AppPanelBackgroundDictionary.ContainsKey(backgroundKey))
                                            {
                                                // The stored image is passed as is, where
                                                // SetAppPanelBackground first resamples it to the
                                                // host size.
                                                SetAppPanelRoundedImageBitmap(NewPanel2[i], AppPanelBackgroundDictionary[backgroundKey], 0);
                                            }
                                            else
                                            {
                                                SetAppPanelRoundedBitmap(NewPanel2[i], appPanel.BackColor, 0);
                                                NewPanel2[i].Padding = new Padding(0, 0, 0, 0);
                                            }
                                        }
                                    }
                                    // Coding panels and NewPanel get the host's exact location and
                                    // size, with no padding, and NewPanel is hidden while this
                                    // happens.
                                    if (CodingAppPanelsList.Count > 0)
                                    {
                                        foreach (Panel codingPanel in CodingAppPanelsList)
                                        {
                                            codingPanel.Location = NewPanel2[i].Location;
                                            codingPanel.Size = NewPanel2[i].Size;
                                            codingPanel.Padding = new Padding(0, 0, 0, 0);
                                        }
                                        NewPanel.Visible = false;
                                        if (NewPanel != null)
                                        {
                                            NewPanel.Location = NewPanel2[i].Location;
                                            NewPanel.Size = NewPanel2[i].Size;
                                            NewPanel.Padding = new Padding(0, 0, 0, 0);
                                        }
                                        NewPanel.Visible = true;
                                    }
                                    // Same OnResize step as Ctrl+1: it needs an entry for
                                    // GlobalPublishedApID and sets publishedApID to that ID before
                                    // queueing.
                                    int onResize = ProcedurelinesDictionary[GlobalPublishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnResize;
                                    Console.WriteLine(onResize);
                                    if (onResize != 0)
                                    {
                                        publishedApID = GlobalPublishedApID;
                                        queueProcedureLines2(onResize, 0, 0);
                                    }
                                    ResizeServiceAppPanel(NewPanel2[i]);
                                    NewPanel2[i].Visible = true;
                                    NewPanel2[i].BringToFront();
                                }
                            }
                        }
                    }
                }
            }
            else if (e.Control && e.KeyCode == Keys.D2) // Screen mode 2
            {
                // Ctrl+2 requires fewer than two visible published panels, which is stricter than
                // the at-most-two of Ctrl+1 and Ctrl+0. With exactly two visible, Ctrl+1 still
                // runs but Ctrl+2 does nothing. It places the panel at the mode-2 rectangle with
                // radius 12.
                if (NewPanel2.Where(x => x != null).Count(y => y.Visible && y.AccessibleDescription == "published Apps") < 2)
                {
                    for (int i = 0; i < NewPanel2.Count; i++)
                    {
                        if (NewPanel2[i] != null && NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() == publishedApID.ToString() && NewPanel2[i].AccessibleDescription == "published Apps")
                        {
                            NewPanel2[i].ScreenMode = 2;
                            ScreenMode = 2;
                            NewPanel2[i].SendToBack();
                            NewPanel2[i].Location = new Point(AppPanelMode2X, AppPanelMode2Y);
                            NewPanel2[i].Size = new Size(AppPanelMode2Width, AppPanelMode2Height);
                            NewPanel2[i].BackgroundImageLayout = ImageLayout.Stretch;
                            if (CodingAppPanelsList.Count > 0)
                            {
                                if (NewPanel != null)
                                {
                                    NewPanel.Visible = false;
                                    foreach (Panel appPanel in NewPanel.Controls.OfType<Panel>())
                                    {
                                        if (appPanel.AccessibleDescription == "App Apps")
                                        {
                                            SetAppPanelBackground(NewPanel2[i], appPanel, Convert.ToInt32(appPanel.Tag), 12);
                                        }
                                    }
                                }
                                foreach (Panel appPanel in NewPanel2[i].Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        foreach (Panel codingPanel in CodingAppPanelsList)
                                        {
                                            codingPanel.Height = NewPanel2[i].Height;
                                            codingPanel.Width = NewPanel2[i].Width;
                                        }
                                        if (NewPanel != null)
                                        {
                                            NewPanel.Height = appPanel.Height;
                                            NewPanel.Width = appPanel.Width;
                                        }
                                    }
                                }
                                NewPanel.Visible = true;
                            }
                            else
                            {
                                foreach (Panel appPanel in NewPanel2[i].Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        SetAppPanelBackground(NewPanel2[i], appPanel, Convert.ToInt32(appPanel.AccessibleName), 12);
                                    }
                                }
                            }
                            // Same OnResize step as the other layouts. The panel is already
                            // visible here, so only BringToFront follows.
                            int onResize = ProcedurelinesDictionary[GlobalPublishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnResize;
                            Console.WriteLine(onResize);
                            if (onResize != 0)
                            {
                                publishedApID = GlobalPublishedApID;
                                queueProcedureLines2(onResize, 0, 0);
                            }
                            ResizeServiceAppPanel(NewPanel2[i]);
                            NewPanel2[i].BringToFront();
                        }
                    }
                }
            }
            else if (e.Control && e.KeyCode == Keys.D3) // Screen mode 3
            {
                // Ctrl+3 is Ctrl+2 with the mode-3 rectangle. Modes 2 and 3 both use radius 12, so
                // the two modes differ only in position and size.
                if (NewPanel2.Where(x => x != null).Count(y => y.Visible && y.AccessibleDescription == "published Apps") < 2)
                {
                    for (int i = 0; i < NewPanel2.Count; i++)
                    {
                        if (NewPanel2[i] != null && NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() == publishedApID.ToString() && NewPanel2[i].AccessibleDescription == "published Apps")
                        {
                            NewPanel2[i].SendToBack();
                            ScreenMode = 3;
                            NewPanel2[i].ScreenMode = 3;
                            NewPanel2[i].Location = new Point(AppPanelMode3X, AppPanelMode3Y);
                            NewPanel2[i].Size = new Size(AppPanelMode3Width, AppPanelMode3Height);
                            NewPanel2[i].BackgroundImageLayout = ImageLayout.Stretch;
                            if (CodingAppPanelsList.Count > 0)
                            {
                                if (NewPanel != null)
                                {
                                    NewPanel.Visible = false;
                                    foreach (Panel appPanel in NewPanel.Controls.OfType<Panel>())
                                    {
                                        if (appPanel.AccessibleDescription == "App Apps")
                                        {
                                            SetAppPanelBackground(NewPanel2[i], appPanel, Convert.ToInt32(appPanel.Tag), 12);
                                        }
                                    }
                                }
                                foreach (Panel appPanel in NewPanel2[i].Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        foreach (Panel codingPanel in CodingAppPanelsList)
                                        {
                                            codingPanel.Height = NewPanel2[i].Height;
                                            codingPanel.Width = NewPanel2[i].Width;
                                        }
                                        if (NewPanel != null)
                                        {
                                            NewPanel.Height = appPanel.Height;
                                            NewPanel.Width = appPanel.Width;
                                        }
                                    }
                                }
                                NewPanel.Visible = true;
                            }
                            else
                            {
                                foreach (Panel appPanel in NewPanel2[i].Controls.OfType<Panel>())
                                {
                                    if (appPanel.AccessibleDescription == "App Apps")
                                    {
                                        SetAppPanelBackground(NewPanel2[i], appPanel, Convert.ToInt32(appPanel.AccessibleName), 12);
                                    }
                                }
                            }
                            int onResize = ProcedurelinesDictionary[GlobalPublishedApID].FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnResize;
                            Console.WriteLine(onResize);
                            if (onResize != 0)
                            {
                                publishedApID = GlobalPublishedApID;
                                queueProcedureLines2(onResize, 0, 0);
                            }
                            ResizeServiceAppPanel(NewPanel2[i]);
                            NewPanel2[i].BringToFront();
                        }
                    }
                }
            }
            else if (e.Control && e.KeyCode == Keys.D4) // Swap the left and right panels
            {
                // Ctrl+4 finds the panel at the mode-2 X and the one at the mode-3 X. If several
                // panels share an X, the last index wins. Their sizes and locations are swapped
                // while both are hidden, then both are shown.
                int leftPanelNumber = -1;
                int rightPanelNumber = -1;
                for (int i = 0; i < NewPanel2.Count; i++)
                {
                    if (NewPanel2[i] != null && NewPanel2[i].AccessibleDescription == "published Apps")
                    {
                        if (NewPanel2[i].Location.X == AppPanelMode2X)
                        {
                            leftPanelNumber = i;
                        }
                        else if (NewPanel2[i].Location.X == AppPanelMode3X)
                        {
                            rightPanelNumber = i;
                        }
                    }
                }
                if (leftPanelNumber != -1 && rightPanelNumber != -1)
                {
                    NewPanel2[leftPanelNumber].Visible = false;
                    NewPanel2[rightPanelNumber].Visible = false;
                    // leftSize and leftLocation are saved first because the left panel is
                    // overwritten before the right panel gets the old values.
                    Size leftSize = NewPanel2[leftPanelNumber].Size;
                    Point leftLocation = NewPanel2[leftPanelNumber].Location;
                    NewPanel2[leftPanelNumber].Size = NewPanel2[rightPanelNumber].Size;
                    NewPanel2[leftPanelNumber].Location = NewPanel2[rightPanelNumber].Location;
                    NewPanel2[rightPanelNumber].Size = leftSize;
                    NewPanel2[rightPanelNumber].Location = leftLocation;
                    NewPanel2[leftPanelNumber].Visible = true;
                    NewPanel2[rightPanelNumber].Visible = true;
                    Debug.WriteLine(NewPanel2[leftPanelNumber].Tag.ToString());
                    Debug.WriteLine(NewPanel2[rightPanelNumber].Tag.ToString());

                    // A service panel (AppID 100479 with IfServiceApp) belongs to the panel whose
                    // Tag matches its CallingAppRunningID. After the swap it is re-centred over
                    // its host's new bounds.
                    if (AppRegistryList.Any(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID.ToString() == NewPanel2[leftPanelNumber].Tag.ToString()))
                    {
                        int serviceRunningID = AppRegistryList.FirstOrDefault(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID.ToString() == NewPanel2[leftPanelNumber].Tag.ToString()).RunningID;
                        PlaceServiceAppPanel(NewPanel2[leftPanelNumber], serviceRunningID);
                    }
                    if (AppRegistryList.Any(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID.ToString() == NewPanel2[rightPanelNumber].Tag.ToString()))
                    {
                        int serviceRunningID = AppRegistryList.FirstOrDefault(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID.ToString() == NewPanel2[rightPanelNumber].Tag.ToString()).RunningID;
                        PlaceServiceAppPanel(NewPanel2[rightPanelNumber], serviceRunningID);
                    }
                }
                // Runs even when no swap happened. If the current app's panel sits at the mode-2
                // origin or at (0, 0), its service panel is placed over it again.
                for (int i = 0; i < NewPanel2.Count; i++)
                {
                    if (NewPanel2[i] != null && NewPanel2[i].Visible && NewPanel2[i].Tag.ToString() == publishedApID.ToString() && NewPanel2[i].AccessibleDescription == "published Apps")
                    {
                        if (NewPanel2[i].Location == new Point(AppPanelMode2X, AppPanelMode2Y) || NewPanel2[i].Location == new Point(0, 0))
                        {
                            if (AppRegistryList.Any(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID == publishedApID))
                            {
                                int serviceRunningID = AppRegistryList.FirstOrDefault(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID == publishedApID).RunningID;
                                PlaceServiceAppPanel(NewPanel2[i], serviceRunningID);
                            }
                        }
                    }
                }
            }
            else if (e.Control && e.KeyCode == Keys.E) // Log out of the current app, or exit from the desktop
            {
                // When publishedApID is 1 the form is hidden, repainted and closed, and Kill then
                // ends the process at once, whatever the closing handlers did.
                if (publishedApID == 1)
                {
                    this.Form.Visible = false;
                    this.Form.Update();
                    this.Form.Close();
                    Process.GetCurrentProcess().Kill();
                }
                else
                {
                    // This lookup assigns publishedApID its own value again. It throws
                    // NullReferenceException if no registry entry has that running ID.
                    publishedApID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).RunningID;
                    Console.WriteLine(publishedApID);
                    AppLogOut();
                    // Setting publishedApID to 1 after logout means a following Ctrl+E takes the
                    // exit path above, unless something changes publishedApID in between.
                    publishedApID = 1;
                }
            }
        }

        /// <summary>
        /// When an image is stored for backgroundKey, it is resampled to the host's size and set as
        /// the host's rounded background. The inner app panel gets the slice between the host's top
        /// and bottom padding. Example: a 600-high host with padding 40 and 20 gives a slice 540
        /// high starting at y 40. Without an image, the host gets a rounded fill in the inner
        /// panel's BackColor.
        /// </summary>
        private void SetAppPanelBackground(CustomPanel hostPanel, Panel appPanel, int backgroundKey, int radius)
        {
            if (AppPanelBackgroundDictionary.ContainsKey(backgroundKey))
            {
                Bitmap background = new Bitmap(AppPanelBackgroundDictionary[backgroundKey], new Size(hostPanel.Width, hostPanel.Height));
                SetAppPanelRoundedImageBitmap(hostPanel, background, radius);
                Rectangle cropArea = new Rectangle(x, hostPanel.Padding.Top, background.Width, background.Height - hostPanel.Padding.Top - hostPanel.Padding.Bottom);
                appPanel.BackgroundImage = background.Clone(cropArea, background.PixelFormat);
            }
            else
            {
                SetAppPanelRoundedBitmap(hostPanel, appPanel.BackColor, radius);
            }
        }

        /// <summary>
        /// Finds the first service panel whose CallingAppRunningID is GlobalPublishedApID, then
        /// places it over hostPanel. Only when it was found among the searched slots does it run
        /// the service's OnResize procedure, and the indexer there needs procedure lines for
        /// serviceRunningID.
        /// </summary>
        private void ResizeServiceAppPanel(CustomPanel hostPanel)
        {
            if (!AppRegistryList.Any(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID == GlobalPublishedApID))
            {
                return;
            }
            int serviceRunningID = AppRegistryList.FirstOrDefault(n => n.AppID == 100479 && n.IfServiceApp && n.CallingAppRunningID == GlobalPublishedApID).RunningID;
            if (PlaceServiceAppPanel(hostPanel, serviceRunningID))
            {
                int onResize = ProcedurelinesDictionary[serviceRunningID].FirstOrDefault(p => p.ProcedureID == 0 && p.ProcedureLine == 0).OnResize;
                Console.WriteLine(onResize);
                if (onResize != 0)
                {
                    // publishedApID is switched to the service's running ID only for this call.
                    // Afterwards it is set to GlobalPublishedApID, not to the value it had before.
                    publishedApID = serviceRunningID;
                    queueProcedureLines2(onResize, 0, 0);
                    publishedApID = GlobalPublishedApID;
                }
            }
        }

        /// <summary>
        /// Sizes the service panel and centres it over the host, returning true once placed. In
        /// coding mode it is sized from NewPanel instead. Only the first 20 slots are searched.
        /// </summary>
        private bool PlaceServiceAppPanel(CustomPanel hostPanel, int serviceRunningID)
        {
            for (int i = 0; i < 20 && i < NewPanel2.Count; i++)
            {
                if (NewPanel2[i] != null && NewPanel2[i].Tag.ToString() == serviceRunningID.ToString())
                {
                    // In coding mode the service panel takes NewPanel's full height and its width
                    // minus 100. Otherwise it is 100 smaller than the host in both directions.
                    if (ifCoding == 1)
                    {
                        NewPanel2[i].Width = NewPanel.Size.Width - 100;
                        NewPanel2[i].Height = NewPanel.Size.Height;
                    }
                    else
                    {
                        NewPanel2[i].Width = hostPanel.Width - 100;
                        NewPanel2[i].Height = hostPanel.Height - 100;
                    }
                    // Centres on the host's middle. Example: host at (100, 50) sized 800 by 600
                    // gives a service panel of 700 by 500 at (100 + 400 - 350, 50 + 300 - 250) =
                    // (150, 100). Integer division drops odd halves.
                    int centerX = hostPanel.Location.X + hostPanel.Width / 2 - NewPanel2[i].Width / 2;
                    int centerY = hostPanel.Location.Y + hostPanel.Height / 2 - NewPanel2[i].Height / 2;
                    NewPanel2[i].Location = new Point(centerX, centerY);
                    return true;
                }
            }
            // False means no slot in range carried the service's running ID, so
            // ResizeServiceAppPanel skips the OnResize step.
            return false;
        }
    }
}
