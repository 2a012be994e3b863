/*
 * Copies search-history rows from the central MySQL table centraldbset.socialsearchhistory into a
 * per-user local SQLite search table. The two fill methods first read domain names from a local
 * desktop-icons table and skip any name already in the search table. For the remaining names they
 * fetch the central rows and insert them one at a time, downloading icon bytes for some PlatformID
 * 21 rows and updating rows already stored for certain others. fillSearchTable handles incremental
 * loads past a given UserSpecificID and can be cancelled through stopLoading, while
 * fillSearchTableForFirstLoading handles the first load. The two sign-in methods fill the search
 * table chosen for user id 0 with short names or with names matching a typed prefix, without
 * icons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Net;
using Folio.SharedDataStructure;
using System.Data.SQLite;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Adds central search rows for desktop icons whose UserSpecificID is above lastUpdateID.
        /// It is declared async void, so the caller gets no Task to await. Its only await is the
        /// rollback in the catch, so on success the whole method runs synchronously before
        /// returning to the caller.
        /// </summary>
        async void fillSearchTable(int fillSearchTableID, int lastUpdateID, SQLiteTransaction tran = null, SQLiteConnection writeConnection = null)
        {

            // Writes go through writeConnection when the caller supplies one, and otherwise
            // through the shared localConnection. The transaction below is begun on this same
            // connection.
            SQLiteConnection connectionHere=null;
            if (writeConnection != null)
            {
                connectionHere = writeConnection;
            }
            else {

                connectionHere = localConnection;
            }

            SQLiteCommand cmd;
            string desktopIconsLocalTableName = null;
            string fileSearchTableName = null;
            int counter = 0;
            List<string> DesktopIconsList = new List<string>();
            

            // The desktop-icons table is resolved with fillSearchTableID, while the search table
            // is resolved with the shared publishedApID. Both use the current
            // SharedDataStructures.user_id.
            desktopIconsLocalTableName = getLocalTableNameFor1001("Desktop Icons", fillSearchTableID, SharedDataStructures.user_id);
            fileSearchTableName = getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, SharedDataStructures.user_id);
            // Example: with lastUpdateID 40, only icons with UserSpecificID 41 and above are read.
            // Rows must also belong to the current user id.
            string sql = "Select Domain from " + desktopIconsLocalTableName + " where UserID = " + SharedDataStructures.user_id.ToString() + " and UserSpecificID > " + lastUpdateID.ToString() +";";
            // This read always uses localConnection, even when writeConnection was passed. Only
            // the later counts, inserts and updates go through connectionHere.
            SQLiteCommand cmd1 = new SQLiteCommand(sql, localConnection);
            Console.WriteLine(cmd1.CommandText);
            SQLiteDataReader reader = cmd1.ExecuteReader();
            while (reader.Read())
            {
                DesktopIconsList.Add(Convert.ToString(reader["Domain"]));
            }
            reader.Close();
            Console.WriteLine("DesktopIconsList.Count: " + DesktopIconsList.Count.ToString());

            // With no new icons nothing else runs: no MySQL connection is opened and no
            // transaction is begun.
            if (DesktopIconsList.Count > 0)
            {

                // One MySQL connection serves every domain in the loop. It is disposed when the
                // loop finishes or an exception leaves the block.
                using (MySqlConnection FileSearchTableConnection = new MySqlConnection(SharedDataStructures.connectionString))
                {
                    FileSearchTableConnection.Open();

                    // All inserts and updates for this call share one SQLite transaction,
                    // committed only after every domain is processed. Any exception, including the
                    // stopLoading one below, goes to the catch, which rolls back everything
                    // written in this call.
                    using (SQLiteTransaction transactionSearchTable = connectionHere.BeginTransaction())
                    {

                        try
                        {
                            // Domains are processed in the order the local query returned them. A
                            // domain listed twice is fetched only once if its first pass inserted
                            // rows, because the count check on the same connection then finds
                            // them.
                            foreach (string socialName in DesktopIconsList)
                            {

                                // A domain that already has any row in the local search table,
                                // matched on EntityNameResolved, is skipped entirely. Names loaded
                                // by an earlier run are therefore not fetched again.
                                string selectSQL = "Select count(*) from " + fileSearchTableName + " where EntityNameResolved = @EntityNameResolved;";
                                SQLiteCommand command = new SQLiteCommand(selectSQL, connectionHere);
                                command.Parameters.AddWithValue("@EntityNameResolved", socialName);
                                int countJSONresults = Convert.ToInt32(command.ExecuteScalar());
                                Console.WriteLine(countJSONresults);

                                if (countJSONresults == 0)
                                {

                                    // counter is post-incremented, so the first fetched domain
                                    // logs 0, the next 1, and so on.
                                    Console.WriteLine("@@@counter " + counter++);
                                    // For each PlatformID the subquery finds the highest
                                    // idSocialSearch for this name, and the outer query returns
                                    // exactly those rows, the latest one per platform. Example:
                                    // rows (PlatformID 21, id 5), (21, id 9) and (3, id 4) give
                                    // back ids 9 and 4.
                                    string FillSearchTableCmdText = " SELECT * FROM centraldbset.socialsearchhistory WHERE (PlatformID, idSocialSearch) IN (SELECT PlatformID, MAX(idSocialSearch) FROM centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved GROUP BY PlatformID);";

                                    using (MySqlCommand FillSearchTableCmd = new MySqlCommand(FillSearchTableCmdText, FileSearchTableConnection))
                                    {
                                        FillSearchTableCmd.Parameters.AddWithValue("@EntityNameResolved", socialName);
                                        // ExecuteScalar returns null when the query yields no
                                        // rows. The query therefore runs once here as a test for
                                        // at least one result, then runs again for the reader
                                        // below.
                                        if (FillSearchTableCmd.ExecuteScalar() != null)
                                        {
                                            using (MySqlDataReader FillSearchTableReader = FillSearchTableCmd.ExecuteReader())
                                            {

                                                // The MySQL reader stays open while the SQLite
                                                // writes run. This works because the reads and the
                                                // writes use two separate connections.
                                                while (FillSearchTableReader.Read())
                                                {

                                                    // Each central row becomes one local insert, with
                                                    // idSocialSearch kept as UpdateID. Every path that
                                                    // reaches the insert binds IconFile in the
                                                    // PlatformID branches below.
                                                    cmd = new SQLiteCommand("INSERT INTO " +
                                                    fileSearchTableName + " (UpdateID, ActionID, EntityName,EntityNameResolved,PlatformID,String1,String2,String3,Integer1,Integer2,IconFile) VALUES (@UpdateID, @ActionID, @EntityName,@EntityNameResolved, @PlatformID,@String1,@String2,@String3,@Integer1,@Integer2,@IconFile)", connectionHere);
                                                    // Convert.ToInt32 throws on a NULL idSocialSearch,
                                                    // ActionID or PlatformID. Here such an exception
                                                    // lands in the catch and rolls back the whole call.
                                                    cmd.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(FillSearchTableReader["idSocialSearch"]));
                                                    cmd.Parameters.AddWithValue("@ActionID", Convert.ToInt32(FillSearchTableReader["ActionID"]));
                                                    if (FillSearchTableReader["EntityName"] != null)
                                                    {
                                                        cmd.Parameters.AddWithValue("@EntityName", Convert.ToString(FillSearchTableReader["EntityName"]));
                                                        cmd.Parameters.AddWithValue("@EntityNameResolved", Convert.ToString(FillSearchTableReader["EntityNameResolved"]));
                                                    }
                                                    cmd.Parameters.AddWithValue("@PlatformID", Convert.ToInt32(FillSearchTableReader["PlatformID"]));
                                                    if (FillSearchTableReader["String1"] != null)
                                                        cmd.Parameters.AddWithValue("@String1", Convert.ToString(FillSearchTableReader["String1"]));
                                                    if (FillSearchTableReader["String2"] != null)
                                                        cmd.Parameters.AddWithValue("@String2", Convert.ToString(FillSearchTableReader["String2"]));
                                                    if (FillSearchTableReader["String3"] != null)
                                                        cmd.Parameters.AddWithValue("@String3", Convert.ToString(FillSearchTableReader["String3"]));
                                                    // Integer1 and Integer2 are checked against DBNull,
                                                    // so a database NULL becomes a null parameter
                                                    // instead of failing in Convert.ToInt32.
                                                    if (FillSearchTableReader["Integer1"] != DBNull.Value)
                                                    {
                                                        cmd.Parameters.AddWithValue("@Integer1", Convert.ToInt32(FillSearchTableReader["Integer1"]));
                                                    }
                                                    else
                                                        cmd.Parameters.AddWithValue("@Integer1", null);

                                                    if (FillSearchTableReader["Integer2"] != DBNull.Value)
                                                    {
                                                        cmd.Parameters.AddWithValue("@Integer2", Convert.ToInt32(FillSearchTableReader["Integer2"]));
                                                    }
                                                    else
                                                        cmd.Parameters.AddWithValue("@Integer2", null);

                                                    // Only PlatformID 21 rows with ActionID 2 or 3 and a
                                                    // non-NULL String1 get icon bytes. Every other row
                                                    // that is inserted gets a null IconFile.
                                                    if (Convert.ToInt32(FillSearchTableReader["PlatformID"]) == 21)
                                                    {
                                                        if (Convert.ToInt32(FillSearchTableReader["ActionID"]) == 2 || Convert.ToInt32(FillSearchTableReader["ActionID"])==3)
                                                        {
                                                            if (FillSearchTableReader["String1"] != DBNull.Value)
                                                            {
                                                                
                                                                byte[] icon = null;
                                                                using (WebClient wc = new WebClient())
                                                                {
                                                                    // String1 is either a full URL or a stored item
                                                                    // name. When IsUrlValid accepts it, WebClient
                                                                    // fetches the bytes directly; otherwise
                                                                    // DownloadFromStreamDecryptedAsync reads them from
                                                                    // the personal file container with String1 as the
                                                                    // name. A failed download throws into the catch and
                                                                    // rolls back the call.
                                                                    bool isValid = PublishedQueueAppProcedure.IsUrlValid(Convert.ToString(FillSearchTableReader["String1"]));
                                                                    if (isValid)
                                                                    {
                                                                        
                                                                        icon = wc.DownloadData(Convert.ToString(FillSearchTableReader["String1"]));
                                                                        
                                                                    }
                                                                    else
                                                                    {
                                                                        string blobUrl = SharedDataStructures.MediaBaseUrl + "/media/" + Convert.ToString(FillSearchTableReader["String1"]);
                                                                        Console.WriteLine(blobUrl);
                                                                        // ToArray copies the whole contents of the returned
                                                                        // MemoryStream, whatever its current position.
                                                                        MemoryStream ms1 = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, Convert.ToString(FillSearchTableReader["String1"]), false);
                                                                        Console.WriteLine(ms1.Length);

                                                                        icon = ms1.ToArray();
                                                                    }
                                                                }

                                                                cmd.Parameters.AddWithValue("@IconFile", icon);
                                                            }
                                                            else
                                                            {
                                                                cmd.Parameters.AddWithValue("@IconFile", null);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            cmd.Parameters.AddWithValue("@IconFile", null);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A PlatformID 99 row is never inserted. It instead
                                                        // sets EntityName and UpdateID on the local row with
                                                        // the same EntityNameResolved, ActionID 1 and
                                                        // PlatformID 0, and changes nothing if no such row
                                                        // exists. The continue then skips both the insert
                                                        // and the stopLoading check for this row.
                                                        if (Convert.ToInt32(FillSearchTableReader["PlatformID"]) == 99)
                                                        {
                                                            cmd.Parameters.AddWithValue("@IconFile", null);

                                                            // The new UpdateID is written into the SQL text as
                                                            // an integer taken from idSocialSearch, while both
                                                            // names are bound as parameters.
                                                            SQLiteCommand updateEntityName = new SQLiteCommand("UPDATE " + fileSearchTableName + " SET EntityName = @NewEntityName"
                                                                                 + ", UpdateID = " + Convert.ToInt32(FillSearchTableReader["idSocialSearch"]).ToString() + " WHERE EntityNameResolved = @OldEntityNameResolved and ActionID = 1 and PlatformID =0", connectionHere);
                                                            updateEntityName.Parameters.AddWithValue("@NewEntityName", Convert.ToString(FillSearchTableReader["EntityName"]));
                                                            updateEntityName.Parameters.AddWithValue("@OldEntityNameResolved", Convert.ToString(FillSearchTableReader["EntityNameResolved"]));
                                                            updateEntityName.Prepare();
                                                            Console.WriteLine("actionID3: " + updateEntityName.CommandText);
                                                            updateEntityName.ExecuteNonQuery();
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            cmd.Parameters.AddWithValue("@IconFile", null);
                                                        }
                                                    }


                                                    // stopLoading is checked once per central row, just
                                                    // before its insert, so a stop request takes effect
                                                    // at the next inserted row. The throw discards every
                                                    // row written so far in this call, not only the
                                                    // current domain's.
                                                    if (stopLoading == true)
                                                    {

                                                        Debug.WriteLine("Loading process manually stopped and rolled back.");

                                                        // Simulate a rollback by throwing an exception
                                                        throw new Exception("Stopping and rolling back the transaction at row 1000.");

                                                    }
                                                    Console.WriteLine(cmd.CommandText);
                                                    cmd.ExecuteNonQuery();

                                                }

                                            }
                                        }

                                    }


                                }

                            }
                            // Commit is reached only when every domain has been processed without
                            // an exception.
                            transactionSearchTable.Commit();
                        }
                        catch
                        {

                            // The catch takes every exception and does not rethrow, so the caller
                            // sees a failure or a stop only as the rows being absent. This
                            // rollback is the method's only await.
                            await transactionSearchTable.RollbackAsync();
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Fills the search table on first load for every desktop icon with IconGroup above 1, not
        /// only new ones. Unlike fillSearchTable, it returns a Task and awaits the MySQL open, each
        /// insert and the commit. It has no catch and never checks stopLoading, so any exception
        /// reaches the awaiting caller.
        /// </summary>
        async Task fillSearchTableForFirstLoading(int fillSearchTableID, SQLiteTransaction tran = null, SQLiteConnection writeConnection = null)
        {

             // Connection choice matches fillSearchTable, but here the desktop-icons read also
             // goes through connectionHere.
             SQLiteConnection connectionHere = null;
            if (writeConnection != null)
            {
                connectionHere = writeConnection;
            }
            else
            {

                connectionHere = localConnection;
            }

            SQLiteCommand cmd, cmd1;
            string desktopIconsLocalTableName = null;
            string fileSearchTableName = null;
            int counter = 0;
            List<string> DesktopIconsList = new List<string>();


            desktopIconsLocalTableName = getLocalTableNameFor1001("Desktop Icons", fillSearchTableID, SharedDataStructures.user_id);
            fileSearchTableName = getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, SharedDataStructures.user_id);
            // Example: icons with IconGroup 0 or 1 are left out, and 2 and above are loaded. No
            // UserSpecificID bound applies here.
            string sql = "Select Domain from " + desktopIconsLocalTableName + " where UserID = " + SharedDataStructures.user_id.ToString() +  " and IconGroup > 1;";
            cmd1 = new SQLiteCommand(sql, connectionHere);
            Console.WriteLine(cmd1.CommandText);
            SQLiteDataReader reader = cmd1.ExecuteReader();
            while (reader.Read())
            {
                DesktopIconsList.Add(Convert.ToString(reader["Domain"]));
            }
            reader.Close();
            Console.WriteLine("DesktopIconsList.Count: " + DesktopIconsList.Count.ToString());

            // With no qualifying icons, no MySQL connection is opened and no transaction is begun.
            if (DesktopIconsList.Count > 0)
            {

                using (MySqlConnection FileSearchTableConnection = new MySqlConnection(SharedDataStructures.connectionString))
                {
                    await FileSearchTableConnection.OpenAsync();

                    // No try/catch surrounds this block. On an exception, the using disposes the
                    // uncommitted SQLiteTransaction, which rolls it back, and the exception
                    // propagates to the caller.
                    using (SQLiteTransaction transaction = connectionHere.BeginTransaction())
                    {
                        foreach (string socialName in DesktopIconsList)
                        {

                            // Any name already present in the search table is skipped, including
                            // one inserted earlier in this same loop.
                            string selectSQL = "Select count(*) from " + fileSearchTableName + " where EntityNameResolved = @EntityNameResolved;";
                            cmd1 = new SQLiteCommand(selectSQL, connectionHere);
                            cmd1.Parameters.AddWithValue("@EntityNameResolved", socialName);
                            int countJSONresults = Convert.ToInt32(cmd1.ExecuteScalar());
                            Console.WriteLine(countJSONresults);

                            if (countJSONresults == 0)
                            {
                                Console.WriteLine("@@@counter " + counter++);
                                   // Returns every central row for the name except PlatformID 39,
                                   // plus at most one PlatformID 39 row, the one with the largest
                                   // Integer1. Example: three PlatformID 39 rows with Integer1 4,
                                   // 9 and 7 add only the row with 9.
                                   string FillSearchTableCmdText =
                                   "SELECT* FROM centraldbset.socialsearchhistory WHERE EntityNameResolved = @EntityNameResolved"
                                   + " and PlatformID != 39 union(SELECT * FROM centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved and platformID = 39 order by integer1 desc limit 1)";

                                    using (MySqlCommand FillSearchTableCmd = new MySqlCommand(FillSearchTableCmdText, FileSearchTableConnection))
                                    {
                                        FillSearchTableCmd.Parameters.AddWithValue("@EntityNameResolved", socialName);

                                        // As in fillSearchTable, the query runs once through
                                        // ExecuteScalar to test for rows and again for the reader.
                                        if (FillSearchTableCmd.ExecuteScalar() != null)
                                        {
                                            using (MySqlDataReader FillSearchTableReader = FillSearchTableCmd.ExecuteReader())
                                            {

                                                while (FillSearchTableReader.Read())
                                                {

                                                    Console.WriteLine("Search table ID: " + Convert.ToInt32(FillSearchTableReader["idSocialSearch"]));

                                                    // Built and bound the same way as the insert in
                                                    // fillSearchTable. Only the IconFile handling below
                                                    // differs.
                                                    cmd = new SQLiteCommand("INSERT INTO " +
                                                    fileSearchTableName + " (UpdateID, ActionID, EntityName,EntityNameResolved,PlatformID,String1,String2,String3,Integer1,Integer2,IconFile) VALUES (@UpdateID, @ActionID, @EntityName,@EntityNameResolved, @PlatformID,@String1,@String2,@String3,@Integer1,@Integer2,@IconFile)", connectionHere);
                                                    cmd.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(FillSearchTableReader["idSocialSearch"]));
                                                    cmd.Parameters.AddWithValue("@ActionID", Convert.ToInt32(FillSearchTableReader["ActionID"]));
                                                    if (FillSearchTableReader["EntityName"] != null)
                                                    {
                                                        cmd.Parameters.AddWithValue("@EntityName", Convert.ToString(FillSearchTableReader["EntityName"]));
                                                        cmd.Parameters.AddWithValue("@EntityNameResolved", Convert.ToString(FillSearchTableReader["EntityNameResolved"]));
                                                    }
                                                    cmd.Parameters.AddWithValue("@PlatformID", Convert.ToInt32(FillSearchTableReader["PlatformID"]));
                                                    if (FillSearchTableReader["String1"] != null)
                                                        cmd.Parameters.AddWithValue("@String1", Convert.ToString(FillSearchTableReader["String1"]));
                                                    if (FillSearchTableReader["String2"] != null)
                                                        cmd.Parameters.AddWithValue("@String2", Convert.ToString(FillSearchTableReader["String2"]));
                                                    if (FillSearchTableReader["String3"] != null)
                                                        cmd.Parameters.AddWithValue("@String3", Convert.ToString(FillSearchTableReader["String3"]));
                                                    if (FillSearchTableReader["Integer1"] != DBNull.Value)
                                                    {
                                                        cmd.Parameters.AddWithValue("@Integer1", Convert.ToInt32(FillSearchTableReader["Integer1"]));
                                                    }
                                                    else
                                                        cmd.Parameters.AddWithValue("@Integer1", null);

                                                    if (FillSearchTableReader["Integer2"] != DBNull.Value)
                                                    {
                                                        cmd.Parameters.AddWithValue("@Integer2", Convert.ToInt32(FillSearchTableReader["Integer2"]));
                                                    }
                                                    else
                                                        cmd.Parameters.AddWithValue("@Integer2", null);

                                                    // For PlatformID 21, ActionID 2 rows are inserted
                                                    // with their icon. ActionID 3 rows are inserted with
                                                    // a null IconFile, after their String1 and icon are
                                                    // copied onto the local ActionID 2 row of the same
                                                    // name.
                                                    if (Convert.ToInt32(FillSearchTableReader["PlatformID"]) == 21)
                                                    {
                                                        if (Convert.ToInt32(FillSearchTableReader["ActionID"]) == 2)
                                                        {
                                                            if (FillSearchTableReader["String1"] != DBNull.Value)
                                                            {
                                                                byte[] icon = null;
                                                                using (WebClient wc = new WebClient())
                                                                {
                                                                    bool isValid = PublishedQueueAppProcedure.IsUrlValid(Convert.ToString(FillSearchTableReader["String1"]));
                                                                    if (isValid)
                                                                    {
                                                                        
                                                                        icon = wc.DownloadData(Convert.ToString(FillSearchTableReader["String1"]));
                                                                        
                                                                    }
                                                                    else
                                                                    {
                                                                        string blobUrl = SharedDataStructures.MediaBaseUrl + "/media/" + Convert.ToString(FillSearchTableReader["String1"]);
                                                                        Console.WriteLine(blobUrl);
                                                                        MemoryStream ms1 = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, Convert.ToString(FillSearchTableReader["String1"]),false);
                                                                        Console.WriteLine(ms1.Length);

                                                                        icon = ms1.ToArray();
                                                                    }
                                                                }

                                                                cmd.Parameters.AddWithValue("@IconFile", icon);
                                                            }
                                                            else
                                                            {
                                                                cmd.Parameters.AddWithValue("@IconFile", null);
                                                            }


                                                        }
                                                        else if (Convert.ToInt32(FillSearchTableReader["ActionID"]) == 3)
                                                        {
                                                            // icon stays null when String1 is NULL, and the
                                                            // update below then stores a null IconFile on the
                                                            // ActionID 2 row.
                                                            byte[] icon = null;
                                                            if (FillSearchTableReader["String1"] != DBNull.Value)
                                                            {
                                                                using (WebClient wc = new WebClient())
                                                                {
                                                                    bool isValid = PublishedQueueAppProcedure.IsUrlValid(Convert.ToString(FillSearchTableReader["String1"]));
                                                                    if (isValid)
                                                                    {
                                                                       
                                                                        icon = wc.DownloadData(Convert.ToString(FillSearchTableReader["String1"]));
                                                                        
                                                                    }
                                                                    else
                                                                    {
                                                                        string blobUrl = SharedDataStructures.MediaBaseUrl + "/media/" + Convert.ToString(FillSearchTableReader["String1"]);
                                                                        Console.WriteLine(blobUrl);
                                                                        MemoryStream ms1 = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, Convert.ToString(FillSearchTableReader["String1"]),false);
                                                                        Console.WriteLine(ms1.Length);

                                                                        icon = ms1.ToArray();
                                                                    }
                                                                }
                                                            }

                                                            cmd.Parameters.AddWithValue("@IconFile", null);

                                                            // Only a local row with ActionID 2 and PlatformID 21
                                                            // for this name is changed, and only if it is
                                                            // already stored, from an earlier load or earlier in
                                                            // this reader. The central query sets no order, so
                                                            // an ActionID 2 row read after this one is inserted
                                                            // with its own String1.
                                                            SQLiteCommand updateString1 = new SQLiteCommand("UPDATE " + fileSearchTableName + " SET String1 = @NewString1"
                                                                                 + ", IconFile = @NewIconFile, UpdateID = " + Convert.ToInt32(FillSearchTableReader["idSocialSearch"]).ToString() + " WHERE EntityNameResolved= @OldEntityNameResolved and ActionID = 2 and PlatformID =21", connectionHere);

                                                            updateString1.Parameters.AddWithValue("@NewString1", Convert.ToString(FillSearchTableReader["String1"]));
                                                            // The match uses socialName, the desktop-icon
                                                            // domain, which is the same value the central query
                                                            // filtered on.
                                                            updateString1.Parameters.AddWithValue("@OldEntityNameResolved", socialName);
                                                            // The icon is bound through an explicit Binary
                                                            // parameter, so the byte array is stored as a BLOB.
                                                            SQLiteParameter imageParameter = new SQLiteParameter("@NewIconFile", DbType.Binary);
                                                            imageParameter.Value = icon;
                                                            updateString1.Parameters.Add(imageParameter);
                                                            updateString1.Prepare();
                                                            Console.WriteLine("actionID3: " + updateString1.CommandText);
                                                            updateString1.ExecuteNonQuery();
                                                        }
                                                        else
                                                        {
                                                            cmd.Parameters.AddWithValue("@IconFile", null);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        cmd.Parameters.AddWithValue("@IconFile", null);
                                                    }

                                                    Console.WriteLine(cmd.CommandText);
                                                    // Every central row reaching this point is inserted
                                                    // here, including ActionID 3 rows, each insert
                                                    // awaited in turn.
                                                    await cmd.ExecuteNonQueryAsync();

                                                }

                                            }
                                        }

                                    }

                            }

                        }
                        await transaction.CommitAsync();
                    }

                }
               
            }

        }
        /// <summary>
        /// Loads every central row whose EntityNameResolved is one or two characters long into the
        /// search table resolved for user id 0. It writes on localConnection, with no transaction
        /// and no IconFile column. The code does no existence check, so each call inserts the same
        /// central rows again unless the table itself rejects them.
        /// </summary>
        private void fillSignInSearchTable()
        {
            string fileSearchTableName = null;
            int counter = 0;
            List<int> DesktopIconsList = new List<int>();

            // User id 0 is passed instead of SharedDataStructures.user_id, so the same table is
            // chosen whatever user is set.
            fileSearchTableName = getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, 0);

            Console.WriteLine(fileSearchTableName);


            using (MySqlConnection FileSearchTableConnection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                FileSearchTableConnection.Open();

                Console.WriteLine("@@@counter " + counter++);
                // CHAR_LENGTH counts characters rather than bytes, so a two-character multibyte
                // name still qualifies. Empty names are excluded by the lower bound.
                string FillSearchTableCmdText = "SELECT * FROM centraldbset.socialsearchhistory WHERE CHAR_LENGTH(EntityNameResolved) <3 and CHAR_LENGTH(EntityNameResolved) >0;";

                using (cmd = new MySqlCommand(FillSearchTableCmdText, FileSearchTableConnection))
                {

                // ExecuteScalar is null only when the query returns no rows. In that case nothing
                // is inserted and the reader is never opened.
                if (cmd.ExecuteScalar() != null)
                {

                    Console.WriteLine(cmd.CommandText);
                    using (MySqlDataReader FillSearchTableReader = cmd.ExecuteReader())
                    {

                        while (FillSearchTableReader.Read())
                        {

                            Console.WriteLine("Search table ID: " + Convert.ToInt32(FillSearchTableReader["idSocialSearch"]));

                            // No transaction is begun here, so each insert commits on its own in
                            // SQLite. An exception on one row leaves the earlier rows stored.
                            SQLiteCommand cmd1 = new SQLiteCommand("INSERT INTO " +
                            fileSearchTableName + " (UpdateID, ActionID, EntityName,EntityNameResolved,PlatformID,String1,String2,String3,Integer1,Integer2) VALUES (@UpdateID, @ActionID, @EntityName,@EntityNameResolved, @PlatformID,@String1,@String2,@String3,@Integer1,@Integer2)", localConnection);
                            cmd1.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(FillSearchTableReader["idSocialSearch"]));
                            cmd1.Parameters.AddWithValue("@ActionID", Convert.ToInt32(FillSearchTableReader["ActionID"]));
                            if (FillSearchTableReader["EntityName"] != null)
                            {
                                cmd1.Parameters.AddWithValue("@EntityName", Convert.ToString(FillSearchTableReader["EntityName"]));
                                cmd1.Parameters.AddWithValue("@EntityNameResolved", Convert.ToString(FillSearchTableReader["EntityNameResolved"]));
                            }
                            cmd1.Parameters.AddWithValue("@PlatformID", Convert.ToInt32(FillSearchTableReader["PlatformID"]));
                            if (FillSearchTableReader["String1"] != null)
                                cmd1.Parameters.AddWithValue("@String1", Convert.ToString(FillSearchTableReader["String1"]));
                            if (FillSearchTableReader["String2"] != null)
                                cmd1.Parameters.AddWithValue("@String2", Convert.ToString(FillSearchTableReader["String2"]));
                            if (FillSearchTableReader["String3"] != null)
                                cmd1.Parameters.AddWithValue("@String3", Convert.ToString(FillSearchTableReader["String3"]));
                            // NULL Integer1 or Integer2 becomes a null parameter. idSocialSearch,
                            // ActionID and PlatformID must be non-NULL, or Convert.ToInt32 throws
                            // out of the method.
                            if (FillSearchTableReader["Integer1"] != DBNull.Value)
                            {
                                cmd1.Parameters.AddWithValue("@Integer1", Convert.ToInt32(FillSearchTableReader["Integer1"]));
                            }
                            else
                                cmd1.Parameters.AddWithValue("@Integer1", null);

                            if (FillSearchTableReader["Integer2"] != DBNull.Value)
                            {
                                cmd1.Parameters.AddWithValue("@Integer2", Convert.ToInt32(FillSearchTableReader["Integer2"]));
                            }
                            else
                                cmd1.Parameters.AddWithValue("@Integer2", null);

                            Console.WriteLine(cmd1.CommandText);
                            cmd1.ExecuteNonQuery();


                        }

                    }
                }
                }


            }
        }


        /// <summary>
        /// Copies central rows whose EntityNameResolved starts with searchPhase into the same
        /// user-0 search table. It writes no icons, does no existence check and begins no
        /// transaction, so repeating a search inserts the same rows again unless the table rejects
        /// them.
        /// </summary>
        private void SearchAndFillSignInSearchTable(string searchPhase)
        {
            string fileSearchTableName = null;
            int counter = 0;
            List<int> DesktopIconsList = new List<int>();

            fileSearchTableName = getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, 0);

            Console.WriteLine(fileSearchTableName);


            using (MySqlConnection FileSearchTableConnection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                FileSearchTableConnection.Open();

                Console.WriteLine("@@@counter " + counter++);
                string FillSearchTableCmdText = "SELECT * FROM centraldbset.socialsearchhistory where EntityNameResolved like @SearchPattern;";

                using (MySqlCommand cmd = new MySqlCommand(FillSearchTableCmdText, FileSearchTableConnection))
                {
                    // The pattern is searchPhase followed by %, so "ab" matches "ab" and "abc" but
                    // not "cab". Any % or _ inside searchPhase also acts as a wildcard, and an
                    // empty searchPhase matches every non-NULL name.
                    cmd.Parameters.AddWithValue("@SearchPattern", searchPhase + "%");

                    // When nothing matches, ExecuteScalar returns null and no rows are written.
                    if (cmd.ExecuteScalar() != null)
                    {

                        using (MySqlDataReader FillSearchTableReader = cmd.ExecuteReader())
                        {

                            while (FillSearchTableReader.Read())
                            {

                                Console.WriteLine("Search table ID: " + Convert.ToInt32(FillSearchTableReader["idSocialSearch"]));

                                // Built like the insert in fillSignInSearchTable and run on
                                // localConnection, so each row commits on its own.
                                SQLiteCommand cmd1 = new SQLiteCommand("INSERT INTO " +
                                fileSearchTableName + " (UpdateID, ActionID, EntityName,EntityNameResolved,PlatformID,String1,String2,String3, Integer1,Integer2) VALUES (@UpdateID, @ActionID, @EntityName,@EntityNameResolved, @PlatformID,@String1,@String2,@String3,@Integer1,@Integer2)", localConnection);
                                cmd1.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(FillSearchTableReader["idSocialSearch"]));
                                cmd1.Parameters.AddWithValue("@ActionID", Convert.ToInt32(FillSearchTableReader["ActionID"]));
                                if (FillSearchTableReader["EntityName"] != null)
                                {
                                    cmd1.Parameters.AddWithValue("@EntityName", Convert.ToString(FillSearchTableReader["EntityName"]));
                                    cmd1.Parameters.AddWithValue("@EntityNameResolved", Convert.ToString(FillSearchTableReader["EntityNameResolved"]));
                                }
                                cmd1.Parameters.AddWithValue("@PlatformID", Convert.ToInt32(FillSearchTableReader["PlatformID"]));
                                if (FillSearchTableReader["String1"] != null)
                                    cmd1.Parameters.AddWithValue("@String1", Convert.ToString(FillSearchTableReader["String1"]));
                                if (FillSearchTableReader["String2"] != null)
                                    cmd1.Parameters.AddWithValue("@String2", Convert.ToString(FillSearchTableReader["String2"]));
                                if (FillSearchTableReader["String3"] != null)
                                    cmd1.Parameters.AddWithValue("@String3", Convert.ToString(FillSearchTableReader["String3"]));
                                if (FillSearchTableReader["Integer1"] != DBNull.Value)
                                {
                                    cmd1.Parameters.AddWithValue("@Integer1", Convert.ToInt32(FillSearchTableReader["Integer1"]));
                                }
                                else
                                    cmd1.Parameters.AddWithValue("@Integer1", null);

                                if (FillSearchTableReader["Integer2"] != DBNull.Value)
                                {
                                    cmd1.Parameters.AddWithValue("@Integer2", Convert.ToInt32(FillSearchTableReader["Integer2"]));
                                }
                                else
                                    cmd1.Parameters.AddWithValue("@Integer2", null);

                                Console.WriteLine(cmd1.CommandText);
                                cmd1.ExecuteNonQuery();


                            }

                        }
                    }
                }

            }
        }


    }
}
