/*
 * Applies a table of change rows to the signed-in user's local SQLite tables for one app. Each
 * row's Action code selects an insert, update or delete on a per-user table whose name is resolved
 * up front; encrypted names are decrypted before they are stored. All writes share one connection
 * and one transaction, which is committed together with the Users LatestUpdate marker after every
 * 1000 rows and once more after the loop, so a failure undoes only the rows since the last commit.
 * When dynamicLines is true, rows also set flags that fire folder-refresh, balance and app-name
 * events afterwards, and a language change queues procedure lines for loaded apps. Errors are
 * logged and not passed to the caller, and the stopLoading field can abort the current batch.
 */
using Folio.SharedDataStructure;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;

namespace Core;
public partial class BaseCore : BaseCoreCtlr
{
    // fill the sqlite with all ARK lines
    public async Task fillSqlite(DataTable dt, int fillFileSystemAppID, bool dynamicLines = false)
    {

        // Each table name is resolved once, from a label, the app id passed in and the signed-in
        // user id. The SQL below splices these names straight into the command text, so whatever
        // getLocalTableNameFor1001 returns must be usable as a SQLite table identifier.
        string CacheTableName = getLocalTableNameFor1001("Cache", fillFileSystemAppID, SharedDataStructures.user_id);
        string FileSystemTableName = getLocalTableNameFor1001("File System", fillFileSystemAppID, SharedDataStructures.user_id);
        string DesktopIconsTableName = getLocalTableNameFor1001("Desktop Icons", fillFileSystemAppID, SharedDataStructures.user_id);
        string AppUsersTableName = getLocalTableNameFor1001("App Users", fillFileSystemAppID, SharedDataStructures.user_id);
        string CodingAppsTableName = getLocalTableNameFor1001("Coding Apps", fillFileSystemAppID, SharedDataStructures.user_id);
        string PrivilegesTableName = getLocalTableNameFor1001("Privileges", fillFileSystemAppID, SharedDataStructures.user_id);
        string CodingCollaborationTableName = getLocalTableNameFor1001("Coding Collaboration", fillFileSystemAppID, SharedDataStructures.user_id);
        string PreferencesTableName = getLocalTableNameFor1001("Preferences", fillFileSystemAppID, SharedDataStructures.user_id);
        string UsersTableName = getLocalTableNameFor1001("Users", fillFileSystemAppID, SharedDataStructures.user_id);
        string TasksTableName = getLocalTableNameFor1001("Tasks", fillFileSystemAppID, SharedDataStructures.user_id);
        string ContactsTableName = getLocalTableNameFor1001("Contacts", fillFileSystemAppID, SharedDataStructures.user_id);
        string GeneralTableName = getLocalTableNameFor1001("General", fillFileSystemAppID, SharedDataStructures.user_id);

        // The refresh flags are only set when dynamicLines is true. Each matching row overwrites
        // the folder id, so the event after the loop refreshes only the folder named by the last
        // file, folder, move or rename row processed.
        bool fireRefreshFolder = false;
        int fireRefreshFolderID = 0;

        // This is set only by a successful Action 3001 row in dynamic mode. It triggers
        // UserBalanceChangeFire once after the loop, however many balance rows arrived.
        bool fireRefreshAccountBalance = false;

        // latestUserSpecificID holds the UserSpecificID of the row currently being processed and
        // is written to Users.LatestUpdate at every commit. The BeforeRollBack copy keeps the
        // value that was actually committed, and it is only written to the debug log in the catch.
        int latestUserSpecificID = 0;
        int latestUserSpecificIDBeforeRollBack = 0;

        // These three values carry the last coding-app insert seen in dynamic mode out of the
        // transaction. They are read after the connection closes, where FireAppNameList reports
        // that one app id and name.
        bool updateAppNameList = false;
        int updateAppId = 0;
        string updateAppName = null;

        // A single insert command variable and a single update command variable are reused by
        // every branch, with a new command assigned per row. Only the most recent command is
        // referenced once a row has been handled.
        SQLiteCommand insertSQL = null;

        SQLiteCommand UpdateSQL = null;

        // Every statement in the loop, including the cache call for files, runs on this one
        // connection.
        using (SQLiteConnection writeConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
        {
            await writeConnection.OpenAsync();

            // The batch commit below replaces this variable with a new transaction, so the using
            // block is bound to the first instance only. The finally block disposes whichever
            // transaction is current at the end.
            SQLiteTransaction transaction = writeConnection.BeginTransaction();
            using (transaction)
            {
                // The counter counts every row, including rows whose Action matches no branch. The
                // 1000-row batching therefore follows input rows, not statements executed.
                int lRowCounter = 0;
                try
                {
                    // Rows are applied strictly in table order. Later rows can depend on earlier
                    // ones, for example a move or rename row that updates a file inserted by a
                    // previous Action 31 row.
                    foreach (DataRow reader in dt.Rows)
                    {
                        lRowCounter++;
                        // The marker is taken before dispatch, so a row with an unrecognised
                        // Action still advances the UserSpecificID that the next commit records.
                        latestUserSpecificID = Convert.ToInt32(reader["UserSpecificID"]);

                        // Action 31 inserts a file row: FileID comes from FilesKey, ParentID from
                        // Integer2, the file type from String2 and the storage reference from
                        // BlobStorageRefKey.
                        if (Convert.ToInt32(reader["Action"]) == 31) //It's a file
                        {
                            //filename field is encrypted and saved in the string1 field because MySQL workbench can't efficiently work withthe file's name field since its encrypted.
                            string description = null;
                            // A decryption failure is swallowed and leaves the name null, so the
                            // file row is still inserted, only without a FileName.
                            try
                            {
                                //decrypt the file name
                                description = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String1"]));
                                // The decrypted name is written to the console for every file row.
                                Console.WriteLine(description);
                            }
                            catch
                            {
                                description = null;
                            }
                            // The column list is fixed and every listed parameter is added below
                            // on both paths. No folder id is written, so that column is left at
                            // whatever default the table gives it.
                            insertSQL = new SQLiteCommand("INSERT INTO " + FileSystemTableName + " (FileName, FileType, FileID, FileSize, ParentID, FileLocation, UserID,FileContents,VideoThumbNail1,VideoThumbNail2,VideoThumbNail3,UserSpecificID) VALUES (@FileName, @FileType, @FileID, @FileSize, @ParentID, @FileLocation, @UserID, @FileContents,@VideoThumbNail1,@VideoThumbNail2,@VideoThumbNail3,@UserSpecificID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@FileName", description);
                            insertSQL.Parameters.AddWithValue("@FileType", Convert.ToString(reader["String2"]));  //2
                            insertSQL.Parameters.AddWithValue("@FileID", Convert.ToInt32(reader["FilesKey"]));  //1
                            // FileSize is read as a 64-bit value, so sizes above the Int32 range
                            // (about 2 GB) convert without overflow, unlike the Int32 id fields.
                            insertSQL.Parameters.AddWithValue("@FileSize", Convert.ToInt64(reader["Integer1"])); //3  
                            insertSQL.Parameters.AddWithValue("@ParentID", Convert.ToInt32(reader["Integer2"]));  //4 
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));
                            insertSQL.Parameters.AddWithValue("@FileLocation", Convert.ToString(reader["BlobStorageRefKey"]));
                            insertSQL.Parameters.AddWithValue("@UserSpecificID",Convert.ToInt32(reader["UserSpecificID"]));
                            // The extension test is an exact, case-sensitive string match against
                            // four lowercase values. "MP4" or "Mov" therefore take the else path,
                            // with no thumbnails stored.
                            if (Convert.ToString(reader["String2"]) == "mp4" || Convert.ToString(reader["String2"]) == "avi" || Convert.ToString(reader["String2"]) == "mov" || Convert.ToString(reader["String2"]) == "wmv")
                            {
                                // FileContents is null on both paths; for video types only the
                                // three thumbnail strings from String3 to String5 are kept.
                                insertSQL.Parameters.AddWithValue("@FileContents", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail1", Convert.ToString(reader["String3"]));
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail2", Convert.ToString(reader["String4"]));
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail3", Convert.ToString(reader["String5"]));
                            }
                            else
                            {
                                insertSQL.Parameters.AddWithValue("@FileContents", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail1", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail2", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail3", null);
                            }

                            // In dynamic mode the folder to refresh is the file's parent,
                            // Integer2.
                            if (dynamicLines)
                            {
                                fireRefreshFolder = true;
                                fireRefreshFolderID = Convert.ToInt32(reader["integer2"]);
                            }

                            await insertSQL.PrepareAsync();
                            // BytesUsed is formatted with the invariant culture so the decimal
                            // separator is always a dot. For example, 1234.5 is written as 1234.5
                            // rather than 1234,5, which would break the SQL on a comma-decimal
                            // locale.
                            UpdateSQL = new SQLiteCommand("UPDATE " + UsersTableName + " set BytesUsed = " + Convert.ToDouble(reader["integer3"]).ToString(CultureInfo.InvariantCulture) + " where UserID = " + Convert.ToInt32(reader["UserID"]), writeConnection);

                            // The file insert runs before the user's BytesUsed update. If the
                            // insert throws, the update is never reached and the batch rolls back.
                            await insertSQL.ExecuteNonQueryAsync();
                            await UpdateSQL.ExecuteNonQueryAsync();

                            // Only the exact type "mp4" skips local caching; avi, mov and wmv
                            // files are still passed to the cache step.
                            if (Convert.ToString(reader["string2"]) != "mp4")
                            {
                                // The cache call receives the current UTCTime for both time
                                // arguments, plus the same open connection and current transaction
                                // that the loop is using.
                                cacheFilesToLocalForLogin(CacheTableName, Convert.ToString(reader["BlobStorageRefKey"]), Convert.ToString(reader["UTCTime"]), Convert.ToString(reader["UTCTime"]), Convert.ToInt32(reader["UserID"]), 0, SharedDataStructures.ifCoding, writeConnection, transaction, true,true);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 32)  //It's a folder
                        {
                            //in case of a folder, the folder key is in integer1. In case of a file, file key is in FilesKey!!!!!.
                            //foldername field is encrypted and saved in the string1 field because MySQL workbench can't efficiently work withthe folder's name field since its encrypted.

                            string description = null;
                            // Action 32 inserts a folder row. The folder key comes from Integer1,
                            // ParentID from Integer2, and FileType is the literal "folder", which
                            // the move branch below relies on to exclude folders. As with files, a
                            // name that fails to decrypt is stored as null.
                            try
                            {
                                //decrypt the folder name
                                description = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String1"]));
                                Console.WriteLine(description);
                            }
                            catch
                            {
                                description = null;
                            }
                            // Folder rows carry no FileID, FileSize or FileLocation. Those columns
                            // take the table's defaults.
                            insertSQL = new SQLiteCommand("INSERT INTO " + FileSystemTableName + " (FileName, FileType, FolderID, ParentID, UserID,UserSpecificID) VALUES (@FileName, @FileType, @FolderID, @ParentID, @UserID, @UserSpecificID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@FileName", description);
                            insertSQL.Parameters.AddWithValue("@FileType", "folder");
                            insertSQL.Parameters.AddWithValue("@FolderID", Convert.ToInt32(reader["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@ParentID", Convert.ToInt32(reader["Integer2"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));
                            insertSQL.Parameters.AddWithValue("@UserSpecificID", Convert.ToInt32(reader["UserSpecificID"]));

                            await insertSQL.PrepareAsync();
                            if (dynamicLines)
                            {
                                fireRefreshFolder = true;
                                fireRefreshFolderID = Convert.ToInt32(reader["integer2"]);
                            }
                            try
                            {
                                // Execution happens after the refresh flag is set. If it throws,
                                // the flag is moot because the outer catch skips the event-firing
                                // block.
                                await insertSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                // Each inner catch rethrows a new Exception built from the message
                                // only. The outer catch therefore logs that message, without the
                                // original exception type or its stack trace.
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 33)
                        {
                            // Action 33 adds an app-user link: the app id from Integer1 and the
                            // app user id from Integer2, stored under the row's UserID.
                            insertSQL = new SQLiteCommand("INSERT INTO " + AppUsersTableName + " (AppID, AppUserID,UserID) VALUES (@AppID, @AppUserID, @UserID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@AppID", Convert.ToInt32(reader["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@AppUserID", Convert.ToInt32(reader["Integer2"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));

                            await insertSQL.PrepareAsync();
                            try
                            {
                                await insertSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 34 && Convert.ToInt32(reader["FilesKey"]) > 0)  //MovingFile
                        {
                            // Action 34 applies only when FilesKey is positive; otherwise no
                            // branch matches and the row just counts toward the batch. It sets the
                            // file's ParentID to Integer4, matching on FileID and owner, and skips
                            // rows typed 'folder'. The refresh id is taken from Integer2, not
                            // Integer4.
                            UpdateSQL = new SQLiteCommand("UPDATE " + FileSystemTableName + " set ParentID = " + Convert.ToInt32(reader["Integer4"]) + "  where FileID = " + Convert.ToInt32(reader["FilesKey"]) + " and FileType != 'folder' and userID = " + Convert.ToInt32(reader["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            if (dynamicLines)
                            {
                                fireRefreshFolder = true;
                                fireRefreshFolderID = Convert.ToInt32(reader["integer2"]);
                            }
                            try
                            {
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 35) //Folder Rename
                        {
                            // Unlike the file and folder inserts, this decryption has no local
                            // catch. A bad String1 aborts the whole current batch through the
                            // outer catch and rollback.
                            string description = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String1"]));
                            // The row is matched by FileID from FilesKey and by FolderID = 0, with
                            // the new name bound as a parameter while the ids are spliced in as
                            // integers.
                            UpdateSQL = new SQLiteCommand("UPDATE " + FileSystemTableName + " set FileName = @FileName  where UserID = " + Convert.ToInt32(reader["UserID"]) + " and FolderID = 0 and FileID = " + Convert.ToInt32(reader["FilesKey"]), writeConnection);
                            UpdateSQL.Parameters.AddWithValue("@FileName", description);
                            await UpdateSQL.PrepareAsync();

                            if (dynamicLines)
                            {
                                fireRefreshFolder = true;
                                // A rename sets the refresh target to -1 rather than a specific
                                // folder id.
                                fireRefreshFolderID = -1;
                            }
                            try
                            {
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 15) //language change
                        {

                            // Action 15 stores Integer2 as the user's Language. It also mirrors
                            // the value into the Preferences table under PreferenceID 15 and the
                            // label "Language".
                            UpdateSQL = new SQLiteCommand("UPDATE " + UsersTableName + " set Language = " + Convert.ToInt32(reader["Integer2"]) + " where UserID = " + Convert.ToInt32(reader["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            // Deleting before inserting keeps at most one Preferences row per
                            // UserID and PreferenceID for this setting. Here both statements use
                            // the row's UserID.
                            SQLiteCommand DeletePreferenceID = new SQLiteCommand("DELETE FROM " + PreferencesTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and PreferenceID = " + Convert.ToInt32(reader["Action"]), writeConnection);

                            SQLiteCommand InsertNewPreferenceID = new SQLiteCommand("INSERT INTO " + PreferencesTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", writeConnection);
                            InsertNewPreferenceID.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));
                            InsertNewPreferenceID.Parameters.AddWithValue("@PreferenceID", Convert.ToInt32(reader["Action"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Preference", "Language");

                            InsertNewPreferenceID.Parameters.AddWithValue("@Integer1", Convert.ToInt32(reader["Integer2"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Boolean1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Datetime1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Float1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@BLOB1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@String1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@MACAddress", null);
                            try
                            {
                                // All three statements run in order inside one try: delete the old
                                // preference, insert the new one, then update Users. The first
                                // failure skips the rest and rolls back the batch.
                                await DeletePreferenceID.ExecuteNonQueryAsync();
                                await InsertNewPreferenceID.ExecuteNonQueryAsync();
                                await UpdateSQL.ExecuteNonQueryAsync();

                                if (dynamicLines)
                                {
                                    // In dynamic mode every loaded app in ProcedurelinesDictionary
                                    // is checked for a language-change handler. Each key is
                                    // written to the console as the loop goes.
                                    foreach (var entry in SharedDataStructures.ProcedurelinesDictionary)
                                    {
                                        Console.WriteLine(entry.Key);
                                        // Only positive app keys are considered.
                                        if (entry.Key > 0)
                                        {
                                            // The handler line number is read from the app's
                                            // header entry, the one with ProcedureID 0 and
                                            // ProcedureLine 0. A value of 0 means the app has no
                                            // language-change handler.
                                            int lineToRun = entry.Value.FirstOrDefault(x => x.ProcedureID == 0 && x.ProcedureLine == 0).OnLanguageChange;
                                            if (lineToRun != 0)
                                            {
                                                // publishedApID is shared state that is set before
                                                // each queue call. After the loop it holds the key
                                                // of the last app queued, and the end of this method
                                                // passes that value to FireAppNameList.
                                                SharedDataStructures.publishedApID = entry.Key;
                                                queueProcedureLines2(lineToRun, 0, 0);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 16)  //Default Window Size Change
                        {
                            // Action 16 stores Integer1 as WindowPreference and mirrors it as
                            // preference "Sign in Window Mode". The same delete, insert, update
                            // pattern follows as for language.
                            UpdateSQL = new SQLiteCommand("UPDATE " + UsersTableName + " set WindowPreference = " + Convert.ToInt32(reader["Integer1"]) + " where UserID = " + Convert.ToInt32(reader["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            SQLiteCommand DeletePreferenceID = new SQLiteCommand("DELETE FROM " + PreferencesTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and PreferenceID = " + Convert.ToInt32(reader["Action"]), writeConnection);

                            SQLiteCommand InsertNewPreferenceID = new SQLiteCommand("INSERT INTO " + PreferencesTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", writeConnection);
                            // The new preference row is owned by the signed-in user id, while the
                            // delete above matches the row's UserID. These refer to the same row
                            // only when the two ids are equal.
                            InsertNewPreferenceID.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            InsertNewPreferenceID.Parameters.AddWithValue("@PreferenceID", Convert.ToInt32(reader["Action"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Preference", "Sign in Window Mode");

                            InsertNewPreferenceID.Parameters.AddWithValue("@BLOB1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Boolean1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@DateTime1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Float1", null);

                            InsertNewPreferenceID.Parameters.AddWithValue("@Integer1", Convert.ToInt32(reader["Integer1"]));
                            InsertNewPreferenceID.Parameters.AddWithValue("@String1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@MACAddress", null);
                            try
                            {
                                await DeletePreferenceID.ExecuteNonQueryAsync();
                                await InsertNewPreferenceID.ExecuteNonQueryAsync();
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 17)  //Default app Change
                        {
                            // Action 17 stores Integer1 as SearchApp and mirrors it as preference
                            // "Search App". The inserted row is again owned by the signed-in user
                            // id.
                            UpdateSQL = new SQLiteCommand("UPDATE " + UsersTableName + " set SearchApp = " + Convert.ToInt32(reader["Integer1"]) + " where UserID = " + Convert.ToInt32(reader["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            SQLiteCommand DeletePreferenceID = new SQLiteCommand("DELETE FROM " + PreferencesTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and PreferenceID = " + Convert.ToInt32(reader["Action"]), writeConnection);

                            SQLiteCommand InsertNewPreferenceID = new SQLiteCommand("INSERT INTO " + PreferencesTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", writeConnection);
                            InsertNewPreferenceID.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            InsertNewPreferenceID.Parameters.AddWithValue("@PreferenceID", Convert.ToInt32(reader["Action"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Preference", "Search App");

                            InsertNewPreferenceID.Parameters.AddWithValue("@BLOB1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Boolean1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@DateTime1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Float1", null);

                            InsertNewPreferenceID.Parameters.AddWithValue("@Integer1", Convert.ToInt32(reader["Integer1"]));
                            InsertNewPreferenceID.Parameters.AddWithValue("@String1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@MACAddress", null);
                            try
                            {
                                await DeletePreferenceID.ExecuteNonQueryAsync();
                                await InsertNewPreferenceID.ExecuteNonQueryAsync();
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 18)  //First app window Change
                        {
                            // Action 18 stores Integer1 as FirstAppWindow and mirrors it as
                            // preference "First App Window". The delete, insert, update order
                            // matches the other preference branches.
                            UpdateSQL = new SQLiteCommand("UPDATE " + UsersTableName + " set FirstAppWindow = " + Convert.ToInt32(reader["Integer1"]) + " where UserID = " + Convert.ToInt32(reader["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            SQLiteCommand DeletePreferenceID = new SQLiteCommand("DELETE FROM " + PreferencesTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and PreferenceID = " + Convert.ToInt32(reader["Action"]), writeConnection);

                            SQLiteCommand InsertNewPreferenceID = new SQLiteCommand("INSERT INTO " + PreferencesTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", writeConnection);
                            InsertNewPreferenceID.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            InsertNewPreferenceID.Parameters.AddWithValue("@PreferenceID", Convert.ToInt32(reader["Action"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Preference", "First App Window");

                            InsertNewPreferenceID.Parameters.AddWithValue("@BLOB1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Boolean1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@DateTime1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Float1", null);

                            InsertNewPreferenceID.Parameters.AddWithValue("@Integer1", Convert.ToInt32(reader["Integer1"]));
                            InsertNewPreferenceID.Parameters.AddWithValue("@String1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@MACAddress", null);
                            try
                            {
                                await DeletePreferenceID.ExecuteNonQueryAsync();
                                await InsertNewPreferenceID.ExecuteNonQueryAsync();
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 41 || Convert.ToInt32(reader["Action"]) == 43 || Convert.ToInt32(reader["Action"]) == 44)
                        {
                            // Actions 41, 43 and 44 all insert the same coding-app row: AppID from
                            // Integer1 and AppName from String1, stored as given without
                            // decryption.
                            insertSQL = new SQLiteCommand("INSERT INTO " + CodingAppsTableName + " (AppID, AppName,UserID) VALUES (@AppID, @AppName, @UserID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@AppID", Convert.ToInt32(reader["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@AppName", Convert.ToString(reader["String1"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));

                            await insertSQL.PrepareAsync();
                            try
                            {
                                Console.WriteLine("41: AppID: " + Convert.ToInt32(reader["Integer1"]));
                                await insertSQL.ExecuteNonQueryAsync();
                                // Only a successful insert in dynamic mode records the app. A
                                // later 41, 43 or 44 row replaces the recorded id and name, so one
                                // event reports the last one.
                                if (dynamicLines)
                                {
                                    updateAppNameList = true;
                                    updateAppId = Convert.ToInt32(reader["Integer1"]);
                                    updateAppName = Convert.ToString(reader["String1"]);
                                }
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 42)
                        {
                            // Action 42 updates an existing coding app's name. It also stamps
                            // UpdateID with the row's UserSpecificID and LatestUse with its
                            // UTCTime.
                            try
                            {
                                // The update is limited to the signed-in user and to positive user
                                // and app ids. An AppID of 0 or less therefore changes nothing,
                                // and the values are bound as parameters.
                                string sql = "update " + CodingAppsTableName + " Set AppName = @AppName, UpdateID = @UpdateID,LatestUse = @LatestUse where AppID = @AppID and UserID=" + SharedDataStructures.user_id.ToString() + " and UserID>0 and AppID > 0;";
                                SQLiteCommand cmd = new SQLiteCommand(sql, writeConnection);
                                Debug.WriteLine(cmd.CommandText);
                                cmd.Parameters.AddWithValue("@AppName", Convert.ToString(reader["String1"]));
                                cmd.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(reader["UserSpecificID"]));
                                cmd.Parameters.AddWithValue("@AppID", Convert.ToInt32(reader["Integer1"]));
                                cmd.Parameters.AddWithValue("@LatestUse", Convert.ToString(reader["UTCTime"]));

                                await cmd.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 51)
                        {
                            // Action 51 inserts a privilege row: PrivilegeType from Integer1,
                            // DomainID from Integer2, FolderID from Integer3, keyed by
                            // UserSpecificID.
                            insertSQL = new SQLiteCommand("INSERT INTO " + PrivilegesTableName + " (UserSpecificID, PrivilegeType,DomainID, FolderID,UserID) VALUES (@UserSpecificID, @PrivilegeType,@DomainID, @FolderID, @UserID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@UserSpecificID", Convert.ToInt32(reader["UserSpecificID"]));
                            insertSQL.Parameters.AddWithValue("@PrivilegeType", Convert.ToInt32(reader["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@DomainID", Convert.ToInt32(reader["Integer2"]));
                            insertSQL.Parameters.AddWithValue("@FolderID", Convert.ToInt32(reader["Integer3"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));

                            await insertSQL.PrepareAsync();
                            try
                            {
                                await insertSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 10)
                        {
                            // Action 10 also inserts a privilege row, but stores the Action value
                            // itself (10) as PrivilegeType. DomainID comes from Integer1 and the
                            // extra integer1 column from Integer2, with no FolderID written.
                            insertSQL = new SQLiteCommand("INSERT INTO " + PrivilegesTableName + " (UserSpecificID, PrivilegeType,DomainID,UserID,string1,integer1) VALUES (@UserSpecificID, @PrivilegeType,@DomainID, @UserID,@string1,@integer1)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@UserSpecificID", Convert.ToInt32(reader["UserSpecificID"]));
                            insertSQL.Parameters.AddWithValue("@PrivilegeType", Convert.ToInt32(reader["Action"]));
                            insertSQL.Parameters.AddWithValue("@DomainID", Convert.ToInt32(reader["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@integer1", Convert.ToInt32(reader["Integer2"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));
                            insertSQL.Parameters.AddWithValue("@string1", Convert.ToString(reader["String1"]));

                            await insertSQL.PrepareAsync();
                            try
                            {
                                await insertSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 202)  //Coding Collaboration
                        {
                            // Action 202 inserts a collaboration row with AppID from Integer2 and
                            // AppOwnerID from Integer1. InvitationStatus is not written, so it
                            // starts at the table default until an Action 203 or 204 row sets it.
                            insertSQL = new SQLiteCommand("INSERT INTO " + CodingCollaborationTableName + " (AppID, AppOwnerID,UserID) VALUES (@AppID, @AppOwnerID, @UserID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@AppID", Convert.ToInt32(reader["Integer2"]));
                            insertSQL.Parameters.AddWithValue("@AppOwnerID", Convert.ToString(reader["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));

                            await insertSQL.PrepareAsync();
                            try
                            {
                                await insertSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 61)  //Adding contact
                        {
                            // Action 61 first counts existing contacts for the same UserID and
                            // Integer1. This check runs synchronously with ExecuteScalar on the
                            // same connection, so it sees rows inserted earlier in this batch.
                            string SqlStatement = "Select count(*) from " + ContactsTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and Integer1 = " + Convert.ToInt32(reader["Integer1"]) + ";";
                            SQLiteCommand CmdStatement = new SQLiteCommand(SqlStatement, writeConnection);
                            int resultExist = Convert.ToInt32(CmdStatement.ExecuteScalar());

                            // When a matching contact already exists the row is skipped silently,
                            // so duplicate add rows leave a single contact.
                            if (resultExist == 0)
                            {
                                // The contact name is decrypted outside the inner try. A
                                // decryption failure still aborts the batch through the outer
                                // catch, because nothing here falls back to null.
                                insertSQL = new SQLiteCommand("INSERT INTO " + ContactsTableName + " (String1,UserID,Integer1,Type) VALUES (@String1, @UserID,@Integer1,@Type)", writeConnection);

                                //decrypt the contact name
                                string description = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String1"]));

                                insertSQL.Parameters.AddWithValue("@String1", description);
                                insertSQL.Parameters.AddWithValue("@Type", Convert.ToInt32(reader["Integer2"]));
                                insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));
                                insertSQL.Parameters.AddWithValue("@Integer1", Convert.ToInt32(reader["Integer1"]));

                                await insertSQL.PrepareAsync();
                                try
                                {
                                    await insertSQL.ExecuteNonQueryAsync();
                                }
                                catch (Exception e)
                                {
                                    throw new Exception(e.Message);
                                }
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 62)  //Deleting contact
                        {
                            // Action 62 deletes every contact row for the row's UserID and
                            // Integer1, the same key that Action 61 uses for its duplicate check.
                            // Deleting a missing contact is not an error.
                            SQLiteCommand DeletePreferenceID = new SQLiteCommand("DELETE FROM " + ContactsTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and Integer1 = " + Convert.ToInt32(reader["Integer1"]), writeConnection);
                            await DeletePreferenceID.PrepareAsync();

                            try
                            {
                                await DeletePreferenceID.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 311)  //Update contact
                        {
                            // Action 311 inserts a new contact row rather than updating an
                            // existing one. ContactID is taken from the row's UserSpecificID, and
                            // no existence check is made as there is for Action 61.
                            insertSQL = new SQLiteCommand("INSERT INTO " + ContactsTableName + " (String1,String2,UserID,ContactID,ParentContactID) VALUES (@String1, @String2, @UserID,@ContactID,@ParentContactID)", writeConnection);
                            // When Integer1 is 2, only the decrypted name is kept; String2 and
                            // ParentContactID are stored as null.
                            if (Convert.ToInt32(reader["Integer1"]) == 2)  //Related to Contact Group
                            {
                                string description = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String1"]));
                                Console.WriteLine(description);

                                insertSQL.Parameters.AddWithValue("@String1", description);
                                insertSQL.Parameters.AddWithValue("@String2", null);
                                insertSQL.Parameters.AddWithValue("@ParentContactID", null);
                            }
                            else
                            {
                                string description = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String1"]));
                                // Otherwise String2 is decrypted only when Integer2 is 5, and
                                // ParentContactID comes from Integer3.
                                if (Convert.ToInt32(reader["Integer2"]) == 5)
                                {
                                    string description2 = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String2"]));
                                    // The decrypted second string is lowercased before storage,
                                    // for example "AbC" is stored as "abc". ToLower uses the
                                    // current culture.
                                    string newString = description2.ToLower();
                                    insertSQL.Parameters.AddWithValue("@String2", newString);

                                }
                                else
                                {
                                    insertSQL.Parameters.AddWithValue("@String2", null);
                                }
                                Console.WriteLine(description);

                                insertSQL.Parameters.AddWithValue("@String1", description);
                                insertSQL.Parameters.AddWithValue("@ParentContactID", Convert.ToInt32(reader["Integer3"]));
                            }


                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));
                            insertSQL.Parameters.AddWithValue("@ContactID", Convert.ToInt32(reader["UserSpecificID"]));

                            await insertSQL.PrepareAsync();
                            try
                            {
                                await insertSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }

                        }
                        else if (Convert.ToInt32(reader["Action"]) == 321)  //Adding Task
                        {

                            // Action 321 inserts a task: the decrypted description, GroupID from
                            // Integer1, and TaskID from the row's UserSpecificID. Decryption is
                            // not guarded, so a failure aborts the batch.
                            string description = null;
                            //decrypt the task description
                            description = NewAES.Instance.DecryptString_AES(Convert.ToString(reader["String1"]));
                            Console.WriteLine(description);

                            insertSQL = new SQLiteCommand("INSERT INTO " + TasksTableName + " (UserID,Description,TaskID,GroupID) VALUES ( @UserID,@Description,@TaskID,@GroupID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@Description", description);
                            insertSQL.Parameters.AddWithValue("@GroupID", Convert.ToInt32(reader["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@TaskID", Convert.ToInt32(reader["UserSpecificID"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));

                            await insertSQL.PrepareAsync();
                            try
                            {
                                await insertSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 203)  //Accepting Invitation
                        {
                            // Action 203 sets InvitationStatus to 1 for the row's UserID and the
                            // AppID in Integer2, the same key that Action 202 inserted.
                            UpdateSQL = new SQLiteCommand("UPDATE " + CodingCollaborationTableName + " set InvitationStatus = 1 where UserID = " + Convert.ToInt32(reader["UserID"]) + " and AppID = " + Convert.ToInt32(reader["Integer2"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            try
                            {
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 204)  //Rejecting Invitation
                        {
                            // Action 204 sets InvitationStatus to 2 for the same UserID and AppID
                            // key.
                            UpdateSQL = new SQLiteCommand("UPDATE " + CodingCollaborationTableName + " set InvitationStatus = 2 where UserID = " + Convert.ToInt32(reader["UserID"]) + " and AppID = " + Convert.ToInt32(reader["Integer2"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            try
                            {
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }
                        else if (Convert.ToInt32(reader["Action"]) == 3001)
                        {
                            // Action 3001 writes Float2 as AccountBalance with the invariant
                            // culture, like BytesUsed. Unlike the other preference branches, the
                            // Users update runs before the delete and insert.
                            UpdateSQL = new SQLiteCommand("UPDATE " + UsersTableName + " set AccountBalance = " + Convert.ToDouble(reader["Float2"]).ToString(CultureInfo.InvariantCulture) + " where UserID = " + Convert.ToInt32(reader["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            SQLiteCommand DeletePreferenceID = new SQLiteCommand("DELETE FROM " + PreferencesTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and PreferenceID = " + Convert.ToInt32(reader["Action"]), writeConnection);

                            SQLiteCommand InsertNewPreferenceID = new SQLiteCommand("INSERT INTO " + PreferencesTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", writeConnection);
                            InsertNewPreferenceID.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            InsertNewPreferenceID.Parameters.AddWithValue("@PreferenceID", Convert.ToInt32(reader["Action"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Preference", "Account Balance");

                            InsertNewPreferenceID.Parameters.AddWithValue("@BLOB1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Boolean1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@DateTime1", null);

                            // The balance is also stored as a double in the preference's Float1
                            // column, leaving Integer1 null.
                            InsertNewPreferenceID.Parameters.AddWithValue("@Float1", Convert.ToDouble(reader["Float2"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Integer1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@String1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@MACAddress", null);
                            try
                            {
                                await UpdateSQL.ExecuteNonQueryAsync();
                                await DeletePreferenceID.ExecuteNonQueryAsync();
                                await InsertNewPreferenceID.ExecuteNonQueryAsync();

                                if (dynamicLines)
                                {
                                    // The balance event is flagged only after all three statements
                                    // succeed.
                                    fireRefreshAccountBalance = true;
                                }
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }

                        }
                        else if (Convert.ToInt32(reader["Action"]) == 3002)  //Gigabyte Storage
                        {
                            // Action 3002 stores Integer1 as GBStorage and mirrors it as
                            // preference "GB Storage", using the usual delete, insert, update
                            // order.
                            UpdateSQL = new SQLiteCommand("UPDATE " + UsersTableName + " set GBStorage = " + Convert.ToInt32(reader["Integer1"]) + " where UserID = " + Convert.ToInt32(reader["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();

                            SQLiteCommand DeletePreferenceID = new SQLiteCommand("DELETE FROM " + PreferencesTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and PreferenceID = " + Convert.ToInt32(reader["Action"]), writeConnection);

                            SQLiteCommand InsertNewPreferenceID = new SQLiteCommand("INSERT INTO " + PreferencesTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", writeConnection);
                            InsertNewPreferenceID.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            InsertNewPreferenceID.Parameters.AddWithValue("@PreferenceID", Convert.ToInt32(reader["Action"]));

                            InsertNewPreferenceID.Parameters.AddWithValue("@Preference", "GB Storage");

                            InsertNewPreferenceID.Parameters.AddWithValue("@BLOB1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Boolean1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@DateTime1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@Float1", null);

                            InsertNewPreferenceID.Parameters.AddWithValue("@Integer1", Convert.ToInt32(reader["Integer1"]));
                            InsertNewPreferenceID.Parameters.AddWithValue("@String1", null);
                            InsertNewPreferenceID.Parameters.AddWithValue("@MACAddress", null);
                            try
                            {
                                await DeletePreferenceID.ExecuteNonQueryAsync();
                                await InsertNewPreferenceID.ExecuteNonQueryAsync();
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception e)
                            {
                                throw new Exception(e.Message);
                            }
                        }

                        // Every 1000th row, LatestUpdate is set to the current row's
                        // UserSpecificID and the transaction is committed. For example, with 2500
                        // rows, commits happen after rows 1000 and 2000, and rows 2001 to 2500 are
                        // left for the final commit.
                        if (lRowCounter > 0 && lRowCounter % 1000 == 0)
                        {
                            string sQLString = "UPDATE " + UsersTableName + " SET LatestUpdate= " + latestUserSpecificID + " where UserID = " + SharedDataStructures.user_id + ";";
                            SQLiteCommand commandOne = new SQLiteCommand(sQLString, writeConnection); //Update the latest updateID to users table
                            await commandOne.ExecuteNonQueryAsync();
                            // The marker update runs inside the transaction it commits, so the
                            // stored LatestUpdate and the rows it covers become durable together.
                            await transaction.CommitAsync();
                            // From here on a failure rolls back only rows after this id, which is
                            // why this value is logged in the catch.
                            latestUserSpecificIDBeforeRollBack = latestUserSpecificID;
                            transaction.Dispose();
                            // The committed transaction is disposed and a new one begun on the
                            // same connection, so later rows start a fresh batch.
                            transaction = writeConnection.BeginTransaction();
                            Debug.WriteLine("commite!!!：" + latestUserSpecificID);
                        }
                        // stopLoading is checked after the batch commit, so a stop requested at a
                        // 1000th row keeps that committed batch. The thrown exception rolls back
                        // only the rows since then.
                        if (stopLoading)
                        {
                            Debug.WriteLine("Loading process manually stopped and rolled back.");
                            throw new Exception("Stopping and rolling back the transaction at row 1000.");
                        }
                    }

                    // The final commit runs only when the last processed row had a positive
                    // UserSpecificID. With an empty table, or a last id of 0 or less, nothing is
                    // committed here and the open transaction is disposed in the finally block.
                    if (latestUserSpecificID > 0)
                    {
                        string sQLString = "UPDATE " + UsersTableName + " SET LatestUpdate= " + latestUserSpecificID + " where UserID = " + SharedDataStructures.user_id + ";";
                        SQLiteCommand commandOne = new SQLiteCommand(sQLString, writeConnection); //Update the latest updateID to users table
                        await commandOne.ExecuteNonQueryAsync();
                        await transaction.CommitAsync();
                    }

                    // Refresh events fire only on the success path, after the final commit, with
                    // the last folder id recorded.
                    if (fireRefreshFolder)
                    {
                        DesktopEvent.UpdateCurrentFolderEventFire(fireRefreshFolderID);
                    }
                    // As with the folder event, this fires once after the commit, whatever number
                    // of balance rows set it.
                    if (fireRefreshAccountBalance)
                    {
                        DesktopEvent.UserBalanceChangeFire();
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the loop, including the stop request, ends up here. It is
                    // logged, not rethrown, so the caller cannot tell a rolled-back load from a
                    // completed one.
                    Debug.WriteLine(e.ToString());
                    // Rollback affects only the current transaction; batches committed every 1000
                    // rows stay in place.
                    await transaction.RollbackAsync();

                    Debug.WriteLine("come to catch: " + latestUserSpecificIDBeforeRollBack);
                    Debug.WriteLine(e.ToString());
                }
                finally
                {
                    // The finally block disposes the current transaction on both the success and
                    // failure paths.
                    await transaction.DisposeAsync();
                }

            }
        }



        // This runs after the connection is closed, whether the load committed or was rolled back.
        Console.WriteLine("Userdesktop Done.");
        // The app-name event is not inside the transaction's try, so it fires whenever a
        // coding-app insert succeeded in dynamic mode, even if a later row caused a rollback.
        if (updateAppNameList)
        {
            // The published app id passed here is whatever publishedApID currently holds, which a
            // language-change row in this same call may have changed.
            CodinglinesEvent.FireAppNameList(updateAppId, updateAppName,SharedDataStructures.publishedApID);
        }
    }
}
