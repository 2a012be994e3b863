/*
 * Copies one app's procedure lines from the central MySQL database into a local SQLite table named
 * per app and per current user, and keeps that copy current. The one method compares the highest
 * AppSpecificID on the server with the highest held locally. When the local maximum is 0 it
 * bulk-loads every line. Otherwise it reads change records and applies each by its Action code as
 * an insert, a positional insert, an edit, a comment flag, a deactivation, a rename or another
 * field update. When the caller sets dynamicLines, the same changes also go into the shared
 * in-memory line lists, keyed by the app's running id, and editor events are raised through
 * CodinglinesEvent. The returned maximum is what the next call compares against the server.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using MySql.Data.MySqlClient;
using System.Data;
using System.Data.SQLite;
using System.Transactions;
using Folio.SharedDataStructure;
using System.Net.Http;
using System.Text.Json;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Syncs the local line table for one app with the server and returns the highest
        /// AppSpecificID now held. It does a full load when the local table is empty and replays
        /// change records otherwise. ownerUserID 0 means the current user. dynamicLines also
        /// updates the in-memory line lists and raises editor events. codingAppID is not read.
        /// </summary>
        public override int addProcedureLineForApp(int AppID, int ownerUserID = 0, Boolean dynamicLines = false, int codingAppID = 0)
        {
            // Running maximum shared by every branch. It starts at 0, so a branch that reads no
            // rows returns 0. In the change-record path it is raised only by the records read, not
            // seeded from the local maximum. If that query yields nothing even though the server
            // reported a higher id, the method returns 0 rather than the local maximum.
            int lastAppSpecificId = 0;

            // Zero is the only value treated as "no owner given". A negative id is not replaced:
            // it is stamped on inserted rows and used in the owner filters as it stands.
            if (ownerUserID == 0)
            {
                // The owner is stamped on inserted rows, but most lookups and updates below filter
                // on SharedDataStructures.user_id. The two match only when no other owner is
                // passed.
                ownerUserID = SharedDataStructures.user_id;
            }

            // The connection lives only for this call and is disposed when the using block ends,
            // also when an exception leaves the method. Every server command below runs on this
            // one connection, including both readers and both MySQL transactions. Each reader must
            // be closed before the next command runs on it.
            using (MySqlConnection mySqlConnection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                // The connection opens before the branch is chosen. A connection failure therefore
                // throws before any local table is read or changed, and the local copy stays as it
                // was.
                mySqlConnection.Open();

                // Both table names are derived per app and per current user, so each user and app
                // pair has its own local tables.
                string ProceduresTableName = getLocalTableNameFor1001("Procedures", AppID, SharedDataStructures.user_id);
                // This name is handed to cacheFilesToLocal whenever a line refers to media. The
                // full reload for the three fixed AppIDs makes no cache calls, so it never uses
                // this name.
                string CacheTableName = getLocalTableNameFor1001("Cache", AppID, SharedDataStructures.user_id);

                // These three AppIDs skip the comparison with the server maximum and always reload
                // the full line set into the local table. The owner's Type 1 rows of this app are
                // cleared first, inside the same transaction, so the reload replaces them.
                if (AppID == 21 || AppID == 100307 || AppID == 105714)
                {
                    // The full reload and the empty-table load below call this same stored
                    // procedure with the same two parameters. Here every row it returns is copied,
                    // with no comparison against the local maximum first.
                    var getFdsHistory = new MySqlCommand("centraldbset.addProcedureLineForSubAppS", mySqlConnection);
                    getFdsHistory.CommandType = CommandType.StoredProcedure;
                    getFdsHistory.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = ownerUserID;
                    // The server query is filtered by the AppID argument, while each inserted row
                    // takes AppID from its server row. The delete and the local-maximum query
                    // filter on the argument, so the rows are found again only when the server
                    // returns matching AppIDs.
                    getFdsHistory.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = AppID;


                    // All inserts for this branch share one SQLite transaction. A failure on any
                    // row rolls back the whole batch when the using block disposes the transaction
                    // without a commit.
                    using (SQLiteTransaction trans = localConnection.BeginTransaction())
                    {
                        // Only Type 1 rows of this owner and app are removed. Rows with any other
                        // Type, and rows stamped with a different UserID, survive the reload
                        // untouched. The delete filters on ownerUserID, the same value each insert
                        // below stamps on its row.
                        SQLiteCommand clearLines = new SQLiteCommand("delete from " + ProceduresTableName + " where UserID = @UserID and AppID = @AppID and Type = 1;", localConnection);
                        clearLines.Parameters.AddWithValue("@UserID", ownerUserID);
                        clearLines.Parameters.AddWithValue("@AppID", AppID);
                        // The affected-row count is discarded. Clearing a table that holds nothing
                        // for this owner and app is not an error, and the reload goes on to the
                        // reader.
                        clearLines.ExecuteNonQuery();
                        // The reader stays open for as long as rows are copied. Each server row is
                        // written locally as soon as it is read and is not held in memory, so
                        // memory use does not grow with the number of lines.
                        using (MySqlDataReader Reader3 = getFdsHistory.ExecuteReader())
                        {

                            // If the stored procedure returns no rows, the loop never runs. The
                            // delete is still committed, which leaves the table empty for this
                            // owner and app, and the method returns 0.
                            while (Reader3.Read())
                            {
                                // Every parameter bound below has a matching column in this
                                // statement.
                                var smt2 = @"INSERT INTO " + ProceduresTableName + " (AppSpecificID, UserID, AppID, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Double6,Double7,Integer1,Integer2,Integer3, Integer4, Integer5,Integer6,Integer7, String1, String2, String3, String4, String5,String6,String7, Parent,ParentID, Active,Commented,IsActive,ObjectID,CalledProcedureID,Type,Contributor,ExceptionProcedureID,ServerUTC) VALUES (@AppSpecificID, @UserID, @AppID, @ProcedureID, @ProcedureLine, @CommandID, @ObjectNameResolved,@Double1,@Double2, @Double3,@Double4,@Double5,@Double6,@Double7,@Integer1,@Integer2,@Integer3, @Integer4, @Integer5,@Integer6,@Integer7, @String1, @String2, @String3, @String4, @String5,@String6,@String7, @Parent,@ParentID, @Active,@Commented,@IsActive,@ObjectID,@CalledProcedureID,@Type,@Contributor,@ExceptionProcedureID,@ServerUTC)";

                                // A new command object is built for every row. SQLite transactions
                                // belong to the connection, so this command runs inside trans even
                                // though its Transaction property is never set. All inserts of the
                                // batch therefore commit or roll back together with the delete
                                // above.
                                SQLiteCommand sqLiteCommands = new SQLiteCommand(smt2, localConnection);

                                // Convert.ToInt32 throws InvalidCastException when the column
                                // holds DBNull. A server row with NULL in any integer or double
                                // column therefore aborts the reload through an exception, and the
                                // batch is rolled back.
                                sqLiteCommands.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                // The local UserID is ownerUserID, not the UserID column of the
                                // server row. Every copied row is attributed to the owner the
                                // caller asked for, even when the server rows carry other user
                                // ids.
                                sqLiteCommands.Parameters.AddWithValue("@UserID", ownerUserID);
                                sqLiteCommands.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                sqLiteCommands.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                // ProcedureID and ProcedureLine are stored exactly as the server
                                // returns them. No renumbering happens during a full reload, so
                                // any gaps or repeated line numbers in the server data appear
                                // unchanged in the local table.
                                sqLiteCommands.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));
                                sqLiteCommands.Parameters.AddWithValue("@CommandID", Convert.ToInt32(Reader3["CommandID"]));
                                sqLiteCommands.Parameters.AddWithValue("@ObjectNameResolved", Convert.ToString(Reader3["ObjectNameResolved"]));
                                // Numeric values are converted on the client before binding, so
                                // the local table receives .NET Double and Int32 values whatever
                                // the server column types are. A server decimal, for example, is
                                // stored as a double.
                                sqLiteCommands.Parameters.AddWithValue("@Double1", Convert.ToDouble(Reader3["Double1"]));
                                sqLiteCommands.Parameters.AddWithValue("@Double2", Convert.ToDouble(Reader3["Double2"]));
                                sqLiteCommands.Parameters.AddWithValue("@Double3", Convert.ToDouble(Reader3["Double3"]));
                                sqLiteCommands.Parameters.AddWithValue("@Double4", Convert.ToDouble(Reader3["Double4"]));
                                sqLiteCommands.Parameters.AddWithValue("@Double5", Convert.ToDouble(Reader3["Double5"]));
                                sqLiteCommands.Parameters.AddWithValue("@Double6", Convert.ToDouble(Reader3["Double6"]));
                                sqLiteCommands.Parameters.AddWithValue("@Double7", Convert.ToDouble(Reader3["Double7"]));
                                sqLiteCommands.Parameters.AddWithValue("@Integer1", Convert.ToInt32(Reader3["Integer1"]));
                                sqLiteCommands.Parameters.AddWithValue("@Integer2", Convert.ToInt32(Reader3["Integer2"]));
                                sqLiteCommands.Parameters.AddWithValue("@Integer3", Convert.ToInt32(Reader3["Integer3"]));
                                sqLiteCommands.Parameters.AddWithValue("@Integer4", Convert.ToInt32(Reader3["Integer4"]));
                                sqLiteCommands.Parameters.AddWithValue("@Integer5", Convert.ToInt32(Reader3["Integer5"]));
                                sqLiteCommands.Parameters.AddWithValue("@Integer6", Convert.ToInt32(Reader3["Integer6"]));
                                sqLiteCommands.Parameters.AddWithValue("@Integer7", Convert.ToInt32(Reader3["Integer7"]));
                                // Text columns go through Convert.ToString, which turns DBNull
                                // into an empty string. On this path a local text column therefore
                                // never receives NULL from the server: a NULL String1 is stored as
                                // "".
                                sqLiteCommands.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                sqLiteCommands.Parameters.AddWithValue("@String2", Convert.ToString(Reader3["String2"]));
                                sqLiteCommands.Parameters.AddWithValue("@String3", Convert.ToString(Reader3["String3"]));
                                sqLiteCommands.Parameters.AddWithValue("@String4", Convert.ToString(Reader3["String4"]));
                                sqLiteCommands.Parameters.AddWithValue("@String5", Convert.ToString(Reader3["String5"]));
                                sqLiteCommands.Parameters.AddWithValue("@String6", Convert.ToString(Reader3["String6"]));
                                sqLiteCommands.Parameters.AddWithValue("@String7", Convert.ToString(Reader3["String7"]));
                                sqLiteCommands.Parameters.AddWithValue("@Parent", Convert.ToString(Reader3["Parent"]));
                                // Active, Commented and IsActive are copied as the server holds
                                // them. A line the server marks inactive (IsActive 0) stays
                                // inactive after a full reload.
                                sqLiteCommands.Parameters.AddWithValue("@Active", Convert.ToInt32(Reader3["Active"]));
                                sqLiteCommands.Parameters.AddWithValue("@Commented", Convert.ToInt32(Reader3["Commented"]));
                                sqLiteCommands.Parameters.AddWithValue("@IsActive", Convert.ToInt32(Reader3["IsActive"]));
                                sqLiteCommands.Parameters.AddWithValue("@ObjectID", Convert.ToInt32(Reader3["ObjectID"]));
                                sqLiteCommands.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(Reader3["CalledProcedureID"]));
                                sqLiteCommands.Parameters.AddWithValue("@ParentID", Convert.ToInt32(Reader3["ParentID"]));
                                // Type is always written as 1. Every query and update in this
                                // method filters on Type = 1, so rows stored with any other Type
                                // are invisible to this sync.
                                sqLiteCommands.Parameters.AddWithValue("@Type", 1);
                                sqLiteCommands.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                sqLiteCommands.Parameters.AddWithValue("@ExceptionProcedureID", Convert.ToInt32(Reader3["ExceptionProcedureID"]));
                                // ServerUTC is stored as text. If the provider delivers the column
                                // as a DateTime, Convert.ToString formats it with the current
                                // culture, so the stored text can differ between machines. Nothing
                                // in this method parses the value back.
                                sqLiteCommands.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["ServerUTC"]));
                                // Prepare runs once all parameters are bound and before execution.
                                // A fresh command is built for every row, so the prepared
                                // statement is compiled per row and not reused across rows.
                                sqLiteCommands.Prepare();

                                // The highest AppSpecificID seen becomes the return value. Rows
                                // are not assumed to arrive in id order.
                                lastAppSpecificId = Math.Max(Convert.ToInt32(Reader3["AppSpecificID"]), lastAppSpecificId);

                                // Only the insert is guarded. Exceptions from the Convert calls
                                // above, such as an InvalidCastException on a NULL column, or from
                                // the reader itself, leave the method with their original type.
                                try
                                {
                                    sqLiteCommands.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    // Rethrowing with only the message drops the original
                                    // exception type and stack trace. Callers see a plain
                                    // Exception.
                                    throw new Exception(ex.Message);
                                }
                            }
                        }
                        // Commit runs only after the reader has been fully drained and disposed.
                        // The delete and all inserts then become visible at once, and
                        // lastAppSpecificId already holds the largest id read.
                        trans.Commit();
                    }
                }
                else
                {
                    // The Console lines in this branch trace the table name, both maxima and the
                    // running id. They have no effect on what is synced.
                    Console.WriteLine(ProceduresTableName);
                    // Both maxima start at 0. When the server reports nothing and the local table
                    // is empty, both stay 0, so the comparison below is false and no server lines
                    // are requested.
                    int maxAppSpecificIDFromServer = 0;
                    int localMaxAppSpecificId = 0;

                    // The server maximum is read for the current user, not for ownerUserID.
                    command2 = new MySqlCommand("centraldbset.addProcedureLineForAppCommandID1000MaxAppSpecificID", mySqlConnection);
                    command2.CommandType = CommandType.StoredProcedure;
                    command2.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = SharedDataStructures.user_id;
                    command2.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = AppID;
                    // command2 and MySqlreader2 are class members, not locals. Their last values
                    // stay reachable after the call, and any other code of the class that uses
                    // them shares these same objects.
                    MySqlreader2 = command2.ExecuteReader();
                    // The loop keeps the value from the last row. The stored procedure is expected
                    // to return one row with a column literally named "max(AppSpecificID)". If it
                    // returns none, the server maximum stays 0 and nothing is synced.
                    while (MySqlreader2.Read())
                    {
                        // If the column holds NULL, for example when max() runs over no rows,
                        // Convert.ToInt32 throws InvalidCastException and does not yield 0. The
                        // exception leaves the method before any local change is made.
                        maxAppSpecificIDFromServer = Convert.ToInt32(MySqlreader2["max(AppSpecificID)"]);
                    }
                    // Closing the reader frees mySqlConnection for the commands that follow,
                    // because the connection serves only one open reader at a time. Without this
                    // close, the next ExecuteReader on the connection would throw.
                    MySqlreader2.Close();

                    // The local maximum counts only Type 1 rows of ownerUserID, matching the Type
                    // and UserID written by every insert in this method.
                    string amma = "select max(AppSpecificID) from " + ProceduresTableName + " where UserID =@UserID and AppID= @AppID and Type =1;";
                    SQLiteCommand localMaxAppSpecificIDCommand = new SQLiteCommand(amma, localConnection);
                    localMaxAppSpecificIDCommand.Parameters.AddWithValue("@UserID", ownerUserID);
                    localMaxAppSpecificIDCommand.Parameters.AddWithValue("@AppID", AppID);
                    // ExecuteScalar returns DBNull when the table has no matching rows, because
                    // max() over an empty set yields NULL. The local maximum then stays 0, which
                    // selects the full load above. The query runs a second time to read the value.
                    if (!(localMaxAppSpecificIDCommand.ExecuteScalar() is DBNull))
                    {
                        localMaxAppSpecificId = Convert.ToInt32(localMaxAppSpecificIDCommand.ExecuteScalar());
                    }
                    // These two printed values are the ones the comparison below uses to choose
                    // between a full load, a change replay or no server call.
                    Console.WriteLine(localMaxAppSpecificId);
                    Console.WriteLine(maxAppSpecificIDFromServer);


                    // The server is contacted for lines only when it reports a higher
                    // AppSpecificID than the local table holds. Otherwise the local maximum is
                    // returned unchanged. This makes repeated calls cheap when nothing has
                    // changed.
                    if (maxAppSpecificIDFromServer > localMaxAppSpecificId)
                    {
                        // A local maximum of 0 means no Type 1 rows exist locally for this user
                        // and app, so the full line set is loaded. Any other value replays only
                        // the change records after that id.
                        if (localMaxAppSpecificId == 0)
                        {
                            // This transaction is opened on the MySQL connection, while every
                            // write in this block goes to localConnection. The local inserts are
                            // not grouped by it.
                            using (MySqlTransaction trans = mySqlConnection.BeginTransaction())
                            {
                                // The full load runs only when the local maximum is 0. Unlike the
                                // fixed-AppID reload, nothing is deleted first and no SQLite
                                // transaction groups the inserts, so each row is committed locally
                                // as soon as it is written.
                                var getFdsHistory = new MySqlCommand("centraldbset.addProcedureLineForSubAppS", mySqlConnection);
                                getFdsHistory.CommandType = CommandType.StoredProcedure;
                                getFdsHistory.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = ownerUserID;
                                getFdsHistory.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = AppID;

                                // dynamicLinesReader is a class member, not a local. The using
                                // statement still disposes the reader when the block ends, and the
                                // member then refers to a closed reader.
                                using (dynamicLinesReader = getFdsHistory.ExecuteReader())
                                {
                                    // If an exception stops this loop partway, the rows already
                                    // inserted remain and the local maximum is no longer 0. The
                                    // next call then takes the change-record path from that
                                    // maximum and does not load the full set again.
                                    while (dynamicLinesReader.Read())
                                    {
                                        // The column list is in a different order from the
                                        // fixed-AppID insert. Every value is bound by parameter
                                        // name, so the order does not change which value lands in
                                        // which column.
                                        var localInsertInMemoryDictionary = @"INSERT INTO " + ProceduresTableName + " (AppSpecificID, UserID, AppID, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Double6,Double7,Integer1,Integer2,Integer3, Integer4, Integer5,Integer6,Integer7, String1, String2, String3, String4, String5,String6,String7, Parent,ParentID, Active,Contributor,ObjectID,CalledProcedureID,IsActive, Commented,Type,ServerUTC,ExceptionProcedureID) VALUES (@AppSpecificID, @UserID, @AppID, @ProcedureID, @ProcedureLine, @CommandID, @ObjectNameResolved,@Double1,@Double2, @Double3,@Double4,@Double5,@Double6,@Double7,@Integer1,@Integer2,@Integer3, @Integer4, @Integer5,@Integer6, @Integer7, @String1, @String2, @String3, @String4, @String5,@String6, @String7, @Parent,@ParentID, @Active,@Contributor,@ObjectID,@CalledProcedureID,@IsActive, @Commented, @Type, @ServerUTC,@ExceptionProcedureID)";
                                        SQLiteCommand valuesForLocalInsert = new SQLiteCommand(localInsertInMemoryDictionary, localConnection);

                                        valuesForLocalInsert.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(dynamicLinesReader["AppSpecificID"]));
                                        // Rows are stamped with ownerUserID, the same owner that
                                        // the local-maximum query filters on. The next call
                                        // therefore counts these rows and compares the server
                                        // against their highest id.
                                        valuesForLocalInsert.Parameters.AddWithValue("@UserID", ownerUserID);
                                        valuesForLocalInsert.Parameters.AddWithValue("@AppID", Convert.ToInt32(dynamicLinesReader["AppID"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(dynamicLinesReader["ProcedureID"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(dynamicLinesReader["ProcedureLine"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@CommandID", Convert.ToInt32(dynamicLinesReader["CommandID"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@ObjectNameResolved", Convert.ToString(dynamicLinesReader["ObjectNameResolved"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Double1", Convert.ToDouble(dynamicLinesReader["Double1"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Double2", Convert.ToDouble(dynamicLinesReader["Double2"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Double3", Convert.ToDouble(dynamicLinesReader["Double3"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Double4", Convert.ToDouble(dynamicLinesReader["Double4"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Double5", Convert.ToDouble(dynamicLinesReader["Double5"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Double6", Convert.ToDouble(dynamicLinesReader["Double6"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Double7", Convert.ToDouble(dynamicLinesReader["Double7"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Integer1", Convert.ToInt32(dynamicLinesReader["Integer1"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Integer2", Convert.ToInt32(dynamicLinesReader["Integer2"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Integer3", Convert.ToInt32(dynamicLinesReader["Integer3"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Integer4", Convert.ToInt32(dynamicLinesReader["Integer4"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Integer5", Convert.ToInt32(dynamicLinesReader["Integer5"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Integer6", Convert.ToInt32(dynamicLinesReader["Integer6"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Integer7", Convert.ToInt32(dynamicLinesReader["Integer7"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@String1", Convert.ToString(dynamicLinesReader["String1"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@String2", Convert.ToString(dynamicLinesReader["String2"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@String3", Convert.ToString(dynamicLinesReader["String3"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@String4", Convert.ToString(dynamicLinesReader["String4"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@String5", Convert.ToString(dynamicLinesReader["String5"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@String6", Convert.ToString(dynamicLinesReader["String6"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@String7", Convert.ToString(dynamicLinesReader["String7"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Parent", Convert.ToString(dynamicLinesReader["Parent"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Type", 1);
                                        valuesForLocalInsert.Parameters.AddWithValue("@IsActive", Convert.ToInt32(dynamicLinesReader["IsActive"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Active", Convert.ToInt32(dynamicLinesReader["Active"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Commented", Convert.ToInt32(dynamicLinesReader["Commented"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@Contributor", Convert.ToInt32(dynamicLinesReader["Contributor"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@ObjectID", Convert.ToInt32(dynamicLinesReader["ObjectID"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(dynamicLinesReader["CalledProcedureID"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@ParentID", Convert.ToInt32(dynamicLinesReader["ParentID"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@ExceptionProcedureID", Convert.ToInt32(dynamicLinesReader["ExceptionProcedureID"]));
                                        valuesForLocalInsert.Parameters.AddWithValue("@ServerUTC", Convert.ToString(dynamicLinesReader["ServerUTC"]));


                                        // Media referenced by a line is cached as the line is
                                        // loaded. The file name comes from String3 when CommandID
                                        // is 1114 with Integer2 561, and from String1 when
                                        // CommandID is 9103 with Integer1 561.
                                        if (Convert.ToInt32(dynamicLinesReader["CommandID"]) == 1114 && Convert.ToInt32(dynamicLinesReader["Integer2"]) == 561)
                                        {
                                            // The "as String" casts give null when the column is
                                            // not a string, including DBNull. The other call sites
                                            // use Convert.ToString, which gives an empty string
                                            // for DBNull.
                                            cacheFilesToLocal(CacheTableName, dynamicLinesReader["String3"] as String, dynamicLinesReader["ServerUTC"] as String, dynamicLinesReader["ServerUTC"] as String, Convert.ToInt32(dynamicLinesReader["UserID"]), Convert.ToInt32(dynamicLinesReader["AppID"]), SharedDataStructures.ifCoding);
                                        }
                                        // The two media checks are separate ifs, but CommandID
                                        // cannot be 1114 and 9103 at once, so at most one cache
                                        // call runs per row. A row with CommandID 1114 but
                                        // Integer2 other than 561 caches nothing.
                                        if (Convert.ToInt32(dynamicLinesReader["CommandID"]) == 9103 && Convert.ToInt32(dynamicLinesReader["Integer1"]) == 561)
                                        {
                                            // The cache call receives the server row's own UserID,
                                            // not ownerUserID. The same ServerUTC text is passed
                                            // as both time arguments, and
                                            // SharedDataStructures.ifCoding is passed through
                                            // unchanged.
                                            cacheFilesToLocal(CacheTableName, Convert.ToString(dynamicLinesReader["String1"]), Convert.ToString(dynamicLinesReader["ServerUTC"]), Convert.ToString(dynamicLinesReader["ServerUTC"]), Convert.ToInt32(dynamicLinesReader["UserID"]), Convert.ToInt32(dynamicLinesReader["AppID"]), SharedDataStructures.ifCoding);
                                        }

                                        // Media caching runs before this block. A row whose insert
                                        // fails has already had its file handed to
                                        // cacheFilesToLocal, and the rethrow then ends the load
                                        // with the earlier rows kept.
                                        try
                                        {
                                            // Prepare sits inside the try, so a failing prepare is
                                            // rethrown the same way as a failing insert and ends
                                            // the full load.
                                            valuesForLocalInsert.Prepare();
                                            // The maximum is updated before ExecuteNonQuery. If
                                            // the insert throws, the exception leaves the method
                                            // and the value is never returned.
                                            lastAppSpecificId = Math.Max(Convert.ToInt32(dynamicLinesReader["AppSpecificID"]), lastAppSpecificId);
                                            valuesForLocalInsert.ExecuteNonQuery();
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception(ex.Message);
                                        }
                                    }
                                }
                                trans.Commit();
                            }
                        }
                        else
                        {
                            // This transaction is on the MySQL connection, and the SQLite writes
                            // below are not inside it. Each local statement commits on its own, so
                            // a failure partway leaves the earlier records applied.
                            using (MySqlTransaction trans = mySqlConnection.BeginTransaction())
                            {
                                // The change stream is requested for the current user's id. The
                                // local maximum passed with it was computed from ownerUserID's
                                // rows, so both describe the same rows only when the owner is the
                                // current user.
                                var lastAppLines = new MySqlCommand("history.new_getLastestAppLines", mySqlConnection);
                                lastAppLines.CommandType = CommandType.StoredProcedure;
                                lastAppLines.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = SharedDataStructures.user_id;
                                lastAppLines.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = AppID;
                                // The server returns only the change records with an AppSpecificID
                                // greater than the local maximum. Those records are applied in the
                                // order they are read.
                                lastAppLines.Parameters.Add("@maxLocalAppSpecificID", MySqlDbType.Int32).Value = localMaxAppSpecificId;

                                // Records are applied one at a time while the reader is open.
                                // Action 10001 is tested by its own if, and then the record passes
                                // through the if/else chain, which starts with 50001 and matches
                                // no 10001 record. Each record therefore runs at most one branch.
                                using (MySqlDataReader Reader3 = lastAppLines.ExecuteReader())
                                {

                                    int runningAppID = 0;
                                    // runningAppID stays 0 unless dynamicLines is set and the app
                                    // appears in AppRegistryList. Later in-memory updates use key
                                    // 0 in that case.
                                    if (dynamicLines && SharedDataStructures.AppRegistryList.Where(x => x.AppID == AppID).Count() > 0)
                                    {
                                        // FirstOrDefault cannot return null here, because the
                                        // Count check above guarantees at least one match.
                                        runningAppID = SharedDataStructures.AppRegistryList.Where(x => x.AppID == AppID).FirstOrDefault().RunningID;
                                        Console.WriteLine(runningAppID);
                                    }
                                    while (Reader3.Read())
                                    {
                                        // Action 10001 stores a reduced line with only String1 and
                                        // the position fields. The remaining columns take their
                                        // table defaults, and the in-memory copy leaves Double1-7
                                        // and Integer6/7 at their defaults.
                                        if (Convert.ToInt32(Reader3["Action"]) == 10001)
                                        {
                                            //Insert this line for all apps
                                            var InsertinMemoryDictionaryForAllApp = "INSERT INTO " + ProceduresTableName + " (AppSpecificID, UserID, AppID, ProcedureID, ProcedureLine, CommandID,  String1,  Active,Type,IsActive,ServerUTC) VALUES (@AppSpecificID, @UserID, @AppID, @ProcedureID, @ProcedureLine, @CommandID,  @String1, @Active,@Type,@IsActive,@ServerUTC)";
                                            SQLiteCommand cmdValuesForAllApp = new SQLiteCommand(InsertinMemoryDictionaryForAllApp, localConnection);

                                            // AppSpecificID is copied from the record. Once this
                                            // row is stored, the local-maximum query of the next
                                            // call sees it, and only records after the highest
                                            // such id are requested.
                                            cmdValuesForAllApp.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            cmdValuesForAllApp.Parameters.AddWithValue("@UserID", ownerUserID);
                                            cmdValuesForAllApp.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            cmdValuesForAllApp.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            cmdValuesForAllApp.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));
                                            // For Action 10001 only CommandID and String1 are kept
                                            // among the content columns of the table. The
                                            // in-memory copy below also takes String2-5,
                                            // Integer1-5, parent, ObjectID, ParentID and more, so
                                            // the table and the list can hold different values for
                                            // the same line.
                                            cmdValuesForAllApp.Parameters.AddWithValue("@CommandID", Convert.ToInt32(Reader3["CommandID"]));
                                            cmdValuesForAllApp.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                            cmdValuesForAllApp.Parameters.AddWithValue("@Type", 1);
                                            // Lines received as change records are always stored
                                            // as active (IsActive 1), whatever the server row
                                            // held.
                                            cmdValuesForAllApp.Parameters.AddWithValue("@IsActive", 1);
                                            // Active is copied from the record, while IsActive is
                                            // fixed. The two are separate columns, and the 50002
                                            // branch later clears only IsActive.
                                            cmdValuesForAllApp.Parameters.AddWithValue("@Active", Convert.ToInt32(Reader3["Active"]));
                                            // Change records carry their time stamp in UTCTime,
                                            // while the full load reads ServerUTC. Both are
                                            // written to the local ServerUTC column.
                                            cmdValuesForAllApp.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            cmdValuesForAllApp.Prepare();
                                            // This insert has no try, so a failure surfaces as the
                                            // provider's own exception and ends the replay.
                                            // Records applied before it stay in the table.
                                            cmdValuesForAllApp.ExecuteNonQuery();
                                            //End Insert this line for all apps

                                            if (dynamicLines && SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningAppID))  //Apps Which Need Separate in memory dictionary should be only in dynamicLines apps
                                            {
                                                // The in-memory line is built from the record's
                                                // columns, not read back from the table. Where the
                                                // table used column defaults for this action, the
                                                // list holds the record's values instead.
                                                ProcedurelinesClass valuesForInMemoryDictionary = new ProcedurelinesClass();
                                                valuesForInMemoryDictionary.AppID = Convert.ToInt32(Reader3["AppID"]);
                                                valuesForInMemoryDictionary.ProcedureID = Convert.ToInt32(Reader3["ProcedureID"]);
                                                valuesForInMemoryDictionary.ProcedureLine = Convert.ToInt32(Reader3["ProcedureLine"]);
                                                valuesForInMemoryDictionary.CommandID = Convert.ToInt32(Reader3["CommandID"]);
                                                valuesForInMemoryDictionary.String1 = Convert.ToString(Reader3["String1"]);
                                                valuesForInMemoryDictionary.String2 = Convert.ToString(Reader3["String2"]);
                                                valuesForInMemoryDictionary.String3 = Convert.ToString(Reader3["String3"]);
                                                valuesForInMemoryDictionary.String4 = Convert.ToString(Reader3["String4"]);
                                                valuesForInMemoryDictionary.String5 = Convert.ToString(Reader3["String5"]);
                                                valuesForInMemoryDictionary.Integer1 = Convert.ToInt32(Reader3["Integer1"]);
                                                valuesForInMemoryDictionary.Integer2 = Convert.ToInt32(Reader3["Integer2"]);
                                                valuesForInMemoryDictionary.Integer3 = Convert.ToInt32(Reader3["Integer3"]);
                                                valuesForInMemoryDictionary.Integer4 = Convert.ToInt32(Reader3["Integer4"]);
                                                valuesForInMemoryDictionary.Integer5 = Convert.ToInt32(Reader3["Integer5"]);
                                                valuesForInMemoryDictionary.parent = Convert.ToString(Reader3["parent"]);
                                                valuesForInMemoryDictionary.objectNameResolved = Convert.ToString(Reader3["objectNameResolved"]);
                                                // ID comes from the record's ID column. The local
                                                // inserts bind no ID column, so only the in-memory
                                                // line carries this value.
                                                valuesForInMemoryDictionary.ID = Convert.ToInt32(Reader3["ID"]);
                                                valuesForInMemoryDictionary.Active = Convert.ToInt32(Reader3["Active"]);
                                                // IsActive is set to 1, the same value written to
                                                // the table, so the list and the table agree on this
                                                // flag.
                                                valuesForInMemoryDictionary.IsActive = 1;
                                                valuesForInMemoryDictionary.CalledProcedureID = Convert.ToInt32(Reader3["CalledProcedureID"]);
                                                valuesForInMemoryDictionary.ObjectID = Convert.ToInt32(Reader3["ObjectID"]);
                                                valuesForInMemoryDictionary.ParentID = Convert.ToInt32(Reader3["ParentID"]);
                                                // Copying AppSpecificID lets later 500012 and 50002
                                                // records, which locate lines by ReferenceRow, find
                                                // this in-memory line.
                                                valuesForInMemoryDictionary.AppSpecificID = Convert.ToInt32(Reader3["AppSpecificID"]);
                                                valuesForInMemoryDictionary.ExceptionProcedureID = Convert.ToInt32(Reader3["ExceptionProcedureID"]);
                                                // The in-memory list is appended, not inserted in
                                                // order. Readers must sort or filter by ProcedureID
                                                // and ProcedureLine themselves.
                                                SharedDataStructures.ProcedurelinesDictionary[runningAppID].Add(valuesForInMemoryDictionary);
                                            }
                                        }

                                        // Actions 50001 and 50003 both insert a full new row. They
                                        // differ only in which editor notifications are raised
                                        // below.
                                        if (Convert.ToInt32(Reader3["Action"]) == 50001 || Convert.ToInt32(Reader3["Action"]) == 50003)
                                        {


                                            SQLiteCommand cmdValues = new SQLiteCommand(@"INSERT INTO " + ProceduresTableName + " (AppSpecificID, UserID, AppID, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Double6,Double7,Integer1,Integer2,Integer3, Integer4, Integer5,Integer6,Integer7, String1, String2, String3, String4, String5,String6,String7, Parent,ParentID, Active,Contributor,ObjectID,CalledProcedureID,Commented,Type,IsActive,ServerUTC,ExceptionProcedureID) VALUES (@AppSpecificID, @UserID, @AppID, @ProcedureID, @ProcedureLine, @CommandID, @ObjectNameResolved,@Double1,@Double2, @Double3,@Double4,@Double5,@Double6,@Double7,@Integer1,@Integer2,@Integer3, @Integer4, @Integer5,@Integer6, @Integer7, @String1, @String2, @String3, @String4, @String5,@String6, @String7, @Parent,@ParentID, @Active,@Contributor,@ObjectID,@CalledProcedureID,@Commented,@Type,@IsActive,@ServerUTC,@ExceptionProcedureID)", localConnection);

                                            cmdValues.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            cmdValues.Parameters.AddWithValue("@UserID", ownerUserID);
                                            cmdValues.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            cmdValues.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            cmdValues.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));
                                            cmdValues.Parameters.AddWithValue("@CommandID", Convert.ToInt32(Reader3["CommandID"]));
                                            cmdValues.Parameters.AddWithValue("@ObjectNameResolved", Convert.ToString(Reader3["ObjectNameResolved"]));
                                            cmdValues.Parameters.AddWithValue("@Double1", Convert.ToDouble(Reader3["Double1"]));
                                            cmdValues.Parameters.AddWithValue("@Double2", Convert.ToDouble(Reader3["Double2"]));
                                            cmdValues.Parameters.AddWithValue("@Double3", Convert.ToDouble(Reader3["Double3"]));
                                            cmdValues.Parameters.AddWithValue("@Double4", Convert.ToDouble(Reader3["Double4"]));
                                            cmdValues.Parameters.AddWithValue("@Double5", Convert.ToDouble(Reader3["Double5"]));
                                            cmdValues.Parameters.AddWithValue("@Double6", Convert.ToDouble(Reader3["Double6"]));
                                            cmdValues.Parameters.AddWithValue("@Double7", Convert.ToDouble(Reader3["Double7"]));
                                            cmdValues.Parameters.AddWithValue("@Integer1", Convert.ToInt32(Reader3["Integer1"]));
                                            cmdValues.Parameters.AddWithValue("@Integer2", Convert.ToInt32(Reader3["Integer2"]));
                                            cmdValues.Parameters.AddWithValue("@Integer3", Convert.ToInt32(Reader3["Integer3"]));
                                            cmdValues.Parameters.AddWithValue("@Integer4", Convert.ToInt32(Reader3["Integer4"]));
                                            cmdValues.Parameters.AddWithValue("@Integer5", Convert.ToInt32(Reader3["Integer5"]));
                                            cmdValues.Parameters.AddWithValue("@Integer6", Convert.ToInt32(Reader3["Integer6"]));
                                            cmdValues.Parameters.AddWithValue("@Integer7", Convert.ToInt32(Reader3["Integer7"]));
                                            cmdValues.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                            cmdValues.Parameters.AddWithValue("@String2", Convert.ToString(Reader3["String2"]));
                                            cmdValues.Parameters.AddWithValue("@String3", Convert.ToString(Reader3["String3"]));
                                            cmdValues.Parameters.AddWithValue("@String4", Convert.ToString(Reader3["String4"]));
                                            cmdValues.Parameters.AddWithValue("@String5", Convert.ToString(Reader3["String5"]));
                                            cmdValues.Parameters.AddWithValue("@String6", Convert.ToString(Reader3["String6"]));
                                            cmdValues.Parameters.AddWithValue("@String7", Convert.ToString(Reader3["String7"]));
                                            cmdValues.Parameters.AddWithValue("@Parent", Convert.ToString(Reader3["Parent"]));
                                            cmdValues.Parameters.AddWithValue("@Type", 1);
                                            cmdValues.Parameters.AddWithValue("@IsActive", 1);
                                            cmdValues.Parameters.AddWithValue("@Active", Convert.ToInt32(Reader3["Active"]));
                                            cmdValues.Parameters.AddWithValue("@ExceptionProcedureID", Convert.ToInt32(Reader3["ExceptionProcedureID"]));
                                            cmdValues.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                            cmdValues.Parameters.AddWithValue("@ObjectID", Convert.ToInt32(Reader3["ObjectID"]));
                                            cmdValues.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(Reader3["CalledProcedureID"]));
                                            cmdValues.Parameters.AddWithValue("@Commented", Convert.ToInt32(Reader3["Commented"]));
                                            cmdValues.Parameters.AddWithValue("@ParentID", Convert.ToInt32(Reader3["ParentID"]));
                                            cmdValues.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            cmdValues.Prepare();
                                            // An exception here ends the replay before this
                                            // record's in-memory update, events and media caching
                                            // run. The table row may then exist while the list and
                                            // the editors have not been updated.
                                            cmdValues.ExecuteNonQuery();

                                            // The in-memory list and the editor notifications are
                                            // updated only for callers that set dynamicLines.
                                            // Other callers update only the local table.
                                            if (dynamicLines) //Apps Which Need Separate in memory dictionary should be only in dynamicLines apps
                                            {
                                                // The list is updated only if a list already exists
                                                // under runningAppID. Without one, the table still
                                                // receives the row and the events below still fire.
                                                if (SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningAppID))  //Apps Which Need Separate in memory dictionary
                                                {
                                                    // This copy takes all seven doubles, strings and
                                                    // integers, but it does not set Commented. The
                                                    // 500012 replacement does set it, so a line added
                                                    // here keeps the default Commented value in memory
                                                    // until it is replaced.
                                                    ProcedurelinesClass valuesForInMemoryDictionary = new ProcedurelinesClass();
                                                    valuesForInMemoryDictionary.AppID = Convert.ToInt32(Reader3["AppID"]);
                                                    valuesForInMemoryDictionary.ProcedureID = Convert.ToInt32(Reader3["ProcedureID"]);
                                                    valuesForInMemoryDictionary.ProcedureLine = Convert.ToInt32(Reader3["ProcedureLine"]);
                                                    valuesForInMemoryDictionary.CommandID = Convert.ToInt32(Reader3["CommandID"]);
                                                    valuesForInMemoryDictionary.Double1 = Convert.ToDouble(Reader3["Double1"]);
                                                    valuesForInMemoryDictionary.Double2 = Convert.ToDouble(Reader3["Double2"]);
                                                    valuesForInMemoryDictionary.Double3 = Convert.ToDouble(Reader3["Double3"]);
                                                    valuesForInMemoryDictionary.Double4 = Convert.ToDouble(Reader3["Double4"]);
                                                    valuesForInMemoryDictionary.Double5 = Convert.ToDouble(Reader3["Double5"]);
                                                    valuesForInMemoryDictionary.Double6 = Convert.ToDouble(Reader3["Double6"]);
                                                    valuesForInMemoryDictionary.Double7 = Convert.ToDouble(Reader3["Double7"]);
                                                    valuesForInMemoryDictionary.String1 = Convert.ToString(Reader3["String1"]);
                                                    valuesForInMemoryDictionary.String2 = Convert.ToString(Reader3["String2"]);
                                                    valuesForInMemoryDictionary.String3 = Convert.ToString(Reader3["String3"]);
                                                    valuesForInMemoryDictionary.String4 = Convert.ToString(Reader3["String4"]);
                                                    valuesForInMemoryDictionary.String5 = Convert.ToString(Reader3["String5"]);
                                                    valuesForInMemoryDictionary.String6 = Convert.ToString(Reader3["String6"]);
                                                    valuesForInMemoryDictionary.String7 = Convert.ToString(Reader3["String7"]);
                                                    valuesForInMemoryDictionary.Integer1 = Convert.ToInt32(Reader3["Integer1"]);
                                                    valuesForInMemoryDictionary.Integer2 = Convert.ToInt32(Reader3["Integer2"]);
                                                    valuesForInMemoryDictionary.Integer3 = Convert.ToInt32(Reader3["Integer3"]);
                                                    valuesForInMemoryDictionary.Integer4 = Convert.ToInt32(Reader3["Integer4"]);
                                                    valuesForInMemoryDictionary.Integer5 = Convert.ToInt32(Reader3["Integer5"]);
                                                    valuesForInMemoryDictionary.Integer6 = Convert.ToInt32(Reader3["Integer6"]);
                                                    valuesForInMemoryDictionary.Integer7 = Convert.ToInt32(Reader3["Integer7"]);
                                                    valuesForInMemoryDictionary.parent = Convert.ToString(Reader3["parent"]);
                                                    valuesForInMemoryDictionary.objectNameResolved = Convert.ToString(Reader3["objectNameResolved"]);
                                                    valuesForInMemoryDictionary.ID = Convert.ToInt32(Reader3["ID"]);
                                                    valuesForInMemoryDictionary.Active = Convert.ToInt32(Reader3["Active"]);
                                                    valuesForInMemoryDictionary.IsActive = 1;
                                                    valuesForInMemoryDictionary.CalledProcedureID = Convert.ToInt32(Reader3["CalledProcedureID"]);
                                                    valuesForInMemoryDictionary.ObjectID = Convert.ToInt32(Reader3["ObjectID"]);
                                                    valuesForInMemoryDictionary.ParentID = Convert.ToInt32(Reader3["ParentID"]);
                                                    valuesForInMemoryDictionary.AppSpecificID = Convert.ToInt32(Reader3["AppSpecificID"]);
                                                    valuesForInMemoryDictionary.ExceptionProcedureID = Convert.ToInt32(Reader3["ExceptionProcedureID"]);
                                                    SharedDataStructures.ProcedurelinesDictionary[runningAppID].Add(valuesForInMemoryDictionary);
                                                }

                                                //fire
                                                if (Convert.ToInt32(Reader3["Action"]) == 50003)
                                                {
                                                    // Action 50003 passes ProcedureID and String1 to
                                                    // FireProcedureNameList, the same pair the 50004
                                                    // rename sends. Every later test in this block
                                                    // requires Action 50001, so no line-list or design
                                                    // event fires for 50003.
                                                    CodinglinesEvent.FireProcedureNameList(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToString(Reader3["String1"]), SharedDataStructures.publishedApID);
                                                }
                                                else if(Convert.ToInt32(Reader3["Action"]) == 50001 && Convert.ToInt32(Reader3["ProcedureID"]) != -1 && Convert.ToInt32(Reader3["Contributor"]) == SharedDataStructures.user_id)   // Update Procedure View Designer for My lines
                                                    {
                                                        // For the current user's own lines outside
                                                        // ProcedureID -1, this event fires and then
                                                        // FireProcedureLinesList below fires as well. Such a
                                                        // record raises both events, with the List2 event
                                                        // first.
                                                        CodinglinesEvent.FireProcedureLinesList2(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                                    }
                                                // ProcedureID -1 marks design-object rows. Those
                                                // rows refresh the design object list instead of a
                                                // procedure's line list.
                                                if (Convert.ToInt32(Reader3["Action"]) == 50001 && Convert.ToInt32(Reader3["ProcedureID"]) != -1)   // Update Procedure View Designer/Coding
                                                {
                                                    // For 50001, exactly one of this event and the
                                                    // design-objects event runs, and the choice depends
                                                    // only on whether ProcedureID is -1.
                                                    CodinglinesEvent.FireProcedureLinesList(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                                }
                                                else if( Convert.ToInt32(Reader3["Action"]) == 50001 && Convert.ToInt32(Reader3["ProcedureID"]) == -1)  // Update Design Objects /Coding Design objects
                                                {
                                                    // The design-objects event carries CommandID,
                                                    // ObjectID, the object name and AppID, but not
                                                    // ProcedureID. It fires for every contributor, not
                                                    // only for the current user.
                                                    CodinglinesEvent.FireDesignObjectsList(Convert.ToInt32(Reader3["CommandID"]), Convert.ToInt32(Reader3["ObjectID"]), Convert.ToString(Reader3["objectNameResolved"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                                }
                                            }

                                            // Media is cached after the row is stored, whether or
                                            // not dynamicLines is set.
                                            if (Convert.ToInt32(Reader3["CommandID"]) == 1114 && Convert.ToInt32(Reader3["Integer2"]) == 561)
                                            {
                                                // Change records take their cache time from UTCTime
                                                // and pass it twice, as the full load does with
                                                // ServerUTC. The file name comes from the same
                                                // column under the same CommandID and flag tests as
                                                // in the full load.
                                                cacheFilesToLocal(CacheTableName, Convert.ToString(Reader3["String3"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToInt32(Reader3["UserID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.ifCoding);
                                            }
                                            if (Convert.ToInt32(Reader3["CommandID"]) == 9103 && Convert.ToInt32(Reader3["Integer1"]) == 561)
                                            {
                                                cacheFilesToLocal(CacheTableName, Convert.ToString(Reader3["String1"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToInt32(Reader3["UserID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.ifCoding);
                                            }
                                        }
                                        else if (Convert.ToInt32(Reader3["Action"]) == 500012)
                                        {
                                            // The guards "@ReferenceRow > 0", "@UserID > 0",
                                            // "@AppID > 0" and "@ProcedureLine > 0" compare bound
                                            // values, not columns. If any of them is zero or
                                            // negative, the WHERE clause is false for every row
                                            // and the update touches nothing. The edit is then
                                            // silently skipped, with no error.
                                            String updateLine = "update " + ProceduresTableName + " Set AppID = @AppID, ProcedureID = @ProcedureID,ProcedureLine = @ProcedureLine,CommandID = @CommandID, ObjectNameResolved = @ObjectNameResolved , objectID = @ObjectID,  Double1 = @Double1,Double2 = @Double2,Double3 = @Double3,Double4 = @Double4,Double5 = @Double5,Double6 = @Double6,Double7 = @Double7,Integer1 = @Integer1,Integer2 = @Integer2,Integer3 = @Integer3,Integer4 = @Integer4,Integer5 = @Integer5,Integer6 = @Integer6,Integer7 = @Integer7,String1 = @String1,String2 = @String2,String3 = @String3,String4 = @String4,String5 = @String5,String6 = @String6,String7 = @String7,Parent = @Parent, Active =  @Active,CalledProcedureID = @CalledProcedureID,ExceptionProcedureID = @ExceptionProcedureID,parentID = @ParentID ,AppSpecificID = @AppSpecificID, ServerUTC = @ServerUTC ,Contributor = @Contributor, Commented = @Commented where ProcedureID = @ProcedureID and AppID = @AppID and UserID=" + SharedDataStructures.user_id + " and  AppSpecificID = @ReferenceRow  and @ReferenceRow >0 and @UserID>0 and @AppID > 0 and @ProcedureLine >0 and Type = @Type;";
                                            // UserID in the WHERE clause is written into the text
                                            // from SharedDataStructures.user_id. @UserID is bound
                                            // to ownerUserID and appears only in the "> 0" guard,
                                            // so a zero or negative owner blocks the edit even
                                            // when the current user's id would match.
                                            SQLiteCommand cmdUpdateLine = new SQLiteCommand(updateLine, localConnection);
                                            // Debug.WriteLine runs only in builds with DEBUG
                                            // defined. It prints the statement with its parameter
                                            // names, not the bound values.
                                            Debug.WriteLine(cmdUpdateLine.CommandText);
                                            // AppID is both the new value and a filter through the
                                            // same parameter, so this update can never move a line
                                            // to another app.
                                            cmdUpdateLine.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            // ProcedureID is also set and filtered through one
                                            // parameter. The edit finds a row only if it is
                                            // already in the record's procedure, so a record that
                                            // moves a line to another procedure matches no local
                                            // row.
                                            cmdUpdateLine.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            // ProcedureLine is overwritten with the record's
                                            // value, and no neighbouring rows are shifted. A
                                            // record that changes the number of an edited line can
                                            // leave two lines with the same number. The guard also
                                            // requires this value to be greater than 0.
                                            cmdUpdateLine.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@UserID", ownerUserID);
                                            cmdUpdateLine.Parameters.AddWithValue("@CommandID", Convert.ToInt32(Reader3["CommandID"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@ObjectNameResolved", Convert.ToString(Reader3["ObjectNameResolved"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@ObjectID", Convert.ToInt32(Reader3["ObjectID"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Double1", Convert.ToDouble(Reader3["Double1"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Double2", Convert.ToDouble(Reader3["Double2"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Double3", Convert.ToDouble(Reader3["Double3"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Double4", Convert.ToDouble(Reader3["Double4"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Double5", Convert.ToDouble(Reader3["Double5"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Double6", Convert.ToDouble(Reader3["Double6"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Double7", Convert.ToDouble(Reader3["Double7"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Integer1", Convert.ToInt32(Reader3["Integer1"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Integer2", Convert.ToInt32(Reader3["Integer2"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Integer3", Convert.ToInt32(Reader3["Integer3"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Integer4", Convert.ToInt32(Reader3["Integer4"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Integer5", Convert.ToInt32(Reader3["Integer5"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Integer6", Convert.ToInt32(Reader3["Integer6"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Integer7", Convert.ToInt32(Reader3["Integer7"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@String2", Convert.ToString(Reader3["String2"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@String3", Convert.ToString(Reader3["String3"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@String4", Convert.ToString(Reader3["String4"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@String5", Convert.ToString(Reader3["String5"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@String6", Convert.ToString(Reader3["String6"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@String7", Convert.ToString(Reader3["String7"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Type", 1);
                                            cmdUpdateLine.Parameters.AddWithValue("@Parent", Convert.ToString(Reader3["Parent"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Active", Convert.ToInt32(Reader3["Active"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(Reader3["CalledProcedureID"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@ExceptionProcedureID", Convert.ToInt32(Reader3["ExceptionProcedureID"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@ParentID", Convert.ToInt32(Reader3["ParentID"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                            cmdUpdateLine.Parameters.AddWithValue("@Commented", Convert.ToInt32(Reader3["Commented"]));
                                            // ReferenceRow is the AppSpecificID the line had
                                            // before the edit. Together with Type 1, the
                                            // procedure, app and user filters, only rows carrying
                                            // exactly that id are changed.
                                            cmdUpdateLine.Parameters.AddWithValue("@ReferenceRow", Convert.ToInt32(Reader3["ReferenceRow"]));
                                            cmdUpdateLine.Prepare();
                                            // The affected-row count is discarded. The in-memory
                                            // replacement and the events below run whether or not
                                            // a local row matched, unlike the 50002 branch, which
                                            // checks its count.
                                            cmdUpdateLine.ExecuteNonQuery();

                                            if (dynamicLines)
                                            {
                                                // As in the insert branches, the list is changed
                                                // only when one already exists for runningAppID. The
                                                // events below fire either way.
                                                if (SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningAppID))
                                                {
                                                    ProcedurelinesClass updatedLineForInMemoryDictionary = new ProcedurelinesClass();
                                                    updatedLineForInMemoryDictionary.ProcedureID = Convert.ToInt32(Reader3["ProcedureID"]);
                                                    updatedLineForInMemoryDictionary.ProcedureLine = Convert.ToInt32(Reader3["ProcedureLine"]);
                                                    updatedLineForInMemoryDictionary.CommandID = Convert.ToInt32(Reader3["CommandID"]);
                                                    updatedLineForInMemoryDictionary.Double1 = Convert.ToDouble(Reader3["Double1"]);
                                                    updatedLineForInMemoryDictionary.Double2 = Convert.ToDouble(Reader3["Double2"]);
                                                    updatedLineForInMemoryDictionary.Double3 = Convert.ToDouble(Reader3["Double3"]);
                                                    updatedLineForInMemoryDictionary.Double4 = Convert.ToDouble(Reader3["Double4"]);
                                                    updatedLineForInMemoryDictionary.Double5 = Convert.ToDouble(Reader3["Double5"]);
                                                    updatedLineForInMemoryDictionary.Double6 = Convert.ToDouble(Reader3["Double6"]);
                                                    updatedLineForInMemoryDictionary.Double7 = Convert.ToDouble(Reader3["Double7"]);
                                                    updatedLineForInMemoryDictionary.String1 = Convert.ToString(Reader3["String1"]);
                                                    updatedLineForInMemoryDictionary.String2 = Convert.ToString(Reader3["String2"]);
                                                    updatedLineForInMemoryDictionary.String3 = Convert.ToString(Reader3["String3"]);
                                                    updatedLineForInMemoryDictionary.String4 = Convert.ToString(Reader3["String4"]);
                                                    updatedLineForInMemoryDictionary.String5 = Convert.ToString(Reader3["String5"]);
                                                    updatedLineForInMemoryDictionary.String6 = Convert.ToString(Reader3["String6"]);
                                                    updatedLineForInMemoryDictionary.String7 = Convert.ToString(Reader3["String7"]);
                                                    updatedLineForInMemoryDictionary.Integer1 = Convert.ToInt32(Reader3["Integer1"]);
                                                    updatedLineForInMemoryDictionary.Integer2 = Convert.ToInt32(Reader3["Integer2"]);
                                                    updatedLineForInMemoryDictionary.Integer3 = Convert.ToInt32(Reader3["Integer3"]);
                                                    updatedLineForInMemoryDictionary.Integer4 = Convert.ToInt32(Reader3["Integer4"]);
                                                    updatedLineForInMemoryDictionary.Integer5 = Convert.ToInt32(Reader3["Integer5"]);
                                                    updatedLineForInMemoryDictionary.Integer6 = Convert.ToInt32(Reader3["Integer6"]);
                                                    updatedLineForInMemoryDictionary.Integer7 = Convert.ToInt32(Reader3["Integer7"]);
                                                    updatedLineForInMemoryDictionary.parent = Convert.ToString(Reader3["parent"]);
                                                    updatedLineForInMemoryDictionary.objectNameResolved = Convert.ToString(Reader3["objectNameResolved"]);
                                                    // ID comes from the record and replaces the old
                                                    // line's ID in memory. The local update statement
                                                    // sets no ID column, so the table keeps whatever ID
                                                    // it had.
                                                    updatedLineForInMemoryDictionary.ID = Convert.ToInt32(Reader3["ID"]);
                                                    updatedLineForInMemoryDictionary.Active = Convert.ToInt32(Reader3["Active"]);
                                                    updatedLineForInMemoryDictionary.IsActive = 1;
                                                    updatedLineForInMemoryDictionary.CalledProcedureID = Convert.ToInt32(Reader3["CalledProcedureID"]);
                                                    updatedLineForInMemoryDictionary.ObjectID = Convert.ToInt32(Reader3["ObjectID"]);
                                                    updatedLineForInMemoryDictionary.ParentID = Convert.ToInt32(Reader3["ParentID"]);
                                                    updatedLineForInMemoryDictionary.Commented = Convert.ToInt32(Reader3["Commented"]);
                                                    updatedLineForInMemoryDictionary.AppSpecificID = Convert.ToInt32(Reader3["AppSpecificID"]);
                                                    updatedLineForInMemoryDictionary.ExceptionProcedureID = Convert.ToInt32(Reader3["ExceptionProcedureID"]);

                                                    // The edited row is found by the server's
                                                    // ReferenceRow, which is the AppSpecificID the line
                                                    // had before this edit. The update statement
                                                    // overwrites AppSpecificID with the new value. A
                                                    // second edit to the same line must therefore
                                                    // reference the newer id, or it will match nothing.
                                                    ProcedurelinesClass existingLine = SharedDataStructures.ProcedurelinesDictionary[runningAppID].Where(x => x.AppSpecificID == Convert.ToInt32(Reader3["ReferenceRow"])).FirstOrDefault();
                                                    int existingLineIndex = SharedDataStructures.ProcedurelinesDictionary[runningAppID].IndexOf(existingLine);
                                                    Console.WriteLine(existingLineIndex);
                                                    // IndexOf returns -1 when no in-memory line carries
                                                    // the ReferenceRow. In that case the edit is applied
                                                    // only to the local table and the list is left
                                                    // unchanged. The line is replaced by a new object,
                                                    // so any field not copied above (AppID, for example)
                                                    // takes the default value of ProcedurelinesClass.
                                                    if (existingLineIndex != -1)
                                                    {
                                                        // The new object takes the old one's list position.
                                                        // List order does not change, even when the edit
                                                        // gave the line a different ProcedureLine.
                                                        SharedDataStructures.ProcedurelinesDictionary[runningAppID][existingLineIndex] = updatedLineForInMemoryDictionary;
                                                    }
                                                }
                                                // The Action check repeats the enclosing branch
                                                // condition, so only the ProcedureID test decides
                                                // whether the event fires.
                                                if (Convert.ToInt32(Reader3["Action"]) == 500012 && Convert.ToInt32(Reader3["ProcedureID"]) != -1)
                                                {
                                                    // This event fires for every contributor, and the
                                                    // next one adds FireProcedureLinesList2 for the
                                                    // current user's own lines. The order is the reverse
                                                    // of the 50001 branch, where the List2 event fires
                                                    // first.
                                                    CodinglinesEvent.FireProcedureLinesList(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                                }
                                                if (Convert.ToInt32(Reader3["Action"]) == 500012 && Convert.ToInt32(Reader3["ProcedureID"]) != -1 && Convert.ToInt32(Reader3["Contributor"]) == SharedDataStructures.user_id)   // Update Procedure View Designer for My lines
                                                {
                                                    CodinglinesEvent.FireProcedureLinesList2(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                                }
                                            }

                                            // Media is cached after an edit as well. The file
                                            // named by the edited values is handed to
                                            // cacheFilesToLocal with the record's UTCTime, even if
                                            // the name did not change.
                                            if (Convert.ToInt32(Reader3["CommandID"]) == 1114 && Convert.ToInt32(Reader3["Integer2"]) == 561)
                                            {
                                                cacheFilesToLocal(CacheTableName, Convert.ToString(Reader3["String3"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToInt32(Reader3["UserID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.ifCoding);
                                            }
                                            if (Convert.ToInt32(Reader3["CommandID"]) == 9103 && Convert.ToInt32(Reader3["Integer1"]) == 561)
                                            {
                                                cacheFilesToLocal(CacheTableName, Convert.ToString(Reader3["String1"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToString(Reader3["UTCTime"]), Convert.ToInt32(Reader3["UserID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.ifCoding);
                                            }
                                        }
                                        else if (Convert.ToInt32(Reader3["Action"]) == 500011)
                                        {
                                            // The shift statement is built here but runs only
                                            // after the insert command has been fully bound. The
                                            // order of execution below matters. Every line at or
                                            // after the target position moves down by one before
                                            // the new row is written, so the new row is the only
                                            // one left at that ProcedureLine. If the insert ran
                                            // first, it would be shifted along with its neighbours
                                            // and land one line too low.
                                            String shiftLines = "update " + ProceduresTableName + " Set ProcedureLine= ProcedureLine +1 where ProcedureID = @ProcedureID and AppID = @AppID and UserID=@UserID and ProcedureLine >= @ProcedureLine and Type = 1;";

                                            // This column list does not include
                                            // ExceptionProcedureID, so the local row keeps the
                                            // table default in that column. The in-memory copy
                                            // below does take the record's value.
                                            SQLiteCommand cmdInsertLine = new SQLiteCommand(@"INSERT INTO " + ProceduresTableName + " (AppSpecificID, UserID, AppID, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Double6,Double7,Integer1,Integer2,Integer3, Integer4, Integer5,Integer6,Integer7, String1, String2, String3, String4, String5,String6,String7, Parent,ParentID, Active,Contributor,ObjectID,CalledProcedureID,Commented,Type,IsActive,ServerUTC) VALUES (@AppSpecificID, @UserID, @AppID, @ProcedureID, @ProcedureLine, @CommandID, @ObjectNameResolved,@Double1,@Double2, @Double3,@Double4,@Double5,@Double6,@Double7,@Integer1,@Integer2,@Integer3, @Integer4, @Integer5,@Integer6, @Integer7, @String1, @String2, @String3, @String4, @String5,@String6, @String7, @Parent,@ParentID, @Active,@Contributor,@ObjectID,@CalledProcedureID,@Commented,@Type,@IsActive,@ServerUTC)", localConnection);

                                            cmdInsertLine.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@UserID", ownerUserID);
                                            cmdInsertLine.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));
                                            cmdInsertLine.Parameters.AddWithValue("@CommandID", Convert.ToInt32(Reader3["CommandID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@ObjectNameResolved", Convert.ToString(Reader3["ObjectNameResolved"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Double1", Convert.ToDouble(Reader3["Double1"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Double2", Convert.ToDouble(Reader3["Double2"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Double3", Convert.ToDouble(Reader3["Double3"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Double4", Convert.ToDouble(Reader3["Double4"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Double5", Convert.ToDouble(Reader3["Double5"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Double6", Convert.ToDouble(Reader3["Double6"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Double7", Convert.ToDouble(Reader3["Double7"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Integer1", Convert.ToInt32(Reader3["Integer1"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Integer2", Convert.ToInt32(Reader3["Integer2"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Integer3", Convert.ToInt32(Reader3["Integer3"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Integer4", Convert.ToInt32(Reader3["Integer4"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Integer5", Convert.ToInt32(Reader3["Integer5"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Integer6", Convert.ToInt32(Reader3["Integer6"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Integer7", Convert.ToInt32(Reader3["Integer7"]));
                                            cmdInsertLine.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                            cmdInsertLine.Parameters.AddWithValue("@String2", Convert.ToString(Reader3["String2"]));
                                            cmdInsertLine.Parameters.AddWithValue("@String3", Convert.ToString(Reader3["String3"]));
                                            cmdInsertLine.Parameters.AddWithValue("@String4", Convert.ToString(Reader3["String4"]));
                                            cmdInsertLine.Parameters.AddWithValue("@String5", Convert.ToString(Reader3["String5"]));
                                            cmdInsertLine.Parameters.AddWithValue("@String6", Convert.ToString(Reader3["String6"]));
                                            cmdInsertLine.Parameters.AddWithValue("@String7", Convert.ToString(Reader3["String7"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Parent", Convert.ToString(Reader3["Parent"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Type", 1);
                                            cmdInsertLine.Parameters.AddWithValue("@IsActive", 1);
                                            cmdInsertLine.Parameters.AddWithValue("@Active", Convert.ToInt32(Reader3["Active"]));
                                            cmdInsertLine.Parameters.AddWithValue("@ExceptionProcedureID", Convert.ToInt32(Reader3["ExceptionProcedureID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                            cmdInsertLine.Parameters.AddWithValue("@ObjectID", Convert.ToInt32(Reader3["ObjectID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(Reader3["CalledProcedureID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@Commented", Convert.ToInt32(Reader3["Commented"]));
                                            cmdInsertLine.Parameters.AddWithValue("@ParentID", Convert.ToInt32(Reader3["ParentID"]));
                                            cmdInsertLine.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            // Prepare only compiles the insert and writes nothing.
                                            // The row is written only when ExecuteNonQuery runs,
                                            // after the shift.
                                            cmdInsertLine.Prepare();

                                            // The shift filters on SharedDataStructures.user_id,
                                            // while the inserted row carries ownerUserID. The two
                                            // are equal only when the caller passed no owner or
                                            // passed the current user's id.
                                            SQLiteCommand cmdShiftLines = new SQLiteCommand(shiftLines, localConnection);
                                            cmdShiftLines.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            cmdShiftLines.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            cmdShiftLines.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                                            cmdShiftLines.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));
                                            cmdShiftLines.ExecuteNonQuery();
                                            // The insert runs after the shift; see the note on the
                                            // shift statement above.
                                            cmdInsertLine.ExecuteNonQuery();

                                            if (dynamicLines)
                                            {
                                                // The table has already been shifted at this point.
                                                // The list is renumbered and extended only if it
                                                // exists, and the line-list event below fires either
                                                // way.
                                                if (SharedDataStructures.ProcedurelinesDictionary.ContainsKey(runningAppID))
                                                {
                                                    // The in-memory list is renumbered the same way as
                                                    // the local table, and before the new line is added.
                                                    // The new line's own ProcedureLine therefore stays
                                                    // as received from the server. ToList takes a
                                                    // snapshot so that ForEach mutates the items and not
                                                    // the sequence being enumerated.
                                                    SharedDataStructures.ProcedurelinesDictionary[runningAppID].Where(x => x.ProcedureID == Convert.ToInt32(Reader3["ProcedureID"]) && x.ProcedureLine >= Convert.ToInt32(Reader3["ProcedureLine"])).ToList().ForEach(y => y.ProcedureLine = y.ProcedureLine + 1);

                                                    // The new in-memory line sets AppID but not
                                                    // Commented, so it keeps the default Commented value
                                                    // until a later edit replaces it.
                                                    ProcedurelinesClass insertedLineForInMemoryDictionary = new ProcedurelinesClass();
                                                    insertedLineForInMemoryDictionary.AppID = Convert.ToInt32(Reader3["AppID"]);
                                                    insertedLineForInMemoryDictionary.ProcedureID = Convert.ToInt32(Reader3["ProcedureID"]);
                                                    insertedLineForInMemoryDictionary.ProcedureLine = Convert.ToInt32(Reader3["ProcedureLine"]);
                                                    insertedLineForInMemoryDictionary.CommandID = Convert.ToInt32(Reader3["CommandID"]);
                                                    insertedLineForInMemoryDictionary.Double1 = Convert.ToDouble(Reader3["Double1"]);
                                                    insertedLineForInMemoryDictionary.Double2 = Convert.ToDouble(Reader3["Double2"]);
                                                    insertedLineForInMemoryDictionary.Double3 = Convert.ToDouble(Reader3["Double3"]);
                                                    insertedLineForInMemoryDictionary.Double4 = Convert.ToDouble(Reader3["Double4"]);
                                                    insertedLineForInMemoryDictionary.Double5 = Convert.ToDouble(Reader3["Double5"]);
                                                    insertedLineForInMemoryDictionary.Double6 = Convert.ToDouble(Reader3["Double6"]);
                                                    insertedLineForInMemoryDictionary.Double7 = Convert.ToDouble(Reader3["Double7"]);
                                                    insertedLineForInMemoryDictionary.String1 = Convert.ToString(Reader3["String1"]);
                                                    insertedLineForInMemoryDictionary.String2 = Convert.ToString(Reader3["String2"]);
                                                    insertedLineForInMemoryDictionary.String3 = Convert.ToString(Reader3["String3"]);
                                                    insertedLineForInMemoryDictionary.String4 = Convert.ToString(Reader3["String4"]);
                                                    insertedLineForInMemoryDictionary.String5 = Convert.ToString(Reader3["String5"]);
                                                    insertedLineForInMemoryDictionary.String6 = Convert.ToString(Reader3["String6"]);
                                                    insertedLineForInMemoryDictionary.String7 = Convert.ToString(Reader3["String7"]);
                                                    insertedLineForInMemoryDictionary.Integer1 = Convert.ToInt32(Reader3["Integer1"]);
                                                    insertedLineForInMemoryDictionary.Integer2 = Convert.ToInt32(Reader3["Integer2"]);
                                                    insertedLineForInMemoryDictionary.Integer3 = Convert.ToInt32(Reader3["Integer3"]);
                                                    insertedLineForInMemoryDictionary.Integer4 = Convert.ToInt32(Reader3["Integer4"]);
                                                    insertedLineForInMemoryDictionary.Integer5 = Convert.ToInt32(Reader3["Integer5"]);
                                                    insertedLineForInMemoryDictionary.Integer6 = Convert.ToInt32(Reader3["Integer6"]);
                                                    insertedLineForInMemoryDictionary.Integer7 = Convert.ToInt32(Reader3["Integer7"]);
                                                    insertedLineForInMemoryDictionary.parent = Convert.ToString(Reader3["parent"]);
                                                    insertedLineForInMemoryDictionary.objectNameResolved = Convert.ToString(Reader3["objectNameResolved"]);
                                                    insertedLineForInMemoryDictionary.ID = Convert.ToInt32(Reader3["ID"]);
                                                    insertedLineForInMemoryDictionary.Active = Convert.ToInt32(Reader3["Active"]);
                                                    insertedLineForInMemoryDictionary.IsActive = 1;
                                                    insertedLineForInMemoryDictionary.CalledProcedureID = Convert.ToInt32(Reader3["CalledProcedureID"]);
                                                    insertedLineForInMemoryDictionary.ObjectID = Convert.ToInt32(Reader3["ObjectID"]);
                                                    insertedLineForInMemoryDictionary.ParentID = Convert.ToInt32(Reader3["ParentID"]);
                                                    insertedLineForInMemoryDictionary.AppSpecificID = Convert.ToInt32(Reader3["AppSpecificID"]);
                                                    insertedLineForInMemoryDictionary.ExceptionProcedureID = Convert.ToInt32(Reader3["ExceptionProcedureID"]);
                                                    SharedDataStructures.ProcedurelinesDictionary[runningAppID].Add(insertedLineForInMemoryDictionary);
                                                }
                                                // Editors refresh for every contributor on insert.
                                                // Design-object rows (ProcedureID -1) raise no event
                                                // here.
                                                if (Convert.ToInt32(Reader3["ProcedureID"]) != -1)
                                                {
                                                    CodinglinesEvent.FireProcedureLinesList(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                                }
                                            }
                                        }
                                        //Comment Dynamic Lines from history (volume is less)
                                        else if (Convert.ToInt32(Reader3["Action"]) == 40001)
                                        {
                                            // Only the Commented flag and the id and time stamp
                                            // change. ProcedureLine is left alone, so commenting
                                            // never renumbers anything, and the in-memory list is
                                            // not touched in this branch.
                                            String comment = "update " + ProceduresTableName + " set Commented= @Commented, AppSpecificID = @AppSpecificID, ServerUTC = @ServerUTC where AppID = @AppID and UserID=@UserID and ProcedureID = @ProcedureID and UserID=@UserID and AppSpecificID = @ReferenceRow and Type = 1;";
                                            // UserID=@UserID appears twice in the WHERE clause.
                                            // Both bind the same value, so the repeat does not
                                            // change which rows match. AppSpecificID moves to the
                                            // record's id, as in the edit branch, so a later
                                            // record for this line must name the new id.
                                            SQLiteCommand comment2 = new SQLiteCommand(comment, localConnection);
                                            // Commented takes whatever value the record holds. The
                                            // same Action can therefore set the flag or clear it,
                                            // depending on what the server sends.
                                            comment2.Parameters.AddWithValue("@Commented", Convert.ToInt32(Reader3["Commented"]));
                                            comment2.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            comment2.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            comment2.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            comment2.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                                            comment2.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            comment2.Parameters.AddWithValue("@ReferenceRow", Convert.ToInt32(Reader3["ReferenceRow"]));

                                            // The affected-row count is not used. A comment for a
                                            // row that is missing locally is a silent no-op.
                                            int commentNo = comment2.ExecuteNonQuery();

                                            // Only the general line-list event fires for comment
                                            // changes. FireProcedureLinesList2 and the
                                            // design-objects event are not raised, even for
                                            // ProcedureID -1 rows.
                                            if (dynamicLines)
                                            {
                                                // The lines list refreshes even when the update
                                                // matched no row.
                                                CodinglinesEvent.FireProcedureLinesList(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                            }
                                        }
                                        //UnComment Dynamic Lines from history (volume is less)
                                        else if (Convert.ToInt32(Reader3["Action"]) == 50002)
                                        {
                                            // The row is matched by its old AppSpecificID
                                            // (ReferenceRow) and gets the record's new
                                            // AppSpecificID in the same statement. This keeps the
                                            // row's id in step with the server's change sequence.
                                            String UnComment = "update " + ProceduresTableName + " set IsActive=0, AppSpecificID = @AppSpecificID, ServerUTC = @ServerUTC where AppID = @AppID and UserID=@UserID and ProcedureID = @ProcedureID and UserID=@UserID and AppSpecificID = @ReferenceRow and Type = 1;";
                                            // Lines after the affected one move up by one so the
                                            // numbering stays gap-free. For example, if line 4 is
                                            // affected, lines 5, 6 and 7 become 4, 5 and 6.
                                            String DeletePAramsAfterUnComment = "update " + ProceduresTableName + " Set ProcedureLine = ProcedureLine -1 where ProcedureID = @ProcedureID and AppID = @AppID and UserID=@UserID and ProcedureLine > @ProcedureLine and Type = 1;";
                                            SQLiteCommand UnComment2 = new SQLiteCommand(UnComment, localConnection);
                                            // As in the edit and comment branches, the row's
                                            // AppSpecificID moves to the record's new id. A later
                                            // record can find this row only through that new id.
                                            UnComment2.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            UnComment2.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            UnComment2.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            UnComment2.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                                            UnComment2.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            // ReferenceRow alone picks the row within the
                                            // procedure. The record's ProcedureLine is not used to
                                            // find the row; it only sets the boundary for the
                                            // renumbering below.
                                            UnComment2.Parameters.AddWithValue("@ReferenceRow", Convert.ToInt32(Reader3["ReferenceRow"]));

                                            int UnCommentNo = UnComment2.ExecuteNonQuery();

                                            // The in-memory IsActive is cleared whether or not the
                                            // table update matched a row. The renumbering, by
                                            // contrast, waits for a nonzero count.
                                            if (dynamicLines)
                                            {
                                                // This indexes the dictionary directly by
                                                // runningAppID with no ContainsKey check. It throws
                                                // KeyNotFoundException when dynamicLines is set but
                                                // no list exists for the running app. The other
                                                // branches do check for the key first.
                                                SharedDataStructures.ProcedurelinesDictionary[runningAppID].Where(x => x.AppSpecificID == Convert.ToInt32(Reader3["ReferenceRow"])).ToList().ForEach(y => y.IsActive = 0);
                                                // Only lines contributed by the current user trigger
                                                // a refresh in this branch.
                                                if (Convert.ToInt32(Reader3["ProcedureID"]) != -1 && Convert.ToInt32(Reader3["Contributor"]) == SharedDataStructures.user_id)   // Update Procedure View Designer for My lines
                                                {
                                                    // Deactivation raises the general line-list event,
                                                    // not FireProcedureLinesList2, and fires nothing for
                                                    // rows with ProcedureID -1.
                                                    CodinglinesEvent.FireProcedureLinesList(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                                }
                                            }

                                            // The renumbering runs only when the first statement
                                            // changed at least one row. This keeps a repeated or
                                            // unmatched record from closing a gap that was never
                                            // opened.
                                            if (UnCommentNo != 0)
                                            {
                                                // Renumbering is limited to the same procedure, app,
                                                // current user and Type 1, the same scope the 500011
                                                // shift uses, so rows of other owners or Types keep
                                                // their numbers.
                                                SQLiteCommand forDeletePAramsAfterUnComment = new SQLiteCommand(DeletePAramsAfterUnComment, localConnection);
                                                forDeletePAramsAfterUnComment.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                                forDeletePAramsAfterUnComment.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                                forDeletePAramsAfterUnComment.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                                                // The boundary comes from the record and is not read
                                                // from the updated row. The record's ProcedureLine
                                                // must equal the row's stored line, or a different
                                                // range of lines moves up.
                                                forDeletePAramsAfterUnComment.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));

                                                forDeletePAramsAfterUnComment.ExecuteNonQuery();
                                                // The in-memory shift runs only after a matched
                                                // table update, which keeps the list and the table
                                                // in step. The deactivated in-memory line itself
                                                // keeps its number, because its ProcedureLine is not
                                                // greater than the boundary.
                                                if (dynamicLines)
                                                {
                                                    // In-memory lines after the affected one move up
                                                    // by one, as in the local table.
                                                    SharedDataStructures.ProcedurelinesDictionary[runningAppID].Where(x => x.ProcedureID == Convert.ToInt32(Reader3["ProcedureID"]) && x.ProcedureLine > Convert.ToInt32(Reader3["ProcedureLine"])).ToList().ForEach(y => y.ProcedureLine = y.ProcedureLine - 1);
                                                    // A child declaration names its parent's ObjectID
                                                    // in ParentID, so children of a removed declaration
                                                    // are matched by the record's ObjectID.
                                                    if (Convert.ToInt32(Reader3["ProcedureID"]) == -1)
                                                    {
                                                        // Only direct children are deactivated. A child's
                                                        // own children, whose ParentID names the child's
                                                        // ObjectID, stay active. The ParentID > 0 test keeps
                                                        // top-level declarations from matching when the
                                                        // record's ObjectID is 0. Only in-memory lines
                                                        // change here; the children's table rows keep
                                                        // IsActive as it was.
                                                        SharedDataStructures.ProcedurelinesDictionary[runningAppID].Where(x => x.ProcedureID == -1 && x.ParentID > 0 && x.ParentID == Convert.ToInt32(Reader3["ObjectID"])).ToList().ForEach(y => y.IsActive = 0);
                                                    }
                                                }
                                            }
                                        }
                                        else if (Convert.ToInt32(Reader3["Action"]) == 50004)
                                        {
                                            // A rename targets the header row of the procedure,
                                            // which is the row with ProcedureLine 0. The body
                                            // lines keep their own String1.
                                            String renameProcedure = "update " + ProceduresTableName + " Set String1 = @String1, AppSpecificID = @AppSpecificID,CalledProcedureID = @CalledProcedureID,ServerUTC = @ServerUTC ,Contributor = @Contributor where ProcedureID = @ProcedureID and AppID = @AppID and UserID=" + SharedDataStructures.user_id + " and ProcedureLine = 0 and Type = 1;";

                                            SQLiteCommand cmdRenameProcedure = new SQLiteCommand(renameProcedure, localConnection);

                                            Debug.WriteLine(cmdRenameProcedure.CommandText);
                                            cmdRenameProcedure.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                            // The header row also takes the record's
                                            // AppSpecificID, CalledProcedureID and Contributor, so
                                            // a rename changes more than String1.
                                            cmdRenameProcedure.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            cmdRenameProcedure.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(Reader3["CalledProcedureID"]));
                                            cmdRenameProcedure.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            cmdRenameProcedure.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                            cmdRenameProcedure.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            cmdRenameProcedure.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            cmdRenameProcedure.Prepare();
                                            cmdRenameProcedure.ExecuteNonQuery();
                                            // Only the name list is refreshed. The in-memory lines
                                            // are not changed here, so an in-memory header line
                                            // keeps its old String1.
                                            if (dynamicLines)
                                            {
                                                CodinglinesEvent.FireProcedureNameList(Convert.ToInt32(Reader3["ProcedureID"]), Convert.ToString(Reader3["String1"]), SharedDataStructures.publishedApID);
                                            }
                                        }
                                        else if (Convert.ToInt32(Reader3["Action"]) == 50005)
                                        {
                                            // This matches on ProcedureLine and active = 1 but not
                                            // on Type. Any active row at that position in the
                                            // procedure gets the new CalledProcedureID.
                                            String updateParams = "update " + ProceduresTableName + " Set CalledProcedureID=  @CalledProcedureID, AppSpecificID = @AppSpecificID, Contributor =  @Contributor, ServerUTC = @ServerUTC where ProcedureID = @ProcedureID and AppID = @AppID and UserID=@UserID and ProcedureLine = @ProcedureLine and active = 1;";
                                            // @UserID is bound to the current user. The record's
                                            // Contributor becomes the row's Contributor alongside
                                            // the new CalledProcedureID.
                                            SQLiteCommand forUpdateParams = new SQLiteCommand(updateParams, localConnection);
                                            forUpdateParams.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(Reader3["CalledProcedureID"]));
                                            forUpdateParams.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            forUpdateParams.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                            forUpdateParams.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            forUpdateParams.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(Reader3["ProcedureID"]));
                                            forUpdateParams.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            forUpdateParams.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                                            // The line is found by its position only. The update
                                            // therefore hits whichever active line holds that
                                            // number after the shifts earlier records in this same
                                            // run have already made.
                                            forUpdateParams.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(Reader3["ProcedureLine"]));
                                            forUpdateParams.ExecuteNonQuery();
                                            // The in-memory list is not updated in this branch, so
                                            // in-memory lines keep their previous
                                            // CalledProcedureID.
                                            if (dynamicLines)
                                            {
                                                // The event is keyed by the called procedure, not by
                                                // the procedure that holds the line.
                                                CodinglinesEvent.FireDesignEventsList(Convert.ToInt32(Reader3["CalledProcedureID"]));
                                            }
                                        }
                                        else if (Convert.ToInt32(Reader3["Action"]) == 50007)
                                        {
                                            // Action 50007 always writes to ProcedureID 0, line 0,
                                            // of the app, whatever ProcedureID the record carries.
                                            // Only rows with active = 1 are changed, so an
                                            // inactive header row is left as it is.
                                            String update3 = "update " + ProceduresTableName + " Set String1 = @String1, AppSpecificID = @AppSpecificID,Contributor = @Contributor, ServerUTC = @ServerUTC where ProcedureID = 0 and AppID = @AppID and UserID=" + SharedDataStructures.user_id + " and UserID>0 and AppID > 0 and ProcedureLine = 0 and active = 1;";

                                            // No row is created when the header row is missing,
                                            // because the update then simply matches nothing.
                                            // Since the user id is written into the text next to
                                            // UserID>0, a current user id of 0 matches no row.
                                            // AppID > 0 tests the column.
                                            SQLiteCommand insert3 = new SQLiteCommand(update3, localConnection);

                                            Debug.WriteLine(insert3.CommandText);
                                            insert3.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                            insert3.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            insert3.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                            insert3.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            insert3.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            // Neither the in-memory list nor any editor event is
                                            // touched for Action 50007. Only the table changes.
                                            insert3.ExecuteNonQuery();
                                        }
                                        else if (Convert.ToInt32(Reader3["Action"]) == 500015 && Convert.ToInt32(Reader3["ProcedureID"]) == -1)
                                        {
                                            // Object updates are keyed by ObjectID and CommandID
                                            // under ProcedureID -1, not by AppSpecificID. Every
                                            // Type 1 row for that object and command is
                                            // overwritten.
                                            String update = "update " + ProceduresTableName + " Set ObjectNameResolved = @ObjectNameResolved , objectID = @ObjectID,  Double1 = @Double1,Double2 = @Double2,Double3 = @Double3,Double4 = @Double4,Double5 = @Double5,Double6 = @Double6,Double7 = @Double7,Integer1 = @Integer1,Integer2 = @Integer2,Integer3 = @Integer3,Integer4 = @Integer4,Integer5 = @Integer5,Integer6 = @Integer6,Integer7 = @Integer7,String1 = @String1,String2 = @String2,String3 = @String3,String4 = @String4,String5 = @String5,String6 = @String6,String7 = @String7,Parent = @Parent, Active =  @Active,CalledProcedureID = @CalledProcedureID,ExceptionProcedureID = @ExceptionProcedureID,parentID = @ParentID ,AppSpecificID = @AppSpecificID, ServerUTC = @ServerUTC ,Contributor = @Contributor where ProcedureID = -1 and AppID = @AppID and UserID=" + SharedDataStructures.user_id + " and ObjectID = @ObjectID and CommandID = @CommandID and Type = @Type;";

                                            // ProcedureID, ProcedureLine, CommandID, AppID, Type,
                                            // Commented and IsActive keep their values. Every
                                            // other content column is replaced from the record on
                                            // each matched row.
                                            SQLiteCommand insert3 = new SQLiteCommand(update, localConnection);

                                            Debug.WriteLine(insert3.CommandText);
                                            // Every matched row receives the same AppSpecificID.
                                            // If several rows share the ObjectID and CommandID,
                                            // they end up with equal ids, and a later ReferenceRow
                                            // lookup matches all of them.
                                            insert3.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(Reader3["AppSpecificID"]));
                                            insert3.Parameters.AddWithValue("@AppID", Convert.ToInt32(Reader3["AppID"]));
                                            insert3.Parameters.AddWithValue("@CommandID", Convert.ToInt32(Reader3["CommandID"]));
                                            insert3.Parameters.AddWithValue("@ObjectNameResolved", Convert.ToString(Reader3["ObjectNameResolved"]));
                                            insert3.Parameters.AddWithValue("@Double1", Convert.ToDouble(Reader3["Double1"]));
                                            insert3.Parameters.AddWithValue("@Double2", Convert.ToDouble(Reader3["Double2"]));
                                            insert3.Parameters.AddWithValue("@Double3", Convert.ToDouble(Reader3["Double3"]));
                                            insert3.Parameters.AddWithValue("@Double4", Convert.ToDouble(Reader3["Double4"]));
                                            insert3.Parameters.AddWithValue("@Double5", Convert.ToDouble(Reader3["Double5"]));
                                            insert3.Parameters.AddWithValue("@Double6", Convert.ToDouble(Reader3["Double6"]));
                                            insert3.Parameters.AddWithValue("@Double7", Convert.ToDouble(Reader3["Double7"]));
                                            insert3.Parameters.AddWithValue("@Integer1", Convert.ToInt32(Reader3["Integer1"]));
                                            insert3.Parameters.AddWithValue("@Integer2", Convert.ToInt32(Reader3["Integer2"]));
                                            insert3.Parameters.AddWithValue("@Integer3", Convert.ToInt32(Reader3["Integer3"]));
                                            insert3.Parameters.AddWithValue("@Integer4", Convert.ToInt32(Reader3["Integer4"]));
                                            insert3.Parameters.AddWithValue("@Integer5", Convert.ToInt32(Reader3["Integer5"]));
                                            insert3.Parameters.AddWithValue("@Integer6", Convert.ToInt32(Reader3["Integer6"]));
                                            insert3.Parameters.AddWithValue("@Integer7", Convert.ToInt32(Reader3["Integer7"]));
                                            insert3.Parameters.AddWithValue("@String1", Convert.ToString(Reader3["String1"]));
                                            insert3.Parameters.AddWithValue("@String2", Convert.ToString(Reader3["String2"]));
                                            insert3.Parameters.AddWithValue("@String3", Convert.ToString(Reader3["String3"]));
                                            insert3.Parameters.AddWithValue("@String4", Convert.ToString(Reader3["String4"]));
                                            insert3.Parameters.AddWithValue("@String5", Convert.ToString(Reader3["String5"]));
                                            insert3.Parameters.AddWithValue("@String6", Convert.ToString(Reader3["String6"]));
                                            insert3.Parameters.AddWithValue("@String7", Convert.ToString(Reader3["String7"]));
                                            insert3.Parameters.AddWithValue("@Parent", Convert.ToString(Reader3["Parent"]));
                                            insert3.Parameters.AddWithValue("@Type", 1);
                                            insert3.Parameters.AddWithValue("@Active", Convert.ToInt32(Reader3["Active"]));
                                            insert3.Parameters.AddWithValue("@ExceptionProcedureID", Convert.ToInt32(Reader3["ExceptionProcedureID"]));
                                            insert3.Parameters.AddWithValue("@Contributor", Convert.ToInt32(Reader3["Contributor"]));
                                            // ObjectID is both set and tested through the same
                                            // parameter, so its value on matched rows cannot
                                            // change.
                                            insert3.Parameters.AddWithValue("@ObjectID", Convert.ToInt32(Reader3["ObjectID"]));
                                            insert3.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(Reader3["CalledProcedureID"]));
                                            insert3.Parameters.AddWithValue("@ParentID", Convert.ToInt32(Reader3["ParentID"]));
                                            insert3.Parameters.AddWithValue("@ServerUTC", Convert.ToString(Reader3["UTCTime"]));
                                            insert3.Prepare();
                                            // The in-memory list is not changed for object
                                            // updates. Only the design-objects event below reports
                                            // them to the editors.
                                            insert3.ExecuteNonQuery();
                                            // The Action and ProcedureID tests repeat the
                                            // enclosing condition, so only dynamicLines decides
                                            // whether the design objects list is refreshed.
                                            if (dynamicLines && Convert.ToInt32(Reader3["Action"]) == 500015 && Convert.ToInt32(Reader3["ProcedureID"]) == -1)   // coding and design
                                            {
                                                CodinglinesEvent.FireDesignObjectsList(Convert.ToInt32(Reader3["CommandID"]), Convert.ToInt32(Reader3["ObjectID"]), Convert.ToString(Reader3["objectNameResolved"]), Convert.ToInt32(Reader3["AppID"]), SharedDataStructures.publishedApID);
                                            }
                                        }


                                        // Every record read from the server advances the returned
                                        // high-water mark, including records whose Action matches
                                        // no branch. The next call's local maximum comes from the
                                        // table, so a skipped record is not fetched again once a
                                        // later record has raised that maximum.
                                        lastAppSpecificId = Math.Max(Convert.ToInt32(Reader3["AppSpecificID"]), lastAppSpecificId);
                                    }
                                }
                                trans.Commit();
                            }
                        }
                    }
                    else
                    {
                        // Nothing is newer on the server, so the current local maximum is returned
                        // unchanged.
                        lastAppSpecificId = localMaxAppSpecificId;
                    }
                }
                // The printed value is the one returned. On the change-record path it is 0 when
                // the query yielded no records, even if the local maximum was higher.
                Console.WriteLine(lastAppSpecificId);
            }
            // The return value is the highest AppSpecificID written or already held locally. It is
            // 0 when neither the server nor the local table has any lines.
            return lastAppSpecificId;
        }
    }
}
