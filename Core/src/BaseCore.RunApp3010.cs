/*
 * Opens a published app in a new window panel. The app is the one whose ID is in
 * SharedDataStructures.publishedApID when commandID3010Run2 is called. It first drops every drawn
 * control still registered under that ID. It then places the panel either from the user's
 * FirstAppWindow setting or beside an app panel that is already showing. Next it builds an outer
 * CustomPanel and an inner "App Apps" panel, appends the outer one to NewPanel2 and runs the app's
 * start, activate, service and sub-form procedures through queueProcedureLines2. publishedApID,
 * thisAppID, GlobalPublishedApID, ScreenMode and ifLoadPLine are shared state that this sequence
 * reads and rewrites as it goes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.IO;
using System.Threading.Tasks;
using System.Data.SQLite;

using File = System.IO.File;

using System.Collections;
using System.Reflection;
using NLog;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontFamily = System.Drawing.FontFamily;
using Size = System.Drawing.Size;
using Pen = System.Drawing.Pen;
using Bitmap = System.Drawing.Bitmap;
using SolidBrush = System.Drawing.SolidBrush;
using Image = System.Drawing.Image;
using Folio.Win.CustomControls;
using System.Drawing.Drawing2D;
using Application = System.Windows.Forms.Application;
using FontStyle = System.Drawing.FontStyle;
using Folio.SharedDataStructure;
using DrawControls = Folio.Win.DrawControls;
using static Folio.Win.DrawControls;

namespace Core
{
    public partial class BaseCore:BaseCoreCtlr
    {
        /// <summary>
        /// There is no await in the body, so the whole method runs on the caller's thread and the
        /// returned task is already complete. The result is true on every path that returns. The
        /// lanuchAppID parameter is not read; launchAppIDGlobal is used instead.
        /// </summary>
        async Task<bool> commandID3010Run2(int lanuchAppID, string AppName, int preLoading)
        {
            // These four values go to Color.FromArgb as alpha, red, green and blue, so the inner
            // panel's back colour is opaque white.
            int d = 255;
            int e = 255;
            int g = 255;
            int h = 255;

            int i = 0;
            // ifLoadPLine stays 1 while the app loads and is reset to 0 just before the method
            // returns.
            ifLoadPLine = 1;

            // Collects the NewPanel2 indexes of app panels that are already visible, in ascending
            // order, so the oldest can be hidden once the new panel is placed.
            Queue<int> queue = new Queue<int>();


            // For webAppType 3 or 4 nothing is built and the method only toggles ifLoadPLine.
            if (webAppType != 3 && webAppType != 4)
            {
                int maximizeApp = 0;
                int maximizedAppIndex = 0;
                int runningApp = 0;
                int callingAppId = 0;
                // Index 0 is skipped. If several app panels are visible, runningApp and
                // callingAppId end up holding the last one (the highest index), which is the one
                // the new panel is laid out against.
                for (int ij = 0; ij < NewPanel2.Count; ij++)
                {
                    if (NewPanel2[ij] != null && NewPanel2[ij].Visible == true &&
                        NewPanel2[ij].AccessibleDescription == "published Apps" && ij!=0)
                    {
                        queue.Enqueue(ij);
                        maximizeApp = 1;
                        runningApp = ij;
                        // Tag holds the app ID as text, so a non-numeric Tag makes Convert.ToInt32
                        // throw here.
                        callingAppId = Convert.ToInt32(NewPanel2[ij].Tag.ToString());
                        if (NewPanel2[ij].Tag.ToString() ==
                            SharedDataStructures.publishedApID.ToString())
                        {
                            maximizedAppIndex = 1;
                        }
                    }
                }

                // .Result blocks until clientBottomPublishedApps3 finishes, so its work is done
                // before any controls are cleared or the panel is built.
                bool result = clientBottomPublishedApps3(launchAppIDGlobal, SharedDataStructures.RunningAppNumber, AppName,
                    false).Result;


                // Clears every control list of entries whose AccessibleName is this app's ID, so a
                // relaunch starts with no stale controls. The panel and combobox lists are
                // dictionaries keyed by app ID, hence the ContainsKey checks before them.
                DrawControls.DrawLabelAppProcedureListBox.RemoveAll(x =>
                    Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                DrawControls.DrawTextboxAppProcedureListBox.RemoveAll(x =>
                    Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                if (DrawControls.DrawPanelAppProcedureListBox.ContainsKey(SharedDataStructures.publishedApID))
                {
                    DrawControls.DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].RemoveAll(x =>
                        Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                }

                if (DrawControls.DrawCustomComboboxAppProcedureListBox.ContainsKey(SharedDataStructures.publishedApID)
                )
                {
                    DrawControls.DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID]
                        .RemoveAll(x => Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                }

                DrawControls.DrawListboxAppProcedureListBox.RemoveAll(x =>
                    Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                DrawControls.DrawImageListboxAppProcedureListBox.RemoveAll(x =>
                    Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                DrawControls.DrawMapAppProcedureListBox.RemoveAll(x =>
                    Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                DrawControls.DrawWebBrowserTabControlListBox.RemoveAll(x =>
                    Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                // Only the first browser process entry mapped to this app is removed.
                uint keyToRemove = DrawControls.BrowswerProcessIDDictionary
                    .FirstOrDefault(x => x.Value == SharedDataStructures.publishedApID).Key;
                DrawControls.BrowswerProcessIDDictionary.Remove(keyToRemove);


                DrawControls.DrawPdfControlAppProcedureListBox.RemoveAll(x =>
                    Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);

                // Reads the user's preferred first window mode (0 to 3) from the local Users
                // table. That value only matters when no other app panel is visible.
                string FirstAppWindowTableName =
                    getLocalTableNameFor1001("Users", SharedDataStructures.AppID, SharedDataStructures.user_id);

                int FirstAppWindow = 0;
                string FirstAppWindowSql =
                    "select FirstAppWindow from " + FirstAppWindowTableName +
                    " where UserID = @UserID;";

                SQLiteCommand FirstAppWindowCommand = new SQLiteCommand(FirstAppWindowSql, localConnection);
                FirstAppWindowCommand.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                // The query runs twice, once for the null test and once for the value. A missing
                // row gives null rather than DBNull and reaches Convert.ToInt32, which turns null
                // into 0. A table name "0" stands for a missing Users table (getLocalTableNameFor1001),
                // which also gives 0.
                if (FirstAppWindowTableName != "0" && !(FirstAppWindowCommand.ExecuteScalar() is System.DBNull))
                {
                    FirstAppWindow = Convert.ToInt32(FirstAppWindowCommand.ExecuteScalar());
                }


                CustomPanel newPanel2 = new CustomPanel();
                // No other app is showing, so the panel takes the size and place of the chosen
                // mode. For a FirstAppWindow outside 0 to 3 the panel keeps its default bounds and
                // ScreenMode keeps its previous value.
                if (maximizeApp == 0)
                {
                    if (FirstAppWindow == 0)
                    {
                        // Mode 0 fills the form's client area with no padding and no rounded
                        // background, because ScreenMode stays 0.
                        newPanel2.Location = new Point(
                            0,
                            0);

                        newPanel2.Size = Form.ClientSize;
                        ScreenMode = 0;
                        newPanel2.ScreenMode = 0;
                    }
                    else if (FirstAppWindow == 1)
                    {
                        newPanel2.Location = new Point(
                            SharedDataStructures.AppPanelMode1X,
                            SharedDataStructures.AppPanelMode1Y);
                        newPanel2.Size = new Size(
                            SharedDataStructures.AppPanelMode1Width,
                            SharedDataStructures.AppPanelMode1Height);
                        // Mode 1 leaves 25 px above and below, while modes 2 and 3 leave 12 px.
                        // The wallpaper crop further down takes this padding off the image height.
                        newPanel2.Padding = new Padding(0, 25, 0, 25);
                        ScreenMode = 1;
                        newPanel2.ScreenMode = 1;
                    }
                    else if (FirstAppWindow == 2)
                    {
                        newPanel2.Location = new Point(
                            SharedDataStructures.AppPanelMode2X,
                            SharedDataStructures.AppPanelMode2Y);
                        newPanel2.Size = new Size(
                            SharedDataStructures.AppPanelMode2Width,
                            SharedDataStructures.AppPanelMode2Height);
                        newPanel2.Padding = new Padding(0, 12, 0, 12);
                        ScreenMode = 2;
                        newPanel2.ScreenMode = 2;
                    }
                    else if (FirstAppWindow == 3)
                    {
                        newPanel2.Location = new Point(
                            SharedDataStructures.AppPanelMode3X,
                            SharedDataStructures.AppPanelMode3Y);
                        newPanel2.Size = new Size(
                            SharedDataStructures.AppPanelMode3Width,
                            SharedDataStructures.AppPanelMode3Height);
                        newPanel2.Padding = new Padding(0, 12, 0, 12);
                        ScreenMode = 3;
                        newPanel2.ScreenMode = 3;
                    }
                    newPanel2.BackColor = Color.Transparent;
                }
                else
                {

                    // An app is already visible, so the two panels are tiled. If the existing one
                    // sits at the mode 1 or mode 2 X position, the new panel goes to the mode 3
                    // slot and the existing one is given the mode 2 size at its current location.
                    if (NewPanel2[runningApp].Location.X == SharedDataStructures.AppPanelMode1X ||
                        NewPanel2[runningApp].Location.X == SharedDataStructures.AppPanelMode2X)
                    {
                        newPanel2.Location = new Point(SharedDataStructures.AppPanelMode3X,
                            SharedDataStructures.AppPanelMode3Y);
                        newPanel2.Size = new System.Drawing.Size(SharedDataStructures.AppPanelMode3Width,
                            SharedDataStructures.AppPanelMode3Height);

                        // newPanel2.ScreenMode is not set in this branch; only the ScreenMode
                        // field changes.
                        NewPanel2[runningApp].Size = new System.Drawing.Size(SharedDataStructures.AppPanelMode2Width,
                            SharedDataStructures.AppPanelMode2Height);
                        newPanel2.Padding = new Padding(0, 12, 0, 12);
                        newPanel2.BackColor = Color.Transparent;
                        ScreenMode = 3;
                    }
                    else if (NewPanel2[runningApp].Location.X == SharedDataStructures.AppPanelMode3X)
                    {
                        // The existing panel already sits in the mode 3 slot, so the new panel
                        // takes the mode 2 slot and the existing one is resized to the mode 3
                        // size.
                        newPanel2.Location = new Point(
                            SharedDataStructures.AppPanelMode2X,
                            SharedDataStructures.AppPanelMode2Y);
                        newPanel2.Size = new Size(
                            SharedDataStructures.AppPanelMode2Width,
                            SharedDataStructures.AppPanelMode2Height);
                        NewPanel2[runningApp].Size = new System.Drawing.Size(SharedDataStructures.AppPanelMode3Width,
                            SharedDataStructures.AppPanelMode3Height);
                        newPanel2.Padding = new Padding(0, 12, 0, 12);
                        newPanel2.BackColor = Color.Transparent;
                        ScreenMode = 2;
                    }
                    else
                    {
                        // Any other position, such as a full-screen mode 0 panel, moves the
                        // existing panel to the mode 1 location with the mode 2 size and 12 px
                        // padding, and puts the new one in the mode 3 slot.
                        newPanel2.Location = new Point(
                            SharedDataStructures.AppPanelMode3X,
                            SharedDataStructures.AppPanelMode3Y);
                        newPanel2.Size = new Size(
                            SharedDataStructures.AppPanelMode3Width,
                            SharedDataStructures.AppPanelMode3Height);
                        NewPanel2[runningApp].Location = new Point(
                            SharedDataStructures.AppPanelMode1X,
                            SharedDataStructures.AppPanelMode1Y);
                        NewPanel2[runningApp].Size = new Size(
                            SharedDataStructures.AppPanelMode2Width,
                            SharedDataStructures.AppPanelMode2Height);
                        NewPanel2[runningApp].Padding = new Padding(0, 12, 0, 12);
                        newPanel2.Padding = new Padding(0, 12, 0, 12);
                        newPanel2.BackColor = Color.Transparent;
                        ScreenMode = 3;
                    }


                    //Apply Wallpaper to previously opened Apps window
                    foreach (System.Windows.Forms.Panel n in NewPanel2[runningApp].Controls.OfType<System.Windows.Forms.Panel>())
                    {
                        // "App Apps" marks the inner panel that every launched app gets
                        // (newPanel22 below). Its AccessibleName is the app ID that keys the
                        // wallpaper dictionary.
                        if (n.AccessibleDescription == "App Apps")
                        {
                            if (DrawControls.AppPanelBackgroundDictionary.ContainsKey(Convert.ToInt32(n.AccessibleName)))
                            {
                                Bitmap newAppPanelBackgroundImage =
                                    DrawControls.AppPanelBackgroundDictionary[Convert.ToInt32(n.AccessibleName)];
                                // The stored wallpaper is scaled to the existing panel's new size
                                // and not cropped, so it stretches when the aspect ratio changes.
                                newAppPanelBackgroundImage =
                                    new Bitmap(newAppPanelBackgroundImage, NewPanel2[runningApp].Width, NewPanel2[runningApp].Height);
                                SetAppPanelRoundedImageBitmap(NewPanel2[runningApp], newAppPanelBackgroundImage,
                                    12);
                                // Takes the band between the top and bottom padding for the inner
                                // panel. Example: a 600 px high panel with 12/12 padding gives a
                                // band from y 12 that is 576 px high. The X offset comes from the
                                // class field x.
                                Rectangle section1 = new Rectangle(this.x, NewPanel2[runningApp].Padding.Top,
                                    newAppPanelBackgroundImage.Width,
                                    newAppPanelBackgroundImage.Height - (NewPanel2[runningApp].Padding.Top) -
                                    (NewPanel2[runningApp].Padding.Bottom));
                                Bitmap img = newAppPanelBackgroundImage.Clone(section1,
                                    newAppPanelBackgroundImage.PixelFormat);
                                n.BackgroundImage = img;
                            }
                            else
                            {
                                // With no wallpaper stored, the outer panel gets rounded corners
                                // in the inner panel's back colour instead.
                                SetAppPanelRoundedBitmap(NewPanel2[runningApp], n.BackColor,
                                    12);
                            }
                        }
                    }


                    //For service2 app
                    if (SharedDataStructures.AppRegistryList.Any(n =>
                            n.AppType == SharedDataStructures.ifCoding && n.AppID == 100479 && n.IfServiceApp &&
                            n.CallingAppRunningID.ToString() == NewPanel2[runningApp].Tag.ToString()))
                    {
                        // Finds the running ID of the service app (AppID 100479) that the existing
                        // app called. The panel tagged with it is then resized and centred over
                        // the existing app.
                        int child1ParentRunningID = SharedDataStructures.AppRegistryList.FirstOrDefault(n =>
                            n.AppType == SharedDataStructures.ifCoding && n.AppID == 100479 && n.IfServiceApp &&
                            n.CallingAppRunningID.ToString() == NewPanel2[runningApp].Tag.ToString()).RunningID;

                        // Only the first 20 entries of NewPanel2 are searched for the service
                        // app's panel.
                        for (int ii = 0; ii < 20; ii++)
                        {
                            if (NewPanel2[ii] != null && NewPanel2[ii].Tag.ToString() ==
                                child1ParentRunningID.ToString())
                            {
                                if (SharedDataStructures.ifCoding == 1)
                                {
                                    // When ifCoding is 1 the service panel is sized from the
                                    // NewPanel container minus 100 px, but it is still centred on
                                    // the existing app panel.
                                    NewPanel2[ii].Width =
                                        NewPanel.Size.Width - 100;
                                    NewPanel2[ii].Height =
                                        NewPanel.Size.Height - 100;
                                    int left = NewPanel2[runningApp].Location.X +
                                            NewPanel2[runningApp].Width / 2 -
                                            NewPanel2[ii].Width / 2;
                                    int top = NewPanel2[runningApp].Location.Y +
                                            NewPanel2[runningApp].Height / 2 -
                                            NewPanel2[ii].Height / 2;
                                    NewPanel2[ii].Location = new Point(left, top);

                                    break;
                                }

                                // Otherwise it is 100 px smaller than the existing panel and
                                // centred on it. Example: existing panel at (100,50), 800x600,
                                // gives a 700x500 panel at (150,100).
                                NewPanel2[ii].Width = NewPanel2[runningApp].Width - 100;
                                NewPanel2[ii].Height =
                                    NewPanel2[runningApp].Height - 100;
                                int x = NewPanel2[runningApp].Location.X + NewPanel2[runningApp].Width / 2 -
                                        NewPanel2[ii].Width / 2;
                                int y = NewPanel2[runningApp].Location.Y + NewPanel2[runningApp].Height / 2 -
                                        NewPanel2[ii].Height / 2;
                                NewPanel2[ii].Location = new Point(x, y);
                                break;
                            }
                        }
                    }

                    if (callingAppId > 0)
                    {
                        int onResize = SharedDataStructures.ProcedurelinesDictionary[callingAppId]
                            .FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnResize;
                        Console.WriteLine(onResize);
                        if (onResize != 0)
                        {
                            int callingAppPublishedID = SharedDataStructures.publishedApID;
                            // queueProcedureLines2 runs in the context of publishedApID, so the
                            // calling app's ID is put there for the OnResize call and the new
                            // app's ID is restored right after.
                            SharedDataStructures.publishedApID = callingAppId;
                            queueProcedureLines2(onResize, 0, 0);
                            SharedDataStructures.publishedApID = callingAppPublishedID;
                        }
                    }

                    Console.WriteLine(queue.Count());
                    // With two or more app panels already visible, only the first one queued (the
                    // lowest index) is hidden. If exactly two were visible, the most recent one
                    // stays beside the new panel.
                    if (queue.Count() >= 2)
                    {
                        int hello = queue.Dequeue();
                        NewPanel2[hello].Visible = false;
                    }
                }


                newPanel2.Cursor = System.Windows.Forms.Cursors.Default;
                newPanel2.Visible = true;
                // The desktop app (openDesktop) is marked as the panel that other apps are placed on.
                newPanel2.AccessibleDescription = launchAppIDGlobal == SharedDataStructures.desktopAppID ? "DesktopAppPanel" : "published Apps";
                newPanel2.AccessibleDefaultActionDescription = "empty";


                // From here on, the launched app's ID is also the current and global app ID that
                // procedure execution reads.
                SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
                SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                // The header line supplies the app's name, its command ID, its start procedure (i)
                // and its OnResize procedure. If several lines match, the last one wins.
                foreach (ProcedurelinesClass mbb in SharedDataStructures.ProcedurelinesDictionary[
                             SharedDataStructures.thisAppID]
                             .Where(x => x.ProcedureID == 0 && x.ProcedureLine == 0))
                {
                    SharedDataStructures.newAppName = mbb.ResolvedDomain;
                    SharedDataStructures.appName = mbb.String1.ToString();
                    SharedDataStructures.commandID = mbb.CommandID;
                    i = mbb.CalledProcedureID;
                    onResizeValue = mbb.OnResize;
                }

                // The new panel's parent is the NewPanel container in ifCoding mode. Otherwise it
                // is the first visible desktop app panel, and if there is none no parent is set
                // here.
                if (SharedDataStructures.ifCoding == 1)
                {
                    newPanel2.Parent = NewPanel;
                }
                else
                {
                    for (int j = 0; j < NewPanel2.Count; j++)
                    {
                        if (NewPanel2[j] != null && NewPanel2[j].Visible == true &&
                            NewPanel2[j].AccessibleName == "DesktopAppPanel")
                        {
                            newPanel2.Parent = NewPanel2[j];
                            break;
                        }
                    }
                }

                // Modes 1 to 3 get a white rounded-rectangle background. The corner radius is
                // width / 60 in integer division, so a 1200 px panel gets 20 px corners.
                if (ScreenMode > 0)
                {
                    Bitmap roundimage = new Bitmap(newPanel2.Width, newPanel2.Height);
                    using (Graphics gpr = Graphics.FromImage(roundimage))
                    {
                        Rectangle rect =
                            new Rectangle(0, 0, newPanel2.Width,
                                newPanel2.Height);

                        gpr.SmoothingMode = SmoothingMode.AntiAlias;
                        RoundRectangle.FillRoundedRectangle(gpr, new SolidBrush(Color.White),
                            rect, newPanel2.Width / 60);
                    }

                    newPanel2.BackgroundImage = roundimage;
                }


                // SetStyle is protected on Control, so reflection is used to turn on double
                // buffering, user painting and transparent back colours for both panels.
                newPanel2.GetType().GetMethod("SetStyle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(
                    newPanel2,
                    new object[]
                    {
                        ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                        ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor,
                        true
                    });
                // The inner panel starts at 0x0. It fills the outer panel only through the Dock =
                // Fill set in the non-1000 branch further down.
                System.Windows.Forms.Panel newPanel22 = new System.Windows.Forms.Panel();
                newPanel2.Controls.Add(newPanel22);
                newPanel22.GetType().GetMethod("SetStyle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(
                    newPanel22,
                    new object[]
                    {
                        ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                        ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor,
                        true
                    });
                newPanel22.Visible = true;
                newPanel22.Size = new System.Drawing.Size(0, 0);
                newPanel22.BackColor = Color.FromArgb(d, e, g, h);
                newPanel22.Click += selectActiveApp;
                newPanel22.DoubleClick += selectActiveAppDoubleClick;
                newPanel22.Tag =
                    SharedDataStructures.publishedApID.ToString();
                // This "App Apps" description and the app-ID AccessibleName are what the wallpaper
                // step above looks for when a later app is tiled beside this one.
                newPanel22.AccessibleDescription = "App Apps";
                newPanel22.PreviewKeyDown +=
                    new System.Windows.Forms.PreviewKeyDownEventHandler(this.newPanel2_PreviewKeyDown);
                newPanel22.AccessibleName = SharedDataStructures.publishedApID.ToString();



                newPanel2.Click += selectActiveApp;
                newPanel2.DoubleClick += selectActiveAppDoubleClick;
                newPanel2.Tag = SharedDataStructures.publishedApID.ToString();
                // The desktop app's panel is named "DesktopAppPanel", which is the name the parent
                // search above matches for apps opened after it.
                newPanel2.AccessibleName = newPanel2.AccessibleDescription == "DesktopAppPanel" ? "DesktopAppPanel" : SharedDataStructures.publishedApID.ToString();
                newPanel2.PreviewKeyDown +=
                    new System.Windows.Forms.PreviewKeyDownEventHandler(this.newPanel2_PreviewKeyDown);

                newPanel2.Focus();
                newPanel2.BringToFront();

                // ifTemplate is 1 whenever a template ID is set, and 0 otherwise.
                if (SharedDataStructures.templateID == 0)
                {
                    SharedDataStructures.ifTemplate = 0;
                }
                else
                {
                    SharedDataStructures.ifTemplate = 1;
                }


                if (preLoading == 0)
                    newPanel2.Visible = true;



                // The panel is appended, so it has the highest index for the visibility scans in
                // later launches.
                NewPanel2.Add(newPanel2);
                int preLoadingAppID = SharedDataStructures.publishedApID;

                // App ID 1000 runs its start procedure straight away, and its inner panel keeps
                // its 0x0 size.
                if (SharedDataStructures.publishedApID == 1000)
                {
                    SharedDataStructures.publishedApID = preLoadingAppID;
                    queueProcedureLines2(i, 0, 0);
                }
                else
                {
                    SharedDataStructures.publishedApID = preLoadingAppID;
                    // The stopwatch is restarted before each queueProcedureLines2 call, so each
                    // call is timed from zero.
                    queueprocedurelineWatch.Reset();
                    queueprocedurelineWatch.Start();
                    // Procedure -1 is run before the start procedure and before the inner panel is
                    // docked to fill.
                    queueProcedureLines2(-1, 0, 0);
                    newPanel22.Dock = DockStyle.Fill;
                    if (myNewThread != null)
                    {
                        // Blocks until myNewThread finishes, so the start procedure does not begin
                        // while that task is still running.
                        Task.WaitAll(myNewThread);
                    }

                    queueprocedurelineWatch.Reset();
                    queueprocedurelineWatch.Start();
                    queueProcedureLines2(i, 0, 0);
                }

                // The header line's onActivate procedure runs once after start-up, when it is
                // positive. The null-conditional gives null when the app has no header line.
                int? onActivateCalu = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                    .FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0)?.onActivate;
                if (onActivateCalu != null && onActivateCalu.Value > 0)
                {
                    SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;

                    SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                    queueProcedureLines2(onActivateCalu.Value, 0, 0);
                }

                // The app ID is read again after the procedures above have run, and the queued
                // service call below uses that value.
                preLoadingAppID = SharedDataStructures.publishedApID;
                if (preLoading == 0)
                {
                    // Counts active (uncommented) 9995 lines whose Integer1 is neither 1 nor 9.
                    // These lines are only acted on when the app is not preloading.
                    int serviceForegroundCallCounter = SharedDataStructures
                        .ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .Count(x => x.CommandID == 9995 && x.Commented == 0 &&
                                    (x.Integer1 != 1 && x.Integer1 != 9));

                    if (serviceForegroundCallCounter > 0)
                    {
                        // Only the first active 9995 line's procedure is called. That line uses
                        // the same Integer1 filter as the count above.
                        int callServiceAppProcedureID = SharedDataStructures
                            .ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                            .FirstOrDefault(x => x.CommandID == 9995 && x.Commented == 0 &&
                                                 (x.Integer1 != 1 && x.Integer1 != 9)).ProcedureID;

                        // Double7 is set to 1 on every active 9995 line, whatever its Integer1. It
                        // stays 1 until the queued call below has run that procedure.
                        SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                            .Where(x => x.CommandID == 9995 && x.Commented == 0).ToList()
                            .ForEach(c => c.Double7 = 1);
                        // BeginInvoke queues the call on the form's thread and returns, so the
                        // service procedure runs later and this method does not wait for it.
                        Task.Run(() =>
                        {
                            Form.BeginInvoke(new Action(() =>
                            {
                                // publishedApID is restored after the call, so the 9995 lines
                                // reset to 0 belong to the same app whose lines were set to 1.
                                queueProcedureLines2(callServiceAppProcedureID, 0, preLoadingAppID);
                                SharedDataStructures.publishedApID = preLoadingAppID;
                                SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                                    .Where(x => x.CommandID == 9995 && x.Commented == 0).ToList()
                                    .ForEach(c => c.Double7 = 0);
                            }));
                        });
                    }
                }




                // Runs the procedure called by the first 6041 line with Integer1 540 (the sub-form
                // activate handler), whether or not the app is preloading.
                int? indexWithOnSubFormActivate = SharedDataStructures
                    .ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                    .FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 540)?.CalledProcedureID;
                if (indexWithOnSubFormActivate != null && indexWithOnSubFormActivate.Value > 0)
                {
                    queueProcedureLines2(indexWithOnSubFormActivate.Value, 0, preLoadingAppID);
                }
            }

            // Marks the load as finished for code that checks ifLoadPLine.
            ifLoadPLine = 0;
            return true;
        }
    }
}
