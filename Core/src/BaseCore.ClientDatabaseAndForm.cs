/*
 * Sets up the client's local SQLite database and the full-screen login window. buildClientDatabase
 * picks the database file by SharedDataStructures.lockedDB and reads the expected client schema
 * version from the central MySQL versions table. It deletes a locked cached file that is out of
 * date or unreadable, opens localConnection, and for a new file calls createClientTable to build
 * the cache tables and record that version. The caching and background methods write through that
 * shared localConnection, so they depend on buildClientDatabase running first. The remaining
 * handlers turn close events and desktop rename events into queueProcedureLines2 calls, posted
 * onto the form's thread where needed.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Diagnostics;
using Folio.Win;
using HtmlAgilityPack;
using System.Drawing;
using System.Linq;
using Folio.SharedDataStructure;
using System.Data;
using System.Net.Mail;
using System.Timers;
using System.ComponentModel;
using App.Utils;
using Core.Properties;
using System.Reflection;
using App.Utils.Models;
using System.Data.SQLite;
using Type = System.Type;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Stores a downloaded background image in two places: in the table named by tableNumber
        /// for the current user, and as a preference row in the user's preferences table.
        /// tableNumber and the user id are spliced into the SQL text, while the image and location
        /// travel as parameters.
        /// </summary>
        public void cacheBackground(string tableNumber, string BackgroundLocation, byte[] downloadedImage, int actionID)
        {
            // Resolves the name of the current user's preferences table, which both the delete and
            // the insert below target.
            string tblName = getLocalTableNameFor1001("Preferences", 0, SharedDataStructures.user_id);

            string query3 = "UPDATE " + tableNumber + " SET BackgroundImage = @BackgroundImage, BackgroundLocation = @BackgroundLocation WHERE UserID = " + SharedDataStructures.user_id + ";";
            SQLiteCommand cmd3 = localConnection.CreateCommand();
            cmd3.CommandText = query3;
            SQLiteParameter targetimageblob3 = new SQLiteParameter("@BackgroundImage", downloadedImage);
            cmd3.Parameters.Add(targetimageblob3);
            cmd3.Parameters.AddWithValue("@BackgroundLocation", BackgroundLocation);
            // This runs at once and outside the try, so a failure here, such as a missing table or
            // column, reaches the caller and the preference row is left unchanged.
            cmd3.ExecuteNonQuery();

            // The delete clears any earlier row for this PreferenceID, so the user keeps one row
            // per actionID. It is only built here and runs inside the try below. The user id comes
            // from the current row of reader, not from SharedDataStructures.user_id.
            SQLiteCommand cmd4 = new SQLiteCommand("DELETE FROM " + tblName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and PreferenceID = " + actionID.ToString(), localConnection);
            

            SQLiteCommand cmdPreferences = new SQLiteCommand("INSERT INTO " + tblName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) " +
                    "VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", localConnection);

            // Every typed slot except BLOB1 is bound to null, so the row carries only the image
            // plus its user, id and label.
            cmdPreferences.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
            cmdPreferences.Parameters.AddWithValue("@PreferenceID", actionID);
            cmdPreferences.Parameters.AddWithValue("@Preference", "User Background");
            SQLiteParameter targetimageblob = new SQLiteParameter("@BLOB1", downloadedImage);
            cmdPreferences.Parameters.Add(targetimageblob);
            cmdPreferences.Parameters.AddWithValue("@Boolean1", null);
            cmdPreferences.Parameters.AddWithValue("@DateTime1", null);
            cmdPreferences.Parameters.AddWithValue("@Float1", null);
            cmdPreferences.Parameters.AddWithValue("@Integer1", null);
            cmdPreferences.Parameters.AddWithValue("@String1", null);
            cmdPreferences.Parameters.AddWithValue("@MACAddress", null);

            // The delete must run before the insert. Exceptions from either command are caught and
            // ignored, so the caller gets no signal. If the delete succeeds and the insert fails,
            // no preference row remains for this actionID.
            try
            {
                cmd4.ExecuteNonQuery();
                cmdPreferences.ExecuteNonQuery();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the sign-in background into the row with idGeneral = 1 of the given table. If
        /// that row does not exist, the update changes nothing and raises no error.
        /// </summary>
        public void cacheSignInBackground(string tableNumber, byte[] downloadedImage)
        {
            SQLiteCommand cmd = new SQLiteCommand(localConnection);
            cmd.CommandText = "update " + tableNumber + " set SignInBackground = @SignInBackground  where idGeneral = 1;";

            // The parameter is typed as Binary so the byte array is stored as a BLOB.
            SQLiteParameter fileData = new SQLiteParameter("@SignInBackground", DbType.Binary);

            fileData.Value = downloadedImage;


            cmd.Parameters.Add(fileData);
            // This is not wrapped in a try, so database errors reach the caller.
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates the two cache tables if they are absent and inserts a FileCache marker row whose
        /// Integer2 holds tableVersion. buildClientDatabase later reads that Integer2 to decide
        /// whether a locked database is out of date. For example, calling with 7 stores 7, and a
        /// later central clientDB_VersionNumber of 8 makes the file get deleted and rebuilt.
        /// </summary>
        private void createClientTable(int tableVersion)
        {
            // FileCache holds cached files as BLOBs next to generic Integer and String columns.
            // The PublishAppProcedures marker row is also stored here.
            string query = @"CREATE TABLE IF NOT EXISTS
										[FileCache](ID INTEGER PRIMARY KEY,
										AppID int DEFAULT 0,										
										FileName varchar(500),
										FileNameResolved varchar(500),
										FileContents BLOB,
										FileType varchar(15),
										UserID int DEFAULT 0, 
										Integer1 int DEFAULT 0,
										Integer2 int DEFAULT 0,
										Integer3 int DEFAULT 0,
                                        ResolvedDomain varchar(500),
                                        String1 varchar(500),
                                        RecentUseTime Varchar(500))";

            // Each row has seven Double, seven Integer and seven String slots; the numeric ones
            // default to 0 and the strings to null.
            string query2 = @"	CREATE TABLE IF NOT EXISTS
											[PublishAppProcedures](ID INTEGER PRIMARY KEY,
											Active Integer DEFAULT 0, 
											AppID Integer DEFAULT 0,
                                            ResolvedDomain Varchar(200), 
											AppVersion Integer DEFAULT 0,
											ProcedureID Integer DEFAULT 0,
											ProcedureLine Integer DEFAULT 0,
											CommandID Integer DEFAULT 0, 
											ObjectID Integer DEFAULT 0, 
											ObjectNameResolved Varchar(200), 
											ParentID Integer DEFAULT 0, 
											Parent Varchar(200), 
											CalledProcedureID Integer DEFAULT 0, 
											ExceptionProcedureID Integer DEFAULT 0, 
											Double1 Double DEFAULT 0, 
											Double2 Double DEFAULT 0, 
											Double3 Double DEFAULT 0, 
											Double4 Double DEFAULT 0, 
											Double5 Double DEFAULT 0, 
											Double6 Double DEFAULT 0, 
											Double7 Double DEFAULT 0, 

											Integer1 Integer DEFAULT 0, 
											Integer2 Integer DEFAULT 0, 
											Integer3 Integer DEFAULT 0,
											Integer4 Integer DEFAULT 0, 
											Integer5 Integer DEFAULT 0, 
											Integer6 Integer DEFAULT 0, 
											Integer7 Integer DEFAULT 0, 

											String1 Varchar(500), 
											String2 Varchar(500), 
											String3 Varchar(500),
											String4 Varchar(500), 
											String5 Varchar(500),
                                            String6 Varchar(500),
                                            String7 Varchar(500))";

            // The marker insert has no existence guard, so a second call on the same file would
            // add a second marker row. Within buildClientDatabase it runs only after a new file
            // has been created.
            string query3 = @"insert into FileCache(AppID,FileName,FileType, integer2) values(" + SharedDataStructures.PredesktopAppID + ",'PublishAppProcedures','system table' ," + tableVersion + ");";

            // FileCache must exist before the marker row is inserted into it. Each statement runs
            // on the already opened localConnection.
            FolioSql.ExecuteSqlStatement(localConnection, query);
            FolioSql.ExecuteSqlStatement(localConnection, query2);
            FolioSql.ExecuteSqlStatement(localConnection, query3);
        }

        /// <summary>
        /// The body runs only on Windows or under Mono; on any other platform the method returns
        /// without setting localConnection.
        /// </summary>
        private void buildClientDatabase()
        {
            if (System.Environment.OSVersion.ToString().Contains("Windows") || Type.GetType("Mono.Runtime") != null)
            {
                string buildStatus = "Approved";

                // A machine whose MAC address is in AllowedMacAddress is forced to lockedDB 0,
                // which selects the passwordless local.db below.
                if (AllowedMacAddress.Contains(SharedDataStructures.macAddress))
                    SharedDataStructures.lockedDB = 0;

                if (buildStatus != "Approved" && SharedDataStructures.lockedDB == 0)
                {

                    MessageBox.Show("Download a new Version");
                    Form.Close();
                    Process.GetCurrentProcess().Kill();
                    return;
                }

                Console.WriteLine(System.Environment.OSVersion.ToString());

                // Makes sure the folder exists before the database file in it is checked or
                // created.
                if (System.IO.Directory.Exists(ClientDataFolder) == false)
                {
                    System.IO.Directory.CreateDirectory(ClientDataFolder);
                }



                if (System.IO.Directory.Exists(ClientDataFolder) == false)
                {
                    System.IO.Directory.CreateDirectory(ClientDataFolder);
                }

                // lockedDB 0 uses local.db without a password. Any other value uses
                // localRelease.db with clientDB_Password, and only that locked file is
                // version-checked and possibly deleted below.
                if (SharedDataStructures.lockedDB == 0)
                {
                    localDatabaseName = Path.Combine(ClientDataFolder, "local.db");
                }
                else
                {
                    localDatabaseName = Path.Combine(ClientDataFolder, "localRelease.db");
                }


                // Copied into SharedDataStructures so the chosen path can be read outside this
                // instance.
                SharedDataStructures.localDatabaseNameGlobal = localDatabaseName;

                // Reads versionActive and clientDB_VersionNumber for VersionName. If several rows
                // match, the last one read wins; if none match, both fields keep their previous
                // values.
                con = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionString);
                con.Open();
                string query2 = "select versionActive,clientDB_VersionNumber from centraldbset.versions where VersionName=@VersionName;";
                MySql.Data.MySqlClient.MySqlCommand cmd2 = new MySql.Data.MySqlClient.MySqlCommand(query2, con);
                cmd2.Parameters.AddWithValue("@VersionName", VersionName);
                MySql.Data.MySqlClient.MySqlDataReader reader2 = cmd2.ExecuteReader();
                while (reader2.Read())
                {
                    activeSignInApp = Convert.ToInt32(reader2["versionActive"]);
                    clientDB_VersionNumber = Convert.ToInt32(reader2["clientDB_VersionNumber"]);

                }
                reader2.Close();
                con.Close();

                // Only an existing locked database is checked. Its marker row's Integer2 is
                // compared with the central clientDB_VersionNumber.
                if (SharedDataStructures.lockedDB == 1 && System.IO.File.Exists(localDatabaseName) == true)
                {
                    int cachedVersionNumber = 0;
                    try
                    {


                        string connectionLocationV = clientDB_Password;


                        var builder = new SQLiteConnectionStringBuilder()
                        {
                            DataSource = localDatabaseName,
                            Version = 3,
                            Password = connectionLocationV
                        };

                        using (var connection = new SQLiteConnection(builder.ConnectionString))
                        {
                            connection.Open();

                            // Reading schema_version makes SQLite read the file with the given
                            // password, so an unreadable file throws here and reaches the catch
                            // below, which deletes it.
                            using (command = new SQLiteCommand("PRAGMA schema_version;", connection))
                            {
                                object count = command.ExecuteScalar();
                            }
                            using (command = new SQLiteCommand("select Integer2 from " + "FileCache" + " where FileName =  'PublishAppProcedures'  and FileType='system table';", connection))
                            {
                                // Convert.ToInt32 turns a null result into 0, so a missing marker
                                // row counts as version 0 and any positive central version
                                // triggers deletion.
                                cachedVersionNumber = Convert.ToInt32(command.ExecuteScalar());

                            }
                            connection.Close();
                        }

                        // Example: cached 3 with central 4 deletes the file so it is rebuilt
                        // below; cached 4 with central 4 keeps it. A central value lower than the
                        // cached one also keeps the file.
                        if (clientDB_VersionNumber > cachedVersionNumber)
                        {
                            // Collecting and waiting for finalizers lets released SQLite objects
                            // close their handles, so the file is no longer held open when it is
                            // deleted.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            System.IO.File.Delete(localDatabaseName);
                        }

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        //file is corrupted

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        System.IO.File.Delete(localDatabaseName);
                    }
                }



                // Whether the file was never there or was just deleted, it is created, opened and
                // filled with the tables. clientTableVersion takes the central version, which
                // createClientTable records.
                if (System.IO.File.Exists(localDatabaseName) == false)
                {
                    //creating database for the first time
                    if (SharedDataStructures.lockedDB == 0)
                    {
                        SQLiteConnection.CreateFile(localDatabaseName);
                        // With pooling off, each connection opened from this string opens the file
                        // itself rather than reusing a pooled handle.
                        SharedDataStructures.SQLiteConnectionString = "Data Source=" + localDatabaseName + ";Version=3;Pooling=false;Max Pool Size=100;";
                        localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString);
                    }
                    else
                    {
                        SQLiteConnection.CreateFile(localDatabaseName);
                        // The same password used for the version check above goes into the
                        // connection string, so the file is read and written with it.
                        SharedDataStructures.SQLiteConnectionString = "Data Source=" + localDatabaseName + ";Version=3;Password=" + clientDB_Password + ";Pooling=false;Max Pool Size=100;";
                        localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString);
                    }

                    localConnection.Open();

                    clientTableVersion = clientDB_VersionNumber;

                    createClientTable(clientTableVersion);
                }
                else
                {

                    // An existing file is opened as is; no tables are created on this path, so
                    // they must already be present.
                    if (SharedDataStructures.lockedDB == 0)
                    {
                        SharedDataStructures.SQLiteConnectionString = "Data Source=" + localDatabaseName + ";Version=3;Pooling=false;Max Pool Size=100;";
                        localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString);
                        localConnection.Open();
                    }
                    else
                    {
                        SharedDataStructures.SQLiteConnectionString = "Data Source=" + localDatabaseName + ";Version=3;Password=" + clientDB_Password + ";Pooling=false;Max Pool Size=100;";
                        localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString);
                        localConnection.Open();
                    }
                }

            }
        }

        /// <summary>
        /// Looks up the user's uploaded file named imageName in the central file history, downloads
        /// it, decrypts it and appends it to the local Backgrounds table. It reuses the con created
        /// by buildClientDatabase, which must be closed on entry because Open is called on it.
        /// </summary>
        protected void addBackgroundImageUser(string imageName)
        {
            try
            {
                con.Open();
                string query = "SELECT idFileSystemHistory,FileType FROM centraldbset.filesystemhistory where FileName=@FileName and Action='ADD FILE' and fileDescriptionID = 2 and UserID = " + SharedDataStructures.user_id + " limit 1;";
                MySql.Data.MySqlClient.MySqlCommand cmd2 = new MySql.Data.MySqlClient.MySqlCommand(query, con);
                cmd2.Parameters.AddWithValue("@FileName", imageName);
                cmd2.ExecuteNonQuery();
                MySql.Data.MySqlClient.MySqlDataReader reader2 = cmd2.ExecuteReader();
                while (reader2.Read())
                {
                    int id = Convert.ToInt32(reader2["idFileSystemHistory"]);
                    string FileType = Convert.ToString(reader2["FileType"]);
                    WebClient client = new WebClient();
                    // The URL is the history id plus its stored FileType. For example, id 42 with
                    // FileType png gives MediaBaseUrl/newuserfiles/42.png.
                    var imageBytes = client.DownloadData(SharedDataStructures.MediaBaseUrl + "/newuserfiles/" + id.ToString() + "." + FileType);
                    // The key is the ASCII bytes of the shared pass phrase, used with
                    // AESEncryption.saltBytes to decrypt the downloaded bytes.
                    var key = Encoding.ASCII.GetBytes(SharedDataStructures.passPhrase);
                    imageBytes = AESEncryption.AESDecryptBytes(imageBytes, key, AESEncryption.saltBytes);

                    // Each call inserts a new row, so repeated calls with the same name store the
                    // image again.
                    query = "insert into Backgrounds(UserID,modifiedImage) values(" + SharedDataStructures.user_id + ",@image);";
                    SQLiteCommand sqlCommand = new SQLiteCommand(query, localConnection);
                    sqlCommand.Parameters.Add(new SQLiteParameter("@image", imageBytes));
                    sqlCommand.ExecuteNonQuery();

                }
                reader2.Close();
                con.Close();
            }
            catch
            {
                // A failure in the lookup, download, decryption or insert is swallowed. con is
                // closed so a later call can open it again.
                con.Close();
            }
        }

        /// <summary>
        /// Sizes the form to the primary screen and covers it with a new white LoginPanel docked to
        /// fill the form. Each call creates and adds a new panel and points DrawControls.LoginPanel
        /// at it.
        /// </summary>
        public void displayLoginBackground()
        {
            DrawControls.screen = Screen.PrimaryScreen.Bounds;

            Form.Location = new Point(0, 0);
            Form.Size = new Size(DrawControls.screen.Width, DrawControls.screen.Height);
            Form.BackgroundImageLayout = ImageLayout.Stretch;
            Form.ShowIcon = true;
            Form.Text = "";
            SharedDataStructures.loadFlag = true;


            DrawControls.LoginPanel = new Panel();
            Form.Controls.Add(DrawControls.LoginPanel);

            DrawControls.LoginPanel.Size = Form.Size;
            DrawControls.LoginPanel.Location = new Point(0, 0);
            DrawControls.LoginPanel.BackgroundImage = null;
            DrawControls.LoginPanel.Dock = DockStyle.Fill;
            DrawControls.LoginPanel.BackgroundImageLayout = ImageLayout.Stretch;
            DrawControls.LoginPanel.BackColor = Color.White;

            // SetStyle is protected on Control, so reflection turns on user painting, double
            // buffering and transparent back color support for the panel without subclassing
            // Panel.
            DrawControls.LoginPanel.GetType().GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DrawControls.LoginPanel, new object[]
            {
                ControlStyles.ContainerControl |
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true
            });
            DrawControls.LoginPanel.Visible = true;
        }
        /// <summary>
        /// Builds the auto-updater from the application settings and wires its callbacks. On
        /// download completion it installs through the _autoUpdater field, not the local instance
        /// returned here, so the caller must store the result in _autoUpdater before a download can
        /// finish.
        /// </summary>
        private DarkModeAutoUpdateOrchastrator CreateUpdaterIntance()
        {
            var settings = new AutoUpdateSettings
            {
                AppCastUrl = Settings.Default.AppCastPath,
                DownloadFolder = Settings.Default.DownloadFolder,
                PublicKey = Settings.Default.PublicKey,
                AutoUpdateCheckEnabled = Settings.Default.AutoUpdateCheckEnabled,
                DownloadBaseUrl = Settings.Default.DownloadBaseUrl,
                InstallerFamilyName = Settings.Default.InstallerFamilyName,
            };

            // OnPreparingToExit shows a modal message box, which blocks that callback until the
            // user dismisses it.
            var sparkleCallbacks = new NetSparkleCallBacks
            {
                OnCloseApplication = () =>
                {
                    Form.Close();
                    // Ends the process so the installer can replace files that would otherwise stay
                    // locked (net48's Process.Kill has no entire-tree form).
                    Process.GetCurrentProcess().Kill();
                },
                OnPreparingToExit = (s, e) => { MessageBox.Show("Save work and close the app, about to update application...."); },
                OnDownloadCompleted = (s, e) => { _autoUpdater.InstallUpdatesAsync(); }
            };

            var autoUpdater = new DarkModeAutoUpdateOrchastrator(settings, sparkleCallbacks);

            return autoUpdater;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseCore));
            this.Form.SuspendLayout();
            // 
            // Window
            // 
            this.Form.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Form.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Form.ClientSize = new System.Drawing.Size(1274, 709);
            this.Form.GetType().GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this.Form, new object[]
            {
                System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.SupportsTransparentBackColor | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer,
                true
            });
            this.Form.ForeColor = System.Drawing.Color.White;
            this.Form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Form.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Form.Name = "Core";
            this.Form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Form.FormClosing +=  new System.Windows.Forms.FormClosingEventHandler(app_FormClosing);
            this.Form.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.app_FormClosed);
            this.Form.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// A close by the user or by Windows shutdown sets publishedApID to 1 and queues procedure
        /// 13 for it. Other reasons only write a marker to the console, and no case cancels the
        /// close.
        /// </summary>
        private void app_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                SharedDataStructures.publishedApID = 1;
                queueProcedureLines2(13, 0, 0);
            }
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                SharedDataStructures.publishedApID = 1;
                queueProcedureLines2(13, 0, 0);
            }
            if (e.CloseReason == CloseReason.TaskManagerClosing)
            {
                Console.WriteLine("333");
            }
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                Console.WriteLine("444");
            }
            if (e.CloseReason == CloseReason.None)
            {
                Console.WriteLine("555");
            }
        }



        /// <summary>
        /// Reacts to a procedure rename by mapping the app to its running id and taking the first
        /// procedure line with CommandID 6041 and Integer1 601. Only when that app is the published
        /// one and the line calls a procedure does it store the new id and name into app variables
        /// and queue the called procedure.
        /// </summary>
        public void Codinglines_UpdateProcedureNames(object sender, DesktopEventsArgs e)
        {
            int procedureID = e.ProcedureID;
            string procedureName = e.ProcedureName;

            int dynamicAppID = e.AppID;

            if (SharedDataStructures.AppRegistryList.Count(x => x.AppID == dynamicAppID) > 0)
            {
                // AppID is replaced by the registry's RunningID, which is the key into
                // ProcedurelinesDictionary. The dictionary indexer throws if that key is missing.
                dynamicAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == dynamicAppID).RunningID;

                var targetLine = SharedDataStructures.ProcedurelinesDictionary[dynamicAppID].FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 601);

                if (dynamicAppID == SharedDataStructures.publishedApID && targetLine != null && targetLine.CalledProcedureID > 0)
                {
                    if (targetLine.Integer2 == 652)
                    {
                        // When Integer2 is 652, the integer variable named by String2 is added if
                        // absent and otherwise updated with the new procedure id.
                        int targetLineInt = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == targetLine.String2 && x.AppID == SharedDataStructures.publishedApID).Count();

                        if (targetLineInt == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, targetLine.String2, "Integer", e.ProcedureID, SharedDataStructures.user_id);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(targetLine.String2, e.ProcedureID, SharedDataStructures.publishedApID, 1);
                        }
                    }

                    if (targetLine.Integer3 == 662)
                    {
                        // When Integer3 is 662, the variable named by String3 is matched only if
                        // VariableTypeInteger is 2, the same type code passed to
                        // UpdateToAppVariable below, and it receives the procedure name.
                        int targetLineStringNumber = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == targetLine.String3 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).Count();

                        if (targetLineStringNumber == 0)
                        {
                            FolioSql.AddToAppVariables(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion, targetLine.String3, "string", e.ProcedureName, SharedDataStructures.user_id);
                        }
                        else
                        {
                            FolioSql.UpdateToAppVariable(targetLine.String3, e.ProcedureName, SharedDataStructures.publishedApID, 2);
                        }
                    }

                    // The queue call is posted to the form's UI thread with BeginInvoke and is not
                    // awaited. The lock covers only the posting, not the later run.
                    if (targetLine.CalledProcedureID > 0)
                        lock (SharedDataStructures.__lockObj)
                        {
                            this.Form.BeginInvoke((Action)(() =>
                            {
                                queueProcedureLines2(targetLine.CalledProcedureID, 0, dynamicAppID);
                            }));
                        }


                }
            }
        }

        /// <summary>
        /// Uses the same lookup as the procedure handler, but for app renames with Integer1 602. It
        /// stores no variables and only queues the called procedure on the UI thread.
        /// </summary>
        public void Codinglines_UpdateAppNames(object sender, DesktopEventsArgs e)
        {
            string appName = e.AppName;
            int dynamicAppID = e.AppID;

            if (SharedDataStructures.AppRegistryList.Count(x => x.AppID == dynamicAppID) > 0)
            {
                dynamicAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == dynamicAppID).RunningID;

                var targetLine = SharedDataStructures.ProcedurelinesDictionary[dynamicAppID].FirstOrDefault(x => x.CommandID == 6041 && x.Integer1 == 602);

                if (dynamicAppID == SharedDataStructures.publishedApID && targetLine != null && targetLine.CalledProcedureID > 0 &&
                    targetLine.CalledProcedureID > 0)
                    lock (SharedDataStructures.__lockObj)
                    {
                        Form.BeginInvoke((Action)(() =>
                        {
                            queueProcedureLines2(targetLine.CalledProcedureID, 0, dynamicAppID);
                        }));
                    }
            }
        }
    }
}
