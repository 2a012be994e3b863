/*
 * Mirrors a user's desktop and file-manager data from a remote MySQL database into local SQLite
 * tables, and paints a downloaded desktop background. fillFMSelectFolder rebuilds the local
 * listing of one folder from remote rows. fillDesktopIcon copies icon rows, either from the
 * current desktop table or from history entries newer than a locally stored update ID, and then
 * saves the new high-water mark in the local users table. UpdateDesktopBackground fetches the
 * newest background entry, decrypts and paints it, and caches the bytes. SyncingToPreferencesTable
 * replaces one preference row, and fillFontNameDictionary loads font IDs and names into a shared
 * dictionary. Local table names come from getLocalTableNameFor1001, and most work goes through the
 * shared localConnection.
 */
using System.IO;
using MySql.Data.MySqlClient;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.SharedDataStructures;
using Folio.Win.CustomControls;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using static Folio.Win.DrawControls;
using System.Data.SQLite;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Rebuilds the local table FileSystemTableName so it holds the children of folderID: it
        /// empties the table, reads the matching remote rows into a DataTable, and inserts one
        /// local row per file or folder row. The method is async void, so callers cannot await it
        /// or see its errors. Every exception reaches the outer catch, which returns quietly, and
        /// rows inserted before the failure stay in place because no transaction wraps the inserts.
        /// </summary>
        public async void fillFMSelectFolder(string FileSystemTableName, int folderID, int fillFileSystemAppID)//filling file view
        {
            // Per-user cache table for this app, the target of cacheFilesToLocalForLogin for each
            // non-mp4 file below.
            string CacheTableName = getLocalTableNameFor1001("Cache", fillFileSystemAppID, SharedDataStructures.user_id);
            // Never assigned, so cacheFilesToLocalForLogin always receives a null transaction from
            // this method.
            SQLiteTransaction transaction = null;
            DataTable dtbl = null;//reads remote
            System.Data.SQLite.SQLiteCommand insertSQL;
            System.Data.SQLite.SQLiteCommand UpdateSQL;

            using (System.Data.SQLite.SQLiteConnection writeConnection = new System.Data.SQLite.SQLiteConnection(SQLiteConnectionString))
            {
                await writeConnection.OpenAsync();
                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = writeConnection.CreateCommand())
                    {
                        // The whole table is cleared before the remote read, so if MySQL fails
                        // next, the local listing is left empty rather than stale.
                        cmd.CommandText = "DELETE FROM " + FileSystemTableName;
                        cmd.ExecuteNonQuery();
                    }
                    using (MySqlConnection mysqlConnection = new MySqlConnection(connectionString))
                    {
                        mysqlConnection.Open();
                        string MySqlCommand = null;
                        // Integer2 is matched against folderID, so only direct children are
                        // returned. Ordering by UserSpecificID makes the local inserts follow
                        // remote creation order.
                        MySqlCommand = "SELECT * FROM valuesdb.userdesktop WHERE UserID = " + SharedDataStructures.user_id + " and (action = 31 or action = 32) and Integer2 = " + folderID + " order by UserSpecificID;";//intege2 means parentid
                        using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(MySqlCommand, mysqlConnection))
                        {
                            MySqlDataAdapter sda = new MySqlDataAdapter(MySqlCommand, mysqlConnection);
                            dtbl = new DataTable("TempFileSystemInfo");
                            // The whole result set is buffered in dtbl and the MySQL connection is
                            // closed before any SQLite insert runs.
                            sda.Fill(dtbl);
                        }
                    }
                    foreach (DataRow row in dtbl.Rows)
                    {
                        // Action 31 rows become file entries: FileID comes from FilesKey, size
                        // from Integer1, and the blob reference from BlobStorageRefKey.
                        if (Convert.ToInt32(row["Action"]) == 31)
                        {
                            string updatedFileName = null;
                            try
                            {
                                // String1 holds the encrypted display name. If decryption throws,
                                // the row is still inserted, with a NULL FileName, instead of
                                // stopping the loop.
                                updatedFileName = NewAES.Instance.DecryptString_AES(Convert.ToString(row["String1"]));
                                Console.WriteLine(updatedFileName);
                            }
                            catch
                            {
                                updatedFileName = null;
                            }
                            insertSQL = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + FileSystemTableName + " (FileName, FileType, FileID, FileSize, ParentID, FileLocation, UserID,FileContents,VideoThumbNail1,VideoThumbNail2,VideoThumbNail3) VALUES (@FileName, @FileType, @FileID, @FileSize, @ParentID, @FileLocation, @UserID, @FileContents,@VideoThumbNail1,@VideoThumbNail2,@VideoThumbNail3)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@FileName", updatedFileName);
                            insertSQL.Parameters.AddWithValue("@FileType", Convert.ToString(row["String2"]));
                            insertSQL.Parameters.AddWithValue("@FileID", Convert.ToInt32(row["FilesKey"]));
                            insertSQL.Parameters.AddWithValue("@FileSize", Convert.ToInt64(row["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@ParentID", Convert.ToInt32(row["Integer2"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(row["UserID"]));
                            insertSQL.Parameters.AddWithValue("@FileLocation", Convert.ToString(row["BlobStorageRefKey"]));
                            // The match is exact and case-sensitive on String2, so "MP4" or "Mp4"
                            // takes the else branch and gets no thumbnail references. Only
                            // recognised videos carry the String3 to String5 thumbnail keys, and
                            // FileContents is NULL in both branches.
                            if (Convert.ToString(row["String2"]) == "mp4" || Convert.ToString(row["String2"]) == "avi" || Convert.ToString(row["String2"]) == "mov" || Convert.ToString(row["String2"]) == "wmv")//video file
                            {
                                insertSQL.Parameters.AddWithValue("@FileContents", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail1", Convert.ToString(row["String3"]));
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail2", Convert.ToString(row["String4"]));
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail3", Convert.ToString(row["String5"]));
                            }
                            else
                            {
                                insertSQL.Parameters.AddWithValue("@FileContents", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail1", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail2", null);
                                insertSQL.Parameters.AddWithValue("@VideoThumbNail3", null);
                            }

                            await insertSQL.PrepareAsync();
                            await insertSQL.ExecuteNonQueryAsync();
                            // DataRow lookup falls back to a case-insensitive column match, so
                            // "string2" reads String2. Only the exact value "mp4" is skipped; avi,
                            // mov and wmv files are still cached. UTCTime is passed for both time
                            // arguments, along with the shared writeConnection.
                            if (Convert.ToString(row["string2"]) != "mp4")
                            {
                                cacheFilesToLocalForLogin(CacheTableName, Convert.ToString(row["BlobStorageRefKey"]), Convert.ToString(row["UTCTime"]), Convert.ToString(row["UTCTime"]), Convert.ToInt32(row["UserID"]), 0, ifCoding, writeConnection, transaction, true, true);
                            }
                        }
                        else if (Convert.ToInt32(row["Action"]) == 32)
                        {
                            string updatedFileName = null;
                            try
                            {
                                updatedFileName = NewAES.Instance.DecryptString_AES(Convert.ToString(row["String1"]));
                                Console.WriteLine(updatedFileName);
                            }
                            catch
                            {
                                updatedFileName = null;
                            }
                            // Folder rows set FileType to the literal "folder" and take FolderID
                            // from Integer1. FileID, FileSize and FileLocation are left to the
                            // table's column defaults.
                            insertSQL = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + FileSystemTableName + " (FileName, FileType, FolderID, ParentID, UserID) VALUES (@FileName, @FileType, @FolderID, @ParentID, @UserID)", writeConnection);
                            insertSQL.Parameters.AddWithValue("@FileName", updatedFileName);
                            insertSQL.Parameters.AddWithValue("@FileType", "folder");
                            insertSQL.Parameters.AddWithValue("@FolderID", Convert.ToInt32(row["Integer1"]));
                            insertSQL.Parameters.AddWithValue("@ParentID", Convert.ToInt32(row["Integer2"]));
                            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(row["UserID"]));
                            await insertSQL.PrepareAsync();
                            try
                            {
                                await insertSQL.ExecuteNonQueryAsync();
                                continue;
                            }
                            catch (Exception err)
                            {
                                // Only the message is kept. The new exception goes to the outer
                                // catch, which drops the remaining rows without reporting
                                // anything.
                                throw new Exception(err.Message);
                            }
                        }
                        else if (Convert.ToInt32(row["Action"]) == 34 && Convert.ToInt32(row["FilesKey"]) > 0)//move out
                        {
                            UpdateSQL = new System.Data.SQLite.SQLiteCommand("UPDATE " + FileSystemTableName + " set ParentID = " + Convert.ToInt32(row["Integer4"]) + "  where FileID = " + Convert.ToInt32(row["FilesKey"]) + " and FileType != 'folder' and userID = " + Convert.ToInt32(row["UserID"]), writeConnection);
                            await UpdateSQL.PrepareAsync();
                            try
                            {
                                await UpdateSQL.ExecuteNonQueryAsync();
                                continue;
                            }
                            catch (Exception err)
                            {
                                throw new Exception(err.Message);
                            }
                        }
                        else if (Convert.ToInt32(row["Action"]) == 35) //rename
                        {
                            string NewAESET = NewAES.Instance.DecryptString_AES(Convert.ToString(row["String1"]));//new file name; after edit

                            UpdateSQL = new System.Data.SQLite.SQLiteCommand("UPDATE " + FileSystemTableName + " set FileName = @FileName  where UserID = " + Convert.ToInt32(row["UserID"]) + " and FolderID = 0 and FileID = " + Convert.ToInt32(row["FilesKey"]), writeConnection);
                            UpdateSQL.Parameters.AddWithValue("@FileName", NewAESET);
                            await UpdateSQL.PrepareAsync();
                            try
                            {
                                await UpdateSQL.ExecuteNonQueryAsync();
                            }
                            catch (Exception err)
                            {
                                throw new Exception(err.Message);
                            }
                        }

                    }

                    // Reached only when every row was handled. Both paths return without
                    // signalling success or failure to the caller.
                    return;
                }
                catch (Exception fillFileSystemException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Replaces the row for one (UserID, PreferenceID) pair on localConnection with a delete
        /// followed by an insert. The two statements are not wrapped in a transaction here, so if
        /// the insert throws, the old row is already gone. Each failure is rethrown with its
        /// message only.
        /// </summary>
        private void SyncingToPreferencesTable(string tableName, int UserID, int PreferenceID, string Preference = null, object BLOB1 = null, object Boolean1 = null, object DateTime1 = null, object Float1 = null, object Integer1 = null, object String1 = null)
        {
            // UserID and PreferenceID are integers joined into the text, so the filter matches
            // numerically. Any number of existing rows for the pair are removed.
            System.Data.SQLite.SQLiteCommand DeleteFromPreferences = new System.Data.SQLite.SQLiteCommand("DELETE FROM " + tableName + " WHERE UserID = " + UserID + " and PreferenceID = " + PreferenceID, localConnection);
            DeleteFromPreferences.Prepare();
            try
            {
                DeleteFromPreferences.ExecuteNonQuery();
            }
            catch (Exception prefErr)
            {
                throw new Exception(prefErr.Message);
            }

            System.Data.SQLite.SQLiteCommand insertSQL = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + tableName + " (PreferenceID,Preference,BLOB1, Boolean1, DateTime1,Float1,Integer1,String1, UserID) VALUES (@PreferenceID,@Preference,@BLOB1, @Boolean1, @DateTime1,@Float1,@Integer1,@String1, @UserID)", localConnection);
            // Convert.ToString(null) gives an empty string, and Convert.ToInt32(null) and
            // Convert.ToDouble(null) give 0.
            // Omitted optional arguments are therefore stored as "" or 0, not as NULL.
            insertSQL.Parameters.AddWithValue("@PreferenceID", Convert.ToInt32(PreferenceID));
            insertSQL.Parameters.AddWithValue("@Preference", Convert.ToString(Preference));
            // Boolean1 and DateTime1 are stored as text. For example, true becomes "True", and a
            // DateTime is formatted in the current culture.
            insertSQL.Parameters.AddWithValue("@Boolean1", Convert.ToString(Boolean1));
            insertSQL.Parameters.AddWithValue("@DateTime1", Convert.ToString(DateTime1));
            // Float1 goes through Convert.ToDouble, so its fractional part is kept.
            insertSQL.Parameters.AddWithValue("@Float1", Convert.ToDouble(Float1));
            // Integer1 goes through Convert.ToInt32, which rounds a fractional value to the
            // nearest integer (2.5 gives 2) and throws for text that is not a number.
            insertSQL.Parameters.AddWithValue("@Integer1", Convert.ToInt32(Integer1));
            insertSQL.Parameters.AddWithValue("@String1", Convert.ToString(String1));
            // BLOB1 is the only optional argument bound without conversion, typed as binary. An
            // omitted BLOB1 is therefore not turned into "" or 0 like the others.
            var blobParam = new System.Data.SQLite.SQLiteParameter("@BLOB1", System.Data.DbType.Binary) { Value = BLOB1 };
            insertSQL.Parameters.Add(blobParam);
            insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(UserID));
            insertSQL.Prepare();
            try
            {
                insertSQL.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Applies the newest action 21 history entry with UserSpecificID above lastUpdateID. The
        /// blob named in String1 is downloaded and decrypted into a stream, painted onto a panel,
        /// and cached in UsersTableName. If no such entry exists, nothing changes and the
        /// transaction commits empty.
        /// </summary>
        void UpdateDesktopBackground(int lastUpdateID, string UsersTableName, Control BackGroundPanel, bool dynamicLines = false)
        {
            using (MySqlConnection mysqlConnection = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
            {
                // The transaction on localConnection covers the local write in cacheBackground. If
                // anything throws before Commit, the using block disposes it and those writes are
                // rolled back.
                using (var transaction = localConnection.BeginTransaction())
                {
                    Console.WriteLine(UsersTableName);

                    mysqlConnection.Open();
                    // Descending order with limit 1 picks the latest qualifying entry. For
                    // example, with lastUpdateID 10 and entries 12 and 15, entry 15 is applied and
                    // 12 is ignored.
                    string MySqlCommand = "SELECT * FROM history.userdesktophistory WHERE action = 21 and UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + " and UserSpecificID> " + lastUpdateID + " order by UserSpecificID desc limit 1;";//must be desc!
                    using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(MySqlCommand, mysqlConnection))
                    {
                        // reader is a class member, not a local, and fillDesktopIcon assigns the
                        // same member.
                        using (reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                string backgroundPic = Convert.ToString(reader["String1"]);
                                Console.WriteLine(backgroundPic);
                                // The call is synchronous and returns the whole decrypted file as
                                // a MemoryStream that the image and the cache both read.
                                MemoryStream stream = DownloadFromStreamDecryptedAsync(Folio.SharedDataStructure.SharedDataStructures.Azure_PersonalFileContainer, backgroundPic, false);
                                if(BackGroundPanel!=null)
                                { 
                                    BackGroundPanel.BackgroundImage = Image.FromStream(stream);
                                    BackGroundPanel.BackgroundImageLayout = ImageLayout.Stretch;
                                }
                                else
                                {
                                    // Without a target control, the panel whose Tag equals
                                    // publishedApID is chosen, and it is painted only when its
                                    // AccessibleName is "DesktopAppPanel".
                                    CustomPanel pnl= NewPanel2.FirstOrDefault(x=> x.Tag.ToString() == Folio.SharedDataStructure.SharedDataStructures.publishedApID.ToString());
                                    if(pnl.AccessibleName == "DesktopAppPanel")
                                    {
                                        pnl.BackgroundImage = Image.FromStream(stream);
                                        pnl.BackgroundImageLayout = ImageLayout.Stretch;
                                    }

                                }

                                // MemoryStream.ToArray returns the full buffer whatever the
                                // current Position, so the image read above does not shorten the
                                // cached bytes.
                                cacheBackground(UsersTableName, backgroundPic, stream.ToArray(), 21);

                                if (dynamicLines)
                                {
                                    // In dynamic mode, event 6 is raised before the running
                                    // desktop panel is repainted from the same stream.
                                    DesktopEvent.Fire(6);
                                    for (int i = 0; i < NewPanel2.Count; i++)
                                    {

                                        if (NewPanel2[i] != null && NewPanel2[i].Visible)
                                        {
                                            // The target panel's Tag must equal the RunningID of
                                            // the registry entry whose AppID is desktopAppID. The
                                            // loop stops at the first visible match.
                                            if (NewPanel2[i].Tag.ToString() == Folio.SharedDataStructure.SharedDataStructures.AppRegistryList.Where(x => x.AppID == desktopAppID).FirstOrDefault().RunningID.ToString())
                                            {
                                                // The image above read the stream to its end.
                                                stream.Position = 0;
                                                NewPanel2[i].BackgroundImage = Image.FromStream(stream);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    transaction.Commit();
                   
                }
            }
       
        }

        /// <summary>
        /// Copies desktop icon rows from MySQL into the local Desktop Icons table in one of three
        /// modes. First page plus first time loads Action 1 rows with IconGroup 1. Later pages plus
        /// first time loads the rows with IconGroup above 1. Later pages without first time replay
        /// history actions 1 and 2 past the stored DesktopIconUpdateID. First page without first
        /// time runs no query and returns the stored ID with 0. The result pairs the ID stored
        /// before the call with the last UserSpecificID read.
        /// </summary>
        private (int lastUpdateIDBeforeFilling, int LastUpdateID) fillDesktopIcon(int lastUpdateID, bool loadingFirstPage, bool dynamicLines = false, bool firstTimeLoading = false, SQLiteTransaction tran = null, SQLiteConnection writeConnection = null)
        {
            //lastUpdateIDBeforeFilling is used for readin rest of desktop
            SQLiteConnection connection = null;
            // Inserts, deletes and mark updates use writeConnection when given, but the stored-ID
            // read and the transaction below always use localConnection.
            if (writeConnection != null)
            {
                connection = writeConnection;
            }
            else
            {
                connection = localConnection;
            }
            int lastUpdateIDBeforeFilling = 0;
            int LastUpdateID = 0;
            using (MySqlConnection mysqlConnection = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
            {
                string DesktopIconTableName = null;
                DesktopIconTableName = getLocalTableNameFor1001("Desktop Icons", Folio.SharedDataStructure.SharedDataStructures.RunningAppNumber, Folio.SharedDataStructure.SharedDataStructures.user_id);
                string UsersTableName = getLocalTableNameFor1001("Users", Folio.SharedDataStructure.SharedDataStructures.RunningAppNumber, Folio.SharedDataStructure.SharedDataStructures.user_id);

                using (var transaction = localConnection.BeginTransaction())
                {
                    try
                    {
                        string sql = "Select DesktopIconUpdateID from " + UsersTableName + " where UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + ";";//this is the last local update
                        System.Data.SQLite.SQLiteCommand Query = new System.Data.SQLite.SQLiteCommand(sql, localConnection);
                        // If the user row is missing, ExecuteScalar returns null, which converts
                        // to 0, so a history replay would start from the beginning.
                        lastUpdateIDBeforeFilling = Convert.ToInt32(Query.ExecuteScalar());

                        mysqlConnection.Open();
                        string MySqlCommand = null;

                        //Connection to MySQL/Server DB
                        if (loadingFirstPage)
                        {
                            if (firstTimeLoading)
                            {
                                MySqlCommand = "SELECT * FROM valuesdb.userdesktop WHERE Action = 1 and IconGroup = 1 and UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + " and IsDeleted = 0 order by UserSpecificID asc;";
                            }
                        }
                        else
                        {
                            if (firstTimeLoading)
                            {
                                MySqlCommand = "SELECT * FROM valuesdb.userdesktop WHERE Action = 1 and IconGroup > 1 and UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + " and IsDeleted = 0 order by UserSpecificID asc;";
                            }
                            else
                            {
                                // Example: with a stored ID of 40 and history rows 41 and 43, both
                                // are replayed in ascending order and LastUpdateID ends at 43.
                                MySqlCommand = "SELECT * FROM history.userdesktophistory WHERE (Action = 1 or Action =2) and UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + " and UserSpecificID > " + lastUpdateIDBeforeFilling + " order by UserSpecificID asc;";
                            }
                        }

                        if (MySqlCommand != null && MySqlCommand != "")
                        {
                            using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(MySqlCommand, mysqlConnection))
                            {
                                using (reader = cmd.ExecuteReader())
                                {
                                    if (reader.HasRows)
                                    {
                                        while (reader.Read())
                                        {
                                            // Because rows are ascending, after the loop this
                                            // holds the highest UserSpecificID read, which becomes
                                            // the new high-water mark.
                                            LastUpdateID = Convert.ToInt32(reader["UserSpecificID"]);

                                            long rowCount = 0;
                                            // Only history replays check for an existing local row
                                            // with the same UserSpecificID; the first-time loads
                                            // rely on INSERT OR IGNORE instead.
                                            if (!firstTimeLoading)
                                            {
                                                var bindUserID = Folio.SharedDataStructure.SharedDataStructures.user_id;
                                                var bindUserSpecificID = LastUpdateID;
                                                var SQLCheckIfExist = "SELECT COUNT(*) FROM " + DesktopIconTableName + " WHERE UserID = @UserID and UserSpecificID = @UserSpecificID";
                                                using (SQLiteCommand checkRowAlreadyExist = new SQLiteCommand(SQLCheckIfExist, connection))
                                                {
                                                    checkRowAlreadyExist.Parameters.AddWithValue("@UserID", bindUserID);
                                                    checkRowAlreadyExist.Parameters.AddWithValue("@UserSpecificID", bindUserSpecificID);
                                                    // SQLite returns COUNT(*) as a 64-bit integer, which
                                                    // is why the result is cast to long.
                                                    rowCount = (long)checkRowAlreadyExist.ExecuteScalar();
                                                }
                                            }
                                            if (rowCount == 0)
                                            {
                                                if (Convert.ToInt32(reader["Action"]) == 1)
                                                {
                                                    System.Data.SQLite.SQLiteCommand insertSQL = new System.Data.SQLite.SQLiteCommand("INSERT or ignore INTO " + DesktopIconTableName + " (UserSpecificID, UpdateID, IconGroup, Position, RowNumber, DomainID, UserID,AppType,Action,ContentType,Domain) VALUES (@UserSpecificID, @UpdateID, @IconGroup, @Position, @RowNumber, @DomainID, @UserID, @AppType,@Action,@ContentType,@Domain)", connection);
                                                    insertSQL.Parameters.AddWithValue("@UserSpecificID", Convert.ToInt32(reader["UserSpecificID"]));
                                                    insertSQL.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(reader["idUserDesktopHistory"])); //id of desktophistory
                                                    insertSQL.Parameters.AddWithValue("@IconGroup", Convert.ToInt32(reader["IconGroup"]));
                                                    insertSQL.Parameters.AddWithValue("@Position", Convert.ToInt32(reader["Position"]));
                                                    insertSQL.Parameters.AddWithValue("@DomainID", Convert.ToInt32(reader["DomainID"]));
                                                    // AppType and ContentType are both filled from the
                                                    // remote ContentType column. RowNumber is always 1.
                                                    insertSQL.Parameters.AddWithValue("@AppType", Convert.ToInt32(reader["ContentType"]));
                                                    insertSQL.Parameters.AddWithValue("@Action", Convert.ToInt32(reader["Action"]));
                                                    insertSQL.Parameters.AddWithValue("@ContentType", Convert.ToInt32(reader["ContentType"]));
                                                    insertSQL.Parameters.AddWithValue("@RowNumber", 1);
                                                    insertSQL.Parameters.AddWithValue("@UserID", Convert.ToInt32(reader["UserID"]));
                                                    insertSQL.Parameters.AddWithValue("@Domain", Convert.ToString(reader["String1"]));
                                                    insertSQL.Prepare();
                                                    Console.WriteLine("Action1");
                                                    try
                                                    {
                                                        insertSQL.ExecuteNonQuery();
                                                        // The icon-change and app-list events fire once per
                                                        // inserted row, and only in dynamic mode.
                                                        if (dynamicLines)
                                                        {
                                                            DesktopEvent.UserIconChangeFire();
                                                            DesktopEvent.UpdateDesktopAppListEventFire();
                                                        }
                                                    }
                                                    catch (Exception icon_desktop_not_refreshed_general_exception)
                                                    {
                                                        throw new Exception(icon_desktop_not_refreshed_general_exception.Message);
                                                    }
                                                }

                                                if (Convert.ToInt32(reader["Action"]) == 2) //remove icon
                                                {
                                                    // For a removal, Integer1 names the UserSpecificID
                                                    // of the icon to drop, Integer2 its group and
                                                    // Integer3 its position. Later icons in that group
                                                    // then shift back by one. For example, removing
                                                    // position 2 from positions 0 to 4 moves 3 and 4 to
                                                    // 2 and 3.
                                                    System.Data.SQLite.SQLiteCommand DeleteFromDesktop = new System.Data.SQLite.SQLiteCommand("DELETE FROM " + DesktopIconTableName + " WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + "  and UserSpecificID = " + Convert.ToInt32(reader["Integer1"]), connection);
                                                    System.Data.SQLite.SQLiteCommand DeleteFromDesktop1 = new System.Data.SQLite.SQLiteCommand("UPDATE " + DesktopIconTableName + " SET Position=Position-1 WHERE UserID = " + Convert.ToInt32(reader["UserID"]) + " and IconGroup = " + Convert.ToInt32(reader["Integer2"]) + " and Position > " + Convert.ToInt32(reader["Integer3"]), connection);
                                                    try
                                                    {
                                                        DeleteFromDesktop.Prepare();
                                                        DeleteFromDesktop.ExecuteNonQuery();
                                                        DeleteFromDesktop1.Prepare();
                                                        DeleteFromDesktop1.ExecuteNonQuery();
                                                        if (dynamicLines)
                                                        {
                                                            DesktopEvent.UserIconChangeFire();
                                                            DesktopEvent.UpdateDesktopAppListEventFire();
                                                        }
                                                    }
                                                    catch (Exception err)
                                                    {
                                                        throw new Exception(err.Message);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                System.Diagnostics.Debug.WriteLine("!!!!!!!!!!!!!!!!!!!!!!!intsert duplicate desktop icons!!!!!!!!!!!!!!!!!!!!!!");
                                            }
                                        }

                                        // The high-water mark goes to a different column per mode.
                                        // First-page loads write DesktopIconFirstPageUpdateID, and
                                        // all other loads write DesktopIconUpdateID, which the
                                        // next history replay reads as its starting point.
                                        if (loadingFirstPage)
                                        {
                                            SQLiteCommand DesktopIconQuery = new System.Data.SQLite.SQLiteCommand("UPDATE " + UsersTableName + " SET DesktopIconFirstPageUpdateID= " + LastUpdateID + " where UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + ";", connection);
                                            try
                                            {
                                                DesktopIconQuery.Prepare();
                                                DesktopIconQuery.ExecuteNonQuery();
                                            }
                                            catch { }
                                        }
                                        else
                                        {

                                            SQLiteCommand DesktopIconQuery = new System.Data.SQLite.SQLiteCommand("UPDATE " + UsersTableName + " SET DesktopIconUpdateID= " + LastUpdateID + " where UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + ";", connection);
                                            try
                                            {
                                                DesktopIconQuery.Prepare();
                                                DesktopIconQuery.ExecuteNonQuery();
                                            }
                                            catch { }
                                        }

                                    }
                                    else
                                    {
                                        if (firstTimeLoading && !loadingFirstPage) //after user's first login, update UserIconID (desktopIconUpdateID) to the same value of desktopIconFirstPageUpdateID so that local app has the up-to-date desktopIconUpdateID, the 1st page icons has already been loaded in the 1st runtime
                                        {
                                            SQLiteCommand setUserIconID = new System.Data.SQLite.SQLiteCommand("UPDATE " + UsersTableName + " SET DesktopIconUpdateID = DesktopIconFirstPageUpdateID where UserID = " + Folio.SharedDataStructure.SharedDataStructures.user_id + ";", connection);

                                            try
                                            {
                                                setUserIconID.Prepare();
                                                setUserIconID.ExecuteNonQuery();
                                            }
                                            catch { }
                                        }

                                        // With no rows, the returned LastUpdateID equals the ID
                                        // read at the start, so callers see no advance. This holds
                                        // even after the column copy above, because the copied
                                        // value is not read back.
                                        LastUpdateID = lastUpdateIDBeforeFilling;
                                    }
                                }

                            }

                        }

                    }
                    catch
                    {

                    }

                    // Commit runs even after the empty catch has swallowed an error, so writes
                    // made on localConnection before the failure are kept.
                    transaction.Commit();
                }
            }
            return (lastUpdateIDBeforeFilling, LastUpdateID);
        }

        /// <summary>
        /// Fills the shared fontNameDictionary from the local font table of the published app,
        /// which is looked up with user ID 0. Dictionary.Add throws on a key that is already
        /// present, for example on a second call. The catch then prints a message and returns, and
        /// the rows after that key are not added.
        /// </summary>
        private void fillFontNameDictionary()
        {
            using (MySqlConnection mysqlConnection = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
            {
                string FontTableName = getLocalTableNameFor1001("Fonts", Folio.SharedDataStructure.SharedDataStructures.publishedApID, 0);
                Console.WriteLine(FontTableName);
                mysqlConnection.Open();
                try
                {
                    using (var transaction = localConnection.BeginTransaction())
                    {
                        string sql = "Select FontID,FontName from " + FontTableName + ";";
                        System.Data.SQLite.SQLiteCommand Query = new System.Data.SQLite.SQLiteCommand(sql, localConnection);
                        Query.ExecuteNonQuery();

                        using (SQLiteDataReader rdr = Query.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                Console.WriteLine(Convert.ToInt32(rdr["FontID"]));
                                Console.WriteLine(Convert.ToString(rdr["FontName"]));
                                // Keys are FontID values, so each font ID can map to only one
                                // name. A repeated ID ends the load through the catch below.
                                Folio.SharedDataStructure.SharedDataStructures.fontNameDictionary.Add(Convert.ToInt32(rdr["FontID"]), Convert.ToString(rdr["FontName"])); //store font name with font ID in a dictionary
                            }
                        }
                        transaction.Commit();
                    }
                    return;
                }
                catch
                {
                    Console.WriteLine("Filling font has problem.");
                    return;
                }
            }
        }



    }
}
