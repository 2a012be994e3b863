/*
 * Copies batches of server rows into a local SQLite table, reads per-user rows from a MySQL
 * server, and queues procedures for launch. FillMtable takes one DataTable, decides per row
 * whether to insert or delete in the local table named by tableName, and does all of this inside
 * one SQLite transaction on localConnection. After the rows it stores the highest TableSpecificID
 * of the batch, with that row's ServerUTC, in the matching FileCache row.
 * fillLocalFileSystemDataTable opens its own MySQL connection and returns either all of a user's
 * desktop rows or only the history rows after a given ID. All three methods read static state from
 * SharedDataStructures, such as user_id, connectionString, ifCoding, publishedApID and
 * AppRegistryList.
 */
using System;
using Folio.SharedDataStructure;
using System.Data.SQLite;
using System.Data;
using MySql.Data.MySqlClient;
using System.Linq;



namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {

        /// <summary>
        /// Applies one batch of server rows to the local SQLite table tableName inside a single
        /// transaction, then records the highest TableSpecificID seen and its ServerUTC in the
        /// FileCache row for this domain and string1. Any exception inside the loop rolls back
        /// every insert and delete of the batch, and the exception is then rethrown to the caller.
        /// </summary>
        void FillMtable(int lastUpdateID, DataTable dt, string tableName, string domainAppName, string inputFromString1, int textType, string encryptionKey)
        {

            // An empty batch does nothing at all: no transaction is opened and the FileCache row
            // keeps its old integer3 and RecentUseTime.
            if (dt.Rows.Count > 0)
            {
                // Each insert command is bound to this transaction, and the single Commit at the
                // end writes the whole batch together. The using block disposes the transaction
                // once Commit or Rollback has run.
                using (SQLiteTransaction forbulktransaction = localConnection.BeginTransaction())
                {
                    try
                    {
                        // The table name is joined into the SQL text because identifiers cannot be
                        // bound as parameters, so tableName must already be a valid local table
                        // with all 36 listed columns. The column list and the VALUES list must
                        // stay in the same order and count; adding a column means adding it in
                        // both places and binding a matching parameter below. The text is built
                        // once and reused for every inserted row.
                        string stm = "INSERT INTO " + tableName + " (DomainResolved," +
                                    "DomainTableID, TableSpecificID, AppUserID, " +
                                    " Boolean1,Boolean2,Boolean3,Boolean4," +
                                    " DateTime1,DateTime2,DateTime3,DateTime4," +
                                    " Double1,Double2, Double3,Double4,  " +
                                    " File1,File2,File3,File4,  " +
                                    " Integer1,Integer2,Integer3, Integer4, " +
                                    " String1, " +
                                    " String2, " +
                                    " String3, " +
                                    " String4, " +
                                    " String5, " +
                                    " String6, " +
                                    " String7, " +
                                    " String8, " +
                                    " String9, " +
                                    " String10, " +
                                    " EntryFromSubapp, ServerUTC) " +


                        " VALUES (" +
                                    " @DomainResolved," +
                                    " @DomainTableID, @TableSpecificID, @AppUserID, " +
                                    " @Boolean1, @Boolean2, @Boolean3, @Boolean4, " +
                                    " @DateTime1, @DateTime2, @DateTime3, @DateTime4," +
                                    " @Double1,@Double2, @Double3,@Double4,  " +
                                    " @File1,@File2,@File3,@File4, " +
                                    " @Integer1,@Integer2,@Integer3, @Integer4, " +
                                    " @String1," +
                                    " @String2, " +
                                    " @String3, " +
                                    " @String4, " +
                                    " @String5, " +
                                    " @String6," +
                                    " @String7, " +
                                    " @String8, " +
                                    " @String9, " +
                                    " @String10, " +
                                    " @EntryFromSubapp, @ServerUTC) ";

                        // The tracking starts at 0, so only a positive TableSpecificID can move
                        // it. If no row in the batch has one, the FileCache update below is
                        // skipped.
                        int maxTableSpecificID = 0;
                        string? latestServerUTC = null;
                        foreach (DataRow dr in dt.Rows)
                        {
                            int actionID = 0;
                            // With lastUpdateID 0 the ActionID column is never read, so a first
                            // full load may come without that column and every row is inserted.
                            // With any other value each row must carry ActionID. Actions other
                            // than 1 and 99 leave the local table unchanged for that row.
                            if (lastUpdateID == 0)
                            { actionID = 1; }
                            else
                            { actionID = Convert.ToInt32(dr["ActionID"]); }

                            // This check runs before the action is handled, so deleted rows and
                            // rows with other actions still move the maximum forward. Example: IDs
                            // 5, 9, 7 leave the maximum at 9 with the ServerUTC of the row with ID
                            // 9; a later row with ID 9 again does not replace it, because the test
                            // is strictly greater.
                            if (Convert.ToInt32(dr["TableSpecificID"]) > maxTableSpecificID)
                            {
                                maxTableSpecificID = Convert.ToInt32(dr["TableSpecificID"]);
                                // Convert.ToString turns a DBNull ServerUTC into an empty string,
                                // so RecentUseTime may be written as "" rather than null.
                                latestServerUTC = Convert.ToString(dr["ServerUTC"]);
                            }

                            if (actionID == 1)
                            {
                                // A new command with its own parameter set is created for each
                                // inserted row, so no parameter values carry over from the
                                // previous row.
                                using (SQLiteCommand forbulkinsertcommand = new SQLiteCommand(stm, localConnection))
                                {
                                    forbulkinsertcommand.Transaction = forbulktransaction;

                                    // These four values are converted with no empty check. A
                                    // DBNull in any of them makes Convert.ToInt32 throw
                                    // InvalidCastException, which rolls back the whole batch.
                                    forbulkinsertcommand.Parameters.AddWithValue("@DomainResolved", Convert.ToString(dr["DomainResolved"]));
                                    forbulkinsertcommand.Parameters.AddWithValue("@DomainTableID", Convert.ToInt32(dr["DomainTableID"]));
                                    forbulkinsertcommand.Parameters.AddWithValue("@TableSpecificID", Convert.ToInt32(dr["TableSpecificID"]));
                                    forbulkinsertcommand.Parameters.AddWithValue("@AppUserID", Convert.ToInt32(dr["AppUserID"]));


                                    // DBNull.ToString() returns an empty string, so this test
                                    // treats a database NULL and an empty value alike and binds
                                    // null. Other values are stored as integers; a boolean true
                                    // becomes 1.
                                    if (!string.IsNullOrEmpty(dr["Boolean1"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean1", Convert.ToInt32(dr["Boolean1"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean1", null); }

                                    if (!string.IsNullOrEmpty(dr["Boolean2"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean2", Convert.ToInt32(dr["Boolean2"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean2", null); }


                                    if (!string.IsNullOrEmpty(dr["Boolean3"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean3", Convert.ToInt32(dr["Boolean3"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean3", null); }

                                    if (!string.IsNullOrEmpty(dr["Boolean4"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean4", Convert.ToInt32(dr["Boolean4"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Boolean4", null); }


                                    // Date values are bound as text. If the source column holds
                                    // DateTime values, Convert.ToString formats them with the
                                    // current culture, so the text stored locally depends on the
                                    // machine's culture settings.
                                    if (!string.IsNullOrEmpty(dr["DateTime1"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime1", Convert.ToString(dr["DateTime1"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime1", null); }


                                    if (!string.IsNullOrEmpty(dr["DateTime2"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime2", Convert.ToString(dr["DateTime2"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime2", null); }


                                    if (!string.IsNullOrEmpty(dr["DateTime3"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime3", Convert.ToString(dr["DateTime3"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime3", null); }


                                    if (!string.IsNullOrEmpty(dr["DateTime4"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime4", Convert.ToString(dr["DateTime4"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@DateTime4", null); }


                                    // A value that cannot be turned into a double, such as
                                    // non-numeric text, throws here and rolls back the batch.
                                    // Empty or NULL values are bound as null.
                                    if (!string.IsNullOrEmpty(dr["Double1"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double1", Convert.ToDouble(dr["Double1"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double1", null); }


                                    if (!string.IsNullOrEmpty(dr["Double2"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double2", Convert.ToDouble(dr["Double2"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double2", null); }


                                    if (!string.IsNullOrEmpty(dr["Double3"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double3", Convert.ToDouble(dr["Double3"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double3", null); }


                                    if (!string.IsNullOrEmpty(dr["Double4"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double4", Convert.ToDouble(dr["Double4"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Double4", null); }

                                    // File columns are copied as text and are not checked further;
                                    // empty values become null in the same way as the other
                                    // nullable columns.
                                    if (!string.IsNullOrEmpty(dr["File1"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File1", Convert.ToString(dr["File1"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File1", null); }


                                    if (!string.IsNullOrEmpty(dr["File2"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File2", Convert.ToString(dr["File2"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File2", null); }


                                    if (!string.IsNullOrEmpty(dr["File3"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File3", Convert.ToString(dr["File3"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File3", null); }


                                    if (!string.IsNullOrEmpty(dr["File4"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File4", Convert.ToString(dr["File4"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@File4", null); }


                                    // Convert.ToInt32 throws OverflowException for values outside
                                    // the Int32 range, which aborts and rolls back the batch.
                                    if (!string.IsNullOrEmpty(dr["Integer1"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer1", Convert.ToInt32(dr["Integer1"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer1", null); }


                                    if (!string.IsNullOrEmpty(dr["Integer2"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer2", Convert.ToInt32(dr["Integer2"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer2", null); }

                                    if (!string.IsNullOrEmpty(dr["Integer3"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer3", Convert.ToInt32(dr["Integer3"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer3", null); }


                                    if (!string.IsNullOrEmpty(dr["Integer4"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer4", Convert.ToInt32(dr["Integer4"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@Integer4", null); }

                                    // In encrypted mode String1 to String10 come from the EString1
                                    // to EString10 columns, decrypted with encryptionKey. The
                                    // plain String columns are then not used as data, and an empty
                                    // EString value binds null.
                                    if (textType == Convert.ToInt32(TextType.Encrypted))
                                    {
                                        if (!string.IsNullOrEmpty(dr["EString1"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                // Any exception from DecryptString_AES, for example
                                                // one caused by a wrong key or damaged ciphertext,
                                                // leaves the try block and rolls back every row of
                                                // the batch.
                                                string decrypt1 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString1"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String1", decrypt1);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String1", Convert.ToString(dr["String1"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String1", null); }

                                        // The same rule is applied to String2 through String10
                                        // below: decrypt when EString is present, otherwise bind
                                        // null.
                                        if (!string.IsNullOrEmpty(dr["EString2"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt2 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString2"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String2", decrypt2);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String2", Convert.ToString(dr["String2"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String2", null); }


                                        if (!string.IsNullOrEmpty(dr["EString3"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt3 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString3"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String3", decrypt3);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String3", Convert.ToString(dr["String3"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String3", null); }


                                        if (!string.IsNullOrEmpty(dr["EString4"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt4 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString4"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String4", decrypt4);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String4", Convert.ToString(dr["String4"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String4", null); }

                                        if (!string.IsNullOrEmpty(dr["EString5"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt5 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString5"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String5", decrypt5);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String5", Convert.ToString(dr["String5"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String5", null); }


                                        if (!string.IsNullOrEmpty(dr["EString6"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt6 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString6"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String6", decrypt6);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String6", Convert.ToString(dr["String6"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String6", null); }


                                        if (!string.IsNullOrEmpty(dr["EString7"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt7 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString7"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String7", decrypt7);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String7", Convert.ToString(dr["String7"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String7", null); }


                                        if (!string.IsNullOrEmpty(dr["EString8"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt8 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString8"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String8", decrypt8);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String8", Convert.ToString(dr["String8"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String8", null); }


                                        if (!string.IsNullOrEmpty(dr["EString9"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt9 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString9"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String9", decrypt9);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String9", Convert.ToString(dr["String9"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String9", null); }

                                        if (!string.IsNullOrEmpty(dr["EString10"].ToString()))
                                        {
                                            if (textType == Convert.ToInt32(TextType.Encrypted))
                                            {
                                                string decrypt10 = NewAES.Instance.DecryptString_AES(Convert.ToString(dr["EString10"]), encryptionKey);
                                                forbulkinsertcommand.Parameters.AddWithValue("@String10", decrypt10);
                                            }
                                            else
                                            { forbulkinsertcommand.Parameters.AddWithValue("@String10", Convert.ToString(dr["String10"])); }
                                        }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String10", null); }
                                    }

                                    else
                                    {
                                        // In plain mode the ten String columns are copied as they
                                        // are, and empty strings are stored as null.
                                        if (!string.IsNullOrEmpty(dr["String1"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String1", Convert.ToString(dr["String1"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String1", null); }


                                        if (!string.IsNullOrEmpty(dr["String2"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String2", Convert.ToString(dr["String2"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String2", null); }


                                        if (!string.IsNullOrEmpty(dr["String3"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String3", Convert.ToString(dr["String3"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String3", null); }

                                        if (!string.IsNullOrEmpty(dr["String4"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String4", Convert.ToString(dr["String4"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String4", null); }


                                        if (!string.IsNullOrEmpty(dr["String5"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String5", Convert.ToString(dr["String5"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String5", null); }


                                        if (!string.IsNullOrEmpty(dr["String6"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String6", Convert.ToString(dr["String6"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String6", null); }


                                        if (!string.IsNullOrEmpty(dr["String7"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String7", Convert.ToString(dr["String7"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String7", null); }


                                        if (!string.IsNullOrEmpty(dr["String8"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String8", Convert.ToString(dr["String8"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String8", null); }


                                        if (!string.IsNullOrEmpty(dr["String9"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String9", Convert.ToString(dr["String9"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String9", null); }

                                        if (!string.IsNullOrEmpty(dr["String10"].ToString()))
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String10", Convert.ToString(dr["String10"])); }
                                        else
                                        { forbulkinsertcommand.Parameters.AddWithValue("@String10", null); }


                                    }



                                    // EntryFromSubapp is stored as text, with an empty value bound
                                    // as null.
                                    if (!string.IsNullOrEmpty(dr["EntryFromSubapp"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@EntryFromSubapp", Convert.ToString(dr["EntryFromSubapp"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@EntryFromSubapp", null); }

                                    // The same ServerUTC column also feeds latestServerUTC above.
                                    // Here an empty value becomes null, while the tracked value
                                    // stays as "".
                                    if (!string.IsNullOrEmpty(dr["ServerUTC"].ToString()))
                                    { forbulkinsertcommand.Parameters.AddWithValue("@ServerUTC", Convert.ToString(dr["ServerUTC"])); }
                                    else
                                    { forbulkinsertcommand.Parameters.AddWithValue("@ServerUTC", null); }

                                    // One row is inserted per execution. No duplicate check is
                                    // made here, so whether repeated TableSpecificID or
                                    // DomainTableID values are accepted depends on the local
                                    // table's constraints.
                                    forbulkinsertcommand.ExecuteNonQuery();

                                }
                            }

                            else if (actionID == 99)
                            {
                                // Action 99 removes every local row with the given DomainTableID,
                                // not only one. The value passes through Convert.ToInt32 before it
                                // is joined into the SQL, so only an integer reaches the statement
                                // text. This command reads only the DomainTableID column of the
                                // row.
                                String deleteCommand = "DELETE FROM " + tableName + " where DomainTableID = " + Convert.ToInt32(dr["DomainTableID"]).ToString();
                                using (SQLiteCommand command = new SQLiteCommand(deleteCommand, localConnection))
                                {
                                    command.ExecuteNonQuery();
                                }
                            }

                        }


                        // Runs once per batch, after all rows are handled, so FileCache is written
                        // a single time with the batch maximum.
                        if (maxTableSpecificID > 0)
                        {

                            string updateCommand = null;

                            // The AppID comes from the registry entry whose AppType equals
                            // ifCoding and whose RunningID equals publishedApID. If no entry
                            // matches, FirstOrDefault returns null, reading AppID throws, and the
                            // batch is rolled back.
                            int appID_Integer = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.AppType == SharedDataStructures.ifCoding && x.RunningID == SharedDataStructures.publishedApID).AppID;



                            // When ifCoding is 1 the update also matches UserID, so only the
                            // current user's FileCache row changes. Otherwise every user's row
                            // with the same AppID, domain and string1 is updated. AppID and
                            // user_id are joined into the text as numbers, while domain and
                            // string1 are bound as parameters.
                            if (SharedDataStructures.ifCoding == 1)
                                updateCommand = "UPDATE FileCache SET integer3 = @value1, RecentUseTime = @value2 where " +
                                                "AppID = " + appID_Integer + " and ResolvedDomain=@domainAppName and string1=@inputFromString1" +
                                                " and UserID = " + SharedDataStructures.user_id + " and FileType ='mtable'; ";
                            else
                                updateCommand = "UPDATE FileCache SET integer3 = @value1, RecentUseTime = @value2 where " +
                                                "AppID = " + appID_Integer + " and ResolvedDomain=@domainAppName and string1=@inputFromString1" +
                                                " and FileType ='mtable'; ";


                            // Only FileCache rows with FileType 'mtable' match. If none match, the
                            // UPDATE changes zero rows and no new row is created.
                            using (SQLiteCommand updatecommand = new SQLiteCommand(updateCommand, localConnection))
                            {
                                // integer3 receives the largest TableSpecificID of this batch, and
                                // RecentUseTime receives that row's ServerUTC text.
                                updatecommand.Parameters.AddWithValue("@value1", maxTableSpecificID);
                                updatecommand.Parameters.AddWithValue("@value2", latestServerUTC);
                                updatecommand.Parameters.AddWithValue("@domainAppName", domainAppName);
                                updatecommand.Parameters.AddWithValue("@inputFromString1", inputFromString1);

                                updatecommand.ExecuteNonQueryAsync();
                            }
                        }


                        // Commit is reached only after every insert, every delete and the
                        // FileCache step have run without an exception.
                        forbulktransaction.Commit();

                    }
                    catch
                    {
                        // The exception is rethrown after the rollback, so the caller learns that
                        // the batch was not written.
                        forbulktransaction.Rollback();
                        throw;
                    }
                }


            }
        }

        /// <summary>
        /// Loads one user's desktop rows from MySQL into a DataTable named FileSystemInfo. With
        /// lastUpdateID 0 it reads the full valuesdb.userdesktop table for the user. With any other
        /// value it reads history.userdesktophistory, but only entries whose UserSpecificID is
        /// greater than lastUpdateID. Rows are ordered by UserSpecificID ascending in both cases.
        /// The same zero-or-not split appears in FillMtable, where zero turns every row into an
        /// insert.
        /// </summary>
        DataTable fillLocalFileSystemDataTable(int lastUpdateID, int fillFileSystemAppID, bool dynamicLines = false)
        {
            // The connection is opened for each call and is closed when the using block ends. By
            // then Fill has already loaded every row into memory, so the returned table does not
            // need the connection.
            using (MySqlConnection conn = new MySqlConnection(SharedDataStructures.connectionString))
            {

                conn.Open();
                String localsql = null;

                if (lastUpdateID == 0)
                {
                    // user_id and lastUpdateID are joined into the SQL as text. With lastUpdateID
                    // 0 the filter UserSpecificID > 0 still drops rows whose ID is zero or
                    // negative.
                    localsql = "SELECT * FROM valuesdb.userdesktop WHERE UserID = " + SharedDataStructures.user_id +
                        " and UserSpecificID> " + lastUpdateID.ToString() + " order by UserSpecificID;";
                }
                else
                {
                    // Example: lastUpdateID 40 returns history rows 41, 42 and so on, in that
                    // order, and never row 40 itself.
                    localsql = "SELECT * FROM history.userdesktophistory WHERE UserID = " + SharedDataStructures.user_id +
                        " and UserSpecificID> " + lastUpdateID.ToString() + " order by UserSpecificID;";
                }

                using (var mysqlcmd = new MySqlCommand(localsql, conn))
                {


                    // The adapter runs the query on the already open connection; Fill leaves that
                    // connection open and adds the result columns and rows to dt.
                    MySqlDataAdapter mysqlda = new MySqlDataAdapter(localsql, conn);
                    DataTable dt = new DataTable("FileSystemInfo");
                    mysqlda.Fill(dt);

                    // A query with no matching rows returns an empty DataTable rather than null.
                    return dt;
                }


            }
        }

        /// <summary>
        /// Queues the requested procedure for launch. When publishedApID is not 1000, an entry with
        /// ID -1 is queued first, so it always comes before calledProcedureID in the queue.
        /// </summary>
        public void launchApp(int calledProcedureID)
        {
            if (SharedDataStructures.publishedApID == 1000)
            {
                // With publishedApID 1000 only the requested procedure is queued.
                queueProcedureLines2(calledProcedureID, 0, 0);

            }
            else
            {

                // The order of these two calls fixes the order of the queued entries, so swapping
                // them changes which entry comes first.
                queueProcedureLines2(-1, 0, 0);
                queueProcedureLines2(calledProcedureID, 0, 0);

            }

        }

    }
}
