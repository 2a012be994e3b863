using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using MySql.Data.MySqlClient;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// The program's shared state. Almost everything is static and read through
    /// SharedDataStructures.X (or bare under using static); SharedLogics keeps one instance for the
    /// connection and commands that a few callers use through SharedLogics.coreShared.
    /// Values that choose a server, a folder or a file are read from AppSettings.
    /// </summary>
    public class SharedDataStructures
    {
        #region Settings
        private static IConfiguration appSettings;

        /// <summary>
        /// The settings. Core's Program sets it to its own configuration at start; until then (and in
        /// tests) it is built from appsettings.json beside the assembly, if there is one, and the
        /// environment variables (App__X=..., ConnectionStrings__MySql=...).
        /// </summary>
        public static IConfiguration AppSettings
        {
            get => appSettings ??= new ConfigurationBuilder()
                .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: true, reloadOnChange: false)
                .AddEnvironmentVariables()
                .Build();
            set => appSettings = value;
        }

        private static string setting(string overridden, string key) => overridden ?? AppSettings[key];

        private static string connectionStringValue, connectionStringServerValue, storageValue, personalFileContainerValue;
        private static string sqliteConnectionStringValue, localDatabaseNameValue, passPhraseValue, aesKeyValue, aesIVValue;

        /// <summary>MySQL connection string of the program's database (setting ConnectionStrings:MySql).</summary>
        public static string connectionString { get => setting(connectionStringValue, "ConnectionStrings:MySql"); set => connectionStringValue = value; }

        /// <summary>MySQL connection string of the server side (error reports ...; setting ConnectionStrings:MySqlServer).</summary>
        public static string connectionStringServer { get => setting(connectionStringServerValue, "ConnectionStrings:MySqlServer"); set => connectionStringServerValue = value; }

        /// <summary>Blob storage connection string (setting ConnectionStrings:Storage).</summary>
        public static string strorageconn { get => setting(storageValue, "ConnectionStrings:Storage"); set => storageValue = value; }

        /// <summary>Blob container of the users' personal files (setting Storage:PersonalFileContainer).</summary>
        public static string Azure_PersonalFileContainer { get => setting(personalFileContainerValue, "Storage:PersonalFileContainer"); set => personalFileContainerValue = value; }

        /// <summary>Address of the blob storage that the media addresses start with (setting Storage:MediaBaseUrl); the container and file follow.</summary>
        public static string MediaBaseUrl => AppSettings["Storage:MediaBaseUrl"];

        /// <summary>
        /// Full path of the client (SQLite) database: setting ClientDatabase:Folder (empty: the
        /// user's app-data folder, Folio) and ClientDatabase:Name.
        /// </summary>
        public static string localDatabaseNameGlobal
        {
            get
            {
                if (localDatabaseNameValue != null) return localDatabaseNameValue;
                string folder = AppSettings["ClientDatabase:Folder"];
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Folio");
                }
                return Path.Combine(folder, AppSettings["ClientDatabase:Name"] ?? "");
            }
            set => localDatabaseNameValue = value;
        }

        /// <summary>Connection string of the client database; by default the file localDatabaseNameGlobal names.</summary>
        public static string SQLiteConnectionString
        {
            get => sqliteConnectionStringValue ?? new SQLiteConnectionStringBuilder { DataSource = localDatabaseNameGlobal, Version = 3, Pooling = false }.ConnectionString;
            set => sqliteConnectionStringValue = value;
        }

        /// <summary>Pass phrase of the stored encrypted files (setting Encryption:PassPhrase).</summary>
        public static string passPhrase { get => setting(passPhraseValue, "Encryption:PassPhrase"); set => passPhraseValue = value; }

        /// <summary>Key of NewAES (setting Encryption:GlobalKey).</summary>
        public static string newAESglobalKey { get => setting(aesKeyValue, "Encryption:GlobalKey"); set => aesKeyValue = value; }

        /// <summary>Initialisation vector source of NewAES (setting Encryption:GlobalIV).</summary>
        public static string newAESglobalIV { get => setting(aesIVValue, "Encryption:GlobalIV"); set => aesIVValue = value; }

        public static SHA256 sha256 = SHA256.Create();
        public static MD5 md5 = MD5.Create();
        #endregion

        #region Instance (SharedLogics.coreShared)
        public MySqlConnection con = new MySqlConnection(connectionString);
        public MySqlCommand cmd;
        public SQLiteConnection localConnection;
        public SQLiteCommand command;
        #endregion

        #region Ids and the running app
        public static int publishedApID;
        public static int GlobalPublishedApID;
        public static int AppID;
        public static int GlobalAppID;
        public static int thisAppID;
        public static int appDomainID;
        public static int RunningAppNumber;
        /// <summary>The desktop app, loaded after sign-in.</summary>
        public static int desktopAppID = 2000;
        /// <summary>The app shown before the desktop (sign-in).</summary>
        public static int PredesktopAppID = 1001;
        public static int templateID;
        public static int commandID;
        public static int user_id;
        public static string user_name;
        public static string macAddress;
        public static string appName;
        public static string newAppName;
        public static string appType;
        public static int appVersion;
        public static int ifCoding;
        public static int ifTemplate;
        public static int lockedDB;
        public static int startDesktopApp;
        public static bool desktopFinishLoading;
        public static bool loadFlag;
        public static int fullScreenMode;
        public static int VisiblePanel;
        public static bool CloseAll;
        public static bool maximized;
        public static int clickEvent;
        public static int timerEvent;
        public static int ifIFEXECUTED;
        public static int globalProcedureID;
        public static int globalProcedureLine;
        public static string timeStamp;
        /// <summary>Offset of the program's clock from the local one (SharedLogics.GetNistTime1).</summary>
        public static TimeSpan duration;
        public static string variableOperatorSelected;
        public static string temporyListBoxSelectedItem;
        public static int addedTaskMenuCount;
        public static string ProjectId;

        public static readonly object __lockObj = new object();
        public static readonly object __lockCachePublished_Subapps = new object();
        #endregion

        #region Panel positions of the three app panel modes
        public static int AppPanelMode1X, AppPanelMode1Y, AppPanelMode1Width, AppPanelMode1Height;
        public static int AppPanelMode2X, AppPanelMode2Y, AppPanelMode2Width, AppPanelMode2Height;
        public static int AppPanelMode3X, AppPanelMode3Y, AppPanelMode3Width, AppPanelMode3Height;
        #endregion

        #region Values handed between the draw steps
        public static double drawLabelLeft, drawLabelTop, drawLabelWidth, drawLabelHeight;
        public static string drawLabelText, drawLabelName, drawLabelParent, drawLabelFont, drawLabelFontStyle;
        public static float drawLabelSize, drawLabelFontSize;
        public static int drawLabelR, drawLabelG, drawLabelB;
        public static int drawLabelRed, drawLabelGreen, drawLabelBlue;
        public static double drawPanelLeft, drawPanelTop, drawPanelWidth, drawPanelHeight;
        public static string drawPanelText, drawPanelParent, drawPanelVisibility;
        public static double drawTextboxLeft, drawTextboxTop, drawTextboxWidth, drawTextboxHeight;
        public static string drawTextboxName, drawTextboxParent, drawTextboxFontStyle;
        public static int drawTextboxRed, drawTextboxGreen, drawTextboxBlue;
        public static string drawimageVisibility;
        #endregion

        #region Lists and dictionaries
        /// <summary>Procedure lines of each app, by app id.</summary>
        public static Dictionary<int, List<ProcedurelinesClass>> ProcedurelinesDictionary = new Dictionary<int, List<ProcedurelinesClass>>();
        public static List<AppVariables> AppVariablesList = new List<AppVariables>();
        public static List<AppComponents> AppComponentsList = new List<AppComponents>();
        public static List<SQLConstruction> SQLConstructionList = new List<SQLConstruction>();
        public static List<AppRegistry> AppRegistryList = new List<AppRegistry>();
        public static List<UserLoginSession> UserLoginSessions = new List<UserLoginSession>();
        public static List<FileManager> FileManagerList = new List<FileManager>();
        public static Dictionary<int, string> fontNameDictionary = new Dictionary<int, string>();
        public static List<IDictionary> dictionaryList = new List<IDictionary>();
        public static Dictionary<int, Dictionary<string, List<object>>> buildArrayList = new Dictionary<int, Dictionary<string, List<object>>>();

        /// <summary>Rows of the last query read (row number from 1, then the columns in order).</summary>
        public static Dictionary<int, List<object>> hashTable = new Dictionary<int, List<object>>();
        /// <summary>Column name to column index of the last query read.</summary>
        public static Dictionary<string, int> dictionary = new Dictionary<string, int>();
        public static int readerQueryPointer;
        public static int maxReaderRowValue;

        /// <summary>Procedure lines of the project model (DrawControls.DrawControl).</summary>
        public static List<ProcedurelinesClass> Procedurelines = new List<ProcedurelinesClass>();
        public static List<Project> Projects = new List<Project>();
        public static List<ControlComponent> DrawnControls = new List<ControlComponent>();
        public static List<Control> Panelcontrols = new List<Control>();
        public static List<string> Panels = new List<string>();
        #endregion

        #region Codes
        /// <summary>Codes of AppVariables.VariableTypeInteger.</summary>
        public enum VariableTypeCodeNumber
        {
            Integer = 1,
            String = 2,
            Double = 3,
            Boolean = 5,
            Bitmap = 6,
            PDF = 8,
            Color = 9,
        }

        /// <summary>Value-source codes of SharedLogics.ControlPropoties (integer2): a Boolean variable by name or by id.</summary>
        public enum dataType
        {
            Boolean = 612,
            System_Boolean_Variable = 611,
        }

        /// <summary>
        /// Control numbers of the active-control command (BaseCore.setFormActiveControl, where 309
        /// is the text box); Label and ListBox as in SharedLogics.getComponentsNameBy_ObjectID.
        /// </summary>
        public enum FormControls
        {
            Label = 301,
            ListBox = 305,
            ComboBox = 312,
        }
        #endregion
    }

    /// <summary>A project of the project model: its name and the id it is published under.</summary>
    public class Project
    {
        public string Name { get; set; }
        public string PublishedId { get; set; }
    }
}
