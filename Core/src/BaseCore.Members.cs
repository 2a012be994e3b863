using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Folio.SharedDataStructure;
using Folio.Win;
using MySql.Data.MySqlClient;

namespace Core
{
    /// <summary>
    /// Members of BaseCore that its files use and no file declared, written from their callers.
    /// </summary>
    public partial class BaseCore : BaseCoreCtlr
    {
        #region Events the handlers of BaseCore.ClientDatabaseAndForm.cs, BaseCore.EventHandlers.cs and BaseCore.EventsPublishingAndLogging.cs listen to (subscribed in the constructor)
        private readonly DesktopEvents DesktopEvent = new DesktopEvents();
        private readonly CodinglinesEvents CodinglinesEvent = new CodinglinesEvents();
        private readonly VariablesEvents VariablesEvent = new VariablesEvents();
        #endregion

        /// <summary>The updater CreateUpdaterIntance builds; its download callback installs through it.</summary>
        private App.Utils.DarkModeAutoUpdateOrchastrator _autoUpdater;

        #region Client database (buildClientDatabase)
        /// <summary>Folder of the client database: setting ClientDatabase:Folder, else the user's app-data folder.</summary>
        private static string ClientDataFolder => string.IsNullOrEmpty(Program.AppSettings["ClientDatabase:Folder"]) ? Folio.Common.HPath.UserAppDataPath : Program.AppSettings["ClientDatabase:Folder"];

        /// <summary>MAC addresses that always use the unprotected local.db (setting ClientDatabase:AllowedMacAddresses, comma separated).</summary>
        private static string[] AllowedMacAddress => (Program.AppSettings["ClientDatabase:AllowedMacAddresses"] ?? "").Split(',');

        /// <summary>Password of the protected localRelease.db (setting ClientDatabase:Password).</summary>
        private static string clientDB_Password => Program.AppSettings["ClientDatabase:Password"];

        private static string localDatabaseName;
        private static int clientDB_VersionNumber;
        private static int clientTableVersion;
        private static int activeSignInApp;
        #endregion

        #region Capture and animation state (BaseCore.cs, BaseCore.AppPanelsAndLoaders.cs)
        private Rectangle resolution;
        private Bitmap appCapture;
        private Bitmap extractedBitmap;
        private Bitmap animationBitmap;
        private RectangleF animationRec;
        private int mainAppWidth, mainAppHeight, mainX, mainY;
        private float frameX, frameY, frameWidth, frameHeight;
        private int initialX, initialY;
        #endregion

        #region State of the desktop, panel and event handlers
        private DataTable dt;
        private int LastUpdateID;
        private int DesktopIconUpdateID;
        private bool drag;
        private int y;
        private string MouseWheelPanelName;
        private int mouseWhellDownEvent, mouseWhellUpEvent;
        private int threadLockCount;
        private MouseEventArgs DraggingTimerMouseDown;
        private int newDesignObject_CommandID, newDesignObject_ObjectID, newDesignCodingAppID;
        private string newDesignObject_ObjectName;
        private readonly Stopwatch queueprocedurelineWatch = new Stopwatch();
        private Task myNewThread;
        private bool methodExecuted;
        /// <summary>The window mode of the app panel laid out last: 0 full, 1 to 3 the AppPanelMode sizes.</summary>
        private int ScreenMode;
        private static Azure.Storage.Blobs.BlobClient blockBlob;
        private static readonly SharedLogics sharedLogics = new SharedLogics();
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        #endregion

        /// <summary>
        /// Raises the main window above the others: it is made topmost for a moment, as Activate
        /// alone does not lift a window that another program's window covers.
        /// </summary>
        private void BringFormToFront()
        {
            Form.TopMost = true;
            Form.TopMost = false;
        }

        /// <summary>
        /// Gives the app panel a rounded backdrop of the colour, the panel's size, with corners of
        /// the radius.
        /// </summary>
        private void SetAppPanelRoundedBitmap(Control panel, Color color, int radius)
        {
            var backdrop = new Bitmap(panel.Width, panel.Height);
            using (Graphics graphics = Graphics.FromImage(backdrop))
            using (var brush = new SolidBrush(color))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                RoundRectangle.FillRoundedRectangle(graphics, brush, new Rectangle(0, 0, panel.Width, panel.Height), radius);
            }
            panel.BackgroundImage = backdrop;
        }

        /// <summary>
        /// Gives the app panel the image, scaled to the panel and cut to a rectangle with rounded
        /// corners of the radius.
        /// </summary>
        private void SetAppPanelRoundedImageBitmap(Control panel, Bitmap image, int radius)
        {
            panel.BackgroundImage = SetAppPanelRoundedImageBitmapReturn(panel, image, radius);
        }

