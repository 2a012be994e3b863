/*
 * Starts the app as a single instance: Main claims a named mutex and an instance lock, builds
 * configuration through the lazily cached AppSettings, initialises logging, creates the tray icons
 * and runs the main form until it closes, then releases icons, logs and mutex. Status messages
 * live as a List<string> in the status tray icon's Tag. ShowStatusMessages prepends to that list
 * and copies the newest entry to the icon text and to the main form's status menu item, and
 * clicking the icon shows the list and offers to clear it. MainForm holds only a weak reference to
 * the main form. Help opens from a configured URL and falls back to a local HTML file.
 */
#define DEBUG
namespace Core
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Extensions.Configuration;
    using Folio.SharedDataStructure;

    /// <summary>
    /// Folio main application class that contains the main loop.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Cache for the configuration built on the first read of AppSettings; it is never rebuilt
        /// afterwards.
        /// </summary>
        private static IConfiguration appSettings;
        /// <summary>
        /// Global icon to show status messages.
        /// </summary>
        public static NotifyIcon notifyIconNew;
        /// <summary>
        /// Tray icon that carries status messages: its Tag holds the message list and it is shown
        /// only while that list is non-empty. It stays null if InitNotifyIcon fails, which turns
        /// ShowStatusMessages into a no-op.
        /// </summary>
        public static NotifyIcon notifyIcon;
        private static ContextMenuStrip contextMenuStrip1;
        private static ToolStripMenuItem openToolStripMenuItem;
        private static ToolStripMenuItem exitToolStripMenuItem;

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Add handlers to log unhandled exceptions
            void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                #region get line number
                // Frame 0 of a stack trace built from the exception is the innermost frame, where
                // the exception was thrown; file name and line come back only when symbol files
                // are available, otherwise null and 0.
                var st = new System.Diagnostics.StackTrace(e.Exception, true);
                var frame = st.GetFrame(0);
                var fileName = frame.GetFileName();
                var methodName = frame.GetMethod().Name;
                int line = frame.GetFileLineNumber();
                int col = frame.GetFileColumnNumber(); 
                // Debug.WriteLine calls are compiled only when DEBUG is defined, which the #define
                // at the top of this file forces, so these lines are kept in every build of this
                // file.
                System.Diagnostics.Debug.WriteLine(fileName + "!!!" + methodName + "!!!" + line.ToString());
                System.Diagnostics.Debug.WriteLine(e.Exception.Message);
                #endregion

                Logger.Error(e.Exception, "Unhandled UI thread exception");
            }

            void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine((e.ExceptionObject as Exception).Message);
                Logger.Error(e.ExceptionObject as Exception, "Unhandled non-UI thread exception");
            }

            bool first = false;
            // initiallyOwned is true, and first becomes true only when this call created the named
            // mutex, meaning no other process already holds it.
            var mutex = new System.Threading.Mutex(true, "UniqueAppId", out first);
            // Mono keeps a named mutex inside its own process; a locked file is seen by the others.
            first = first && Folio.Common.HPath.LockInstance("UniqueAppId");

            try
            {
                // A second instance tells the user and ends the process with exit code 0 before
                // any UI or logging is set up.
                if (first == false)
                {
                    string message = "Another instance is running.\r\n\r\nTry Ctrl+Alt+Delete to force quit through Task Manager.";
                    MessageBox.Show(message);
                    Environment.Exit(0);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                
                // UI-thread exceptions go to Application_ThreadException and exceptions on other
                // threads go to CurrentDomain_UnhandledException; both log through NLog.
                Application.ThreadException += Application_ThreadException;
               
                // Add handler to handle the exception raised by additional threads
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                // Keeps the mutex object reachable at least until this point.
                GC.KeepAlive(mutex);

                // Logging
                Folio.Common.HLog.Init(Core.Program.AppSettings);
                // Reading AppSettings builds and caches the configuration on first access, so
                // logging and the shared data structures get the same instance.
                SharedDataStructures.AppSettings = Core.Program.AppSettings;
                // Must run before the first ShowStatusMessages call, which returns without doing
                // anything while notifyIcon is null.
                InitNotifyIcon();

                // Passes whatever HLog.Info returns as the first status message, which makes the
                // status icon visible.
                ShowStatusMessages(Folio.Common.HLog.Info($"Started: {DateTime.Now}"));
                try
                {
                    // A second tray icon with the application icon, separate from the status icon;
                    // a left click on it opens a new PopUpForm.
                    notifyIconNew = new NotifyIcon();
                    notifyIconNew.Icon = Core.Properties.Resources.folio_transp_Ico;
                    notifyIconNew.Text = "Folio";
                    notifyIconNew.Visible = true;
                    notifyIconNew.MouseClick += NotifyIconNew_MouseClick;

                    string strPath = Folio.Common.HPath.UserAppDataPath;

                    CoreForm coreForm = new CoreForm();
                    // Registers a BaseCore wrapping the main form with BaseCoreCtlr before the
                    // message loop starts.
                    Folio.SharedDataStructure.BaseCoreCtlr.Init(new BaseCore(coreForm));

                    // Blocks on the UI message loop until coreForm closes or Application.Exit is
                    // called from the tray menu.
                    Application.Run(coreForm);
                    return;
                }
                catch
                {
                    // An exception escaping the message loop ends Main here; the finally below
                    // still hides the status icon and flushes Serilog.
                    return;
                }
                finally
                {
                    ClearNotifyIcon();

                    Serilog.Log.CloseAndFlush();
                }
            }
            finally
            {
                // Closes the named mutex handle when Main leaves the outer try.
                mutex?.Close();
                mutex = null;
            }
        }

        /// <summary>
        /// NLog logger named after this class, used by both unhandled-exception handlers.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only a left click reacts; each click creates and shows another PopUpForm and brings it
        /// to the front.
        /// </summary>
        private static void NotifyIconNew_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                PopUpForm popUpForm1 = new PopUpForm();
                popUpForm1.Show();
                popUpForm1.BringToFront();
                popUpForm1.Activate();
            }
        }

        /// <summary>
        /// To get the application's settings
        /// </summary>
        public static IConfiguration AppSettings
        {
            get
            {
                // Built once; every later read returns the cached instance.
                if (appSettings == null)
                {
                    // Define the environment variable userAppDataPath in C#
                    Environment.SetEnvironmentVariable("UserAppDataPath", Folio.Common.HPath.UserAppDataPath, EnvironmentVariableTarget.Process);
                    var env = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
                    if (string.IsNullOrEmpty(env))
                    {
                        // Without ASPNETCORE_ENVIRONMENT the environment name defaults to
                        // Production, so appsettings.Production.json is the environment file
                        // looked up.
                        env = "Production";
                    }
                    var platform = "windows";
                    var args1 = Environment.GetCommandLineArgs();
                    // GetCommandLineArgs puts the program path in element 0, so it is dropped.
                    // Example: ["Folio.exe", "--Help:Url=x"] becomes ["--Help:Url=x"]; with no
                    // arguments args is empty and nothing is copied.
                    var args = new string[args1.Length - 1];
                    if (args.Length > 0)
                    {
                        Array.Copy(args1, 1, args, 0, args.Length);
                    }
                    // Sources are layered in order and a later source overrides an earlier one for
                    // the same key: appsettings.json is required, the platform and environment
                    // files are optional, then environment variables (including UserAppDataPath
                    // set above) and finally command-line arguments take precedence.
                    appSettings = new ConfigurationBuilder()
                        .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                        .AddJsonFile("appsettings.json", optional: false, reloadOnChange: false)
                        .AddJsonFile($"appsettings.{platform}.json", optional: true, reloadOnChange: !true)
                        .AddJsonFile($"appsettings.{env}.json", optional: true, reloadOnChange: !true)
                        .AddJsonFile($"appsettings.{env}.{platform}.json", optional: true, reloadOnChange: !true)
                        .AddJsonFile($"appsettings..{platform}.json", optional: true, reloadOnChange: !true)
                        .AddEnvironmentVariables()
                        .AddCommandLine(args)
                        .Build();
                }

                return appSettings;
            }
        }

        public static void ShowHelpFile(object sender)
        {
            // Prefers the help site URL, then the local guide file, and otherwise only posts a
            // status message; a URL that fails to open still falls back to the guide file inside
            // OpenHelpWeb.
            if (Folio.Client.HAppSettings.HelpSiteUrl.Length > 0)
            {
                OpenHelpWeb(
                    Folio.Client.HAppSettings.ProductTitle + " Help", 
                    Folio.Client.HAppSettings.HelpSiteUrl,
                    Folio.Client.HAppSettings.HelpGuideFile
                );
            }
            else if(Folio.Client.HAppSettings.HelpGuideFile.Length > 0)
            {
                ViewHelpFile(Folio.Client.HAppSettings.ProductTitle + " Help", Folio.Client.HAppSettings.HelpGuideFile);
            }
            else
            {
                ShowStatusMessages("HelpGuideFile is not defined.");
            }
            return;
        }

        public static void ViewHelpFile(string title, string fname)
        {
            string exeFile = Assembly.GetExecutingAssembly().Location;
            // The guide file is expected in an HtmlPages folder next to the executing assembly.
            string fullPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(exeFile), "HtmlPages", fname);

            if(!System.IO.File.Exists(fullPath))
            {
                // A missing file throws FileNotFoundException with the title as its message;
                // ShowHelpFile does not catch it.
                throw new System.IO.FileNotFoundException(title, fullPath);
            }


            // UseShellExecute lets the shell open the file with its registered default program.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(fullPath) { UseShellExecute = true });
            return;
        }

        public static void OpenHelpWeb(string title, string url, string fname)
        {
            try
            {
                // Constructing the Uri throws on a malformed URL, which lands in the catch below
                // just like a failed start, so both failures switch to the local file when one is
                // named.
                Uri _linkUri = new Uri(url);
                System.Diagnostics.Process _process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
                if (_process == null)
                {
                    throw new System.IO.IOException("Fail to open " + url);
                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(fname))
                {
                    ViewHelpFile(title, fname);
                }
                else
                {
                    // Without a guide file two status entries are posted: the message and the
                    // exception's stack trace.
                    ShowStatusMessages(
                        "HelpGuideFile is not defined.",
                        ex.StackTrace);
                }
            }
        }


        /// <summary>
        /// Builds the status icon's Open/Exit context menu and hooks its click to
        /// OnNotifyIconClick; a failure anywhere here leaves notifyIcon null.
        /// </summary>
        private static void InitNotifyIcon()
        {
            try
            {
                contextMenuStrip1 = new ContextMenuStrip
                {
                    Name = "contextMenuStrip1",
                    Size = new System.Drawing.Size(181, 70)
                };

                // Add Open and Exit buttons
                openToolStripMenuItem = new ToolStripMenuItem();
                openToolStripMenuItem.Name = "openToolStripMenuItem";
                openToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
                openToolStripMenuItem.Text = "Open";
                openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
                openToolStripMenuItem.Visible = true;
                exitToolStripMenuItem = new ToolStripMenuItem();
                exitToolStripMenuItem.Name = "exitToolStripMenuItem";
                exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
                exitToolStripMenuItem.Text = "Exit";
                exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);
                exitToolStripMenuItem.Visible = true;

                contextMenuStrip1.Items.AddRange(new ToolStripItem[] { openToolStripMenuItem, exitToolStripMenuItem });

                notifyIcon = new NotifyIcon();
                // The tooltip starts as the product title; ShowStatusMessages later replaces it
                // with the newest message.
                notifyIcon.Text = Folio.Client.HAppSettings.ProductTitle;

                notifyIcon.ContextMenuStrip = contextMenuStrip1;
                notifyIcon.Click += OnNotifyIconClick;
                notifyIcon.Visible = true;
            }
            catch
            {
                notifyIcon = null;
            }
        }

        private static void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Raise the main form
            foreach (Form f in Application.OpenForms)
                System.Diagnostics.Debug.WriteLine(f.ToString());

            // not minimized
            if (MainForm.WindowState == FormWindowState.Minimized)
                MainForm.WindowState = FormWindowState.Normal;
            // Activates whichever form is currently active, after the main form has been restored
            // from minimized.
            Form.ActiveForm.Activate();
        }


        private static void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }


        private static void ClearNotifyIcon()
        {
            if (notifyIcon != null)
            {
                notifyIcon.Visible = false;

                notifyIcon.Dispose();
                notifyIcon = null;
            }
        }

        /// <summary>
        /// The getter returns null when no form was set or the form has been collected; the weak
        /// reference keeps this static field from holding the form alive.
        /// </summary>
        internal static Form MainForm
        {
            get
            {
                if (mainForm == null || !mainForm.TryGetTarget(out CoreForm form))
                    return null;
                return form;
            }
            set
            {
                mainForm = null;
                if (value != null)
                {
                    // The form must be a CoreForm with a non-public instance field named mnuStatus
                    // of type ToolStripMenuItem; that item is seeded with the current status icon
                    // text before the reference is stored.
                    var mnuStatus = (ToolStripMenuItem)value.GetType().GetField("mnuStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(value);
                    mnuStatus.Text = notifyIcon?.Text ?? "";
                    mainForm = new WeakReference<CoreForm>((CoreForm)value);
                }
            }
        }
        private static WeakReference<CoreForm> mainForm;

        /// <summary>
        /// With arguments, prepends the messages in their given order to the existing list; with
        /// none or null, clears the list and hides the status icon.
        /// </summary>
        public static void ShowStatusMessages(params string[] messages)
        {
            if (notifyIcon == null)
                return;

            List<string> LBugs = null;

            if (messages == null || messages.Length == 0)
            {
                notifyIcon.Tag = null;
                LBugs = null;
            }
            else
            {
                LBugs = notifyIcon.Tag as List<string> ?? new List<string>();
                // Inserting from last to first at index 0 keeps the argument order. Example:
                // existing ["old"] with ("a", "b") gives ["b", "old"], then ["a", "b", "old"].
                for (int i = messages.Length - 1; i >= 0; --i)
                    LBugs.Insert(0, messages[i].TrimEnd());
                // Entries were trimmed at the end, so blank or whitespace-only entries at the
                // front are removed; if nothing remains the list is treated as empty.
                while (LBugs.Count > 0 && LBugs[0].Length == 0)
                    LBugs.RemoveAt(0);
                if (LBugs.Count == 0)
                    LBugs = null;
            }

            notifyIcon.Tag = LBugs;

            // Assigns Visible and branches on the same value, so the icon shows only while
            // messages exist.
            if (notifyIcon.Visible = LBugs != null)
            {
                var balloon = LBugs[0];
                // The tooltip shows only the newest message, with tabs turned into line breaks.
                notifyIcon.Text = balloon.Replace("\t", Environment.NewLine);
            }
            else
            {
                notifyIcon.BalloonTipTitle = "";
                notifyIcon.BalloonTipText = "";
            }

            var frm = MainForm;
            if (frm != null)
            {
                // Copies the icon text into the main form's status menu item, read by reflection
                // as in the MainForm setter.
                var mnuStatus = (ToolStripMenuItem)frm.GetType().GetField("mnuStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(frm);
                mnuStatus.Text = notifyIcon.Text ?? "";
            }
        }

        internal static void OnNotifyIconClick(object sender, EventArgs e)
        {
            // Does nothing when the icon is missing or holds no message list.
            if (!(notifyIcon?.Tag is List<string> LBugs))
                return;

            var sb = new System.Text.StringBuilder();
            foreach (var item in LBugs)
            {
                sb.AppendLine(item);
            }
            // Shows all messages, newest first; answering Yes calls ShowStatusMessages with no
            // arguments, which clears the list and hides the icon.
            if (DialogResult.Yes == MessageBox.Show(sb.ToString(), "Clear All Messages?", MessageBoxButtons.YesNo))
            {
                ShowStatusMessages();
            }
        }
    }
}
