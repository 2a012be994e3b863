/*
 * Runs a stored SQL text, looked up by query name in the app-variable list, against MySQL (conType
 * 1 and 4) or the local SQLite connection (conType 2, 3 and 5). Each parameter is bound from the
 * SQLConstructionList rows with CommandID 1114 that match the user, the published app and the
 * query name. After a MySQL run it can read back one column of the inserted row, found through the
 * table's primary key, and store it in an app variable, then post a SignalR notification for
 * certain history tables. The helpers quote MySQL identifiers, build a path from a bitmap's
 * visible pixels, save a downloaded file to disk, sniff a byte array's type and insert one row
 * into history.appvariables. ExecuteQueryProcedure reads shared state from SharedDataStructures
 * and uses the conInsert and localConnection fields as it finds them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// integer6, string6 and integer7 drive one read-back of the inserted row, and integer4,
        /// string7 and integer5 drive a second one. Because the method is async void, control
        /// returns to the caller at its first await.
        /// </summary>
        public async void ExecuteQueryProcedure(string queryName, int conType, int connectionStringMode, string connectingStringName, string targetTableName, bool insertSecondTable,string secondTableName, int integer4, int integer5, int integer6,int integer7,string string6,string string7)
        {
            string mainTable = "";
            string ConnectingString = "";
            // The SQL text is the LongStringValue of the app variable whose VariableName equals
            // queryName and whose AppID is the published app.
            mainTable = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == queryName && x.AppID == SharedDataStructures.publishedApID)?.LongStringValue;
            // Each pair of single quotes becomes one double quote, so a stored ''abc'' reaches the
            // command as "abc".
            mainTable = mainTable.Replace("''", "\"");
            if (conType == 1)
            {
                // Only mode 2 builds a new connection here. Modes 0 and 1 leave conInsert as it
                // already is.
                switch (connectionStringMode)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        // The stored connection string is the CommandID 1112 row matched by user,
                        // app and connection name. It is kept encrypted and is decrypted by NewAES
                        // on the next lines.
                        ConnectingString = SharedDataStructures.SQLConstructionList.FirstOrDefault(x => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.connectingStringName == connectingStringName && x.CommandID == 1112).connectingString;
                        Console.WriteLine(ConnectingString);
                        ConnectingString = NewAES.Instance.DecryptString_AES(ConnectingString);
                        // If decryption yields an empty string, conInsert keeps whatever
                        // connection it held before.
                        if (!string.IsNullOrEmpty(ConnectingString))
                        {
                            conInsert = new MySqlConnection(ConnectingString);
                        }
                        break;
                }
                MySqlCommand cmd = new MySqlCommand(mainTable, conInsert);
                

                Console.WriteLine(mainTable);
                // The rows with CommandID 1114 for this query supply the parameters, one row per
                // parameter.
                List<SQLConstruction> InsertList = SharedDataStructures.SQLConstructionList.FindAll(x => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.queryName == queryName && x.CommandID == 1114);
                // Of these three trackers, only newCodingLineAppID is read after execution, where
                // it decides whether a coding-line history notification is sent.
                int newCodingLineAppID = 0; // create vars for resetting the variable when new procedure is inserted
                int newCodingLineProcedureID = 0;
                int newCodingLineProcedureLine = 0;
                foreach (var data in InsertList)
                {
                    string leftValue = data.LeftValue;
                    object rightValue = data.RightValue;
                    // The name check ignores case. Convert.ToInt32 throws if the right value of
                    // such a row is not numeric.
                    if (leftValue.ToLower() == "appid")
                    {
                        newCodingLineAppID = Convert.ToInt32(rightValue);
                    }
                    if(leftValue.ToLower() == "procedureid")
                    {
                        newCodingLineProcedureID = Convert.ToInt32(rightValue);
                    }
                    if (leftValue.ToLower() == "procedureline")
                    {
                        newCodingLineProcedureLine = Convert.ToInt32(rightValue);
                    }

                    {
                        // The parameter name is "@" plus LeftValue, so the SQL text must use
                        // matching names: LeftValue "AppID" binds @AppID.
                        string valueString = "@" + leftValue;
                        Debug.WriteLine(valueString);
                        Debug.WriteLine(rightValue);


                        // In this MySQL path a blob is decoded as UTF-8 and bound as text. The
                        // SQLite path below binds the raw bytes instead.
                        if (data.RightValueBlob != null)
                        {
                            Console.WriteLine(data.RightValueBlob.Length);
                            InsertParameter(cmd, valueString, System.Text.Encoding.UTF8.GetString(data.RightValueBlob));
                        }
                        else
                        {
                            InsertParameter(cmd, valueString, rightValue);
                        }
                    }
                    
                }
                Debug.WriteLine(cmd.CommandText.ToString());

                try
                {
                    {
                        // The row is written first, so cmd.LastInsertedId, which the read-backs
                        // below use, holds the id from this execution.
                        conInsert.Open();
                        cmd.ExecuteNonQuery();
                        // A positive integer6 asks for a value from the inserted row. Only 651
                        // stores that value.
                        if (integer6 > 0)
                        {
                            dynamic ObjectName = null;
                            // With no column named in string6, the value kept is the
                            // auto-increment id itself.
                            if (string.IsNullOrEmpty(string6))
                            {
                                ObjectName = cmd.LastInsertedId;
                            }
                            else
                            {
                                long result3 = cmd.LastInsertedId;
                                // The key lookup runs on its own connection from
                                // SharedDataStructures.connectionString, separate from conInsert.
                                using (var con = new MySqlConnection(SharedDataStructures.connectionString))
                                {
                                    con.Open();
                                    string fullTableName = targetTableName;
                                    // targetTableName must have the form schema.table. For
                                    // example, "history.codinglineshistory" splits into schema
                                    // "history" and table "codinglineshistory".
                                    string[] parts = fullTableName.Split('.');
                                    string schemaName = parts[0];
                                    string tableName = parts[1];
                                    string query = "  SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.key_column_usage WHERE table_schema = @schemaName AND table_name=@tableName AND CONSTRAINT_NAME = 'PRIMARY' ;";
                                    var keyCmd = new MySqlCommand(query, con);
                                    keyCmd.Parameters.AddWithValue("@schemaName", schemaName);
                                    keyCmd.Parameters.AddWithValue("@tableName", tableName);
                                    // ExecuteScalar returns the first column of the first row, so
                                    // if the primary key has several columns, only one of them is
                                    // used.
                                    var primarykey = keyCmd.ExecuteScalar();
                                    if (primarykey != null)
                                    {
                                        // Column and table names cannot be SQL parameters, so they
                                        // are escaped with QuoteIdentifier. The row id stays a
                                        // bound parameter.
                                        query = "Select " + QuoteIdentifier(string6) + " from " + QuoteIdentifier(schemaName) + "." + QuoteIdentifier(tableName) + " where " + QuoteIdentifier(primarykey.ToString()) + " = @rowId;";
                                        keyCmd = new MySqlCommand(query, con);
                                        keyCmd.Parameters.AddWithValue("@rowId", result3);
                                        ObjectName = keyCmd.ExecuteScalar();
                                    }

                                }
                            }
                            // For 651, the app variable to update is named by the procedure line
                            // with ProcedureID -1, CommandID 7004 and ObjectID equal to integer7.
                            if (integer6 == 651)
                            {
                                
                                var getDbObjectName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer7).objectNameResolved;
                                FolioSql.UpdateToAppVariable(getDbObjectName, ObjectName, SharedDataStructures.publishedApID, 1);
                            }

                        }
                        // This is the second read-back, using string7 and integer5. Unlike the
                        // first one, it has no shortcut to the raw id when the column name is
                        // empty.
                        if (integer4 > 0)
                        {
                            dynamic ObjectName = null;
                           
                            long result3 = cmd.LastInsertedId;
                            using (var con = new MySqlConnection(SharedDataStructures.connectionString))
                            {
                                con.Open();
                                string fullTableName = targetTableName;
                                string[] parts = fullTableName.Split('.');
                                string schemaName = parts[0];
                                string tableName = parts[1];
                                string query = "  SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.key_column_usage WHERE table_schema = @schemaName AND table_name=@tableName AND CONSTRAINT_NAME = 'PRIMARY' ;";
                                var keyCmd = new MySqlCommand(query, con);
                                keyCmd.Parameters.AddWithValue("@schemaName", schemaName);
                                keyCmd.Parameters.AddWithValue("@tableName", tableName);
                                var primarykey = keyCmd.ExecuteScalar();
                                if (primarykey != null)
                                {
                                    query = "Select " + QuoteIdentifier(string7) + " from " + QuoteIdentifier(schemaName) + "." + QuoteIdentifier(tableName) + " where " + QuoteIdentifier(primarykey.ToString()) + " = @rowId;";
                                    keyCmd = new MySqlCommand(query, con);
                                    keyCmd.Parameters.AddWithValue("@rowId", result3);
                                    ObjectName = keyCmd.ExecuteScalar();
                                }

                            }
                            
                            // As above, 651 stores the value, here under the variable whose
                            // procedure line has ObjectID integer5.
                            if (integer4 == 651)
                            {
                                var getDbObjectName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer5).objectNameResolved;
                                FolioSql.UpdateToAppVariable(getDbObjectName, ObjectName, SharedDataStructures.publishedApID, 1);
                            }
                        }
                        cmd.Dispose();
                        conInsert.Close();
                        // A coding-line history notification is sent only when an appid row gave a
                        // positive value other than 1001 and the target table is
                        // history.codinglineshistory.
                        if (newCodingLineAppID > 0)
                        {
                            if (newCodingLineAppID != 1001)
                            {
                                if (targetTableName == "history.codinglineshistory")
                                {
                                    Debug.WriteLine(newCodingLineAppID);
                                    // The process id passed along is the AppID of the registry
                                    // entry whose RunningID is the published app.
                                    int UsedProcessToRunThis = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID;
                                    await SignalR.AppHistoryAsyncPostApi(newCodingLineAppID, SharedDataStructures.user_id, UsedProcessToRunThis);
                                }
                            }

                        }
                        // Writes to history.userdesktophistory trigger a desktop refresh post,
                        // whatever the parameters were.
                        if (targetTableName == "history.userdesktophistory")
                        {
                            
                            await SignalR.UserDesktopAsyncPostApi();
                        }

                    }
                }
                catch (MySqlException ex)
                {
                    // Only MySqlException is handled here, and only by writing its message to the
                    // console.
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    // The finally closes conInsert even when execution failed. Closing an already
                    // closed connection has no effect in ADO.NET.
                    conInsert.Close();
                }
            }
            // The SQLite path uses the localConnection field as it is; this method does not open
            // it.
            if(conType == 2 || conType == 3|| conType == 5)
            {

                using (var putRowsOnTable = new SQLiteCommand(mainTable, localConnection))
                {
                    Console.WriteLine(mainTable);
                    List<SQLConstruction> InsertList = SharedDataStructures.SQLConstructionList.FindAll(x => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.queryName == queryName && x.CommandID == 1114);
                    bool compare = false;
                    foreach (var data in InsertList)
                    {
                        string leftValue = data.LeftValue;
                        object rightValue = data.RightValue;
                        

                        string realString;
                        // RightType 4 marks a value that is a location to fetch. A valid URL is
                        // downloaded directly; anything else is read as a blob name from the
                        // personal file container and decrypted.
                        if (data.RightType == 4)
                        {
                            string UrlString = rightValue.ToString();
                            Console.WriteLine(UrlString);
                            // The value is cleared before the fetch, so if the download throws,
                            // the empty catch leaves it null and the parameter is bound as null.
                            rightValue = null;
                            try
                            {

                                WebClient myWebClient1 = new WebClient();

                                bool ss = PublishedQueueAppProcedure.IsUrlValid(UrlString);
                                if (ss)
                                {
                                    rightValue = myWebClient1.DownloadData(UrlString);
                                }
                                else
                                {


                                    MemoryStream ms = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, UrlString, false);
                                    Console.WriteLine(ms.Length.ToString());
                                    rightValue = ms.ToArray();
                                }
                            }
                            catch
                            {

                            }

                        }
                           
                       
                        realString = "@" + leftValue;
                        Console.WriteLine(realString);
                        Console.WriteLine(rightValue);
                        // A stored blob is bound as binary and wins over any value fetched above.
                        if (data.RightValueBlob != null)
                        {
                            Console.WriteLine(data.RightValueBlob.Length);
                            InsertBinaryParameter(putRowsOnTable, realString, data.RightValueBlob);
                        }
                        else
                        {
                            InsertParameter(putRowsOnTable, realString, rightValue);
                        }



                    }
                    putRowsOnTable.ExecuteNonQueryAsync();

                }
            } 
            else if(conType == 4)
            {
                // The conType 4 path uses conInsert as it is, with no connection-string lookup and
                // no blob handling. RightValue is read as a string.
                var cmd = new MySqlCommand(mainTable, conInsert);
                List<SQLConstruction> InsertList = SharedDataStructures.SQLConstructionList.FindAll(x => x.UserID == SharedDataStructures.user_id && x.AppID == SharedDataStructures.publishedApID && x.queryName == queryName && x.CommandID == 1114);
                foreach (var data in InsertList)
                {
                    string leftValue = data.LeftValue;
                    string rightValue = data.RightValue;
                    string realString = "@" + leftValue;
                    Debug.WriteLine(realString);
                    Debug.WriteLine(rightValue);


                    InsertParameter(cmd, realString, rightValue);

                }

                // The empty catch at the end of this block swallows every exception here,
                // including errors from the read-back and the notification.
                try
                {
                    Debug.WriteLine(cmd.CommandText.ToString());
                    // The connection is closed in the finally before the read-back. The read-back
                    // opens its own connection, and LastInsertedId is read from the command
                    // afterwards.
                    try
                    {
                        conInsert.Open();
                        cmd.ExecuteNonQuery();
                    }

                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        conInsert.Close();
                    }
                    {
                        if (integer6 > 0)
                        {
                            dynamic ObjectName = null;
                            if (string.IsNullOrEmpty(string6))
                            {
                                ObjectName = cmd.LastInsertedId;
                            }
                            else
                            {
                                // The inserted id is captured before cmd is replaced by the
                                // key-lookup commands below, which reuse the same variable.
                                long result3 = cmd.LastInsertedId;
                                using (var con = new MySqlConnection(SharedDataStructures.connectionString))
                                {
                                    con.Open();
                                    string fullTableName = targetTableName;
                                    string[] parts = fullTableName.Split('.');
                                    string schemaName = parts[0];
                                    string tableName = parts[1];
                                    string query = "  SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.key_column_usage WHERE table_schema = @schemaName AND table_name=@tableName AND CONSTRAINT_NAME = 'PRIMARY' ;";
                                    cmd = new MySqlCommand(query, con);
                                    cmd.Parameters.AddWithValue("@schemaName", schemaName);
                                    cmd.Parameters.AddWithValue("@tableName", tableName);
                                    var primarykey = cmd.ExecuteScalar();
                                    if (primarykey != null)
                                    {
                                        query = "Select " + QuoteIdentifier(string6) + " from " + QuoteIdentifier(schemaName) + "." + QuoteIdentifier(tableName) + " where " + QuoteIdentifier(primarykey.ToString()) + " = @rowId;";
                                        cmd = new MySqlCommand(query, con);
                                        cmd.Parameters.AddWithValue("@rowId", result3);
                                        ObjectName = cmd.ExecuteScalar();
                                    }

                                }
                            }
                            if (integer6 == 651)
                            {
                                
                                // As in the conType 1 path, 651 writes the value to the variable
                                // named by the procedure line with ProcedureID -1, CommandID 7004
                                // and ObjectID integer7.
                                var getDbObjectName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer7).objectNameResolved;
                                FolioSql.UpdateToAppVariable(getDbObjectName, ObjectName, SharedDataStructures.publishedApID, 1);
                            }

                        }
                        // Writes to history.paired post an app-history update. It uses the
                        // registry entry whose AppType is ifCoding and whose RunningID is the
                        // published app, with -1 as the third argument.
                        if (targetTableName == "history.paired")
                        {
                            int UsedProcessToRunThis = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).AppID;
                            await SignalR.AppHistoryAsyncPostApi(UsedProcessToRunThis, SharedDataStructures.user_id, -1);
                        }
                    }
                }
                catch
                {
                }
                
            }
           
        }

       
        /// <summary>
        /// Wraps a name in backticks and doubles any backtick inside it, so my`col becomes
        /// `my``col`.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>
        /// Adds one 1x1 rectangle for every pixel with alpha above zero. A fully opaque 100x100
        /// bitmap gives 10,000 rectangles, each found through a GetPixel call.
        /// </summary>
        private static GraphicsPath GetNonTransparentShape(Bitmap bitmap)
        {
            GraphicsPath path = new GraphicsPath();

            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    if (bitmap.GetPixel(x, y).A > 0) // Non-transparent pixel
                    {
                        // Add a rectangle for each non-transparent pixel
                        RectangleF rect = new RectangleF(x, y, 1, 1);
                        path.AddRectangle(rect);
                    }
                }
            }

            return path;
        }

        /// <summary>
        /// A status code outside the success range makes EnsureSuccessStatusCode throw. That error,
        /// like any other, is only written to the console, so the task still completes normally.
        /// </summary>
        public async Task CacheVideoToLocal(string webUrl, string localFilePath)
        {
            try
            {
                // Create httpClient and request for URL file
                using (HttpClient httpClient = new HttpClient())
                using (HttpResponseMessage response = await httpClient.GetAsync(webUrl))
                {
                    response.EnsureSuccessStatusCode();

                    // Load URL File to Stream
                    using (Stream videoStream = await response.Content.ReadAsStreamAsync())
                    {
                        //Create Local file on System and copy stream file to create video file
                        using (FileStream fileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write))
                        {
                            // FileMode.Create replaces any existing file at localFilePath, so a
                            // failed copy can leave a partial file there.
                            await videoStream.CopyToAsync(fileStream);
                        }
                    }
                }

                Console.WriteLine("Video cached successfully!");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error caching video: {ex.Message}");
            }
        }

        /// <summary>
        /// Only the first four bytes are checked, against two fixed signatures. Arrays shorter than
        /// four bytes, and all other content, return Unknown.
        /// </summary>
        public static FileType GetFileType(byte[] byteArray)
        {
            if (byteArray.Length < 4)
            {
                return FileType.Unknown;
            }

            // Check PNG
            if (byteArray[0] == 0x89 && byteArray[1] == 0x50 &&
                byteArray[2] == 0x4E && byteArray[3] == 0x47)
            {
                return FileType.Image;
            }

            // Check ICO
            if (byteArray[0] == 0x00 && byteArray[1] == 0x00 &&
                byteArray[2] == 0x01 && byteArray[3] == 0x00)
            {
                return FileType.Icon;
            }

            return FileType.Unknown;
        }

        /// <summary>
        /// This is the result type of GetFileType. Unknown covers both short input and signatures
        /// that are not recognised.
        /// </summary>
        public enum FileType
        {
            Unknown,
            Image,
            Icon
        }

        public static void InsertVariableData(int userID, int appID,string variableName, int variableType, string dataType, object dataValue)
        {

            int getAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == appID).AppID;
            // The collection initializer calls Add, so a dataType equal to one of the four fixed
            // keys throws ArgumentException here.
            Dictionary<string, object> parameters = new Dictionary<string, object>
    {
        { "AppID",getAppID},
        { "UserID",userID },
        { "VariableName", variableName},
        { "VariableType", variableType },
        { dataType, dataValue }
    };

            // Construct the SQL INSERT command
            string insertQuery = $"INSERT INTO history.appvariables ({string.Join(", ", parameters.Keys)}) VALUES ({string.Join(", ", parameters.Keys.Select(key => "@" + key))})";

            // This insert uses connectionStringServer rather than the connectionString used by the
            // read-backs above.
            using (var connection = new MySqlConnection(SharedDataStructures.connectionStringServer))
            {
                connection.Open();

                using (var command = new MySqlCommand(insertQuery, connection))
                {
                    // Add parameters to the command
                    foreach (var parameter in parameters)
                    {
                        // Parameter names come from the same Keys as the column list, so every
                        // placeholder in the query has a matching parameter.
                        command.Parameters.AddWithValue($"@{parameter.Key}", parameter.Value);
                    }

                    // Execute the command
                    command.ExecuteNonQuery();
                }
            }

        }
    }



}
