/*
 * Brings newly recorded social search results for one search phrase from the central MySQL history
 * into the client's local SQLite search table, and keeps app-wide icon dictionaries in step.
 * cacheSubappsTolocalOnItsThread wraps cacheSubappsTolocal so it can run on a worker thread. The
 * inner method reads the highest UpdateID already cached, fetches the newest newer row per
 * platform, inserts or updates local rows depending on the platform, and then raises the search
 * panel change event when an app ID is given. The caching work goes through the class's shared
 * localConnection. getAppName looks up a domain name for an app ID, and answers one ID without a
 * query.
 */
using System;
using System.Linq;


namespace Core
{
	public partial class BaseCore : Folio.SharedDataStructure.BaseCoreCtlr
    {
        /// <summary>
        /// cacheSubappsTolocal for the threads that its callers start: a failure is logged, where
        /// it would otherwise end the whole process.
        /// </summary>
        private void cacheSubappsTolocalOnItsThread(string searchPhase, int incomingAppID)
        {
            // Anything cacheSubappsTolocal throws, whether from either database, a download or a
            // missing app entry, lands in the catch below. Rows already written to the local table
            // before the failure stay there, because the loop uses no transaction.
            try
            {
                cacheSubappsTolocal(searchPhase, incomingAppID);
            }
            catch (Exception e)
            {
                // Only the message is written, and Debug.WriteLine is left out of release builds,
                // so in a release build the failure leaves no output.
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Copies central search history for searchPhase into the local search table of the
        /// incoming app's client. The local maximum UpdateID acts as a watermark: only central rows
        /// with a larger idSocialSearch are fetched. Every insert or update stores the central id
        /// as UpdateID, so the next call starts where this one ended.
        /// </summary>
        private void cacheSubappsTolocal(string searchPhase, int incomingAppID)
        {
            // The table name comes from getLocalTableNameFor1001 for the current user and the
            // incoming app. It is joined into each statement below as text, since SQLite binds
            // values but not table names.
            string socialSearchCache = getLocalTableNameFor1001("Search", incomingAppID, Folio.SharedDataStructure.SharedDataStructures.user_id);
            // The value "0" stands for a missing search table (a client whose sign-in app made
            // none): there is nothing to cache into.
            if (socialSearchCache == "0")
                return;
            // ifnull turns the empty-table case into 0, so a first run fetches every central row
            // for the phrase. Example: cached UpdateIDs 12 and 40 for this phrase give 40.
            string sqlStatement = "select ifnull(max(UpdateID),0) from " + socialSearchCache + " where EntityNameResolved = @searchPhase";

            System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sqlStatement, localConnection);
            command.Parameters.AddWithValue("@searchPhase", searchPhase);

            // This is the watermark. It goes into the central query as text, and because it is an
            // int, that text is only digits.
            int sqlInt = System.Convert.ToInt32(command.ExecuteScalar());

            using (MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
            {
                conn.Open();
                // The inner select picks, for each PlatformID, the largest idSocialSearch above
                // the watermark for this phrase, and the outer select returns those whole rows, so
                // at most one row per platform arrives. Example: with watermark 40, platform 3
                // rows 38, 45 and 47 and platform 21 row 50 yield rows 47 and 50. Row 38 is at or
                // below the watermark, and 45 is superseded by 47.
                string getCentralSearchItems = "SELECT * FROM centraldbset.socialsearchhistory WHERE (PlatformID, idSocialSearch) IN (SELECT PlatformID, MAX(idSocialSearch) FROM centraldbset.socialsearchhistory where EntityNameResolved = @searchPhase and idSocialSearch > " + sqlInt.ToString() +" GROUP BY PlatformID);";
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(getCentralSearchItems, conn);
                cmd.Parameters.AddWithValue("@searchPhase", searchPhase);
                // ExecuteScalar returns the first column of the first row, or null when the query
                // finds nothing. With no new rows, the reader, the local writes and the panel
                // event are all skipped. The query then runs a second time, for the reader.
                if (cmd.ExecuteScalar() != null)
                {
                    using (MySql.Data.MySqlClient.MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // An insert is prepared for each row, but the platform branches below
                            // may instead update an existing local row and move on with continue.
                            // Only rows that reach the end of the loop body are inserted.
                            System.Data.SQLite.SQLiteCommand socialSearchAddToLocalCacheSQL = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + socialSearchCache + " (UpdateID, ActionID, EntityName,EntityNameResolved,PlatformID,String1,String2,String3,Integer1,Integer2,IconFile) VALUES (@UpdateID, @ActionID, @EntityName,@EntityNameResolved, @PlatformID,@String1,@String2,@String3,@Integer1,@Integer2,@IconFile)", localConnection);
                            // Storing the central id as UpdateID is what moves the watermark
                            // forward for the next call.
                            socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@UpdateID", System.Convert.ToInt32(reader["idSocialSearch"]));
                            socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@ActionID", System.Convert.ToInt32(reader["ActionID"]));
                            if (reader["EntityName"] != null)
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@EntityName", System.Convert.ToString(reader["EntityName"]));
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@EntityNameResolved", System.Convert.ToString(reader["EntityNameResolved"]));
                            }
                            socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@PlatformID", System.Convert.ToInt32(reader["PlatformID"]));
                            if (reader["String1"] != null)
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@String1", System.Convert.ToString(reader["String1"]));
                            }
                            else
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@String1", null);
                            }
                            if (reader["String2"] != null)
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@String2", System.Convert.ToString(reader["String2"]));
                            }
                            else
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@String2", null);
                            }
                            if (reader["String3"] != null)
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@String3", System.Convert.ToString(reader["String3"]));
                            }
                            else
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@String3", null);
                            }
                            // The nullable integer columns are tested against DBNull, which is how
                            // the reader reports SQL NULL. A null is bound in that case instead of
                            // converting the value.
                            if (reader["Integer1"] != DBNull.Value)
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@Integer1", System.Convert.ToInt32(reader["Integer1"]));
                            }
                            else
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@Integer1", null);
                            }
                            if (reader["Integer2"] != DBNull.Value)
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@Integer2", System.Convert.ToInt32(reader["Integer2"]));
                            }
                            else
                            {
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@Integer2", null);
                            }
                            // The branches go as follows: an ID of zero or below inserts with no
                            // icon, and 21 fetches icon bytes and then updates or inserts. 99 only
                            // updates other existing rows and never inserts, and any other
                            // positive ID updates or inserts its text columns.
                            int platformID = System.Convert.ToInt32(reader["PlatformID"]);

                            if (platformID > 0)
                            {
                                if (platformID == 21)
                                {
                                    byte[] iconFile = null;

                                    // Counts local rows with this resolved name, ActionID 2 and
                                    // platform 21. A non-zero count later turns this central row
                                    // into an UPDATE of those rows instead of a new insert.
                                    string getRowCount = "SELECT COUNT(*) FROM " + socialSearchCache + " WHERE EntityNameResolved = @EntityNameResolved and actionID =2 and platformID = 21;";
                                    using (System.Data.SQLite.SQLiteCommand command1 = new System.Data.SQLite.SQLiteCommand(getRowCount, localConnection))
                                    {
                                        command1.Parameters.AddWithValue("@EntityNameResolved", System.Convert.ToString(reader["EntityNameResolved"]));
                                        int sqlInt1 = System.Convert.ToInt32(command1.ExecuteScalar());

                                        // String1 holds the icon source in this branch. A DBNull
                                        // leaves iconFile null, and that null also goes into the
                                        // shared icon dictionary below.
                                        if (reader["String1"] != DBNull.Value)
                                        {
                                            using (System.Net.WebClient client = new System.Net.WebClient())
                                            {

                                                // When IsUrlValid accepts String1, the bytes are
                                                // downloaded straight from it. Otherwise String1 is
                                                // used as a blob name in the personal file
                                                // container.
                                                bool UrlValid = Core.PublishedQueueAppProcedure.IsUrlValid(System.Convert.ToString(reader["String1"]));
                                                
                                                if (UrlValid == true)
                                                {
                                                    iconFile = client.DownloadData(System.Convert.ToString(reader["String1"]));
                                                }
                                                else
                                                {
                                                    // UrlAzure is only written to the console. The bytes
                                                    // come from DownloadFromStreamDecryptedAsync with
                                                    // the container and the blob name, and the stream
                                                    // length is logged before the stream is copied to an
                                                    // array.
                                                    string UrlAzure = Folio.SharedDataStructure.SharedDataStructures.MediaBaseUrl + "/media/" + System.Convert.ToString(reader["String1"]);
                                                    Console.WriteLine(UrlAzure);
                                                    System.IO.MemoryStream ms = DownloadFromStreamDecryptedAsync(Folio.SharedDataStructure.SharedDataStructures.Azure_PersonalFileContainer, System.Convert.ToString(reader["String1"]), false);
                                                    Console.WriteLine(ms.Length.ToString());
                                                    iconFile = ms.ToArray();
                                                }

                                            }

                                            socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@IconFile", iconFile);
                                        }
                                        else
                                        {                                            
                                            socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@IconFile", null); 
                                        }
                                        
                                        // The app-wide dictionaries are touched only for a
                                        // positive app ID. The app needs a Bitmap variable named
                                        // "Web Link" and Dictionary components named "Icon Images"
                                        // and "Web Links", whose Integer1 values index
                                        // dictionaryList. If one is absent, FirstOrDefault or
                                        // LastOrDefault yields null, and reading its member
                                        // throws, which ends the run.
                                        if (incomingAppID > 0)
                                        {
                                            string IconName = "Web Link";
                                            object FindFavIcon = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.Where(x => (x.VariableName == IconName) && (x.VariableType == "Bitmap") && (x.AppID == incomingAppID)).FirstOrDefault().ImageBitmap;
                                            string EntityNameResolved = System.Convert.ToString(reader["EntityNameResolved"]);
                                            int dictIconImages = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => (x.ComponentName == "Icon Images") && (x.AppID == incomingAppID) && (x.ComponentType == "Dictionary")).LastOrDefault().Integer1;
                                            int dictOnlineSource = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.Where(x => (x.ComponentName == "Web Links") && (x.AppID == incomingAppID) && (x.ComponentType == "Dictionary")).LastOrDefault().Integer1;
                                            // Contains decides between adding a new key and
                                            // overwriting through the indexer, so either way the
                                            // resolved name maps to this row's icon bytes.
                                            if (!Folio.SharedDataStructure.SharedDataStructures.dictionaryList[dictIconImages].Contains(EntityNameResolved))
                                            {
                                                Folio.SharedDataStructure.SharedDataStructures.dictionaryList[dictIconImages].Add(EntityNameResolved, iconFile);
                                            }
                                            else
                                            {
                                                Folio.SharedDataStructure.SharedDataStructures.dictionaryList[dictIconImages][EntityNameResolved] = iconFile;
                                            }
                                            // The Web Links dictionary gets the app's "Web Link"
                                            // bitmap under the same resolved name, so that name is
                                            // present in both dictionaries.
                                            if (!Folio.SharedDataStructure.SharedDataStructures.dictionaryList[dictOnlineSource].Contains(EntityNameResolved))
                                            {
                                                Folio.SharedDataStructure.SharedDataStructures.dictionaryList[dictOnlineSource].Add(EntityNameResolved, FindFavIcon);
                                            }
                                            else
                                            {
                                                Folio.SharedDataStructure.SharedDataStructures.dictionaryList[dictOnlineSource][EntityNameResolved] = FindFavIcon;
                                            }
                                        }
                                        
                                        
                                        // When matching rows exist, each one gets the new String1,
                                        // IconFile and UpdateID, and continue skips the insert, so
                                        // no duplicate row is added for the name.
                                        if (sqlInt1 > 0)
                                        {
                                            System.Data.SQLite.SQLiteCommand socialSearchAddToLocalCacheSQL1 = new System.Data.SQLite.SQLiteCommand("UPDATE " + socialSearchCache + " SET String1 = @NewString1, IconFile = @NewIconFile, UpdateID = " + System.Convert.ToInt32(reader["idSocialSearch"]).ToString() + " WHERE EntityNameResolved = @NewEntityNameResolved and ActionID = 2 and PlatformID =21", localConnection);
                                            socialSearchAddToLocalCacheSQL1.Parameters.AddWithValue("@NewString1", System.Convert.ToString(reader["String1"]));
                                            socialSearchAddToLocalCacheSQL1.Parameters.AddWithValue("@NewEntityNameResolved", System.Convert.ToString(reader["EntityNameResolved"]));
                                            // IconFile is bound with an explicit Binary type, so
                                            // the byte array is written as a blob.
                                            System.Data.SQLite.SQLiteParameter NewIconFile = new System.Data.SQLite.SQLiteParameter("@NewIconFile", System.Data.DbType.Binary);
                                            NewIconFile.Value = iconFile;
                                            socialSearchAddToLocalCacheSQL1.Parameters.Add(NewIconFile);
                                            socialSearchAddToLocalCacheSQL1.Prepare();
                                            Console.WriteLine("actionID3: " + socialSearchAddToLocalCacheSQL1.CommandText);
                                            socialSearchAddToLocalCacheSQL1.ExecuteNonQuery();
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    // A platform 99 row never adds a local row. Instead it renames
                                    // the EntityName of existing rows with ActionID 1, PlatformID
                                    // 0 and the same resolved name, and advances their UpdateID.
                                    // With no such row the update changes nothing, but the central
                                    // row is still passed over.
                                    if (platformID == 99)
                                    {
                                        socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@IconFile", null);
                                        System.Data.SQLite.SQLiteCommand socialSearchAddToLocalCacheSQL1 = new System.Data.SQLite.SQLiteCommand("UPDATE " + socialSearchCache + " SET EntityName = @NewEntityName, UpdateID = " + System.Convert.ToInt32(reader["idSocialSearch"]).ToString() + " WHERE EntityNameResolved = @NewEntityNameResolved and ActionID = 1 and PlatformID =0", localConnection);
                                        socialSearchAddToLocalCacheSQL1.Parameters.AddWithValue("@NewEntityName", System.Convert.ToString(reader["EntityName"]));
                                        socialSearchAddToLocalCacheSQL1.Parameters.AddWithValue("@NewEntityNameResolved", System.Convert.ToString(reader["EntityNameResolved"]));
                                        socialSearchAddToLocalCacheSQL1.Prepare();
                                        Console.WriteLine("actionID3: " + socialSearchAddToLocalCacheSQL1.CommandText);
                                        socialSearchAddToLocalCacheSQL1.ExecuteNonQuery();
                                        continue;
                                    }
                                    else
                                    {
                                        socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@IconFile", null);
                                        // This is the same existence check as for platform 21, but
                                        // for this row's own platform. platformID is an int, so
                                        // the joined SQL text holds only digits.
                                        string getRowCount = "SELECT COUNT(*) FROM " + socialSearchCache + " WHERE EntityNameResolved = @EntityNameResolved and actionID =2 and platformID = " + platformID.ToString() + ";";
                                        using (System.Data.SQLite.SQLiteCommand command1 = new System.Data.SQLite.SQLiteCommand(getRowCount, localConnection))
                                        {
                                            command1.Parameters.AddWithValue("@EntityNameResolved", System.Convert.ToString(reader["EntityNameResolved"]));
                                            int sqlInt1 = System.Convert.ToInt32(command1.ExecuteScalar());

                                            if (sqlInt1 > 0)
                                            {

                                                // Updates String1, String2 and UpdateID on every
                                                // matching row. Integer1 and Integer2 from the
                                                // central row are not carried over on this path.
                                                System.Data.SQLite.SQLiteCommand socialSearchAddToLocalCacheSQL1 = new System.Data.SQLite.SQLiteCommand("UPDATE " + socialSearchCache + " SET String1 = @NewString1, String2 = @NewString2, UpdateID = " + System.Convert.ToInt32(reader["idSocialSearch"]).ToString() + " WHERE EntityNameResolved = @NewEntityNameResolved and ActionID = 2 and PlatformID = " + platformID.ToString() + ";", localConnection);
                                                socialSearchAddToLocalCacheSQL1.Parameters.AddWithValue("@NewString1", System.Convert.ToString(reader["String1"]));
                                                socialSearchAddToLocalCacheSQL1.Parameters.AddWithValue("@NewString2", System.Convert.ToString(reader["String2"]));
                                                socialSearchAddToLocalCacheSQL1.Parameters.AddWithValue("@NewEntityNameResolved", System.Convert.ToString(reader["EntityNameResolved"]));
                                                socialSearchAddToLocalCacheSQL1.Prepare();
                                                System.Diagnostics.Debug.WriteLine("actionID2: " + platformID.ToString() + ": " + socialSearchAddToLocalCacheSQL1.CommandText);
                                                socialSearchAddToLocalCacheSQL1.ExecuteNonQuery();
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Rows with a platform ID of zero or below carry no icon and are
                                // always inserted, never matched against existing rows.
                                socialSearchAddToLocalCacheSQL.Parameters.AddWithValue("@IconFile", null);
                            }


                            Console.WriteLine(socialSearchAddToLocalCacheSQL.CommandText);
                            socialSearchAddToLocalCacheSQL.ExecuteNonQuery();
                        }
                        reader.Close();
                    }

                    // The change event fires once, after every row has been handled, and only for
                    // a positive app ID, the same condition that guards the dictionary updates. It
                    // fires even when every row took an update path.
                    if (incomingAppID > 0)
                    {
                        DesktopEvent.SearchPanelChangeFire();
                    }
                }
            }
        }
        

        /// <summary>
        /// Returns the DomainName from centraldbset.domainleases for the given app ID. The ID 233
        /// is answered with "Pictures" straight after the connection is opened and closed, without
        /// any query.
        /// </summary>
        private string getAppName (int app)
        {

            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString);
            conn.Open();

            

            if (app == 233) //Pictures 233
            {
                conn.Close();
                return "Pictures";
            } 
            else
            {
                // app is an int, so the concatenated SQL holds only digits.
                string getAppNameSQL = "select DomainName from centraldbset.domainleases where DomainID = " + app.ToString() + ";";

                MySql.Data.MySqlClient.MySqlCommand command = new MySql.Data.MySqlClient.MySqlCommand(getAppNameSQL, conn);

                // The select runs once here and again through ExecuteScalar, and only the second
                // run supplies the value. If no lease row matches, ExecuteScalar returns null and
                // the ToString call throws.
                command.ExecuteNonQuery();
                string AppName = command.ExecuteScalar().ToString();

                conn.Close();

                return AppName;
            }


        }
    }
}
