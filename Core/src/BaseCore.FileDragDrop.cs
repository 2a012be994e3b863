/*
 * Handles files dragged from Windows onto a panel. A dropped folder becomes a new folder record
 * through a stored procedure, with its name encrypted, and its top-level files are uploaded into
 * it. A dropped file goes straight into the panel's configured parent folder. The panel's Tag and
 * AccessibleName pick the app component and variable that supply the drop-call procedure and the
 * parent folder ID, and that procedure is queued once after every item is handled. Alongside sit a
 * Bing search that returns the first result's URL and helpers that name an image type from its
 * leading bytes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.SharedDataStructures;
using MySql.Data.MySqlClient;
using System.IO;
using Newtonsoft.Json;
using Parameter = MySql.Data.MySqlClient.MySqlParameter;


namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        public static SignalRLogics SignalR => SharedLogics.SignalR;
        /// <summary>
        /// Shared connection used by Panel_DragDrop, opened and closed around each folder insert;
        /// cmd is replaced with a new command each time.
        /// </summary>
        protected MySqlConnection con;
        protected MySqlCommand cmd;
        private int x;
        private Bitmap bmp;

        #region Bing for Company Profile/LinkedIn

        public string bingSearchForCompanyWebsite(string query)
        {
            string subscriptionKey = Program.AppSettings["Bing:SearchKey"];
            string endpoint = Program.AppSettings["Bing:SearchEndpoint"];
            // The query is escaped so spaces and ampersands don't break the query string, e.g.
            // "Acme & Co" becomes "Acme%20%26%20Co".
            string uri = endpoint + "?q=" + Uri.EscapeDataString(query);

            WebRequest request = WebRequest.Create(uri);
            request.Headers["Ocp-Apim-Subscription-Key"] = subscriptionKey;

            // Blocks on the asynchronous call, so the calling thread waits for the whole network
            // round trip.
            HttpWebResponse response = (HttpWebResponse)request.GetResponseAsync().Result;
            string json = new StreamReader(response.GetResponseStream()).ReadToEnd();
            // Assigning to dynamic makes the webPages, value and url accesses below resolve at run
            // time.
            dynamic results = JsonConvert.DeserializeObject<Root>(json);
            // Returns null when the search returns no web pages or an empty value list; only the
            // first result's URL is returned.
            if (results.webPages == null || results.webPages.value == null)
            {
                return null;
            }
            foreach (var page in results.webPages.value)
            {
                return page.url;
            }
            return null;
        }

        #endregion

        #region Profile Pic Extensions

        public static string getTypeByStream(byte[] fileTypeByte)
        {
            // Hex is two characters per byte, so only the leading characters decide the type; null
            // or empty input gives null here and the method returns null.
            string fileHex = bytesToHexString(fileTypeByte)?.ToUpper();
            if (fileHex == null)
            {
                return null;
            }
            // StartsWith checks only the start of the hex string, so a signature must be at the
            // beginning of the bytes. Order matters: "424D" is short and checked last so
            // longer signatures win first.
            if (fileHex.StartsWith("FFD8FF", StringComparison.Ordinal))
            {
                return "jpg";
            }
            else if (fileHex.StartsWith("89504E47", StringComparison.Ordinal))
            {
                return "png";
            }
            else if (fileHex.StartsWith("47494638", StringComparison.Ordinal))
            {
                return "gif";
            }
            else if (fileHex.StartsWith("49492A00", StringComparison.Ordinal))
            {
                return "tif";
            }
            else if (fileHex.StartsWith("424D", StringComparison.Ordinal))
            {
                return "bmp";
            }
            // Input that matches no signature, or is shorter than one, ends here; e.g. the single
            // byte 0x42 gives "42", too short to start with "424D".
            return null;
        }

        public static string bytesToHexString(byte[] src)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Null rather than an empty string, which getTypeByStream checks for.
            if (src == null || src.Length <= 0)
            {
                return null;
            }
            for (int i = 0; i < src.Length; i++)
            {
                int v = src[i] & 0xFF;
                // "X" drops leading zeros, so 0x0A gives "A" and the padding below writes "0A",
                // keeping every byte at exactly two characters.
                string hv = v.ToString("X");
                if (hv.Length < 2)
                {
                    stringBuilder.Append(0);
                }
                stringBuilder.Append(hv);
            }
            return stringBuilder.ToString();
        }
        #endregion

        #region FileDrag&Drop/AddFiles to FileSystem

        //---------------------------------------------------------------------------------------------------------
        // When doing drag & drop into the FOLIO folder panel from Windows
        //---------------------------------------------------------------------------------------------------------
        public override void Panel_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect; for other data Effect is left as it was, so the
            // panel does not accept them.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        public override void Panel_DragDrop(object sender, DragEventArgs e)
        {
            // The drop target must be a PictureBox whose Tag holds the panel's component name and
            // whose AccessibleName holds the app ID as an integer string.
            var objSender = (System.Windows.Forms.PictureBox)sender;
            string panelTag = objSender.Tag.ToString();

            // Set before the lookups below because they filter on this shared app ID.
            SharedDataStructures.publishedApID = Convert.ToInt32(objSender.AccessibleName);

            //this is the OnDropCall procedure
            var dropCallProcedureID = 
                SharedDataStructures.AppComponentsList
                .FirstOrDefault(x => 
                    x.ComponentName == panelTag 
                    && x.AppID == SharedDataStructures.publishedApID 
                    && x.ComponentType == "Panel"
                ).OnDropCall;

            //This is the folder the files are placed inside
            var parentFolderName =
                SharedDataStructures.AppComponentsList
                .FirstOrDefault(x =>
                    x.ComponentName == panelTag
                    && x.AppID == SharedDataStructures.publishedApID
                    && x.ComponentType == "Panel"
                ).parentFolderVariable;

            // The parent folder ID comes from the app variable named by the panel's
            // parentFolderVariable; each lookup expects a matching entry to exist.
            int folderParentID = Convert.ToInt32(
                    SharedDataStructures.AppVariablesList
                    .FirstOrDefault(x =>
                        x.VariableName == parentFolderName
                        && x.AppID == publishedApID
                    ).IntegerValue
                );

            // Full paths of the dropped items; each may be a file or a folder.
            string[] droppedFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
            
            // FOR EACH FILE BEING DROPPED INTO THE FOLDER
            droppedFiles.ToList().ForEach(item =>
            {
                FileAttributes attr = File.GetAttributes(item);
                if (attr.HasFlag(FileAttributes.Directory))
                {
                    //--------------------------------------------------------------
                    // The file dropped on the panel was a 'folder'
                    //--------------------------------------------------------------
                    int newFolderIDOut = 0;
                    // The whole folder name is kept, including any dots, e.g. "Q1.Reports".
                    string myFolder = Path.GetFileName(item);

                    //----
                    // Add a folder
                    //----
                    var files = Directory.GetFiles(item);
                    // Opened before the try, so the finally closes it after the insert whether or
                    // not the procedure throws.
                    con.Open();
                    try
                    {
                        // The folder name is encrypted before it reaches the database, so the
                        // stored name is ciphertext.
                        myFolder = NewAES.Instance.EncryptString_AES(myFolder);

                        cmd = new MySqlCommand("history.new_FolderName", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new Parameter("UserIDIn", user_id));
                        cmd.Parameters.Add(new Parameter("NewFolderNameIn", myFolder));
                        cmd.Parameters.Add(new Parameter("ClientTimeIN", SharedLogics.GetNistTime1()));
                        cmd.Parameters.Add(new Parameter("FolderParentIDIn", folderParentID));
                        cmd.Parameters.Add(new Parameter("@NewFolderIDOut", MySqlDbType.Int32)).Direction = ParameterDirection.Output;
                        cmd.ExecuteNonQuery();
                        // The procedure writes the new folder's ID into the output parameter,
                        // which is readable only after ExecuteNonQuery; it becomes the parent of
                        // the folder's files.
                        newFolderIDOut = (int)cmd.Parameters["@NewFolderIDOut"].Value;

                        // Sends a SignalR notification once the folder exists and before its files
                        // are uploaded.
                        SignalR.UserDesktopAsyncPostApi();
                    }
                    finally
                    {
                        con.Close();
                    }

                    // #1 - sub_Files is the fileName          Loops through the files of the folder
                    files.ToList().ForEach(sub_Files =>
                    {
                        // Files come from Directory.GetFiles, which lists only the folder's
                        // immediate files, so nested subfolders and their contents are not
                        // uploaded.
                        Upload_PersonalFiles(sub_Files, dropCallProcedureID, newFolderIDOut);
                    });
                }
                else
                {
                    // A plain file goes directly under the panel's parent folder.
                    Upload_PersonalFiles(item, dropCallProcedureID, folderParentID);
                }
            });

            // Runs once per drop, after every dropped item has been processed.
            queueProcedureLines2(dropCallProcedureID, 0, 0);
        }

        /// <summary>
        /// Reads the file's size, extension and name and passes them to insertUserFilesnew;
        /// destinationFile is the local path of the file being uploaded.
        /// </summary>
        public void Upload_PersonalFiles(string destinationFile, int CalledProcedureID, int parentFolderID)
        {
            string directory = Path.GetDirectoryName(destinationFile);

            // Size in bytes, read from disk, so the file must still exist.
            long Length = new System.IO.FileInfo(destinationFile).Length;

            //--------------------------------------------------
            // Get the filename, without an extension
            //--------------------------------------------------
            string myExt = Path.GetExtension(destinationFile).Replace(".", "");
            // For "report.Final.PDF", GetExtension gives ".PDF", so myExt is "pdf" and the name
            // without extension is "report.Final".
            myExt = myExt.ToLower();

            string myFileName_x = Path.GetFileNameWithoutExtension(destinationFile);
            Guid guid = Guid.NewGuid();
            // A new GUID string is made for each upload and passed as a second name beside the
            // original, so two uploads of the same file get different values.
            string mygFileName = guid.ToString();

            string myCloudPath = null;

            string[] mediaFiles = { "WAV", "MID", "MIDI", "WMA", "MP3", "OGG", "RMA", "AVI", "MP4", "DIVX", "WMV" };
            // For "song.MP3", "mp3" becomes "MP3", which is in the list, so the file is media; a
            // file with no extension gives "" and is not.
            bool isMedia = mediaFiles.Contains(myExt.ToUpper());

            // Passes the display name, the GUID name, the lowercased extension, the parent folder,
            // the byte length, the local path and the media flag.
            insertUserFilesnew(myFileName_x, mygFileName, myExt, 
                parentFolderID,
                Length, 
                destinationFile, isMedia, null);
        }
        #endregion
    }
}
