/*
 * Links the local SQLite store, a MySQL server and cloud file storage to the WinForms panels that
 * host published apps. Cache filling reads file rows from a local file-system table, then
 * downloads missing blobs into matching rows of a local cache table. Export takes those cached
 * bytes, or a variable's stored bytes, asks the user for a path through a save dialog and writes
 * them, re-encoding images when an image filter is chosen. Insert helpers turn the shared
 * SQLConstruction list into a parameterised SQLite INSERT. The panel handlers share the drag flag,
 * the grab offset and the wheel event fields with the rest of the class, and they set the global
 * published app ID before looking up the component whose procedure they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Folio.SharedDataStructure;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Data.Common;

namespace Core
{
    public partial class BaseCore : Folio.SharedDataStructure.BaseCoreCtlr
    {
        /// <summary>
        /// Fills blobs in the local cache table for the files in one folder. Only the current
        /// user's files with FileSize strictly below MaxFileSize are taken, so a MaxFileSize of
        /// 1000 skips a 1000-byte file. It never inserts cache rows: a location with no matching
        /// cache row finds nothing in the second pass and is skipped.
        /// </summary>
        private void CacheFileSystemFiles(int FolderID, int MaxFileSize)
        {
            string localTableName = null;
            string localTableName2 = null;
            List<string> FileLocation = new List<string>();
            string[] NoCache_FileTypes = new string[] { "mp4", "mp3", "wma" };
            // Both table names come from the first registry entry with AppType 0 and AppID 2000.
            // If no such entry exists, FirstOrDefault gives null and reading RunningID throws
            // before any query runs.
            localTableName = getLocalTableNameFor1001("File System", SharedDataStructures.AppRegistryList.Where(x => x.AppType == 0 && x.AppID == 2000).FirstOrDefault().RunningID, 0, null, null);
            localTableName2 = getLocalTableNameFor1001("Cache", SharedDataStructures.AppRegistryList.Where(x => x.AppType == 0 && x.AppID == 2000).FirstOrDefault().RunningID, 0, null, null);
            //Retrieve FileLocation that we need to update to local Cache table.
            string selectStr = "select FileID,FileLocation,FileType from " + localTableName + " where ParentID = " + FolderID.ToString() + " and FileSize < " + MaxFileSize.ToString() + " and UserID = " + SharedDataStructures.user_id.ToString()+";";
            // FolderID, MaxFileSize and user_id are ints, so their text form is appended straight
            // into the query text.
            sqliteCommand = new SQLiteCommand(selectStr, localConnection);
            SQLiteDataReader reader3 = sqliteCommand.ExecuteReader();
            // The first pass only gathers distinct FileLocation values, so a location shared by
            // several file rows is handled once. reader3 is closed before the second pass opens
            // readers and runs updates on the same connection.
            while (reader3.Read())
            {
                if (reader3["FileLocation"] != DBNull.Value)
                {
                    //if not Audio or Video that we don't need to cache, then check to see if we need to create cache row.
                    string localfiletype = reader3["FileType"].ToString();
                    Console.WriteLine(localfiletype);
                    // The exclusion match is exact and case-sensitive, so a type stored as "MP4"
                    // is still cached.
                    if (!NoCache_FileTypes.Contains(localfiletype))
                    {
                        string testString = Convert.ToString(reader3["FileLocation"]);
                        if (!FileLocation.Contains(testString))
                        {
                            FileLocation.Add(testString);
                        }
                        Console.WriteLine("FileID: " + reader3["FileID"]);
                    }

                }

            }
            reader3.Close();
            // Each collected location is used as the cache table's FileStorageKey.
            foreach (string entry in FileLocation)
            {
                Byte[] fileData = null;
                if (entry != null)
                {
                    //Get File from cache table and compare with azure, if file does not exist in cache data then fill in the blob.
                    selectStr = "select File from " + localTableName2 + " where FileStorageKey = @FileStorageKey;";
                    sqliteCommand = new SQLiteCommand(selectStr, localConnection);
                    InsertParameter(sqliteCommand, "@FileStorageKey", entry);
                    SQLiteDataReader reader2 = sqliteCommand.ExecuteReader();

                    using (reader2)
                    {
                        // Every cache row with this key is visited, and a row that already holds
                        // bytes is left alone.
                        while (reader2.Read())
                        {
                            //Check if the Cache Table's File field is empty. Since the Cache has multiple rows for each file,
                            //We only need to populate the File once with the File binary data retrieved from cloud.
                            if (reader2["File"] == DBNull.Value)
                            {
                                //Read from cloud
                                try
                                {
                                    // The download uses the personal file container with the
                                    // location as the blob key, and ToArray reads the whole stream
                                    // into memory. Any failure in the download or the write is
                                    // swallowed, so that row's File stays null and the loop moves
                                    // on.
                                    MemoryStream stream = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, entry, false);
                                    fileData = stream.ToArray();
                                    Console.WriteLine(fileData.Length);
                                    //Write to local cache
                                    SQLiteCommand sqliteCommand0 = new SQLiteCommand("UPDATE " + localTableName2 + " SET File = @File where FileStorageKey = @FileStorageKey ", localConnection);
                                    // The UPDATE writes the same bytes into every cache row that
                                    // shares the key, not only the row being read. The blob
                                    // parameter is typed as Binary explicitly, while
                                    // InsertParameter leaves the type to the provider.
                                    SQLiteParameter SQLiteParameter1 = new SQLiteParameter("@File", System.Data.DbType.Binary);
                                    SQLiteParameter1.Value = fileData;
                                    sqliteCommand0.Parameters.Add(SQLiteParameter1);
                                    InsertParameter(sqliteCommand0, "@FileStorageKey", entry);
                                    sqliteCommand0.ExecuteNonQuery();
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Copies the newest type-10 row of the server's history.resourcehistory table into row
        /// idGeneral = 1 of the local General table. idResourceHistory goes to ResourcesUpdate,
        /// Integer1 to LatestWindowsVersion and String1 to WindowsInstaller.
        /// </summary>
        private void UpdateGeneralTableSettings()
        {
            string localTableName2 = null;

            using (MySqlConnection connection12 = new MySqlConnection(SharedDataStructures.connectionString))
            {
                // When ifCoding is 1, the table belongs to the running app and the current user;
                // otherwise it is the published app's table with user 0.
                if (SharedDataStructures.ifCoding == 1)
                {
                    localTableName2 = sharedLogics.getLocalTableName("General", (SharedDataStructures.RunningAppNumber), SharedDataStructures.user_id);
                }
                else
                {
                    localTableName2 = sharedLogics.getLocalTableName("General", SharedDataStructures.publishedApID, 0);
                }

                connection12.Open();
                // Descending order with LIMIT 1 means the loop below runs at most once. With no
                // type-10 rows, nothing is updated and the empty transaction still commits.
                string selectStr = "SELECT idResourceHistory,Integer1,String1 FROM history.resourcehistory WHERE ResourceType = 10 order by idResourceHistory desc limit 1;";
                using (MySqlCommand command1 = new MySqlCommand(selectStr, connection12))
                {
                    // reader is a field of the class rather than a local, and the using block
                    // below disposes it when this method finishes with it.
                    reader = command1.ExecuteReader();
                    using (reader)
                    {
                        // The local transaction is opened while the MySQL reader is still open, so
                        // each row is written as it is read.
                        using (SQLiteTransaction transaction1 = localConnection.BeginTransaction())
                        {
                            string selectStr2 = null;
                            while (reader.Read())
                            {
                                Console.WriteLine(Convert.ToInt32(reader["idResourceHistory"]));
                                Console.WriteLine(Convert.ToInt32(reader["Integer1"]));
                                Console.WriteLine(Convert.ToString(reader["String1"]));
                                // The two ints pass through Convert.ToInt32 before going into the
                                // text, while the installer string goes in through a parameter.
                                selectStr2 = "UPDATE " + localTableName2 + " SET " +
                                        "ResourcesUpdate = " + Convert.ToInt32(reader["idResourceHistory"]).ToString() + ", " +
                                        "LatestWindowsVersion= " + Convert.ToInt32(reader["Integer1"]).ToString() + ", " +
                                        "WindowsInstaller = @WindowsInstaller" +
                                        " where idGeneral = 1;";
                                SQLiteCommand command2 = new SQLiteCommand(selectStr2, localConnection);
                                InsertParameter(command2, "@WindowsInstaller", Convert.ToString(reader["String1"]));
                                try
                                {
                                    Console.WriteLine(command2.CommandText);
                                    command2.Prepare();
                                    command2.ExecuteNonQuery();
                                    
                                }
                                catch (Exception e2)
                                {
                                    // Rethrowing a new Exception keeps only the message. Leaving
                                    // the using block without Commit disposes the transaction,
                                    // which rolls it back.
                                    throw new Exception(e2.Message);
                                }
                            }
                            transaction1.Commit();
                        }
                    }
                }
            }
        }

        private void updateInviationResult(int invitationFlag)
        {
            string localTableName = getLocalTableNameFor1001("Coding Collaboration", SharedDataStructures.publishedApID, 0, null, null);
        }

        public static string BuildInsertSQL(int user_id, int AppID, string queryName, string tableName)
        {
            StringBuilder sqlCmd = new StringBuilder("INSERT INTO " + tableName + " (");
            StringBuilder Values = new StringBuilder("VALUES (");
            bool first = true;
            bool get_id = false;
            string sqlDBTypeName = null;
            List<SQLConstruction> sqlConstruct = SharedDataStructures.SQLConstructionList.FindAll(x => x.UserID == user_id && x.AppID == AppID && x.queryName == queryName && x.CommandID == 1114);
            foreach (SQLConstruction construct in sqlConstruct)
            {
                string name = construct.LeftValue;
                string val = construct.RightValue;

                // first keeps the separator off the first column, so commas appear only between
                // items in both lists.
                if (first)
                    first = false;
                else
                {
                    sqlCmd.Append(", ");
                    Values.Append(", ");
                }
                sqlCmd.Append(name);
                Values.Append("@");
                Values.Append(name);
            }
            sqlCmd.Append(") ");
            sqlCmd.Append(Values.ToString());
            sqlCmd.Append(")");
            if (get_id)
            {
                sqlCmd.Append("; SELECT CAST(scope_identity() AS ");
                sqlCmd.Append(sqlDBTypeName);
                sqlCmd.Append(")");
            }
            Console.WriteLine(sqlCmd.ToString());
            return sqlCmd.ToString();
        }

        /// <summary>
        /// Adds a parameter with the given name and value to a SQLite command and leaves the
        /// database type for the provider to infer from the value. The overloads below do the same
        /// for SQL Server and MySQL commands, so callers use one call shape for each provider.
        /// </summary>
        public static void InsertParameter(SQLiteCommand command, string parameterName, object value)
        {
            SQLiteParameter cmd = new SQLiteParameter(parameterName, value);
            command.Parameters.Add(new SQLiteParameter(parameterName, value));
        }
        public static void InsertParameter(SqlCommand command, string parameterName, object value)
        {
            SqlParameter cmd = new SqlParameter(parameterName, value);
            command.Parameters.Add(new SqlParameter(parameterName, value));
        }
        public static void InsertParameter(MySqlCommand command, string parameterName, object value)
        {
            command.Parameters.Add(new MySqlParameter(parameterName, value));
        }
        /// <summary>
        /// Adds the value exactly as the matching InsertParameter does; no DbType is set here
        /// either.
        /// </summary>
        public static void InsertBinaryParameter(MySqlCommand command, string parameterName, object value)
        {
            command.Parameters.Add(new MySqlParameter(parameterName, value));
        }
        public static void InsertBinaryParameter(SQLiteCommand command, string parameterName, object value)
        {
            command.Parameters.Add(new SQLiteParameter(parameterName, value));
        }

        public static SQLiteCommand CreateInsertCommand(int user_id, int AppID, string queryName, string tableName)
        {
            string sql = BuildInsertSQL(user_id, AppID, queryName, tableName);
            SQLiteCommand cmd = new SQLiteCommand(sql);
            cmd.CommandType = CommandType.Text;
            List<SQLConstruction> sqlConstruct = SharedDataStructures.SQLConstructionList.FindAll(x => x.UserID == user_id && x.AppID == AppID && x.queryName == queryName && x.CommandID == 1114);
            foreach (SQLConstruction construct in sqlConstruct)
            {
                string LeftValue = construct.LeftValue;
                string RightValue = construct.RightValue;
                string Name = "@" + LeftValue;
                InsertParameter(cmd, Name, RightValue);
            }
            return cmd;
        }

        /// <summary>
        /// Runs the built INSERT on the local SQLite connection. ExecuteScalar returns the first
        /// column of the first result row, and a plain INSERT yields no rows, so the result is
        /// null.
        /// </summary>
        public object InsertDataRow(int user_id, int AppID, string queryName, string tableName)
        {
            SQLiteCommand cmd = CreateInsertCommand(user_id, AppID, queryName, tableName);
            cmd.Connection = localConnection;
            return cmd.ExecuteScalar();
        }


        /// <summary>
        /// Deletes the local PublishAppProcedures rows of one app whose AppVersion is at or below
        /// ServerMaxVersion; with ServerMaxVersion 5, versions 1 to 5 are removed and 6 stays. The
        /// command joins the caller's transaction, so the delete only lasts if the caller commits.
        /// </summary>
        private void clearOldData(int appID, int ServerMaxVersion, SQLiteTransaction transaction)
        {


            string selectStr3 = "delete from PublishAppProcedures where AppID = " + appID.ToString() + " and AppVersion <= " + ServerMaxVersion.ToString() + ";";
            SQLiteCommand command = new SQLiteCommand(selectStr3, localConnection);
            command.Transaction = transaction;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates an empty Dictionary closed over the two runtime types and returns it as object.
        /// For example, typeof(string) and typeof(int) give a new Dictionary&lt;string,int&gt;,
        /// which the caller must cast to use.
        /// </summary>
        public object ConstructDictionary(System.Type KeyType, System.Type ValueType)
        {
            Type[] typeArgs = { KeyType, ValueType };
            Type generic = typeof(Dictionary<,>).MakeGenericType(typeArgs);
            return Activator.CreateInstance(generic);
        }

        /// <summary>
        /// Moves the panel while drag is set. e.X and e.Y are relative to the panel, and x and y
        /// hold the grab point saved on mouse down, so that point stays under the cursor. With Left
        /// 100, grab x 10 and e.X 30, the new Left is 30 + 100 - 10 = 120.
        /// </summary>
        private void panel3_MouseMove(object sender, MouseEventArgs e)
        {
            Panel sd = (Panel)sender;
            if (drag)
            {
                sd.Location = new Point((e.X + sd.Left) - x, (e.Y + sd.Top) - y);
            }
        }

        /// <summary>
        /// Only the left button starts a drag; it stores the press position within the panel as the
        /// offset that panel3_MouseMove subtracts.
        /// </summary>
        private void panel3_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                drag = true;
                x = e.X;
                y = e.Y;
            }
        }

        /// <summary>
        /// Releasing any button ends the drag.
        /// </summary>
        private void panel3_MouseUp(object sender, MouseEventArgs e)
        {
            drag = false;
        }

        /// <summary>
        /// Saves a file chosen by storage key to a path the user picks. VariableTypeHelper resolves
        /// the key, the file name and the type, each from a literal or an object input. Cached
        /// bytes are used when present; otherwise the file is downloaded from the personal
        /// container and written unchanged to the chosen path.
        /// </summary>
        public void exportFile(int inputType, string intputValue, int intputObjectID,
            int fileType, string inputFileType, int fileTypeObjectID,
            int fileNameType, string inputFileName, int fileNameObjectID,
            int ApplicationID)
        {
            string localTableName = null;
            string selectStr;
            SQLiteCommand command_export;
            SQLiteDataReader reader_export;
            /* Get the download path */
            // Get the download stream
            string strFileStorageKey = null;
            string strFileName = "file";
            string strFileType = null;
            var FilterIndex = 8;
            // An empty or null key skips the whole export, and no dialog appears.
            strFileStorageKey = VariableTypeHelper(intputValue, null, inputType, intputObjectID, null, 0, 0, 0);
            strFileName = VariableTypeHelper(inputFileName, null, fileNameType, fileNameObjectID, null, 0, 0, 0);
            strFileType = VariableTypeHelper(inputFileType, null, fileType, fileTypeObjectID, null, 0, 0, 0);

            if (!string.IsNullOrEmpty(strFileStorageKey))
            {
                string tableName = "Cache";
                localTableName = sharedLogics.getLocalTableNameFor1001(tableName, ApplicationID, SharedDataStructures.user_id);
                Byte[] IamgeStream = null;
                //Get image from cache
                selectStr = "select File from " + localTableName + " where FileStorageKey = @FileStorageKey and UserID = " + SharedDataStructures.user_id.ToString() + "; ";
                // The lookup is also limited to the current user. If several rows match, the last
                // one with a non-null File wins.
                command_export = new SQLiteCommand(selectStr, localConnection);
                InsertParameter(command_export, "@FileStorageKey", strFileStorageKey);
                reader_export = command_export.ExecuteReader();
                while (reader_export.Read())
                {
                    if (!reader_export.IsDBNull(reader_export.GetOrdinal("File")))
                    {
                        IamgeStream = (byte[])reader_export["File"];
                    }
                }


                //change strFileType to filter index
                if (!string.IsNullOrEmpty(strFileType.ToLower()))
                {
                    // strFileType must not be null, because ToLower is called on it before the
                    // emptiness check. The switch compares the original text, so "JPG" falls to
                    // the default. Indexes are 1-based positions in the dialog filter below: jpg
                    // 1, bmp 2, png 3, pdf 4, mp4 5, avi 6, wav 7, and anything else 8 for All
                    // files.
                    switch (strFileType)
                    {
                        case "jpg":
                            FilterIndex = 1;
                            break;
                        case "bmp":
                            FilterIndex = 2;
                            break;
                        case "png":
                            FilterIndex = 3;
                            break;
                        case "pdf":
                            FilterIndex = 4;
                            break;
                        case "mp4":
                            FilterIndex = 5;
                            break;
                        case "avi":
                            FilterIndex = 6;
                            break;
                        case "wav":
                            FilterIndex = 7;
                            break;
                        default:
                            FilterIndex = 8;
                            break;
                    }
                }

                if (strFileStorageKey != null)
                {
                    //export steps
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    // The eight filter pairs follow the switch's order, so the preselected index
                    // shows the matching extension.
                    saveFileDialog1.Filter = "JPeg Image|*.jpg|Bitmap Image|*.bmp|Png Image|*.png|Pdf File|*.pdf|Mp4 File|*.mp4|Avi File|*.avi|Wav File|*.wav|All files (*.*)|*.*";
                    saveFileDialog1.Title = "Save an Image File";
                    // The suggested name is name.type, so an empty type leaves a trailing dot.
                    saveFileDialog1.FileName = strFileName + "." + strFileType;
                    saveFileDialog1.FilterIndex = FilterIndex;
                    // On cancel, FileName keeps the suggested name, so the export stops there
                    // before the branches below write anything.
                    if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;
                    // This branch needs cached bytes. With none, the cloud branch below runs,
                    // writing to the path the user already chose.
                    if (IamgeStream != null && saveFileDialog1.FileName != "")
                    {
                        //Save pdf or images
                        if (saveFileDialog1.FilterIndex <= 3)
                        {
                            // The branch follows the filter the user ends up with, not the
                            // original file type. Indexes 1 to 3 decode the bytes as an image and
                            // re-encode them in that format, so PNG bytes saved under the JPeg
                            // filter become a JPEG. Indexes 4 to 8 copy the bytes unchanged.
                            System.IO.FileStream fs = (System.IO.FileStream)saveFileDialog1.OpenFile();

                            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(IamgeStream))
                            {
                                switch (saveFileDialog1.FilterIndex)
                                {
                                    case 1:
                                        // Image.FromStream throws if the bytes are not an image,
                                        // and nothing in this method catches it.
                                        System.Drawing.Image jpeg = System.Drawing.Image.FromStream(ms);
                                        jpeg.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        break;
                                    case 2:
                                        System.Drawing.Image bitmap = System.Drawing.Image.FromStream(ms);
                                        bitmap.Save(fs, System.Drawing.Imaging.ImageFormat.Bmp);
                                        break;
                                    case 3:
                                        System.Drawing.Image png = System.Drawing.Image.FromStream(ms);
                                        png.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
                                        break;
                                }
                            }

                            fs.Close();
                        }

                        //Save video or audio
                        else
                        {
                            // WriteAllBytes creates the file, or overwrites it if it exists, at
                            // the chosen path.
                            System.IO.File.WriteAllBytes(
                                System.IO.Path.GetFullPath(saveFileDialog1.FileName), 
                                IamgeStream
                            );
                        }
                    }
                    else//Read from cloud
                    {
                        MemoryStream stream;
                        try
                        {
                            // Download or write failures are swallowed without any message. The
                            // output file is created before the copy, so it can remain even when
                            // the copy fails.
                            stream = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, strFileStorageKey, false);
                            FileStream outputFileStream = new FileStream(System.IO.Path.GetFullPath(saveFileDialog1.FileName), FileMode.Create, System.IO.FileAccess.Write);
                            stream.WriteTo(outputFileStream);
                            outputFileStream.Close();
                            stream.Close();
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Works like exportFile, but the bytes come from an app variable, not from the cache or
        /// the cloud.
        /// </summary>
        public void exportFileStream(int inputType, string intputValue, int intputObjectID,
            int fileType, string inputFileType, int fileTypeObjectID,
            int fileNameType, string inputFileName, int fileNameObjectID,
            int ApplicationID)
        {
            /* Get the download path */
            // Get the download stream
            string strFileName = "file";
            string strFileType = null;
            var FilterIndex = 8;
            // Only inputType 681 loads bytes. For any other type PDFstream stays null, and the
            // method returns without showing a dialog.
            Byte[] PDFstream = null;

            //for videolist image, get the pdf stream from variable
            if(inputType == 681)
            {
                //Get videoName from objectName
                string videoName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                    .Where(x => x.ProcedureID == -1 && x.CommandID == 8301 && x.ObjectID == intputObjectID)
                    .FirstOrDefault().objectNameResolved;

                // The variable name is objectNameResolved of the published app's procedure line
                // with ProcedureID -1, CommandID 8301 and the given object ID. The bytes are the
                // PDFStream of the VideoList variable with that name in the published app. If
                // either lookup finds nothing, FirstOrDefault gives null and reading the member
                // throws.
                PDFstream = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == videoName && x.VariableType == "VideoList" && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault().PDFStream;
            }
            strFileName = VariableTypeHelper(inputFileName, null, fileNameType, fileNameObjectID, null, 0, 0, 0);
            strFileType = VariableTypeHelper(inputFileType, null, fileType, fileTypeObjectID, null, 0, 0, 0);
            //change strFileType to filter index
            if (PDFstream != null)
            {
                // Uses the same type-to-index mapping as exportFile, with the same case-sensitive
                // match and the same need for a non-null type.
                if (!string.IsNullOrEmpty(strFileType.ToLower()))
                {
                    switch (strFileType)
                    {
                        case "jpg":
                            FilterIndex = 1;
                            break;
                        case "bmp":
                            FilterIndex = 2;
                            break;
                        case "png":
                            FilterIndex = 3;
                            break;
                        case "pdf":
                            FilterIndex = 4;
                            break;
                        case "mp4":
                            FilterIndex = 5;
                            break;
                        case "avi":
                            FilterIndex = 6;
                            break;
                        case "wav":
                            FilterIndex = 7;
                            break;
                        default:
                            FilterIndex = 8;
                            break;
                    }
                }

                if (PDFstream != null)
                {
                    //export steps
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.Filter = "JPeg Image|*.jpg|Bitmap Image|*.bmp|Png Image|*.png|Pdf File|*.pdf|Mp4 File|*.mp4|Avi File|*.avi|Wav File|*.wav|All files (*.*)|*.*";
                    saveFileDialog1.Title = "Save an Image File";
                    saveFileDialog1.FileName = strFileName + "." + strFileType;
                    saveFileDialog1.FilterIndex = FilterIndex;
                    if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;
                    // The bytes are already in memory, so only two paths exist: the image
                    // re-encode for indexes 1 to 3 and the raw write for the rest.
                    if (PDFstream != null)
                    {
                        //Save pdf or images
                        if ((saveFileDialog1.FileName != "") && (saveFileDialog1.FilterIndex <= 3))
                        {
                            System.IO.FileStream fs = (System.IO.FileStream)saveFileDialog1.OpenFile();

                            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(PDFstream))
                            {
                                switch (saveFileDialog1.FilterIndex)
                                {
                                    case 1:
                                        System.Drawing.Image jpeg = System.Drawing.Image.FromStream(ms);
                                        jpeg.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        break;
                                    case 2:
                                        System.Drawing.Image bitmap = System.Drawing.Image.FromStream(ms);
                                        bitmap.Save(fs, System.Drawing.Imaging.ImageFormat.Bmp);
                                        break;
                                    case 3:
                                        System.Drawing.Image png = System.Drawing.Image.FromStream(ms);
                                        png.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
                                        break;
                                }
                            }

                            fs.Close();
                        }

                        //Save video or audio
                        else if ((saveFileDialog1.FileName != ""))
                        {
                            System.IO.File.WriteAllBytes(
                                System.IO.Path.GetFullPath(saveFileDialog1.FileName),
                                PDFstream
                            );
                        }
                    }
                }
            }
        }


        //Used to consolidate all panel wheel event, so the app can take any panel which contains the onMouseWheel attributes within Components table.
        public override void PanelMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The sender must be a PictureBox whose AccessibleName holds the app ID as an integer
            // and whose Tag names the component. A non-numeric AccessibleName throws
            // FormatException, and a null Tag throws on ToString.
            PictureBox Panel1 = (PictureBox)sender;
            // Both global app IDs are set before the lookup, so the component search and any
            // procedure queued afterwards see this panel's app.
            Folio.SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(Panel1.AccessibleName);
            Folio.SharedDataStructure.SharedDataStructures.GlobalPublishedApID = Folio.SharedDataStructure.SharedDataStructures.publishedApID;
            Panel1.FindForm().ActiveControl = Panel1;//To have the control acat respond events to the right app.

            // MouseWheelPanelName is a field, so the last wheeled panel's name stays available to
            // the rest of the class.
            MouseWheelPanelName = Panel1.Tag.ToString();
            if (!string.IsNullOrEmpty(MouseWheelPanelName))
            {
                // When the tag text is empty or no component matches, mouseWhellUpEvent and
                // mouseWhellDownEvent keep the values from the last panel that did match, and
                // those procedures run.
                AppComponents CompSource = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == MouseWheelPanelName && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault();
                if (CompSource != null)
                {
                    SharedDataStructures.AppID = CompSource.AppID;

                    // Each direction's procedure ID is copied across, with 0 meaning no procedure
                    // for that direction.
                    if (CompSource.onMouseWheelDown != 0)
                    {
                        mouseWhellDownEvent = CompSource.onMouseWheelDown;
                    }
                    else
                    {
                        mouseWhellDownEvent = 0;
                    }
                    if (CompSource.onMouseWheelUp != 0)
                    {
                        mouseWhellUpEvent = CompSource.onMouseWheelUp;
                    }
                    else
                    {
                        mouseWhellUpEvent = 0;
                    }
                }
            }

            // A positive Delta counts as scrolling up; zero and negative values count as scrolling
            // down.
            if (e.Delta > 0)//scrolling up
            {
                if (mouseWhellUpEvent != 0)
                {
                    queueProcedureLines2(mouseWhellUpEvent, 0, 0);
                }

            }
            else//scrolling down
            {
                if (mouseWhellDownEvent != 0)
                {
                    queueProcedureLines2(mouseWhellDownEvent, 0, 0);
                }
            }
        }

        //Used to consolidate all panel mouse Entering event
        public override void PanelMouseEnter(object sender, EventArgs e)
        {
            // mouseEnterPanelName is a local that starts null on each call, so the comparison
            // below holds for any non-null tag text and the component is looked up on every enter.
            PictureBox Panel1 = (PictureBox)sender;
            string mouseEnterPanelName = null;
            int mouseEnterEvent = 0;

            // Only publishedApID is set here, not GlobalPublishedApID as in the wheel handler.
            Folio.SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(Panel1.AccessibleName);
            if (mouseEnterPanelName != Panel1.Tag.ToString())
            {
                mouseEnterPanelName = Panel1.Tag.ToString();
                AppComponents CompSource = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == mouseEnterPanelName && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault();

                if (CompSource != null)
                {
                    mouseEnterEvent = CompSource.onMouseEnter;
                }
            }
            Console.WriteLine(mouseEnterEvent);
            // An onMouseEnter of 0 means the component has no enter procedure, so nothing is
            // queued.
            if (mouseEnterEvent != 0)
            {
                queueProcedureLines2(mouseEnterEvent, 0, 0);
            }
        }

        /// <summary>
        /// Mirrors PanelMouseEnter, using the component's onMouseLeave procedure. The name also
        /// starts null on each call, so the lookup runs on every leave.
        /// </summary>
        public override void PanelMouseLeave(object sender, EventArgs e)
        {
            PictureBox Panel1 = (PictureBox)sender;
            string mouseLeavePanelName = null;
            int mouseLeaveEvent = 0;
            Folio.SharedDataStructure.SharedDataStructures.publishedApID = Convert.ToInt32(Panel1.AccessibleName);
            if (mouseLeavePanelName != Panel1.Tag.ToString())
            {
                mouseLeavePanelName = Panel1.Tag.ToString();
                AppComponents CompSource = SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == mouseLeavePanelName && x.AppID == SharedDataStructures.publishedApID).FirstOrDefault();

                if (CompSource != null)
                {
                    mouseLeaveEvent = CompSource.onMouseLeave;
                }
            }

            Console.WriteLine(mouseLeaveEvent);
            if (mouseLeaveEvent != 0)
            {
                queueProcedureLines2(mouseLeaveEvent, 0, 0);
            }
        }

    }
}
