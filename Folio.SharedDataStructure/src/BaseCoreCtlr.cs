using System;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// The controller that Core.BaseCore derives from. Init keeps the running controller, which
    /// the control library reaches as BaseCoreCtlr.CoreCtrl; its View is the main form.
    /// </summary>
    public abstract partial class BaseCoreCtlr
    {
        public static BaseCoreCtlr CoreCtrl { get; private set; }

        public static void Init(BaseCoreCtlr coreCtrl)
        {
            CoreCtrl = coreCtrl;
        }

        protected BaseCoreCtlr(Form form)
        {
            Form = form;
        }

        public Form Form { get; }

        public object View => Form;

        #region Database handles the runtime shares between its steps
        /// <summary>The open connection to the client database.</summary>
        public static SQLiteConnection localConnection;
        protected SQLiteCommand command;
        protected SQLiteCommand sqliteCommand;
        protected SQLiteDataReader sqliteReader;
        protected MySqlConnection conInsert;
        protected MySqlCommand command2;
        protected MySqlDataReader reader;
        protected MySqlDataReader MySqlreader2;
        protected MySqlDataReader dynamicLinesReader;
        #endregion

        #region The runtime's work (Core.BaseCore)
        // Core.BaseCore gives every member below its body.

        /// <summary>Queues the procedure lines called by clickEvent for the published app and runs them.</summary>
        public abstract void queueProcedureLines2(int clickEvent, int callCommandID = 0, int passedInAppID = 0);

        public abstract string functions_String(int functionID, int inputValue = 0,
            int calledProcedureID = 0,
            string newObjectNameResolved = null,
            double double1 = 0, double double2 = 0, double double3 = 0, double double4 = 0,
            string string1 = null, string string2 = null, string string3 = null, string string4 = null,
            string string5 = null,
            int exceptionID = 0);

        public abstract bool? functions_Boolean(int functionID, int inputValue, int calledProcedureID, string string1, string string2, string string3, string string4, string string5, double double1, double double2, double double3, double double4, double double5, int exceptionID);

        public abstract double? functions_Integer(int functionID, double inputValue1 = 0, double double1 = 0, double double2 = 0, double double3 = 0, string string1 = null, string string2 = null, string string3 = null, int exceptionID = 0);

        /// <summary>Loads (and caches) a published app's lines; true when they are there.</summary>
        public abstract Task<bool> clientBottomPublishedApps3(int loadAppID, int runningID, string? AppName = null, bool cacheFiles = false);

        /// <summary>Syncs an app's lines with the server; returns the highest AppSpecificID now held.</summary>
        public abstract int addProcedureLineForApp(int AppID, int ownerUserID = 0, Boolean dynamicLines = false, int codingAppID = 0);

        public abstract void refreshMtableList(int AppID, int ownerUserID = 0);

        public abstract void updateUserDesktop(int userID, bool dynamicLines = false);

        public abstract void EnableTabStop(string ActiveAppID);

        public abstract void ChatIncomingMessage(int senderID, string senderName, string message, DateTime senderTime);

        public abstract void ChatIncomingNewGroup(string systemGroupName, string groupName, string newGroupGUID);

        /// <summary>Uploads a file (or the given stream) to the blob container.</summary>
        public abstract void UploadNetCore5(string filePath, string containerName, string blobName, bool videoOrNot, Stream fileStream = null);

        /// <summary>Uploads a user's file and records it among the user's personal files.</summary>
        public abstract void insertUserFilesnew(string givenOriginalFileName, string givenFilename, string givenFileType, int givenFolderID, long givenFileSize, string destinationFile, bool videoOrNot, Stream fs = null);

        public abstract void AppLogOut();

        public abstract void AppClose();

        // Handlers that the panel modify lines of Folio.Win attach to a drawn panel.
        public abstract void PanelMouseWheel(object sender, MouseEventArgs e);

        public abstract void PanelMouseEnter(object sender, EventArgs e);

        public abstract void PanelMouseLeave(object sender, EventArgs e);

        public abstract void Panel_DragEnter(object sender, DragEventArgs e);

        public abstract void Panel_DragDrop(object sender, DragEventArgs e);
        #endregion
    }
}
