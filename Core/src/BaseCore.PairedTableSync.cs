/*
 * Loads desktop apps for one icon page into the shared app registry, and copies server-side paired
 * tables into local SQLite tables. PreLoadDesktopApps reads the Domain values on a page, maps each
 * one to an app ID through the search table, and registers any app not yet in
 * SharedDataStructures.AppRegistryList before passing it to clientBottomPublishedAppsForSearch.
 * GetUpdateFromPairTable gets a paired table's name from MySQL when none is given. It then finds
 * or creates a numbered local table recorded in FileCache as an 'mtable' row, reads that table's
 * stored update marker, and fetches either a full or an incremental row set for FillMtable.
 * FillClientTableByPairedTable only forwards to GetUpdateFromPairTable.
 */
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        #region File Paths As Database Entries, With Expiration, Rentry fuction


        void PreLoadDesktopApps(int publishedApID, int PageNumber)
        {
            // The icon table is resolved for the current user, while the search table is resolved
            // with user 0.
            var tempNameDP = getLocalTableNameFor1001("Desktop Icons", publishedApID, SharedDataStructures.user_id, null, null);
            var tempNameFC = getLocalTableNameFor1001("Search", publishedApID, 0, null, null);
            Console.WriteLine(tempNameDP);
            Console.WriteLine(tempNameFC);

            // PageNumber and the user id are integers joined straight into the SQL, and only rows
            // with AppType 1 are read.
            string selecStr = "Select Domain from " + tempNameDP + " where IconGroup =" + PageNumber.ToString() + " and UserID =" + SharedDataStructures.user_id.ToString() + " and AppType = 1;";
            SQLiteCommand selectCommand = new SQLiteCommand(selecStr, localConnection);
            // ExecuteNonQuery runs the select once and discards its rows; the reader below runs
            // the same query again to read them.
            selectCommand.ExecuteNonQuery();

            Console.WriteLine(selectCommand.CommandText);

            using (SQLiteDataReader reader = selectCommand.ExecuteReader())
            {

                while (reader.Read())
                {
                    // Rows whose Domain is null or empty are skipped.
                    if (!string.IsNullOrEmpty(Convert.ToString(reader["Domain"])))
                    {
                        string domain = Convert.ToString(reader["Domain"]);
                        // The domain is bound as a parameter, and string1 of the matching
                        // PlatformID 20 search row is the value used as the app ID.
                        selecStr = "Select string1 from " + tempNameFC + " where PlatformID=20 and EntityNameResolved= @domain";
                        SQLiteCommand selectCommand1 = new SQLiteCommand(selecStr, localConnection);
                        selectCommand1.Parameters.AddWithValue("@domain", domain);
                        // ExecuteScalar returns null when no search row matches, so such domains
                        // are skipped; the same query runs again each time its result is used
                        // below.
                        if (selectCommand1.ExecuteScalar() != null)
                        {
                            Console.WriteLine(selectCommand1.ExecuteScalar());
                            int DesktopApps_ID = 0;
                            // A string1 that does not convert to an integer yields 0, which the
                            // next check treats as no app.
                            try { DesktopApps_ID = Convert.ToInt32(selectCommand1.ExecuteScalar()); }
                            catch { DesktopApps_ID = 0; }
                            Console.WriteLine(DesktopApps_ID);

                            // Apps already in the registry are not loaded a second time.
                            if (!SharedDataStructures.AppRegistryList.Any(n => n.AppID == DesktopApps_ID) && DesktopApps_ID != 0)
                            {
                                int previewAppVersion = 0;
                                // IFNULL makes the result 0 when the app has no
                                // PublishAppProcedures rows.
                                string dbString = "Select IFNULL(max(AppVersion),0) from PublishAppProcedures where AppID = " + DesktopApps_ID.ToString() + " ;";
                                SQLiteCommand command = new SQLiteCommand(dbString, localConnection);

                                SQLiteDataReader sqlReader = command.ExecuteReader();
                                while (sqlReader.Read())
                                {
                                    // The column is read by its expression text because the query
                                    // gives it no alias.
                                    previewAppVersion = Convert.ToInt32(sqlReader["IFNULL(max(AppVersion),0)"]);
                                }
                                sqlReader.Close();
                                // The registry check is made again just before the add.
                                if (DesktopApps_ID > 0 && previewAppVersion >= 0 && !SharedDataStructures.AppRegistryList.Any(n => n.AppID == DesktopApps_ID))
                                {
                                    // A new running ID follows the highest existing one: with
                                    // RunningIDs 3 and 7 the app gets 8. Max needs the registry to
                                    // hold at least one entry at this point.
                                    int ID = SharedDataStructures.AppRegistryList.Max(x => x.RunningID) + 1;

                                    // The entry is a desktop app whose type is the current
                                    // ifCoding, not a service or tray app.
                                    SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = DesktopApps_ID, AppType = SharedDataStructures.ifCoding, IfServiceApp = false, RunningID = ID, IfTrayApp = false, IfADesktopApp = true });
                                    clientBottomPublishedAppsForSearch(DesktopApps_ID, ID, null, false);
                                }


                            }
                        }

                    }



                }

            }




        }
        /// <summary>
        /// The incoming lastUpdateID is overwritten from FileCache Integer3 before it is used, so
        /// the stored marker decides between a full and an incremental load.
        /// </summary>
        void GetUpdateFromPairTable(int lastUpdateID, string domainAppName, string inputFromString1, int inputIntger1, bool dynamicLines = false)
        {
            // textType and EncKey keep 0 and null unless the MySQL lookup below runs, which
            // happens only when inputFromString1 is null or empty.
            int textType = 0;
            string EncKey = null;
            int count = 0;
            string tableName = null;
            if (string.IsNullOrEmpty(inputFromString1))
            {
                {
                    using (MySqlConnection con = new MySqlConnection(SharedDataStructures.connectionString))
                    {
                        con.Open();

                        // inputIntger1 selects the DomainTableID. If several rows match, the last
                        // row read sets the name, text type and key. If none match,
                        // inputFromString1 stays empty.
                        string utcdate = " SELECT DomainTableName,TextType,EncryptionKey FROM valuesdb.pairedtablenames WHERE DomainResolved =  @domain and DomainTableID=" + inputIntger1.ToString() + ";";
                        MySqlCommand utdatetime = new MySqlCommand(utcdate, con);
                        utdatetime.Parameters.AddWithValue("@domain", domainAppName);
                        using (MySqlDataReader readerTime = utdatetime.ExecuteReader())
                        {
                            while (readerTime.Read())
                            {
                                inputFromString1 = Convert.ToString(readerTime["DomainTableName"]);
                                textType = Convert.ToInt32(readerTime["TextType"]);
                                EncKey = Convert.ToString(readerTime["EncryptionKey"]);
                            }
                        }
                    }
                }

            }
            // Picks the registered app whose type matches ifCoding and whose RunningID is the
            // published app ID; its AppID scopes every FileCache query below.
            int appId = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).AppID;
            string cmdString;

            // When ifCoding is 1, the FileCache lookup also matches the current user, so each user
            // gets a separate local table. Otherwise one row is shared by all users of the app.
            if (SharedDataStructures.ifCoding == 1)
            {
                cmdString = "select count(*) from FileCache where AppID = " + appId + " and ResolvedDomain=@domain and string1=@string1"
                                + " and UserID = " + SharedDataStructures.user_id.ToString() + " and FileType ='mtable'; ";
            }
            else
            {
                cmdString = "select count(*) from FileCache where AppID = " + appId + " and ResolvedDomain=@domain and string1=@string1"
                                               + " and FileType ='mtable'; ";
            }




            command = new SQLiteCommand(cmdString, localConnection);
            command.Parameters.AddWithValue("@domain", domainAppName);
            command.Parameters.AddWithValue("@string1", inputFromString1);
            // A count of 0 means no local table has been recorded yet for this app, domain and
            // table name.
            count = Convert.ToInt32(command.ExecuteScalar());

            if (count == 0)
            {

                // The number comes from the highest Integer1 across both 'table' and 'mtable'
                // rows, so a new table takes no number used by either kind. With no such rows,
                // ifnull gives 10000 and the first table becomes table10001.
                SQLiteCommand cmd =
                            new SQLiteCommand("select ifnull(max(Integer1),10000) from FileCache where FileType ='table' or FileType ='mtable'; ", localConnection);

                var OutPutMaxID = cmd.ExecuteScalar();
                int maxID = Convert.ToInt32(OutPutMaxID);
                maxID += 1;
                tableName = "table" + maxID.ToString();


                // IF NOT EXISTS keeps any table already holding this name unchanged. The schema
                // has generic Boolean, DateTime, Double, Integer, File and String columns, and
                // ServerUTC is required.
                string cmdStr = "	CREATE TABLE IF NOT EXISTS [" + tableName + @"] " +
                                                            @"(idPaired INTEGER PRIMARY KEY" +
                                                            @",DomainResolved Varchar(200)" +
                                                            @", DomainID Integer DEFAULT 0" +
                                                            @", DomainTableID Integer DEFAULT 0" +
                                                            @", DomainTableName Varchar(200)" +
                                                            @", TableSpecificID Integer DEFAULT 0" +
                                                            @",AppUserID Integer DEFAULT 0" +
                                                            @", Boolean1 INTEGER DEFAULT 0" +
                                                            @", Boolean2 INTEGER DEFAULT 0" +
                                                            @", Boolean3 INTEGER DEFAULT 0" +
                                                            @", Boolean4 INTEGER DEFAULT 0" +
                                                            @", DateTime1 datetime DEFAULT 0" +
                                                            @", DateTime2 datetime DEFAULT 0" +
                                                            @", DateTime3 datetime DEFAULT 0" +
                                                            @", DateTime4 datetime DEFAULT 0" +
                                                            @", Double1 Double DEFAULT 0" +
                                                            @", Double2 Double DEFAULT 0" +
                                                            @", Double3 Double DEFAULT 0" +
                                                            @", Double4 Double DEFAULT 0" +
                                                            @", Integer1 Integer DEFAULT 0" +
                                                            @", Integer2 Integer DEFAULT 0" +
                                                            @", Integer3 Integer DEFAULT 0" +
                                                            @",Integer4 Integer DEFAULT 0" +
                                                            @", File1 Varchar(500)" +
                                                            @", File2 Varchar(500)" +
                                                            @", File3 Varchar(500)" +
                                                            @", File4 Varchar(500)" +
                                                            @", String1 Varchar(500)" +
                                                            @", String2 Varchar(500)" +
                                                            @", String3 Varchar(500)" +
                                                            @",String4 Varchar(500)" +
                                                            @", String5 Varchar(500)" +
                                                            @",String6 Varchar(500)" +
                                                            @",String7 Varchar(500)" +
                                                            @", String8 Varchar(500)" +
                                                            @", String9 Varchar(500)" +
                                                            @",String10 Varchar(500)" +
                                                            @", EntryFromSubapp Varchar(500)" +
                                                            @", ServerUTC Varchar(500) NOT NULL)";



                FolioSql.ExecuteSqlStatement(localConnection, cmdStr);
                if (SharedDataStructures.ifCoding == 1)
                {
                    // Integer1 stores the local table number and Integer2 the remote
                    // DomainTableID, so the next call with the same app, domain and name finds
                    // this row and reuses the table.
                    cmdString = "insert into FileCache(AppID,ResolvedDomain,string1,FileType,UserID,Integer1,Integer2) values(" + appId + ",@domain"
                                              + ",@string1,'mtable'," + SharedDataStructures.user_id.ToString() + "," + maxID.ToString() + "," + inputIntger1.ToString() + ");";

                }
                else
                {
                    cmdString = "insert into FileCache(AppID,ResolvedDomain,string1,FileType,Integer1,Integer2) values(" + appId + ",@domain"
                                               + ",@string1,'mtable'," + maxID.ToString() + "," + inputIntger1.ToString() + ");";

                }
                // Reuses the class's shared command field rather than a local command.
                command = new SQLiteCommand(cmdString, localConnection);
                command.Parameters.AddWithValue("@domain", domainAppName);
                command.Parameters.AddWithValue("@string1", inputFromString1);
                command.ExecuteNonQuery();
            }
            else
            {
                if (SharedDataStructures.ifCoding == 1)
                {
                    // Reads back the stored number, so 10001 becomes table10001.
                    cmdString = "select Integer1 from FileCache where AppID = " + appId + " and ResolvedDomain=@domain and string1=@string1"
                                + " and UserID = " + SharedDataStructures.user_id.ToString() + " and FileType ='mtable'; ";
                }
                else
                {
                    cmdString = "select Integer1 from FileCache where AppID = " + appId + " and ResolvedDomain=@domain and string1=@string1"
                                + " and FileType ='mtable'; ";
                }

                command = new SQLiteCommand(cmdString, localConnection);
                command.Parameters.AddWithValue("@domain", domainAppName);
                command.Parameters.AddWithValue("@string1", inputFromString1);
                var tableNumberString = Convert.ToInt32(command.ExecuteScalar());
                tableName = "table" + tableNumberString.ToString();



            }
            if (SharedDataStructures.ifCoding == 1)
            {
                // Integer3 holds the update marker for the local table. The insert above does not
                // set it.
                cmdString = "select Integer3 from FileCache where AppID = " + appId + " and ResolvedDomain=@domain and string1=@string1"
                                         + " and UserID = " + SharedDataStructures.user_id.ToString() + " and FileType ='mtable'; ";
            }
            else
            {
                cmdString = "select Integer3 from FileCache where AppID = " + appId + " and ResolvedDomain=@domain and string1=@string1"
                                          + " and FileType ='mtable'; ";
            }

            command = new SQLiteCommand(cmdString, localConnection);
            command.Parameters.AddWithValue("@domain", domainAppName);
            command.Parameters.AddWithValue("@string1", inputFromString1);
            // This replaces whatever lastUpdateID the caller passed in.
            lastUpdateID = Convert.ToInt32(command.ExecuteScalar());




            using (MySqlConnection con = new MySqlConnection(SharedDataStructures.connectionString))
            {
                con.Open();

                string queryCust = null;
                // A marker of 0 loads the whole set from valuesdb.paired. Any other marker fetches
                // only history.paired rows above it, so a marker of 250 fetches TableSpecificID
                // 251 onward. Both queries are ordered by TableSpecificID.
                if (lastUpdateID == 0)
                {
                    queryCust = "SELECT * FROM valuesdb.paired WHERE DomainTableID  = " + inputIntger1.ToString()
                                                    + " and DomainResolved = @domain order by TableSpecificID ;";
                }
                else
                {
                    queryCust = "SELECT * FROM history.paired WHERE DomainTableID  = " + inputIntger1.ToString()
                                     + " and DomainResolved = @domain  and TableSpecificID > " + lastUpdateID.ToString() + " order by TableSpecificID;";
                }

                using (MySqlCommand cmdCust = new MySqlCommand(queryCust, con))
                {
                    cmdCust.Parameters.AddWithValue("@domain", domainAppName);

                    // Fill loads every matching row into memory before the local table is written.
                    MySqlDataAdapter dataAdapter1 = new MySqlDataAdapter(cmdCust);

                    DataTable SelectPairdTable = new DataTable("PairdTableInfo");
                    dataAdapter1.Fill(SelectPairdTable);
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        // FillMtable receives the marker, the fetched rows, the local table name
                        // and the decoding values. textType and EncKey come from the MySQL lookup,
                        // or keep their defaults when a name was passed in.
                        FillMtable(lastUpdateID, SelectPairdTable, tableName, domainAppName, inputFromString1, textType, EncKey);
                    }
                    // The MySQL connection is released by the enclosing using blocks on return.
                    return;
                }
            }
        }
        /// <summary>
        /// Forwards to GetUpdateFromPairTable, which replaces the lastUpdateID passed here with the
        /// value stored in FileCache.
        /// </summary>
        void FillClientTableByPairedTable(int lastUpdateID, string domainAppName, string inputFromString1, int inputIntger1, bool dynamicLines = false)
        {
            GetUpdateFromPairTable(lastUpdateID, domainAppName, inputFromString1, inputIntger1);
        }
        #endregion
    }
}