        /// <summary>A key pressed in an app panel goes to that panel's app, as a click on it does.</summary>
        private void newPanel2_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            SharedDataStructures.publishedApID = Convert.ToInt32(((Control)sender).AccessibleName);
            SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
        }

        /// <summary>
        /// The server StartNamedPipeServer starts: it listens on the program's pipe (setting
        /// App:PipeName, else the product title), and each client that connects brings the main
        /// window to the front.
        /// </summary>
        private void InitializeNamedPipeServer()
        {
            string pipeName = Program.AppSettings["App:PipeName"] ?? Folio.Client.HAppSettings.ProductTitle;
            new Thread(() =>
            {
                while (true)
                    using (var pipe = new System.IO.Pipes.NamedPipeServerStream(pipeName))
                    {
                        pipe.WaitForConnection();
                        Form.BeginInvoke((Action)BringFormToFront);
                    }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Fills ProcedurelinesDictionary[runningID] with the app's lines cached in the client
        /// table PublishAppProcedures (written by LoadAppProceduresAndDataStructuresFromCloudNew),
        /// in procedure and line order, replacing an earlier list.
        /// </summary>
        private void LoadDatafromClientDBToDataStructure(int loadAppID, int runningID)
        {
            var lines = new List<ProcedurelinesClass>();
            using (var select = new SQLiteCommand("select * from PublishAppProcedures where AppID = @AppID order by ProcedureID, ProcedureLine;", localConnection))
            {
                select.Parameters.AddWithValue("@AppID", loadAppID);
                using (SQLiteDataReader row = select.ExecuteReader())
                {
                    while (row.Read())
                    {
                        var line = new ProcedurelinesClass
                        {
                            ID = Convert.ToInt32(row["ID"]),
                            Active = Convert.ToInt32(row["Active"]),
                            AppID = Convert.ToInt32(row["AppID"]),
                            ResolvedDomain = Convert.ToString(row["ResolvedDomain"]),
                            AppVersion = Convert.ToInt32(row["AppVersion"]),
                            ProcedureID = Convert.ToInt32(row["ProcedureID"]),
                            ProcedureLine = Convert.ToInt32(row["ProcedureLine"]),
                            CommandID = Convert.ToInt32(row["CommandID"]),
                            ObjectID = Convert.ToInt32(row["ObjectID"]),
                            objectNameResolved = Convert.ToString(row["ObjectNameResolved"]),
                            ParentID = Convert.ToInt32(row["ParentID"]),
                            parent = Convert.ToString(row["Parent"]),
                            CalledProcedureID = Convert.ToInt32(row["CalledProcedureID"]),
                            ExceptionProcedureID = Convert.ToInt32(row["ExceptionProcedureID"]),
                        };
                        double[] doubles = Enumerable.Range(1, 7).Select(i => Convert.ToDouble(row["Double" + i])).ToArray();
                        (line.Double1, line.Double2, line.Double3, line.Double4, line.Double5, line.Double6, line.Double7) = (doubles[0], doubles[1], doubles[2], doubles[3], doubles[4], doubles[5], doubles[6]);
                        int[] integers = Enumerable.Range(1, 7).Select(i => Convert.ToInt32(row["Integer" + i])).ToArray();
                        (line.Integer1, line.Integer2, line.Integer3, line.Integer4, line.Integer5, line.Integer6, line.Integer7) = (integers[0], integers[1], integers[2], integers[3], integers[4], integers[5], integers[6]);
                        string[] strings = Enumerable.Range(1, 7).Select(i => Convert.ToString(row["String" + i])).ToArray();
                        (line.String1, line.String2, line.String3, line.String4, line.String5, line.String6, line.String7) = (strings[0], strings[1], strings[2], strings[3], strings[4], strings[5], strings[6]);
                        lines.Add(line);
                    }
                }
            }
            SharedDataStructures.ProcedurelinesDictionary.Remove(runningID);
            SharedDataStructures.ProcedurelinesDictionary.Add(runningID, lines);
        }

        /// <summary>
        /// The client table that holds the logical table originalTableName: FileCache's row for the
        /// sign-in app (AppID 1001) and that name gives its number, "table" + Integer1; "0" when
        /// there is none. Runs on the given connection and transaction, else on localConnection.
        /// </summary>
        public string getLocalTableNameFor1001(string originalTableName, int appID, int userID = 0, SQLiteTransaction tran = null, SQLiteConnection connection = null)
        {
            using (var select = new SQLiteCommand("select Integer1 from FileCache where AppID = 1001 and FileName=@FileName and FileType ='table';", connection ?? localConnection, tran))
            {
                select.Parameters.AddWithValue("@FileName", originalTableName);
                object number = select.ExecuteScalar();
                return number == null || number is DBNull ? "0" : "table" + Convert.ToString(number);
            }
        }

        #region Sign-out SQL (AppLogOut, AppClose)
        private BaseCore clientCtlr => this;

        /// <summary>Runs each line of the SQL text that follows the ---SQL--- marker of a coding line on the program's database, in turn on one connection.</summary>
        private async Task clientBottomCoding1(string codingText)
        {
            const string marker = "---SQL---";
            string sql = codingText.Substring(codingText.IndexOf(marker) + marker.Length);
            using (var connection = new MySqlConnection(SharedDataStructures.connectionString + ";Allow User Variables=true"))
            {
                await connection.OpenAsync();
                foreach (string statement in sql.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    await new MySqlCommand(statement, connection).ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Calls the stored procedure with the given named parameters (none when null); the call is
        /// the same for a coding app.
        /// </summary>
        private async Task clientBottomSQLCallXX(string procedureName, Dictionary<string, object> parameters, bool isCodingApp)
        {
            using (var connection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                await connection.OpenAsync();
                var call = new MySqlCommand(procedureName, connection) { CommandType = CommandType.StoredProcedure };
                foreach (var parameter in parameters ?? new Dictionary<string, object>())
                    call.Parameters.AddWithValue(parameter.Key, parameter.Value);
                await call.ExecuteNonQueryAsync();
            }
        }

        /// <summary>Calls the stored procedure with the values given, in order; null values are left out.</summary>
        private Task clientBottomCommonSQLs(string procedureName, object value1, object value2, object value3, object value4, object value5)
        {
            var values = new[] { value1, value2, value3, value4, value5 };
            return clientBottomSQLCallXX(procedureName, Enumerable.Range(0, 5).Where(i => values[i] != null).ToDictionary(i => "@In" + (i + 1), i => values[i]), false);
        }
        #endregion
    }
}
