/*
 * Copies new procedure lines for one app from a MySQL server into a local SQLite table, and
 * returns how many rows it inserted. It asks a server stored procedure for the highest
 * AppSpecificID the server holds for this user and app. It then queries the local table for its
 * own highest AppSpecificID among type 2 rows. Only when the server is ahead does it fetch the
 * newer rows through a second stored procedure and insert each one locally. It uses the inherited
 * fields command2, MySqlreader2, reader and localConnection, and localConnection must already be
 * open because it is never opened here.
 */
using System;
using MySql.Data.MySqlClient;
using System.Security.Cryptography;
using Folio.SharedDataStructure;
using System.Diagnostics;
using Flurl.Http;
using HtmlAgilityPack;

namespace Core
{
// BaseCore inherits from BaseCoreCtlr
    public partial class BaseCore: BaseCoreCtlr
    {        
        /// <summary>
        /// Returns the count of local inserts, which is 0 when the server is not ahead of the local
        /// table or sends no rows.
        /// </summary>
        protected int addHistoryProcedureLineForApp(int AppID)
        {
          int addedCount = 0;
          // Handle centraldbset
          MySqlConnection conn = new MySqlConnection(SharedDataStructures.connectionString);
          // This connection carries both server stored procedure calls and is closed just before
          // the method returns.
          conn.Open();
          System.Console.WriteLine(SharedDataStructures.thisAppID);
          System.Console.WriteLine (AppID );

          // first the 1001
          string localProcs = getLocalTableNameFor1001("Procedures", AppID, SharedDataStructures.user_id, null, null);
          System.Console.WriteLine(localProcs);

          // ADD lines for existing procedures

          // get maxServerAppSpecificID is from MySQL - Control Database    
          int maxServerAppSpecificID = 0;
          int maxLocalAppSpecificID = 0;

          // command2 is a shared field, so whatever command it held before is replaced here.
          command2 = new MySqlCommand("centraldbset.addProcedureLineForAppCommandID1000MaxAppSpecificID", conn);
          command2.CommandType = System.Data.CommandType.StoredProcedure;
          command2.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = SharedDataStructures.user_id;
          command2.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = AppID;

          // The column is read by its literal name "max(AppSpecificID)", and if several rows came
          // back the last one would win.
          MySqlreader2 = command2.ExecuteReader();
          while (MySqlreader2.Read())
          {
            maxServerAppSpecificID = Convert.ToInt32(MySqlreader2["max(AppSpecificID)"]);
          }

          // Closing the reader frees the MySQL connection, which cannot run the later reader on
          // conn while this one is still open.
          MySqlreader2.Close();


          // According to the server the latest procedures we have are up to maxLocalAppSpecificID
          // get the maxLocalAppSpecificID in our local table Procedures
          string cmdMaxProc = @"select max(AppSpecificID) from " + localProcs + " where UserID =" + SharedDataStructures.user_id.ToString() + " and AppID= " + AppID.ToString() + " and Type = 2;";


          // The local maximum is built from integers concatenated into the SQL, and it counts only
          // Type 2 rows, the same type every insert below writes.
          System.Data.SQLite.SQLiteCommand MaxCmd = new System.Data.SQLite.SQLiteCommand(cmdMaxProc, localConnection);

          // check if there are any procedure updates
          if (!(MaxCmd.ExecuteScalar() is DBNull))
          {
            // The first ExecuteScalar only checks for DBNull: on an empty local table MAX returns
            // NULL and the local maximum stays 0, so every server row qualifies.
            maxLocalAppSpecificID = Convert.ToInt32(MaxCmd.ExecuteScalar());

          }
          System.Console.WriteLine(maxLocalAppSpecificID);
          System.Console.WriteLine (maxServerAppSpecificID);
          // For example, with a server maximum of 57 and a local maximum of 50 the newer lines are
          // fetched, while with equal values nothing is fetched and 0 is returned.
          if (maxServerAppSpecificID > maxLocalAppSpecificID)
          {
            // This transaction is on the MySQL connection only, while the inserts below go through
            // localConnection and are outside it.
            using (MySqlTransaction serverProcUpdateTransaction = conn.BeginTransaction())
            {
              /// get new lines from online Procedures starting from maxLocalAppSpecificID
              MySqlCommand appLinesCommand = new MySqlCommand("history.new_getLastestAppLines", conn);
              appLinesCommand.CommandType = System.Data.CommandType.StoredProcedure;
              appLinesCommand.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = SharedDataStructures.user_id;
              appLinesCommand.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = AppID;
              // The server procedure is given the local maximum so that it can return only the
              // rows past what is already stored locally.
              appLinesCommand.Parameters.Add("@maxLocalAppSpecificID", MySqlDbType.Int32).Value = maxLocalAppSpecificID;
              reader = appLinesCommand.ExecuteReader();

              // while getting new lines from Procedures for this app  perform a procedure update to my Procedures Procedure Table
              while (reader.Read())
              {
                // The 32 columns and the 32 parameter names must stay in the same set, because
                // each parameter is bound by name below.
                string cmdOutsertProcedureLine = "INSERT INTO " + localProcs + " (AppSpecificID, UserID, AppID, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Integer1,Integer2,Integer3, Integer4, Integer5, String1, String2, String3, String4, String5, Parent,ParentID, Active,Contributor,ObjectID,CalledProcedureID,Type,ServerUTC,Action, Commented) VALUES (@AppSpecificID, @UserID, @AppID, @ProcedureID, @ProcedureLine, @CommandID, @ObjectNameResolved,@Double1,@Double2, @Double3,@Double4,@Double5,@Integer1,@Integer2,@Integer3, @Integer4, @Integer5, @String1, @String2, @String3, @String4, @String5, @Parent,@ParentID, @Active,@Contributor,@ObjectID,@CalledProcedureID,@Type,@ServerUTC,@Action, @Commented)";
                System.Data.SQLite.SQLiteCommand insertcmdOne = new System.Data.SQLite.SQLiteCommand(cmdOutsertProcedureLine, localConnection);

                insertcmdOne.Parameters.AddWithValue("@AppSpecificID", System.Convert.ToInt32(reader["AppSpecificID"]));
                // UserID comes from the current user and not from the server row, while AppID and
                // the other fields are copied from the row.
                insertcmdOne.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                insertcmdOne.Parameters.AddWithValue("@AppID", System.Convert.ToInt32(reader["AppID"]));
                insertcmdOne.Parameters.AddWithValue("@ProcedureID", System.Convert.ToInt32(reader["ProcedureID"]));
                insertcmdOne.Parameters.AddWithValue("@ProcedureLine", System.Convert.ToInt32(reader["ProcedureLine"]));
                insertcmdOne.Parameters.AddWithValue("@CommandID", System.Convert.ToInt32(reader["CommandID"]));
                insertcmdOne.Parameters.AddWithValue("@ObjectNameResolved", System.Convert.ToString(reader["ObjectNameResolved"]));
                insertcmdOne.Parameters.AddWithValue("@Double1", System.Convert.ToDouble(reader["Double1"]));
                insertcmdOne.Parameters.AddWithValue("@Double2", System.Convert.ToDouble(reader["Double2"]));
                insertcmdOne.Parameters.AddWithValue("@Double3", System.Convert.ToDouble(reader["Double3"]));
                insertcmdOne.Parameters.AddWithValue("@Double4", System.Convert.ToDouble(reader["Double4"]));
                insertcmdOne.Parameters.AddWithValue("@Double5", System.Convert.ToDouble(reader["Double5"]));
                insertcmdOne.Parameters.AddWithValue("@Integer1", System.Convert.ToInt32(reader["Integer1"]));
                insertcmdOne.Parameters.AddWithValue("@Integer2", System.Convert.ToInt32(reader["Integer2"]));
                insertcmdOne.Parameters.AddWithValue("@Integer3", System.Convert.ToInt32(reader["Integer3"]));
                insertcmdOne.Parameters.AddWithValue("@Integer4", System.Convert.ToInt32(reader["Integer4"]));
                insertcmdOne.Parameters.AddWithValue("@Integer5", System.Convert.ToInt32(reader["Integer5"]));
                insertcmdOne.Parameters.AddWithValue("@String1", System.Convert.ToString(reader["String1"]));
                insertcmdOne.Parameters.AddWithValue("@String2", System.Convert.ToString(reader["String2"]));
                insertcmdOne.Parameters.AddWithValue("@String3", System.Convert.ToString(reader["String3"]));
                insertcmdOne.Parameters.AddWithValue("@String4", System.Convert.ToString(reader["String4"]));
                insertcmdOne.Parameters.AddWithValue("@String5", System.Convert.ToString(reader["String5"]));
                insertcmdOne.Parameters.AddWithValue("@Parent", System.Convert.ToString(reader["Parent"]));

                // Writing Type 2 keeps these rows inside the local maximum query, so the next run
                // starts after them.
                insertcmdOne.Parameters.AddWithValue("@Type", 2);
                insertcmdOne.Parameters.AddWithValue("@Commented", System.Convert.ToInt32(reader["Commented"]));
                insertcmdOne.Parameters.AddWithValue("@Active", System.Convert.ToInt32(reader["Active"]));
                insertcmdOne.Parameters.AddWithValue("@Action", System.Convert.ToInt32(reader["Action"]));
                insertcmdOne.Parameters.AddWithValue("@Contributor", System.Convert.ToInt32(reader["Contributor"]));
                insertcmdOne.Parameters.AddWithValue("@ObjectID", System.Convert.ToInt32(reader["ObjectID"]));
                insertcmdOne.Parameters.AddWithValue("@CalledProcedureID", System.Convert.ToInt32(reader["CalledProcedureID"]));
                insertcmdOne.Parameters.AddWithValue("@ParentID", System.Convert.ToInt32(reader["ParentID"]));

                // The server column UTCTime is stored as text in the local ServerUTC column.
                insertcmdOne.Parameters.AddWithValue("@ServerUTC", System.Convert.ToString(reader["UTCTime"]));
                insertcmdOne.Prepare();
                // This only writes a debug trace for one Action value and does not change what is
                // inserted.
                if (Convert.ToInt32(reader["Action"]) == 40001)
                {
                  Debug.WriteLine(Convert.ToInt32(reader["Commented"]));
                }
                
                // addedCount only grows after a successful insert, so it matches the number of
                // rows actually written.
                try
                {
                  insertcmdOne.ExecuteNonQuery();
                  addedCount++;
                }
                catch (Exception ex)
                {
                  // A failed insert ends the loop with a new Exception that carries only the
                  // message, and rows already written to SQLite stay there.
                  throw new Exception (ex.Message);
                }
                
              }

              // The reader must be closed before Commit, because the connection cannot issue other
              // commands while a reader is open.
              reader.Close();

              serverProcUpdateTransaction.Commit();
            }
          }



          // The connection is closed only on this path, after both readers have been closed.
          conn.Close();
          System.Console.WriteLine(addedCount);
          // The caller receives the number of lines added by this run, not the total number of
          // lines stored locally.
          return addedCount;

        }


    }
    
}
