/*
 * Brings event-driven and remote changes into the running app's shared state and its local SQLite
 * store. The Mtable refresh and the two chat handlers first set
 * SharedDataStructures.publishedApID, then index ProcedurelinesDictionary by it. They find their
 * configuration lines there, write values into reader components or app variables, and queue a
 * procedure to react. updateUserDesktop and updateVariableTable read the highest update number
 * already stored locally and pull only newer rows; updateVariableTable gets them from MySQL
 * through fillVariableDataTable. CheckDatabaseSize keeps the local database file near 50 MiB by
 * clearing the largest cached blobs and then vacuuming.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Data.SQLite;
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.FolioSql;


namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Re-runs the reader query configured for an app's Mtable and stores the row count on the
        /// matching reader components. It then queues the app's Mtable update procedure, if one is
        /// set.
        /// </summary>
        public override void refreshMtableList(int AppID, int ownerUserID = 0)
        {
            // The caller passes an AppID, but the procedure lines and components below are keyed
            // by the registry entry's RunningID. A RunningID of 0 or less skips the whole refresh.
            int MtableAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppID == AppID).RunningID;

            if (MtableAppID > 0)
            {
                // Everything below reads and writes static shared state, including publishedApID.
                // Holding __lockObj keeps those steps together as one unit with respect to other
                // holders of the same lock.
                lock (SharedDataStructures.__lockObj)
                {
                    //It is very important to make sure the app id is running and not only
                    //loaded
                    SharedDataStructures.publishedApID = MtableAppID;

                    // The line with ProcedureID 0 and ProcedureLine 0 carries the app-level
                    // settings. Both onMtableUpdate and onMtableQueryID are read from it.
                    int onMtableUpdate = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                              .FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).onMtableUpdate;

                    int queryID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).onMtableQueryID;

                    string qName = null;
                    // A queryID of 0 or less leaves qName null. qValue then becomes just
                    // "Command", because concatenating null yields the suffix alone.
                    if (queryID > 0)
                    {
                        // The query name is resolved from the line with ProcedureID -1 and
                        // CommandID 1117 whose ObjectID equals the query ID.
                        qName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                        .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == queryID).objectNameResolved;
                    }

                    // Reader components are registered under the query name plus "Command". For
                    // example, a query named Orders is looked up as OrdersCommand.
                    string qValue = qName + "Command";

                    //get query value for reader
                    string SQL = SharedDataStructures.AppComponentsList
                        .FirstOrDefault(x => x.ComponentType == "Reader" &&
                                                      x.ComponentName == qValue &&
                                                      x.AppID == SharedDataStructures.publishedApID)
                        ?.String1;

                    // No reader component found, or an empty String1, means there is no SQL to
                    // run. In that case the components are left untouched and no procedure is
                    // queued.
                    if (!string.IsNullOrEmpty(SQL))
                    {

                        // Runs the SQL and loads the results into the reader dictionary under
                        // qValue. The return value is used as the total row count.
                        int rowsNumber = sharedLogics.assignReaderValuesToDictionary(SQL, "Local Mtable", qValue, null, null);

                        bool Isnull = false;
                        if (rowsNumber == 0)
                        {
                            Isnull = true;
                        }

                        // Resets the read position to the first row, so later reads start from the
                        // top of the fresh result.
                        SharedDataStructures.readerQueryPointer = 1;


                        // Example: 5 rows sets TotalRowsNumber to 5 and rowsNumber to 1 on every
                        // matching component. IsNull is only written in the other branch.
                        if (rowsNumber > 0)
                        {
                            SharedDataStructures.AppComponentsList
                            .Where(x => x.ComponentType == "Reader" &&
                                                   x.ComponentName == qValue &&
                                                   x.AppID == SharedDataStructures.publishedApID).ToList()
                            .ForEach(c =>
                            {
                                c.TotalRowsNumber = rowsNumber;
                                c.rowsNumber = SharedDataStructures.readerQueryPointer;
                            });
                        }
                        else
                        {
                            // With 0 rows, IsNull becomes true. A negative count also lands here,
                            // but with IsNull false.
                            SharedDataStructures.AppComponentsList
                            .Where(x => x.ComponentType == "Reader" &&
                                                   x.ComponentName == qValue &&
                                                   x.AppID == SharedDataStructures.publishedApID).ToList()
                            .ForEach(c => { c.rowsNumber = SharedDataStructures.readerQueryPointer; c.TotalRowsNumber = rowsNumber; c.IsNull = Isnull; });
                        }


                        // The update procedure is skipped when none is configured (0) or when it
                        // equals clickEvent. ifIFEXECUTED is set to 1 before queuing it.
                        if (onMtableUpdate != 0 && SharedDataStructures.clickEvent != onMtableUpdate)
                        {
                            SharedDataStructures.ifIFEXECUTED = 1;
                            queueProcedureLines2(onMtableUpdate, 0, 0);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Copies selected fields of an incoming chat message into app variables chosen by the
        /// first command 4100 line. It then runs the procedure that line names. senderTime is only
        /// written to debug output.
        /// </summary>
        public override void ChatIncomingMessage(int senderID, string senderName, string message, DateTime senderTime)
        {
            Debug.WriteLine(senderID);
            Debug.WriteLine(message);
            Debug.WriteLine(senderTime);

            // Chat events target the globally published app rather than whatever app was last
            // active.
            SharedDataStructures.publishedApID = SharedDataStructures.GlobalPublishedApID;


            // Takes the first command 4100 line from any procedure of that app. If there is none,
            // the message is ignored.
            var call4100 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == 4100);

            if (call4100 != null)
            {
                // Integer1 set to 651 stores senderID in an integer variable (type 1). The
                // variable's name comes from the command 7004 line whose ObjectID equals Double1.
                if (call4100.Integer1 == 651)
                {
                    string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == call4100.Double1).objectNameResolved;

                    // A count of zero for this name, type and app means the variable does not
                    // exist yet. It is added; otherwise the existing variable is updated in place.
                    var Check = SharedDataStructures.AppVariablesList.Count(x => x.VariableName == VariableName_7004 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID);

                    if (Check == 0)
                    {
                        AddToAppVariables<int>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                                           VariableName_7004, "Integer", senderID, SharedDataStructures.user_id);
                    }
                    else
                    {
                        UpdateToAppVariable<int>(VariableName_7004,
                                       senderID, SharedDataStructures.publishedApID, 1);
                    }
                }

                // Integer2 set to 661 stores senderName in a string variable (type 2). The name is
                // resolved from the command 7005 line matching Double2.
                if (call4100.Integer2 == 661)
                {
                    string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == call4100.Double2).objectNameResolved;

                    var Check = SharedDataStructures.AppVariablesList.Count(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID);

                    if (Check == 0)
                    {
                        AddToAppVariables<string>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                                           VariableName_7005, "string", senderName, SharedDataStructures.user_id);
                    }
                    else
                    {
                        UpdateToAppVariable<string>(VariableName_7005,
                                      senderName, SharedDataStructures.publishedApID, 2);
                    }
                }

                // Integer3 set to 661 stores the message text the same way, naming the variable
                // from the 7005 line matching Double3.
                if (call4100.Integer3 == 661)
                {
                    string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == call4100.Double3).objectNameResolved;
                    var Check = SharedDataStructures.AppVariablesList.Count(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID);
                    if (Check == 0)
                    {
                        AddToAppVariables<string>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                                           VariableName_7005, "string", message, SharedDataStructures.user_id);
                    }
                    else
                    {
                        UpdateToAppVariable<string>(VariableName_7005,
                                      message, SharedDataStructures.publishedApID, 2);
                    }

                }

                // Form.BeginInvoke queues the called procedure on the form's UI thread and returns
                // without waiting. The variables are already written before it runs.
                Form.BeginInvoke(new Action(() =>
                {
                    queueProcedureLines2(call4100.CalledProcedureID, 0, SharedDataStructures.publishedApID);
                }));
            }

        }


        /// <summary>
        /// Same pattern as ChatIncomingMessage, driven by the first command 4105 line. Note the
        /// order in which values are mapped: Integer1 and Double1 take newGroupGUID, Integer2 and
        /// Double2 take systemGroupName, and Integer3 and Double3 take groupName.
        /// </summary>
        public override void ChatIncomingNewGroup(string systemGroupName, string groupName, string newGroupGUID)
        {
            Debug.WriteLine(systemGroupName);
            Debug.WriteLine(groupName);

            SharedDataStructures.publishedApID = SharedDataStructures.GlobalPublishedApID;

            var call4105 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == 4105);

            if (call4105 != null)
            {

                // Only the value 661 triggers a write here, and every target is a string variable
                // (type 2) named by a command 7005 line.
                if (call4105.Integer1 == 661)
                {
                    string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == call4105.Double1).objectNameResolved;
                    var Check = SharedDataStructures.AppVariablesList.Count(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID);

                    if (Check == 0)
                    {
                        AddToAppVariables<string>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                                           VariableName_7005, "string", newGroupGUID, SharedDataStructures.user_id);
                    }
                    else
                    {
                        UpdateToAppVariable<string>(VariableName_7005,
                                      newGroupGUID, SharedDataStructures.publishedApID, 2);
                    }
                }

                if (call4105.Integer2 == 661)
                {
                    string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == call4105.Double2).objectNameResolved;
                    var Check = SharedDataStructures.AppVariablesList.Count(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID);

                    if (Check == 0)
                    {
                        AddToAppVariables<string>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                                           VariableName_7005, "string", systemGroupName, SharedDataStructures.user_id);
                    }
                    else
                    {
                        UpdateToAppVariable<string>(VariableName_7005,
                                      systemGroupName, SharedDataStructures.publishedApID, 2);
                    }
                }

                if (call4105.Integer3 == 661)
                {
                    string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == call4105.Double3).objectNameResolved;
                    var Check = SharedDataStructures.AppVariablesList.Count(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID);
                    if (Check == 0)
                    {
                        AddToAppVariables<string>(SharedDataStructures.publishedApID, SharedDataStructures.appType, SharedDataStructures.appVersion,
                                           VariableName_7005, "string", groupName, SharedDataStructures.user_id);
                    }
                    else
                    {
                        UpdateToAppVariable<string>(VariableName_7005,
                                      groupName, SharedDataStructures.publishedApID, 2);
                    }

                }

                // Runs only when a 4105 line exists, after all three optional variable writes. It
                // is queued on the UI thread like the chat message handler.
                Form.BeginInvoke(new Action(() =>
                {
                    queueProcedureLines2(call4105.CalledProcedureID, 0, SharedDataStructures.publishedApID);
                }));
            }


        }

        /// <summary>
        /// Has the TimerCallback shape; state is not read. It trims the local database once the
        /// file exceeds 50 MiB.
        /// </summary>
        private void CheckDatabaseSize(object state)
        {
            // The first check avoids taking the lock in the common busy case. The second check
            // inside the lock ensures only one caller flips isRunning to true.
            if (isRunning) return;

            lock (LockObject)
            {
                if (isRunning) return;
                isRunning = true;
            }

            try
            {
                if (File.Exists(localDatabaseName))
                {
                    FileInfo fileInfo = new FileInfo(localDatabaseName);
                    long fileSizeBytes = fileInfo.Length;

                    // 50 * 1024 * 1024 is 52,428,800 bytes. Example: a 60 MiB file gives
                    // bytesToRemove of 10 MiB.
                    if (fileSizeBytes > 50 * 1024 * 1024)
                    {
                        long bytesToRemove = fileSizeBytes - 50 * 1024 * 1024;

                        List<Tuple<string, long>> blobsToDelete = new List<Tuple<string, long>>();
                        string FileSystemTable = getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id);

                        // Largest blobs come first, so the fewest rows are cleared to reach the
                        // target.
                        string selectSql = "SELECT FileStorageKey, LENGTH(File) AS BlobSize FROM " + FileSystemTable + " ORDER BY BlobSize DESC";

                        using (SQLiteTransaction transaction = localConnection.BeginTransaction())
                        {
                            try
                            {
                                using (SQLiteCommand selectCmd = new SQLiteCommand(selectSql, localConnection))
                                {
                                    selectCmd.Transaction = transaction;

                                    using (SQLiteDataReader reader = selectCmd.ExecuteReader())
                                    {
                                        while (reader.Read())
                                        {
                                            // Continuing the example, blobs of 6, 3 and 2 MiB
                                            // leave 4, 1 and then -1 MiB remaining. The next read
                                            // stops, so all three are cleared, overshooting
                                            // slightly.
                                            if (bytesToRemove <= 0) break;
                                            string fileKey = (string)reader["FileStorageKey"];
                                            long blobSize = (long)reader["BlobSize"];
                                            blobsToDelete.Add(Tuple.Create(fileKey, blobSize));
                                            bytesToRemove -= blobSize;
                                        }
                                    }
                                }

                                foreach (Tuple<string, long> blobToDelete in blobsToDelete)
                                {
                                    // The File column is set to null instead of deleting the row,
                                    // so the FileStorageKey rows remain.
                                    string deleteSql = "update " + FileSystemTable + " set File = null  where FileStorageKey = @fileKey;";
                                    using (SQLiteCommand deleteCmd = new SQLiteCommand(deleteSql, localConnection))
                                    {
                                        deleteCmd.Parameters.AddWithValue("@fileKey", blobToDelete.Item1);
                                        deleteCmd.Transaction = transaction;
                                        deleteCmd.ExecuteNonQuery();
                                    }
                                }

                                transaction.Commit();
                            }
                            catch
                            {
                                // On any failure every blob update is rolled back and the error is
                                // not rethrown. The VACUUM below still runs.
                                transaction.Rollback();
                            }
                        }

                        // Nulling blobs frees pages inside the file without shrinking it; VACUUM
                        // rebuilds the file to release that space. SQLite does not allow VACUUM
                        // inside a transaction, which is why it runs after the using block has
                        // ended.
                        string optimizeSql = "VACUUM;";
                        using (SQLiteCommand optimizeCmd = new SQLiteCommand(optimizeSql, localConnection))
                        {
                            optimizeCmd.ExecuteNonQuery();
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Database file not found.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred while checking the database size: " + ex.Message);
            }
            finally
            {
                // Cleared in finally so a thrown error does not block later runs.
                isRunning = false;
            }
        }




        /// <summary>
        /// Brings the desktop up to date from rows newer than the user's stored LatestUpdate. It
        /// updates the background and icons, refreshes search when needed, writes everything to
        /// SQLite, and then preloads apps in the background.
        /// </summary>
        public override void updateUserDesktop(int userID, bool dynamicLines = false)
        {
            int MaxLatestUpdate = 0;
            string ValueTable = getLocalTableNameFor1001("Users", SharedDataStructures.AppID, SharedDataStructures.user_id);
            string sql = "select LatestUpdate from " + ValueTable + " where UserID =" + SharedDataStructures.user_id.ToString() + ";";

            SQLiteCommand command = new SQLiteCommand(sql, localConnection);
            // If no user row exists, ExecuteScalar returns null rather than DBNull.
            // Convert.ToInt32(null) returns 0, so MaxLatestUpdate stays 0 and everything is
            // fetched.
            if (!(command.ExecuteScalar() is DBNull))
            {
                MaxLatestUpdate = Convert.ToInt32(command.ExecuteScalar());
            }


            DataTable valueTable = fillLocalFileSystemDataTable(MaxLatestUpdate, SharedDataStructures.publishedApID);


            // No newer rows means nothing on the desktop is touched.
            if (valueTable.Rows.Count > 0)
            {

                //update background picture without having to do fillSharedDataTable
                UpdateDesktopBackground(MaxLatestUpdate, ValueTable, null, dynamicLines);


                var LatestFileSystemID2 = fillDesktopIcon(MaxLatestUpdate, false, dynamicLines);

                // Search data is refreshed, starting from Item1, only when fillDesktopIcon reports
                // Item2 greater than Item1.
                if (LatestFileSystemID2.Item2 > LatestFileSystemID2.Item1)
                {
                    fillSearchTable(SharedDataStructures.publishedApID, LatestFileSystemID2.Item1);
                }

                //fill form sqlite database with all the info 
                fillSqlite(valueTable, SharedDataStructures.publishedApID, dynamicLines);

                // Preloading runs on a separate thread so this call returns without waiting for
                // it. The thread captures MaxLatestUpdate as read above.
                Thread thread = new Thread(() => PreLoadDesktopApps(MaxLatestUpdate, 1));
                thread.Start();
            }
        }


        /// <summary>
        /// Pulls app variables newer than those stored locally for the current user and app from
        /// MySQL into the local User Variables table. Each row replaces any local row with the same
        /// name and type.
        /// </summary>
        public void updateVariableTable(int fillFileSystemAppID, int thisAppID)
        {
            // The incoming value is a running ID. It is converted to the registry AppID, which is
            // what both the local and remote tables are filtered on.
            thisAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == thisAppID).AppID;

            int MaxLatestUpdate = 0;
            string ValueTable = getLocalTableNameFor1001("User Variables", fillFileSystemAppID, SharedDataStructures.user_id);
            // Example: if the local maximum UpdateID is 40, only remote rows with UpdateID above
            // 40 are fetched. An empty table gives null, which converts to 0.
            string sql = "select max(UpdateID) from " + ValueTable + " where UserID = " + SharedDataStructures.user_id.ToString() + " and AppID = " + thisAppID.ToString() + ";";

            SQLiteCommand command = new SQLiteCommand(sql, localConnection);
            if (!(command.ExecuteScalar() is DBNull))
            {
                MaxLatestUpdate = Convert.ToInt32(command.ExecuteScalar());
            }


            DataTable fileSystemTable = fillVariableDataTable(MaxLatestUpdate, SharedDataStructures.publishedApID, thisAppID);

            if (fileSystemTable.Rows.Count > 0)
            {


                //this is where the entire thing comes to the sqlite

                try
                {

                    // Rows arrive in ascending UpdateID order. When the same variable appears
                    // twice, the later row's delete-then-insert wins.
                    foreach (DataRow r in fileSystemTable.Rows)
                    {

                        Debug.WriteLine(r["VariableName"]);
                        Debug.WriteLine(r["VariableType"]);
                        // Deleting first keeps at most one local row per variable name and type
                        // for this user and app.
                        string sql1 = "delete from " + ValueTable + " where UserID =" + SharedDataStructures.user_id.ToString() + " and AppID= " + thisAppID.ToString() + " and VariableName = @VariableName and VariableType = @VariableType;";

                        SQLiteCommand command2 = new SQLiteCommand(sql1, localConnection);
                        command2.Parameters.AddWithValue("@VariableName", r["VariableName"]?.ToString());
                        command2.Parameters.AddWithValue("@VariableType", r["VariableType"]);
                        command2.ExecuteNonQuery();

                        using (System.Data.SQLite.SQLiteTransaction trans = localConnection.BeginTransaction())
                        {
                            using var cmd = new SQLiteCommand("INSERT INTO " + ValueTable + " (UpdateID,VariableName,AppID, UserID, VariableType, BooleanValue,DateValue,DateTimeValue, FloatValue,IntegerValue,StringValue,TimeValue) VALUES (@UpdateID, @VariableName,@AppID, @UserID, @VariableType, @BooleanValue,@DateValue,@DateTimeValue, @FloatValue,@IntegerValue,@StringValue,@TimeValue)", localConnection);

                            cmd.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(r["UpdateID"]));
                            cmd.Parameters.AddWithValue("@VariableName", Convert.ToString(r["VariableName"]));
                            cmd.Parameters.AddWithValue("@AppID", Convert.ToInt32(r["AppID"]));
                            cmd.Parameters.AddWithValue("@UserID", Convert.ToInt32(r["UserID"]));
                            cmd.Parameters.AddWithValue("@VariableType", Convert.ToInt32(r["VariableType"]));
                            cmd.Parameters.AddWithValue("@BooleanValue", r.IsNull("BooleanValue") ? (object)DBNull.Value : Convert.ToBoolean(r["BooleanValue"]));
                            cmd.Parameters.AddWithValue("@DateValue", r.IsNull("DateValue") ? (object)DBNull.Value : Convert.ToString(r["DateValue"]));
                            cmd.Parameters.AddWithValue("@DateTimeValue", r.IsNull("DateTimeValue") ? (object)DBNull.Value : Convert.ToString(r["DateTimeValue"]));
                            cmd.Parameters.AddWithValue("@FloatValue", r.IsNull("FloatValue") ? (object)DBNull.Value : Convert.ToDouble(r["FloatValue"]));
                            cmd.Parameters.AddWithValue("@IntegerValue", r.IsNull("IntegerValue") ? (object)DBNull.Value : Convert.ToInt32(r["IntegerValue"]));
                            // The remote TextValue column is stored in the local StringValue
                            // column. Every null source column is passed as DBNull so the local
                            // value stays null.
                            cmd.Parameters.AddWithValue("@StringValue", r.IsNull("TextValue") ? (object)DBNull.Value : Convert.ToString(r["TextValue"]));
                            cmd.Parameters.AddWithValue("@TimeValue", r.IsNull("TimeValue") ? (object)DBNull.Value : Convert.ToString(r["TimeValue"]));

                            cmd.Prepare();

                            try
                            {
                                cmd.ExecuteNonQuery();

                                // Variable events fire after each inserted row, not once at the
                                // end.
                                VariablesEvent.FireVariableEvents(0);

                            }
                            catch (Exception ex)
                            {
                                // A failed insert throws, which skips the commit. The empty outer
                                // catch then ends the loop, so rows written before the failure
                                // stay in place and later rows are not applied.
                                throw new Exception(ex.Message);
                            }
                            trans.Commit();
                        }
                    }


                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Opens its own MySQL connection and returns the current user's rows from
        /// valuesdb.appvariables for thisAppID with UpdateID above lastUpdateID, in ascending
        /// UpdateID order. An empty table means the local copy is current.
        /// </summary>
        private DataTable fillVariableDataTable(int lastUpdateID, int fillVariableAppID, int thisAppID, bool dynamicLines = false)
        {
            using (MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionString))
            {
                conn.Open();

                string sql = null;


                sql = "SELECT * FROM valuesdb.appvariables WHERE UserID = " + SharedDataStructures.user_id.ToString() + " and AppID = " + thisAppID.ToString() + " and UpdateID> " + lastUpdateID.ToString() + " order by UpdateID;";

                cmd = new MySql.Data.MySqlClient.MySqlCommand(sql, conn);

                using (cmd)
                {

                    // The adapter opens its own command from the same SQL and connection. Fill
                    // loads every matching row into memory before returning.
                    MySql.Data.MySqlClient.MySqlDataAdapter adapter = new MySql.Data.MySqlClient.MySqlDataAdapter(sql, conn);


                    DataTable fileSystemTable = new DataTable("FileVariableInfo");

                    adapter.Fill(fileSystemTable);


                    return fileSystemTable;

                }
            }
        }

    }


}
