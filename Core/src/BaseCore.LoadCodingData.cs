/*
 * Fills SharedDataStructures.ProcedurelinesDictionary, keyed by runningID, with lists of
 * ProcedurelinesClass rows read from a local SQLite table or from the MySQL connection con.
 * LoadDatafromCurrentAppToDataStructure builds a complete list from SQLite, replaces the entry for
 * runningID, and sets SharedDataStructures.appType. The two async methods can first ask a web API
 * for the highest AppSpecificID the server holds for the app and compare it with the highest one
 * in the cached list. Only when the cache is behind do they drop the stale rows, read fresh ones
 * and call queueProcedureLines2. All three scope their reads with SharedDataStructures.user_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Diagnostics;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using MySql.Data.MySqlClient;
using System.Data.SqlClient;

using System.Threading.Tasks;

using System.Data.SQLite;

using Folio.SharedDataStructure;




namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {

        /// <summary>
        /// Reads the active, uncommented Type 1 rows for thisAppID and the current user from the
        /// SQLite table named by currentTableName, and stores them in ascending ProcedureLine order
        /// as the list for runningID. The table name is spliced into the SQL inside double quotes,
        /// with any embedded quote doubled, because identifiers cannot be bound as parameters;
        /// AppID and UserID are bound. The whole list is built before the dictionary is touched, so
        /// an exception while reading leaves the previous entry for runningID in place.
        /// </summary>
        private void LoadDatafromCurrentAppToDataStructure(int thisAppID, int runningID, string currentTableName)
        {// runningID is procedureID when coding

            Console.WriteLine(currentTableName);

            SQLiteCommand command;


            SQLiteDataReader reader;
            string sql = null;
            // publishedApp starts at 1 and goes up once per row read, so after three rows it is 4;
            // it appears only in the log line.
            int publishedApp = 1;


            List<ProcedurelinesClass> localProcedurelines = new List<ProcedurelinesClass>();


            sql = "select * from \"" + currentTableName.Replace("\"", "\"\"") + "\" where AppID=@AppID"
                + " and UserID = @UserID and Type = 1 and Commented = 0 and Isactive =1 order by ProcedureLine;";
            command = new SQLiteCommand(sql, localConnection);
            command.Parameters.AddWithValue("@AppID", thisAppID);
            command.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
            command.ExecuteNonQuery();

            reader = command.ExecuteReader();

            while (reader.Read())
            {
                ProcedurelinesClass ProcedurelinesObject = new ProcedurelinesClass();

                // Integer and double columns go through Convert, so a NULL (DBNull) in any of them
                // throws and ends the load; NULL text columns become empty strings instead.
                ProcedurelinesObject.ProcedureLine = Convert.ToInt32(reader["ProcedureLine"]);
                ProcedurelinesObject.CommandID = Convert.ToInt32(reader["CommandID"]);
                ProcedurelinesObject.ProcedureID = Convert.ToInt32(reader["ProcedureID"]);
                ProcedurelinesObject.Double1 = Convert.ToDouble(reader["Double1"]);
                ProcedurelinesObject.Double2 = Convert.ToDouble(reader["Double2"]);
                ProcedurelinesObject.Double3 = Convert.ToDouble(reader["Double3"]);
                ProcedurelinesObject.Double4 = Convert.ToDouble(reader["Double4"]);
                ProcedurelinesObject.Double5 = Convert.ToDouble(reader["Double5"]);
                ProcedurelinesObject.Double6 = Convert.ToDouble(reader["Double6"]);
                ProcedurelinesObject.Double7 = Convert.ToDouble(reader["Double7"]);
                ProcedurelinesObject.String1 = Convert.ToString(reader["String1"]);
                ProcedurelinesObject.String2 = Convert.ToString(reader["String2"]);
                ProcedurelinesObject.String3 = Convert.ToString(reader["String3"]);
                ProcedurelinesObject.String4 = Convert.ToString(reader["String4"]);
                ProcedurelinesObject.String5 = Convert.ToString(reader["String5"]);
                ProcedurelinesObject.String6 = Convert.ToString(reader["String6"]);
                ProcedurelinesObject.String7 = Convert.ToString(reader["String7"]);
                ProcedurelinesObject.Integer1 = Convert.ToInt32(reader["Integer1"]);
                ProcedurelinesObject.Integer2 = Convert.ToInt32(reader["Integer2"]);
                ProcedurelinesObject.Integer3 = Convert.ToInt32(reader["Integer3"]);
                ProcedurelinesObject.Integer4 = Convert.ToInt32(reader["Integer4"]);
                ProcedurelinesObject.Integer5 = Convert.ToInt32(reader["Integer5"]);
                ProcedurelinesObject.Integer6 = Convert.ToInt32(reader["Integer6"]);
                ProcedurelinesObject.Integer7 = Convert.ToInt32(reader["Integer7"]);
                ProcedurelinesObject.parent = Convert.ToString(reader["parent"]);
                ProcedurelinesObject.objectNameResolved = Convert.ToString(reader["objectNameResolved"]);
                // In the SQLite table the ID is read from the idProcedures column, whereas both
                // MySQL readers below read it from a column named ID.
                ProcedurelinesObject.ID = Convert.ToInt32(reader["idProcedures"]);
                ProcedurelinesObject.Active = Convert.ToInt32(reader["Active"]);
                ProcedurelinesObject.IsActive = Convert.ToInt32(reader["IsActive"]);
                ProcedurelinesObject.CalledProcedureID = Convert.ToInt32(reader["CalledProcedureID"]);
                ProcedurelinesObject.ObjectID = Convert.ToInt32(reader["ObjectID"]);
                ProcedurelinesObject.ParentID = Convert.ToInt32(reader["ParentID"]);
                ProcedurelinesObject.AppSpecificID = Convert.ToInt32(reader["AppSpecificID"]);
                ProcedurelinesObject.ExceptionProcedureID = Convert.ToInt32(reader["ExceptionProcedureID"]);

                localProcedurelines.Add(ProcedurelinesObject);



                Console.WriteLine("ProcedurelinesObject.ID: " + ProcedurelinesObject.ID.ToString() 
               + "!!!ProcedurelinesObject.CommandID: " + ProcedurelinesObject.CommandID.ToString()
                    + " !!!ProcedurelinesObject.AppSpecificID: " + ProcedurelinesObject.AppSpecificID.ToString() + " !!!publishedApp: " + publishedApp.ToString());




                publishedApp++;

            }

            reader.Close();


            // appType is set on every call, even when no rows were found: an ifCoding value of 1
            // gives "Coding", and any other value gives "Publish".
            if (SharedDataStructures.ifCoding == 1)
            {
                SharedDataStructures.appType = "Coding";
            }
            else
            {
                SharedDataStructures.appType = "Publish";

            }
            // Remove followed by Add replaces an earlier list for runningID, because
            // Dictionary.Add alone throws ArgumentException on an existing key; an empty result
            // still stores an empty list.
            if (SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningID) == true)
            {
                SharedDataStructures.ProcedurelinesDictionary.Remove(runningID);
            }

            SharedDataStructures.ProcedurelinesDictionary.Add(runningID, localProcedurelines);

        }




        //实时改变datastructure
        private async Task LoadCodingDataToDataStructure(int thisAppID, int runningID, bool loadedOrnot = false, int LoadingProcedureID = 0, int calledProcedureID = 0)
        {


            // Loads the rows returned by the stored procedure into the cache for runningID. With
            // loadedOrnot false it reads at once; with loadedOrnot true it first checks whether
            // the server is ahead of the cache and returns early if not. A nonzero
            // LoadingProcedureID limits the read to that procedure's lines, which are appended to
            // the existing list; zero rebuilds the whole list. newLoading marks that a stale cache
            // was refreshed, and that is the only case that calls queueProcedureLines2 at the end.
            int codingCommandID = 0;
            bool newLoading = false;

            if (loadedOrnot == true)
            {
                int maxAppSpecificID;

                // The awaited value is compared with cached AppSpecificID values below, so the
                // code treats it as the server's highest AppSpecificID for this user and app.
                int CommandID1000 = await WebApis.GetProcedureLineForAppCommandID1000MaxAppSpecificIdAsyncWebApi(SharedDataStructures.user_id, thisAppID);

                codingCommandID = CommandID1000;



                // Needs an existing, non-empty entry for runningID: a missing key throws
                // KeyNotFoundException, and an empty list makes Max throw
                // InvalidOperationException. Example: a cached maximum of 40 with a server maximum
                // of 42 means the server has rows the cache lacks, so the reload goes ahead; a
                // server maximum of 40 returns at once.
                maxAppSpecificID = SharedDataStructures.ProcedurelinesDictionary[runningID].Max(a => a.AppSpecificID);
                Debug.WriteLine(maxAppSpecificID);
                Debug.WriteLine(codingCommandID);
                if (maxAppSpecificID < codingCommandID)  //通过资料库中最大的idAppSpecific和程序中最大的进行比对，看资料库中是否添加了新的中间过程代码
                {
           
                    // A positive LoadingProcedureID drops only that procedure's lines and keeps
                    // the rest for the filtered read below to extend. Otherwise the whole entry is
                    // removed, so the Add after the loop can recreate it without a duplicate-key
                    // error.
                    if (LoadingProcedureID > 0)
                    {

                        SharedDataStructures.ProcedurelinesDictionary[runningID].RemoveAll(x => (x.ProcedureID == LoadingProcedureID));

                    }
                    else
                    {

                        SharedDataStructures.ProcedurelinesDictionary.Remove(runningID);

                    }


                    newLoading = true;

                }
                else
                {


                    // The cache already holds the newest AppSpecificID, so nothing is read and
                    // queueProcedureLines2 is not called.
                    return;
                }

            }



            List<ProcedurelinesClass> localProcedurelines = new List<ProcedurelinesClass>();
            int codingline = 1;

            // con, command2 and MySqlreader2 are fields of BaseCore, not locals, so each call
            // replaces the command and reader kept in them; the reader is closed before con.Close.
            con.Open();

            // The stored procedure receives only the user and the app, never LoadingProcedureID,
            // so any filtering by procedure happens in the loop below.
            command2 = new MySqlCommand("centraldbset.addProcedureLineForAppCommandID1000", con);
            command2.CommandType = System.Data.CommandType.StoredProcedure;

            command2.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = SharedDataStructures.user_id;
            command2.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = thisAppID;



            MySqlreader2 = command2.ExecuteReader();


            while (MySqlreader2.Read())
            {
                // Partial reload: rows of other procedures are skipped, and matching rows go
                // straight onto the cached list for runningID, after whatever lines of other
                // procedures it still holds. The entry for runningID must therefore exist.
                if (LoadingProcedureID != 0)
                {
                    if (Convert.ToInt32(MySqlreader2["ProcedureID"]) == LoadingProcedureID)
                    {
                        ProcedurelinesClass ProcedurelinesObject = new ProcedurelinesClass();

                        ProcedurelinesObject.ProcedureLine = Convert.ToInt32(MySqlreader2["ProcedureLine"]);
                        ProcedurelinesObject.CommandID = Convert.ToInt32(MySqlreader2["CommandID"]);
                        ProcedurelinesObject.ProcedureID = Convert.ToInt32(MySqlreader2["ProcedureID"]);
                        ProcedurelinesObject.Double1 = Convert.ToDouble(MySqlreader2["Double1"]);
                        ProcedurelinesObject.Double2 = Convert.ToDouble(MySqlreader2["Double2"]);
                        ProcedurelinesObject.Double3 = Convert.ToDouble(MySqlreader2["Double3"]);
                        ProcedurelinesObject.Double4 = Convert.ToDouble(MySqlreader2["Double4"]);
                        ProcedurelinesObject.Double5 = Convert.ToDouble(MySqlreader2["Double5"]);
                        ProcedurelinesObject.Double6 = Convert.ToDouble(MySqlreader2["Double6"]);
                        ProcedurelinesObject.Double7 = Convert.ToDouble(MySqlreader2["Double7"]);
                        ProcedurelinesObject.String1 = Convert.ToString(MySqlreader2["String1"]);
                        ProcedurelinesObject.String2 = Convert.ToString(MySqlreader2["String2"]);
                        ProcedurelinesObject.String3 = Convert.ToString(MySqlreader2["String3"]);
                        ProcedurelinesObject.String4 = Convert.ToString(MySqlreader2["String4"]);
                        ProcedurelinesObject.String5 = Convert.ToString(MySqlreader2["String5"]);
                        ProcedurelinesObject.String6 = Convert.ToString(MySqlreader2["String6"]);
                        ProcedurelinesObject.String7 = Convert.ToString(MySqlreader2["String7"]);
                        ProcedurelinesObject.Integer1 = Convert.ToInt32(MySqlreader2["Integer1"]);
                        ProcedurelinesObject.Integer2 = Convert.ToInt32(MySqlreader2["Integer2"]);
                        ProcedurelinesObject.Integer3 = Convert.ToInt32(MySqlreader2["Integer3"]);
                        ProcedurelinesObject.Integer4 = Convert.ToInt32(MySqlreader2["Integer4"]);
                        ProcedurelinesObject.Integer5 = Convert.ToInt32(MySqlreader2["Integer5"]);
                        ProcedurelinesObject.Integer6 = Convert.ToInt32(MySqlreader2["Integer6"]);
                        ProcedurelinesObject.Integer7 = Convert.ToInt32(MySqlreader2["Integer7"]);
                        ProcedurelinesObject.parent = Convert.ToString(MySqlreader2["parent"]);
                        ProcedurelinesObject.objectNameResolved = Convert.ToString(MySqlreader2["objectNameResolved"]);
                        ProcedurelinesObject.ID = Convert.ToInt32(MySqlreader2["ID"]);
                        ProcedurelinesObject.Active = Convert.ToInt32(MySqlreader2["Active"]);
                        ProcedurelinesObject.IsActive = Convert.ToInt32(MySqlreader2["IsActive"]);
                        ProcedurelinesObject.CalledProcedureID = Convert.ToInt32(MySqlreader2["CalledProcedureID"]);
                        ProcedurelinesObject.ObjectID = Convert.ToInt32(MySqlreader2["ObjectID"]);
                        ProcedurelinesObject.ParentID = Convert.ToInt32(MySqlreader2["ParentID"]);
                        ProcedurelinesObject.AppSpecificID = Convert.ToInt32(MySqlreader2["AppSpecificID"]);
                        ProcedurelinesObject.ExceptionProcedureID = Convert.ToInt32(MySqlreader2["ExceptionProcedureID"]);

                        Console.WriteLine("ID: " + ProcedurelinesObject.ID.ToString());
                        Console.WriteLine("ProcedureID: " + ProcedurelinesObject.ProcedureID.ToString());
                        Console.WriteLine("ProcedureLine: " + ProcedurelinesObject.ProcedureLine.ToString());

                        SharedDataStructures.ProcedurelinesDictionary[runningID].Add(ProcedurelinesObject);
                    }



                }
                else
                {
                    // Full load: every row is collected in localProcedurelines, which becomes the
                    // dictionary entry only after the reader is exhausted.
                    ProcedurelinesClass ProcedurelinesObject = new ProcedurelinesClass();

                    ProcedurelinesObject.ProcedureLine = Convert.ToInt32(MySqlreader2["ProcedureLine"]);
                    ProcedurelinesObject.CommandID = Convert.ToInt32(MySqlreader2["CommandID"]);
                    ProcedurelinesObject.ProcedureID = Convert.ToInt32(MySqlreader2["ProcedureID"]);
                    ProcedurelinesObject.Double1 = Convert.ToDouble(MySqlreader2["Double1"]);
                    ProcedurelinesObject.Double2 = Convert.ToDouble(MySqlreader2["Double2"]);
                    ProcedurelinesObject.Double3 = Convert.ToDouble(MySqlreader2["Double3"]);
                    ProcedurelinesObject.Double4 = Convert.ToDouble(MySqlreader2["Double4"]);
                    ProcedurelinesObject.Double5 = Convert.ToDouble(MySqlreader2["Double5"]);
                    ProcedurelinesObject.Double6 = Convert.ToDouble(MySqlreader2["Double6"]);
                    ProcedurelinesObject.Double7 = Convert.ToDouble(MySqlreader2["Double7"]);
                    ProcedurelinesObject.String1 = Convert.ToString(MySqlreader2["String1"]);
                    ProcedurelinesObject.String2 = Convert.ToString(MySqlreader2["String2"]);
                    ProcedurelinesObject.String3 = Convert.ToString(MySqlreader2["String3"]);
                    ProcedurelinesObject.String4 = Convert.ToString(MySqlreader2["String4"]);
                    ProcedurelinesObject.String5 = Convert.ToString(MySqlreader2["String5"]);
                    ProcedurelinesObject.String6 = Convert.ToString(MySqlreader2["String6"]);
                    ProcedurelinesObject.String7 = Convert.ToString(MySqlreader2["String7"]);
                    ProcedurelinesObject.Integer1 = Convert.ToInt32(MySqlreader2["Integer1"]);
                    ProcedurelinesObject.Integer2 = Convert.ToInt32(MySqlreader2["Integer2"]);
                    ProcedurelinesObject.Integer3 = Convert.ToInt32(MySqlreader2["Integer3"]);
                    ProcedurelinesObject.Integer4 = Convert.ToInt32(MySqlreader2["Integer4"]);
                    ProcedurelinesObject.Integer5 = Convert.ToInt32(MySqlreader2["Integer5"]);
                    ProcedurelinesObject.Integer6 = Convert.ToInt32(MySqlreader2["Integer6"]);
                    ProcedurelinesObject.Integer7 = Convert.ToInt32(MySqlreader2["Integer7"]);
                    ProcedurelinesObject.parent = Convert.ToString(MySqlreader2["parent"]);
                    ProcedurelinesObject.objectNameResolved = Convert.ToString(MySqlreader2["objectNameResolved"]);
                    ProcedurelinesObject.ID = Convert.ToInt32(MySqlreader2["ID"]);
                    ProcedurelinesObject.Active = Convert.ToInt32(MySqlreader2["Active"]);
                    ProcedurelinesObject.IsActive = Convert.ToInt32(MySqlreader2["IsActive"]);
                    ProcedurelinesObject.CalledProcedureID = Convert.ToInt32(MySqlreader2["CalledProcedureID"]);
                    ProcedurelinesObject.ObjectID = Convert.ToInt32(MySqlreader2["ObjectID"]);
                    ProcedurelinesObject.ParentID = Convert.ToInt32(MySqlreader2["ParentID"]);
                    ProcedurelinesObject.AppSpecificID = Convert.ToInt32(MySqlreader2["AppSpecificID"]);
                    ProcedurelinesObject.ExceptionProcedureID = Convert.ToInt32(MySqlreader2["ExceptionProcedureID"]);

                    Console.WriteLine("ID: " + ProcedurelinesObject.ID.ToString());
                    Console.WriteLine("ProcedureID: " + ProcedurelinesObject.ProcedureID.ToString());
                    Console.WriteLine("ProcedureLine: " + ProcedurelinesObject.ProcedureLine.ToString());

                    localProcedurelines.Add(ProcedurelinesObject);
                    // codingline counts full-load rows for the log only; it starts at 1, so the
                    // first row prints 1.
                    Console.WriteLine(codingline);
                    codingline++;

                }


            }

            MySqlreader2.Close();


            // Add throws ArgumentException if runningID is still present, so a full load with
            // loadedOrnot false expects no cached entry for runningID; with loadedOrnot true the
            // entry was removed above.
            if (LoadingProcedureID == 0)
            {
                SharedDataStructures.ProcedurelinesDictionary.Add(runningID, localProcedurelines);
            }

            con.Close();




            // Runs only after a stale cache was refreshed, never on a direct load with loadedOrnot
            // false.
            if (newLoading == true)
            {
                queueProcedureLines2(calledProcedureID, 0, 0);// calledProcedureID 是重新加载时能串通之前的加载内容
            }
        }





        /// <summary>
        /// Refreshes the procedure-name rows in the cached list for runningID, meaning codinglines
        /// rows with ProcedureLine 0, CommandID 0, a nonzero procedureID and IsActive 1. The
        /// staleness check works as in LoadCodingDataToDataStructure. When the cache is behind, the
        /// matching cached rows are removed, fresh rows are read, and queueProcedureLines2 is
        /// called.
        /// </summary>
        private async Task CheckNewProcedureNamesToDataStructure(int thisAppID, int runningID, bool loadedOrnot = false, int calledProcedureID = 0)
        {
            //no 0 procedure!
            int codingCommandID = 0;
            bool newLoading = false;

            if (loadedOrnot == true)
            {
                int maxAppSpecificID;

                int CommandID1000 = await WebApis.GetProcedureLineForAppCommandID1000MaxAppSpecificIdAsyncWebApi(SharedDataStructures.user_id, thisAppID);

                codingCommandID = CommandID1000 ;




                // As in the previous method, runningID must already be cached with at least one
                // row, or the lookup or Max throws.
                maxAppSpecificID = SharedDataStructures.ProcedurelinesDictionary[runningID].Max(a => a.AppSpecificID);
                Debug.WriteLine(maxAppSpecificID);
                Debug.WriteLine(codingCommandID);
                if (maxAppSpecificID < codingCommandID)  //通过资料库中最大的idAppSpecific和程序中最大的进行比对，看资料库中是否添加了新的中间过程代码
                {

                    // The predicate matches the query's ProcedureID, ProcedureLine and IsActive
                    // filters, so the rows read below replace the ones removed here, while code
                    // lines with ProcedureLine above 0 are kept.
                    SharedDataStructures.ProcedurelinesDictionary[runningID].RemoveAll(x => (x.ProcedureID != 0 && x.ProcedureLine == 0 && x.IsActive == 1));
                    newLoading = true;

                }
                else
                {


                    return;
                }

            }




            List<ProcedurelinesClass> localProcedurelines = new List<ProcedurelinesClass>();
            int codingline = 1;

            con.Open();

            // UserID and AppID are bound as parameters. Every selected row has ProcedureLine 0, so
            // the order by does not rank them against each other, and their order is whatever
            // MySQL returns.
            string sql1 = @"select * from codinglines where UserID =@UserID"
+ " and AppID=@AppID and IsActive=1 and Procedureline = 0 and CommandID = 0 and procedureID != 0 order by ProcedureLine;";


            command2 = new MySqlCommand(sql1, con);
            command2.Parameters.Add("@UserID", MySqlDbType.Int32).Value = SharedDataStructures.user_id;
            command2.Parameters.Add("@AppID", MySqlDbType.Int32).Value = thisAppID;
            command2.ExecuteNonQuery();


            MySqlreader2 = command2.ExecuteReader();


            while (MySqlreader2.Read())
            {
                ProcedurelinesClass ProcedurelinesObject = new ProcedurelinesClass();

                // Only Double1–5, String1–5 and Integer1–5 are read here; the sixth and seventh
                // fields keep whatever ProcedurelinesClass assigns at construction.
                ProcedurelinesObject.ProcedureLine = Convert.ToInt32(MySqlreader2["ProcedureLine"]);
                ProcedurelinesObject.CommandID = Convert.ToInt32(MySqlreader2["CommandID"]);
                ProcedurelinesObject.ProcedureID = Convert.ToInt32(MySqlreader2["ProcedureID"]);
                ProcedurelinesObject.Double1 = Convert.ToDouble(MySqlreader2["Double1"]);
                ProcedurelinesObject.Double2 = Convert.ToDouble(MySqlreader2["Double2"]);
                ProcedurelinesObject.Double3 = Convert.ToDouble(MySqlreader2["Double3"]);
                ProcedurelinesObject.Double4 = Convert.ToDouble(MySqlreader2["Double4"]);
                ProcedurelinesObject.Double5 = Convert.ToDouble(MySqlreader2["Double5"]);
                ProcedurelinesObject.String1 = Convert.ToString(MySqlreader2["String1"]);
                ProcedurelinesObject.String2 = Convert.ToString(MySqlreader2["String2"]);
                ProcedurelinesObject.String3 = Convert.ToString(MySqlreader2["String3"]);
                ProcedurelinesObject.String4 = Convert.ToString(MySqlreader2["String4"]);
                ProcedurelinesObject.String5 = Convert.ToString(MySqlreader2["String5"]);
                ProcedurelinesObject.Integer1 = Convert.ToInt32(MySqlreader2["Integer1"]);
                ProcedurelinesObject.Integer2 = Convert.ToInt32(MySqlreader2["Integer2"]);
                ProcedurelinesObject.Integer3 = Convert.ToInt32(MySqlreader2["Integer3"]);
                ProcedurelinesObject.Integer4 = Convert.ToInt32(MySqlreader2["Integer4"]);
                ProcedurelinesObject.Integer5 = Convert.ToInt32(MySqlreader2["Integer5"]);
                ProcedurelinesObject.parent = Convert.ToString(MySqlreader2["parent"]);
                ProcedurelinesObject.objectNameResolved = Convert.ToString(MySqlreader2["objectNameResolved"]);
                ProcedurelinesObject.ID = Convert.ToInt32(MySqlreader2["ID"]);
                ProcedurelinesObject.Active = Convert.ToInt32(MySqlreader2["Active"]);
                ProcedurelinesObject.IsActive = Convert.ToInt32(MySqlreader2["IsActive"]);
                ProcedurelinesObject.CalledProcedureID = Convert.ToInt32(MySqlreader2["CalledProcedureID"]);
                ProcedurelinesObject.ObjectID = Convert.ToInt32(MySqlreader2["ObjectID"]);
                ProcedurelinesObject.ParentID = Convert.ToInt32(MySqlreader2["ParentID"]);
                ProcedurelinesObject.AppSpecificID = Convert.ToInt32(MySqlreader2["AppSpecificID"]);
                ProcedurelinesObject.ExceptionProcedureID = Convert.ToInt32(MySqlreader2["ExceptionProcedureID"]);

                Console.WriteLine("ID: " + ProcedurelinesObject.ID.ToString());
                Console.WriteLine("ProcedureID: " + ProcedurelinesObject.ProcedureID.ToString());
                Console.WriteLine("ProcedureLine: " + ProcedurelinesObject.ProcedureLine.ToString());

                // Rows are always appended to the existing entry, so runningID must already be
                // cached. With loadedOrnot false nothing was removed first, so each matching row
                // is added on top of what the list already holds.
                SharedDataStructures.ProcedurelinesDictionary[runningID].Add(ProcedurelinesObject);
                Console.WriteLine(codingline);
                codingline++;


            }

            MySqlreader2.Close();
            con.Close();




            // As in the previous method, queueProcedureLines2 runs only when a stale cache was
            // refreshed.
            if (newLoading == true)
            {
                queueProcedureLines2(calledProcedureID, 0, 0);// calledProcedureID 是重新加载时能串通之前的加载内容
            }
        }






    }


}
