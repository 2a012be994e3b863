/*
 * Restarts the published app whose ID is held in SharedDataStructures.publishedApID, so that ID
 * must be set before restartApp is called. It finds the visible "Tray Apps" panel for that ID,
 * hides it and stops any video. Unless the ID is the desktop or pre-desktop app, it removes that
 * running ID's entries from the shared caches, control lists and registry, re-registers the
 * underlying app under a new running number and reloads it through clientBottomPublishedApps3.
 * Finally it clears and disposes the panel, removes the now-null slot and stops after the first
 * matching panel.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Folio.Win;
using Folio.SharedDataStructure;
using System.Diagnostics;
using static Folio.Win.DrawControls;
using static Folio.SharedDataStructure.SharedDataStructures;


namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {

        #region App Restart

        // Restart this app
        public async void restartApp()
        {
            // Close any panel previously set visible under the control board
            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
            {
                // Slots can be null after earlier disposals; they are skipped here and compacted
                // at the end of a restart.
                if (DrawControls.NewPanel2[i] != null)
                {
                    // The panel's Tag holds the running app ID as text, which is compared in the
                    // next condition.
                    Debug.WriteLine(DrawControls.NewPanel2[i].Tag.ToString());
                    // All three tests must pass: the panel is visible, its AccessibleDescription
                    // is exactly "Tray Apps", and its Tag text equals the ID, e.g. Tag "7" when
                    // publishedApID is 7.
                    if (DrawControls.NewPanel2[i].Visible && DrawControls.NewPanel2[i].AccessibleDescription == "Tray Apps" && DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                    {
                        DrawControls.NewPanel2[i].Visible = false;
                        // If stop throws, the catch swallows it and the player reference is not
                        // cleared, because the assignment comes after stop.
                        if (DrawControls.videoPlayer != null)
                        {
                            try
                            {
                                DrawControls.videoPlayer.Ctlcontrols.stop();
                                DrawControls.videoPlayer = null;
                            }
                            catch
                            {

                            }
                        }
                        // Otherwise there would be memory changed of this ap; for empty UI ap, apid left should always stay
                        // The following block ensures that this app can be reloaded once again
                        if (SharedDataStructures.publishedApID != desktopAppID && SharedDataStructures.publishedApID != PredesktopAppID)
                        {

                            // Remove the app from memory
                            SharedDataStructures.VisiblePanel--;

                            // remove the caches
                            SharedDataStructures.AppComponentsList.RemoveAll(x => (x.AppID == SharedDataStructures.publishedApID));
                            // Each cache is filtered by the running ID, so entries of other
                            // running apps stay untouched.
                            SharedDataStructures.SQLConstructionList.RemoveAll(x => (x.AppID == SharedDataStructures.publishedApID));
                            SharedDataStructures.AppVariablesList.RemoveAll(x => (x.AppID == SharedDataStructures.publishedApID));
                            // The procedure lines are keyed by running ID, so they are removed by
                            // key rather than by a predicate.
                            SharedDataStructures.ProcedurelinesDictionary.Remove(SharedDataStructures.publishedApID);

                            DrawImageAppProcedure2.Remove(SharedDataStructures.publishedApID);
                            // These controls store their owning app's running ID as text in
                            // AccessibleName, and Convert.ToInt32 turns it back into a number for
                            // the comparison.
                            DrawRichTextboxAppProcedure.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                            DrawVideoAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                            // Timers are disposed before the list removal below so they stop
                            // firing; RemoveAll then drops the references.
                            foreach (var item in DrawTimerAppProcedureListBox.Where(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID))
                            {
                                item.Dispose();
                            }
                            DrawTimerAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                            DrawImageListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                            DrawMapAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                            DrawWebBrowserTabControlListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                            // Remove the browser process registered for this app
                            uint clientProcessID = DrawControls.BrowswerProcessIDDictionary.FirstOrDefault(x => x.Value == SharedDataStructures.publishedApID).Key;

                            // If no browser entry maps to this app, FirstOrDefault yields the
                            // default pair, so clientProcessID is 0 and the removal targets key 0.
                            DrawControls.BrowswerProcessIDDictionary.Remove(clientProcessID);

                            DrawLabelAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                            DrawTextboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                            DrawListboxAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                            // This collection and the panel collection below are keyed by running
                            // ID and removed by key.
                            DrawControls.DrawCustomComboboxAppProcedureListBox.Remove(SharedDataStructures.publishedApID);

                            DrawControls.DrawPanelAppProcedureListBox.Remove(SharedDataStructures.publishedApID);
                            DrawControls.DrawPdfControlAppProcedureListBox.RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                            // Remove the subApCaptureAndID - can use the published App ID to find the sub app capture
                            DrawControls.SubAppCapturesList.Remove(SharedDataStructures.publishedApID);

                            // Disconnect from hub chat
                            if (SignalR.ChatHubConnection != null)
                            {
                                // The rest of the method resumes only after the disconnect
                                // completes; restartApp is async void, so its caller does not wait
                                // for this.
                                await SignalR.DisconnectChatHubAsync();
                            }

                            // Get the app id
                            int ServiceAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID;

                            // ServiceAppID is read on the line above, before this removal, because
                            // the lookup needs the registry entry that is deleted here.
                            SharedDataStructures.AppRegistryList.RemoveAll(x => x.RunningID == SharedDataStructures.publishedApID);
                            if (DrawControls.AudioPlayer != null)
                            {
                                // The audio player is stopped but kept, unlike the video player,
                                // which is set to null.
                                DrawControls.AudioPlayer.Ctlcontrols.stop();
                            }

                            // Clear empties the whole file manager list and, below, the whole
                            // audio dictionary, not only this app's entries.
                            SharedDataStructures.FileManagerList.Clear();
                            DrawControls.AppPanelBackgroundDictionary.Remove(SharedDataStructures.publishedApID);
                            DrawControls.AudioDictionary.Clear();
                            SharedDataStructures.buildArrayList.Remove(SharedDataStructures.publishedApID);

                            // The notifier's minute, hour and day handlers are detached before
                            // Dispose so it no longer calls back into this instance, and then its
                            // entry is removed.
                            if (MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID).Value != null)
                            {
                                MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID).Value.MinuteChanged -= MinuteChangedEvent;
                                MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID).Value.HourChanged -= HourChangedEvent;
                                MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID).Value.DayChanged -= DayChangedEvent;
                                MidnightNotifierDictionary.FirstOrDefault(x => x.Key == SharedDataStructures.publishedApID).Value.Dispose();
                                MidnightNotifierDictionary.Remove(SharedDataStructures.publishedApID);
                            }

                            // The app is re-registered only if no other running instance with the
                            // same AppID remains. Its new running ID is the highest existing one
                            // plus one, e.g. 3 and 5 give 6. The entry takes the current ifCoding
                            // value as its type, and ifCoding is reset to 0 afterwards. The loader
                            // is then called with that running number, and the code waits for its
                            // result.
                            if (!SharedDataStructures.AppRegistryList.Any(x => x.AppID == ServiceAppID))
                            {
                                // Service App Running ID should be the same if exists
                                // Service is unique, otherwise need to use Dictionary
                                SharedDataStructures.RunningAppNumber = SharedDataStructures.AppRegistryList.Max(x => x.RunningID) + 1;

                                // Store running app
                                SharedDataStructures.AppRegistryList.Add(new()
                                {
                                    AppID = ServiceAppID,
                                    AppType = SharedDataStructures.ifCoding,
                                    IfServiceApp = false,
                                    RunningID = SharedDataStructures.RunningAppNumber,
                                    IfTrayApp = false
                                });
                            }

                            // Load preload apps
                            bool isPublished = clientBottomPublishedApps3(ServiceAppID, SharedDataStructures.RunningAppNumber, SharedDataStructures.appName, false).Result;
                        }

                        // reset
                        SharedDataStructures.ifCoding = 0;
                        // Exceptions from clearing or disposing the panel are swallowed. The slot
                        // is set to null and compacted, and the loop breaks right after, so the
                        // shifted indexes are never visited.
                        try
                        {
                            // Clear all controls first
                            ClearAllTextBoxesInPanel(DrawControls.NewPanel2[i]);

                            // Dispose all objects within the panel
                            DrawControls.NewPanel2[i].Dispose();
                            // Set the panel to null, and clean it up; totally disposal of that panel will save resource for the app
                            DrawControls.NewPanel2[i] = null;

                            // Apply garbage clean up
                            GC.Collect();
                        }
                        catch
                        {

                        }

                        // Remove any null panel
                        DrawControls.NewPanel2.RemoveAll(i => i == null);

                        // assume it was just this one 
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
