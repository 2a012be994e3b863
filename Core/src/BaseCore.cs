/*
 * Drives the desktop login window, the logout and close database calls, and an animated carousel
 * of sub-app screen captures drawn into a PictureBox. loadDeskTopLoginScreen does its work only
 * while ifDesktopBuilt is 0. It loads the running app's data synchronously, queues procedure
 * lines, dismisses the splash screen, sizes the main form by fullScreenMode and starts a 10-second
 * resolution poll. The carousel methods share DrawControls.SubAppCapturesList,
 * SubAppCapturesCurrentIndex and the mainX, mainY, mainAppWidth, mainAppHeight and frameNumber
 * fields. MoveLeft or MoveRight sets the start geometry and starts a 5 ms timer whose tick redraws
 * the captures each frame; when the slide ends, the tick calls refresh2 to draw the resting layout
 * and record each capture's rectangle in CaptureRegionList.
 */
using System.Web;
using System.Xml.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using HtmlAgilityPack;
using Folio.Win;
using Folio.Win.CustomControls;
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.SharedDataStructures;


namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Static, so one value is shared by every BaseCore instance; it holds the lambda last
        /// attached to MoveLeftAnimationTimer.Tick so the next MoveLeft can detach it before
        /// attaching a new one.
        /// </summary>
        private static EventHandler moveLeftTickHandler;
        /// <summary>
        /// Same role as moveLeftTickHandler, for MoveRightAnimationTimer.Tick and MoveRight.
        /// </summary>
        private static EventHandler moveRightTickHandler;
        /// <summary>
        /// Setting ifDesktopBuilt to 1 before any other step makes later calls return at once while
        /// the flag stays 1. Declared async void but it contains no await, so it runs to the end on
        /// the caller's thread and blocks while app data loads.
        /// </summary>
        protected async void loadDeskTopLoginScreen()
        {
            if (ifDesktopBuilt == 0)
            {
                Stopwatch sw = new Stopwatch();
                ifDesktopBuilt = 1;
                // The load below starts from empty component and SQL construction lists.
                AppComponentsList.Clear();
                SQLConstructionList.Clear();
                publishedApID = 1001;
                appName = "Desktop";
                appType = "Desktop";
                // appType ends as Coding when ifCoding is 1 and Publish otherwise, so the Desktop
                // value assigned just above never stands.
                if (ifCoding == 1)
                {
                    appType = "Coding";
                }
                else
                {
                    appType = "Publish";
                }
                // publishedApID ends as RunningAppNumber, replacing 1001; checkChangeResolution
                // later matches NewPanel2 tags against this value.
                publishedApID = RunningAppNumber;

                // BackgroundWorker1_DoWork contains no await, so its body completes inside this
                // call and Wait returns on an already finished task.
                Task<bool> loadTask = BackgroundWorker1_DoWork();
                loadTask.Wait();
                // Both queue calls run after the app data is loaded, with -1 first and then 1.
                queueProcedureLines2(-1, 0, 0);
                queueProcedureLines2(1, 0, 0);

                // The splash form is found by its Name among open forms, and disposal runs through
                // Invoke on the thread that owns that form; this expects a form named splash to be
                // open.
                var splashOpenForms = Application.OpenForms.Cast<Form>().Where(x => x.Name == "splash");
                var splashForm = splashOpenForms.FirstOrDefault();
                splashForm.Invoke((MethodInvoker)delegate
                {
                    SplashScreen.SplashScreenInstance.Dispose();
                });

                // Mode 1 covers the whole primary screen with no border, mode 2 gives a centred
                // fixed dialog, and any other value gives a fixed dialog at (3,3) inset from
                // DrawControls.screen. In every case LoginPanel is sized to match the form.
                if (fullScreenMode == 1)
                {
                    Form.WindowState = FormWindowState.Normal;
                    Form.FormBorderStyle = FormBorderStyle.None;
                    Form.Bounds = Screen.PrimaryScreen.Bounds;
                    Form.Size = Screen.PrimaryScreen.Bounds.Size;
                    DrawControls.LoginPanel.Size = Form.Size;
                }
                else if (fullScreenMode == 2)
                {
                    int width = Screen.PrimaryScreen.WorkingArea.Width;
                    int height = Screen.PrimaryScreen.WorkingArea.Height;

                    // Example: a 1920x1040 working area gives a 960x1040 window.
                    int newWidth = width / 2;
                    int newHeight = height;

                    Form.FormBorderStyle = FormBorderStyle.FixedDialog;
                    Form.Size = new Size(newWidth, newHeight);
                    Form.StartPosition = FormStartPosition.CenterScreen;
                    DrawControls.LoginPanel.Size = Form.Size;
                }
                else
                {
                    Form.WindowState = FormWindowState.Normal;
                    Form.FormBorderStyle = FormBorderStyle.FixedDialog;
                    Form.Location = new Point(3, 3);
                    // Example: a 1920x1080 screen gives a 1914x1040 window, leaving 3 pixels at
                    // the right and 37 below.
                    Form.Size = new Size(DrawControls.screen.Width - 6, DrawControls.screen.Height - 40);
                    DrawControls.LoginPanel.Size = Form.Size;
                    Console.WriteLine(Form.Width);
                }
                Form.Opacity = 100;
                Form.Activate();
                Form.BringToFront();
                BringFormToFront();

                // These bounds become the baseline that checkChangeResolution compares against
                // every 10,000 ms.
                resolution = Screen.PrimaryScreen.Bounds;
                System.Windows.Forms.Timer checkResolutionTimer = new System.Windows.Forms.Timer();
                checkResolutionTimer.Tick += new EventHandler(checkChangeResolution);
                checkResolutionTimer.Interval = 10000;
                checkResolutionTimer.Start();
            }
        }

        /// <summary>
        /// Returns true when clientBottomPublishedApps3 reports success; .Result blocks until that
        /// call finishes. Client database data is loaded only when ProcedurelinesDictionary has no
        /// entry for RunningAppNumber, so a repeated call does not reload it.
        /// </summary>
        private async Task<bool> BackgroundWorker1_DoWork()
        {
            bool ifFetchedLoginAppData = false;
            if (clientBottomPublishedApps3(PredesktopAppID, RunningAppNumber, null, false).Result)
            {
                ifFetchedLoginAppData = true;
            }

            if (!(ProcedurelinesDictionary.ContainsKey(RunningAppNumber)))
            {
                LoadDatafromClientDBToDataStructure(PredesktopAppID, RunningAppNumber);
            }
            return ifFetchedLoginAppData;
        }

        /// <summary>
        /// resolution is updated only inside the visible-panel branch. A change made while
        /// LoginPanel, NewPanel and the matching NewPanel2 panel are all hidden is therefore
        /// detected again on each tick until one of them is shown.
        /// </summary>
        private void checkChangeResolution(object sender, EventArgs e)
        {
            Rectangle currentResolution = Screen.PrimaryScreen.Bounds;
            // The NewPanel2 entry for this app is the one whose Tag text equals publishedApID as
            // text.
            CustomPanel newPanel2 = DrawControls.NewPanel2.FirstOrDefault(x => x.Tag.ToString() == publishedApID.ToString());

            if (resolution != currentResolution)
            {
                if (DrawControls.LoginPanel.Visible == true || DrawControls.NewPanel.Visible == true || newPanel2.Visible == true)
                {
                    DrawControls.LoginPanel.Size = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                    DrawControls.LoginPanel.Size = Form.Size;
                    for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                    {
                        if (DrawControls.NewPanel2[i] != null)
                        {
                            newPanel2.Size = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                        }
                    }
                    // The onResizeValue procedure is queued after the resizing, and only then do
                    // the new bounds become the baseline.
                    queueProcedureLines2(onResizeValue, 0, 0);
                    resolution = Screen.PrimaryScreen.Bounds;
                }
            }
        }

        /// <summary>
        /// Closes the current user's open session, the entry in UserLoginSessions with no
        /// LogoutTimeUTC. It sends start, end and duration on both the UTC and client-local clocks
        /// to the history.new_UserSessionsEnd stored procedure, then drops the session from the
        /// in-memory list.
        /// </summary>
        public void userLogOutSessionRecord()
        {
            var session = UserLoginSessions.Where(s => s.UserID == user_id && s.LogoutTimeUTC == null).FirstOrDefault();
            DateTime currentDatetimeUTC = Time.UTC();
            DateTime currentDatetimeClient = DateTime.Now;
            DateTime LogintimeUTC = session.LoginTimeUTC;
            DateTime logintimeClient = session.LoginTimeClient;
            // Each duration is end minus start on its own clock; for example, a 09:00 UTC login
            // ended at 10:30 UTC gives 01:30:00.
            TimeSpan UTCDiff = currentDatetimeUTC - LogintimeUTC;
            TimeSpan clientDiff = currentDatetimeClient - logintimeClient;
            // con and cmd are fields reassigned here; the using block closes the connection
            // whether the call ends normally or throws.
            using (con = new MySql.Data.MySqlClient.MySqlConnection(connectionString))
            {
                con.Open();
                cmd = new MySql.Data.MySqlClient.MySqlCommand("history.new_UserSessionsEnd", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;


                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("InputMacAddressIn", macAddress));
                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("InputUserID", user_id));
                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("UTCSessionStartIn", LogintimeUTC));
                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("ClientSessionStartIn", logintimeClient));
                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("UTCSessionEndIn", currentDatetimeUTC));
                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("ClientSessionEndIn", currentDatetimeClient));
                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("UTCSessionDurationIn", UTCDiff));
                cmd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("ClientSessionDurationIn", clientDiff));

                cmd.ExecuteNonQuery();
            }

            // Removal comes after ExecuteNonQuery, so if the database call throws, the session
            // stays in the list.
            SharedDataStructures.UserLoginSessions.Remove(session);
        }


        /// <summary>
        /// Runs the logout steps one after another, each awaited before the next starts. These are
        /// two SQL scripts built from user_id, then dE1_U_1_Desktop, clientBottomPublishedApps3
        /// with 0, the session end-time update and dE1_U_2_Desktop. Being async void, it cannot be
        /// awaited by its caller.
        /// </summary>
        public override async void AppLogOut()
        {
            // Each script is a ---SQL--- header line, a SET with the user_id value written into
            // the text, and a CALL, joined by newlines; with user_id 7 the second line reads SET
            // @UserID = 7.
            await clientBottomCoding1("---SQL---" + "\n" + "SET @UserID = " + user_id + "\n" + "CALL dbo.dE1_I_User_Logout(@UserID)");
            await clientBottomCoding1("---SQL---" + "\n" + "SET @UserID = " + user_id + "\n" + "CALL dbo.dE1_I_User_LogoutSession(@UserID)");
            await clientBottomSQLCallXX("dE1_U_1_Desktop", null, false);
            await clientBottomPublishedApps3(0, RunningAppNumber, null, false);
            await clientCtlr.clientBottomCommonSQLs("dE1_U_Log_Users_UpdateSessionEndTime", null, null, null, null, null);
            await clientBottomSQLCallXX("dE1_U_2_Desktop", null, false);

        }

        /// <summary>
        /// Runs the same sequence as AppLogOut, in the same order.
        /// </summary>
        public override async void AppClose()
        {
            await clientBottomCoding1("---SQL---" + "\n" + "SET @UserID = " + user_id + "\n" + "CALL dbo.dE1_I_User_Logout(@UserID)");
            await clientBottomCoding1("---SQL---" + "\n" + "SET @UserID = " + user_id + "\n" + "CALL dbo.dE1_I_User_LogoutSession(@UserID)");
            await clientBottomSQLCallXX("dE1_U_1_Desktop", null, false);
            await clientBottomPublishedApps3(0, RunningAppNumber, null, false);
            await clientCtlr.clientBottomCommonSQLs("dE1_U_Log_Users_UpdateSessionEndTime", null, null, null, null, null);
            await clientBottomSQLCallXX("dE1_U_2_Desktop", null, false);
        }

        /// <summary>
        /// Draws the resting carousel into extractedBitmap: the current capture and up to two
        /// before it, all at half the panel size and the same height. It also records where each
        /// one landed in CaptureRegionList. AppCapture is a blank bitmap of the mode-1 panel size
        /// and is used only for its dimensions.
        /// </summary>
        public void refresh2(PictureBox CapturePanel)
        {
            Bitmap AppCapture = new Bitmap(SharedDataStructures.AppPanelMode1Width, SharedDataStructures.AppPanelMode1Height);
            extractedBitmap = new Bitmap(AppCapture.Width, AppCapture.Height);
            // Example for a 1200x800 panel: each capture is drawn 600x400 at y 200, and the
            // current one at x 300.
            int baseAppWidth = AppCapture.Width / 2;
            int baseAppHeight = AppCapture.Height / 2;
            int baseX = AppCapture.Width / 4;
            int baseY = AppCapture.Height / 4;

            Stack<int> xStack = new Stack<int>();
            Stack<int> yStack = new Stack<int>();
            Stack<int> appWidthStack = new Stack<int>();
            Stack<int> appHeightStack = new Stack<int>();
            Stack<Bitmap> bitmapStack = new Stack<Bitmap>();
            Stack<int> appIdStack = new Stack<int>();

            int i = 2;
            int j = 1;

            // The range is clamped at zero, so index 0 or 1 gives one or two captures instead of
            // three; index 5 gives indexes 5, 4 and 3.
            int minIndex = (DrawControls.SubAppCapturesCurrentIndex - i) < 0 ? 0 : DrawControls.SubAppCapturesCurrentIndex - i;

            for (int k = DrawControls.SubAppCapturesCurrentIndex; k >= minIndex; k -= j)
            {
                // ElementAt walks the dictionary's enumeration, so k is a position in that order,
                // not a key.
                var kvp = DrawControls.SubAppCapturesList.ElementAt(k);

                xStack.Push(baseX);
                yStack.Push(baseY);
                appWidthStack.Push(baseAppWidth);
                appHeightStack.Push(baseAppHeight);
                bitmapStack.Push(kvp.Value);
                appIdStack.Push(kvp.Key);

                // Each earlier capture sits at three quarters of the previous x: 300, 225, then
                // 169 for a 1200-wide panel (225 - 56 with integer division).
                baseX = baseX - (baseX / 4);
            }

            int x = 0;
            int y = 0;
            int appWidth = 0;
            int appHeight = 0;
            float transparentDegree = 1;
            Bitmap bitMap = null;
            int l = 1;

            // The stacks reverse the order, so the oldest capture is drawn first and the current
            // one last, on top.
            while (xStack.Count > 0)
            {
                x = xStack.Pop();
                y = yStack.Pop();
                appWidth = appWidthStack.Pop();
                appHeight = appHeightStack.Pop();
                bitMap = bitmapStack.Pop();
                int key = appIdStack.Pop();

                using (Graphics g = Graphics.FromImage(extractedBitmap))
                {

                    ColorMatrix matrix = new ColorMatrix();
                    // Matrix33 scales alpha; at 1 every capture is drawn fully opaque.
                    matrix.Matrix33 = transparentDegree;
                    ImageAttributes imgAttributes = new ImageAttributes();
                    imgAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    Rectangle rect = new Rectangle(x, y, appWidth, appHeight);

                    // The source rectangle is the full AppCapture size, so each capture is scaled
                    // from that size down to the half-size destination.
                    g.DrawImage(bitMap, rect, 0, 0, AppCapture.Width, AppCapture.Height, GraphicsUnit.Pixel, imgAttributes);

                    // A key already present has its rectangle replaced, so each app id keeps only
                    // its latest region.
                    if (!DrawControls.CaptureRegionList.ContainsKey(key))
                    {
                        DrawControls.CaptureRegionList.Add(key, rect);
                    }
                    else
                    {
                        DrawControls.CaptureRegionList.Remove(key);
                        DrawControls.CaptureRegionList.Add(key, rect);
                    }
                    l++;
                }

            }
            // Refresh and Update repaint the panel immediately instead of waiting for the message
            // loop.
            CapturePanel.Image = extractedBitmap;
            CapturePanel.Refresh();
            CapturePanel.Update();
        }

        /// <summary>
        /// Starts the leftward slide from W/4 + W/8, an eighth of the capture width right of
        /// refresh2's resting x; for a 1200-wide capture that is 450 against 300. Each tick then
        /// moves it 15 pixels left.
        /// </summary>
        public void MoveLeft(PictureBox capturePanel, Bitmap newCapture)
        {
            int size = DrawControls.SubAppCapturesList.Count();
            size -= 1;

            // The dictionary is rebuilt from a copy of its own entries, keeping every key and
            // value.
            var KVPList = DrawControls.SubAppCapturesList.ToList();
            if (KVPList.Count > 0)
            {
                var lastItem = KVPList.Last();
                DrawControls.SubAppCapturesList = KVPList.ToDictionary(kv => kv.Key, kv => kv.Value);
                Console.WriteLine($"Removed the last item with key {lastItem.Key}");
            }

            // Geometry here comes from the appCapture field, while refresh2 sizes from
            // AppPanelMode1Width and AppPanelMode1Height.
            Bitmap AppCapture = appCapture;
            extractedBitmap = new Bitmap(AppCapture.Width, AppCapture.Height);
            mainAppWidth = AppCapture.Width / 2;
            mainAppHeight = AppCapture.Height / 2;
            mainX = (AppCapture.Width / 4) + (mainAppWidth / 4);
            mainY = AppCapture.Height / 4;

            // Each call replaces the Tick handler attached by the previous call.
            MoveLeftAnimationTimer.Interval = 5;
            MoveLeftAnimationTimer.Tick -= moveLeftTickHandler;
            moveLeftTickHandler = (object sender, EventArgs e) => AnimationMoveLeftTimer_Tick(sender, e, capturePanel);
            MoveLeftAnimationTimer.Tick += moveLeftTickHandler;
            MoveLeftAnimationTimer.Start();
        }

        /// <summary>
        /// Rebuilds the dictionary so that key is inserted before all existing entries: a new
        /// dictionary is filled with key and then the rest, and the original is cleared and
        /// refilled in that order. If key is already present, Add throws before Clear, so the
        /// original is left as it was.
        /// </summary>
        static void AddItemAtStart(Dictionary<int, Bitmap> dictionary, int key, Bitmap value)
        {
            Dictionary<int, Bitmap> tempDictionary = new Dictionary<int, Bitmap>
        {
            { key, value }
        };

            foreach (var kvp in dictionary)
            {
                tempDictionary.Add(kvp.Key, kvp.Value);
            }

            dictionary.Clear();
            foreach (var kvp in tempDictionary)
            {
                dictionary.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Starts the rightward slide from refresh2's resting x of W/4 (300 for a 1200-wide
        /// capture), moving 15 pixels right per tick. The Tick handler is swapped as in MoveLeft,
        /// and the lambda carries capturePanel and newCapture into each tick.
        /// </summary>
        public void MoveRight(PictureBox capturePanel, Bitmap newCapture)
        {
            Bitmap AppCapture = appCapture;
            extractedBitmap = new Bitmap(AppCapture.Width, AppCapture.Height);
            mainAppWidth = AppCapture.Width / 2;
            mainAppHeight = AppCapture.Height / 2;
            mainX = (AppCapture.Width / 4);
            mainY = AppCapture.Height / 4;

            MoveRightAnimationTimer.Interval = 5;
            MoveRightAnimationTimer.Tick -= moveRightTickHandler;
            moveRightTickHandler = (object sender, EventArgs e) => AnimationMoveRightTimer_Tick(sender, e, capturePanel, newCapture);
            MoveRightAnimationTimer.Tick += moveRightTickHandler;
            MoveRightAnimationTimer.Start();
        }

        /// <summary>
        /// Draws one frame of the rightward slide. The layout uses mainX as it was on entry and
        /// only then advances it by speed, so the first frame shows the start position.
        /// </summary>
        private void AnimationMoveRightTimer_Tick(object sender, EventArgs e, PictureBox capturePanel, Bitmap newCapture)
        {
            int speed = 15;
            Stack<int> xStack = new Stack<int>();
            Stack<int> yStack = new Stack<int>();
            Stack<int> appWidthStack = new Stack<int>();
            Stack<int> appHeightStack = new Stack<int>();
            Stack<Bitmap> bitmapStack = new Stack<Bitmap>();
            Stack<int> appIdStack = new Stack<int>();

            int baseX = mainX;
            int i = 2;
            int j = 1;

            int minIndex = (DrawControls.SubAppCapturesCurrentIndex - i) < 0 ? 0 : DrawControls.SubAppCapturesCurrentIndex - i;

            for (int k = DrawControls.SubAppCapturesCurrentIndex; k >= minIndex; k -= j)
            {
                var kvp = DrawControls.SubAppCapturesList.ElementAt(k);

                xStack.Push(baseX);
                yStack.Push(mainY);
                appWidthStack.Push(mainAppWidth);
                appHeightStack.Push(mainAppHeight);
                bitmapStack.Push(kvp.Value);
                appIdStack.Push(kvp.Key);

                // Same spacing as refresh2: each older capture sits at three quarters of the
                // previous x.
                baseX = baseX - (baseX / 4);

            }

            mainX += speed;

            int x = 0;
            int y = 0;
            int appWidth = 0;
            int appHeight = 0;
            float transparentDegree = 1;
            Bitmap bitMap = null;
            int l = 1;

            // The frame is built in a temporary bitmap that is disposed at the end of the block,
            // so the panel is given a copy.
            using (Bitmap bitMap2 = new Bitmap(appCapture.Width, appCapture.Height))
            {
                while (xStack.Count > 0)
                {
                    x = xStack.Pop();
                    y = yStack.Pop();
                    appWidth = appWidthStack.Pop();
                    appHeight = appHeightStack.Pop();
                    bitMap = bitmapStack.Pop();
                    int key = appIdStack.Pop();

                    using (Graphics g = Graphics.FromImage(bitMap2))
                    {

                        ColorMatrix matrix = new ColorMatrix();
                        matrix.Matrix33 = transparentDegree;
                        ImageAttributes imgAttributes = new ImageAttributes();
                        imgAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                        Rectangle destRect = new Rectangle(x, y, appWidth, appHeight);

                        g.DrawImage(bitMap, destRect, 0, 0, appCapture.Width, appCapture.Height, GraphicsUnit.Pixel, imgAttributes);
                        l++;
                    }

                }
                capturePanel.Image = new Bitmap(bitMap2);
                capturePanel.Refresh();
                capturePanel.Update();
            }

            // frameNumber counts pixels moved and is shared with the left tick; the slide stops
            // once it reaches a sixteenth of the capture width. For width 1200 the limit is 75,
            // reached after 5 ticks, with frames drawn at x 300, 315, 330, 345 and 360.
            frameNumber += speed;

            if (frameNumber >= appCapture.Width / 16)
            {
                // At the end the timer stops, the frame counters return to zero, and refresh2
                // redraws the resting layout with the current capture at a quarter of
                // AppPanelMode1Width.
                MoveRightAnimationTimer.Stop();
                frameWidth = 0;
                frameHeight = 0;
                frameNumber = 0;
                frameX = 0;
                frameY = 0;

                int size = DrawControls.SubAppCapturesList.Count();
                size -= 1;

                // As in MoveLeft, the dictionary is rebuilt from a copy of its own entries with
                // the same keys and values.
                var KVLList2 = DrawControls.SubAppCapturesList.ToList();
                if (KVLList2.Count > 0)
                {
                    var lastItem = KVLList2.First();
                    DrawControls.SubAppCapturesList = KVLList2.ToDictionary(kv => kv.Key, kv => kv.Value);
                    Console.WriteLine($"Removed the last item with key {lastItem.Key}");
                }
                refresh2(capturePanel);
            }
        }

        /// <summary>
        /// Returns a new bitmap of the given size with the whole source stretched to fill it using
        /// bicubic interpolation, so aspect ratio is not kept. The source is not disposed, and the
        /// caller owns the result.
        /// </summary>
        public Bitmap resizeBitmap(Bitmap bitmap, int width, int height)
        {
            Bitmap sImg = bitmap;
            int sWidth = width;
            int sHeight = height;

            Bitmap tImg = new Bitmap(sWidth, sHeight);
            using (Graphics gpTrans = Graphics.FromImage(tImg))
            {
                gpTrans.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gpTrans.DrawImage(sImg, 0, 0, sWidth, sHeight);
            }
            return tImg;
        }

        /// <summary>
        /// Draws one frame of the leftward slide, mirroring the right tick: the layout comes from
        /// mainX on entry, then mainX decreases by speed.
        /// </summary>
        private void AnimationMoveLeftTimer_Tick(object sender, EventArgs e, PictureBox capturePanel)
        {
            int speed = 15;
            Stack<int> leftStack = new Stack<int>();
            Stack<int> topStack = new Stack<int>();
            Stack<int> widthStack = new Stack<int>();
            Stack<int> heightStack = new Stack<int>();
            Stack<Bitmap> imageStack = new Stack<Bitmap>();
            Stack<int> idStack = new Stack<int>();

            int currentX = mainX;
            int depth = 2;
            int step = 1;

            int firstIndex = (DrawControls.SubAppCapturesCurrentIndex - depth) < 0 ? 0 : DrawControls.SubAppCapturesCurrentIndex - depth;

            for (int index = DrawControls.SubAppCapturesCurrentIndex; index >= firstIndex; index -= step)
            {
                var capture = DrawControls.SubAppCapturesList.ElementAt(index);

                leftStack.Push(currentX);
                topStack.Push(mainY);
                widthStack.Push(mainAppWidth);
                heightStack.Push(mainAppHeight);
                imageStack.Push(capture.Value);
                idStack.Push(capture.Key);

                // From a 1200-wide start this gives x 450, 338 and 254 for the current capture and
                // the two before it.
                currentX -= currentX / 4;
            }

            mainX -= speed;

            int left = 0;
            int top = 0;
            int drawWidth = 0;
            int drawHeight = 0;
            float opacity = 1;
            Bitmap source = null;
            int drawCount = 1;

            using (Bitmap frame = new Bitmap(appCapture.Width, appCapture.Height))
            {
                while (leftStack.Count > 0)
                {
                    left = leftStack.Pop();
                    top = topStack.Pop();
                    drawWidth = widthStack.Pop();
                    drawHeight = heightStack.Pop();
                    source = imageStack.Pop();
                    int appId = idStack.Pop();

                    using (Graphics g = Graphics.FromImage(frame))
                    {
                        ColorMatrix matrix = new ColorMatrix();
                        matrix.Matrix33 = opacity;
                        ImageAttributes imgAttributes = new ImageAttributes();
                        imgAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                        Rectangle target = new Rectangle(left, top, drawWidth, drawHeight);

                        g.DrawImage(source, target, 0, 0, appCapture.Width, appCapture.Height, GraphicsUnit.Pixel, imgAttributes);
                        drawCount++;
                    }
                }
                capturePanel.Image = new Bitmap(frame);
                capturePanel.Refresh();
                capturePanel.Update();
            }

            // With the same limit of a sixteenth of the width, a 1200-wide capture gets 5 frames
            // with the current capture at x 450, 435, 420, 405 and 390; refresh2 then restores the
            // resting layout.
            frameNumber += speed;

            if (frameNumber >= appCapture.Width / 16)
            {
                MoveLeftAnimationTimer.Stop();
                frameWidth = 0;
                frameHeight = 0;
                frameNumber = 0;
                frameX = 0;
                frameY = 0;
                refresh2(capturePanel);
            }
        }
    }

}
