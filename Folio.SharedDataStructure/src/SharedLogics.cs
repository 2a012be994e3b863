/*
 * Converts numeric codes into property, data-type and operator names, resolves design-object names
 * from the published app's procedure lines, runs queries into a shared row store, and moves files
 * between blob storage and local SQLite cache tables. Query results live in the static
 * SharedDataStructures.hashTable, which maps row numbers from 1 to lists of column values, and in
 * SharedDataStructures.dictionary, which maps column names to indexes.
 * assignReaderValuesToDictionary fills both stores and hands them to matching Reader components,
 * while getReaderValue and getExecutedQueryReaderValue read them back, so a load must come before
 * a read. Blob downloads use either a plain client or one set up for client-side encryption with a
 * Key Vault key. The downloaded bytes go into cache tables whose names come from FileCache
 * lookups, and instance methods reuse the MySQL and SQLite connection fields, opening, closing or
 * reassigning them on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using System.Transactions;
using Azure.Storage.Blobs;
using Azure.Identity;
using Azure.Security.KeyVault.Keys;
using Azure.Security.KeyVault.Keys.Cryptography;
using Azure.Storage;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;
using Azure.Core.Cryptography;



namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Mixes static helpers, which need no instance, with instance methods that use the connection
    /// fields below. Each new instance builds three MySqlConnection objects from
    /// SharedDataStructures.connectionString when it is constructed, but does not open them.
    /// </summary>
    public class SharedLogics
    {
        /// <summary>
        /// Process-wide SignalR helper: insertUserFilesnew calls its UserDesktopAsyncPostApi after
        /// the personal file row is stored and before the transaction is completed.
        /// </summary>
        public static SignalRLogics SignalR = new SignalRLogics();
        public static SharedDataStructures coreShared = new SharedDataStructures();

        public static readonly object lockObject = new object();

        /// <summary>
        /// Column names that assignReaderValuesToDictionary decrypts when it is given an encryption
        /// key. The reader's column name is lowercased before Contains, so entries must stay
        /// lowercase to match. For a matching column, the value is taken from the companion column
        /// whose name is "E" plus the original column name.
        /// </summary>
        public static List<string> mtableStringLists = new List<string>
        {
            "string1",
            "string2",
            "string3",
            "string4",
            "string5",
            "string6",
            "string7",
            "string8",
            "string9",
            "string10",
        };


        /// <summary>
        /// Replaced rather than reused: assignReaderValuesToDictionary assigns a new connection to
        /// this field in its remote-table branch, inside a using so it is disposed afterwards, and
        /// in its Outside DB branch, where it is closed explicitly.
        /// </summary>
        protected MySqlConnection selectCon = new MySqlConnection(SharedDataStructures.connectionString);
        /// <summary>
        /// Each SQLite method here assigns a new connection to this field inside a using block.
        /// After any of them returns, the field refers to a disposed connection, which cannot be
        /// opened again.
        /// </summary>
        public SQLiteConnection localConnection;
        /// <summary>
        /// Shared by getLocalTableName and getLocalTableNameFor1001, which each replace it with a
        /// new command and dispose it after reading.
        /// </summary>
        private SQLiteCommand command;
        /// <summary>
        /// Opened and closed within GetcontactId and insertUserFilesnew. Both expect it to be
        /// closed on entry, because MySqlConnection.Open on a connection that is already open
        /// throws InvalidOperationException.
        /// </summary>
        protected MySqlConnection con = new MySqlConnection(SharedDataStructures.connectionString);
        protected MySqlConnection conInsert = new MySqlConnection(SharedDataStructures.connectionString);
        protected MySqlDataReader reader;
        protected MySqlDataReader reader3;
        protected MySqlDataReader MySqlreader2;
        protected MySqlCommand cmd;
        protected MySqlCommand command3;
        protected MySqlCommand command2;
        protected MySqlConnection conTemp;
        /// <summary>
        /// Static, so it holds the client from the most recent video download made by
        /// DownloadFromStreamDecryptedAsync, whoever the caller was. Non-video downloads leave it
        /// unchanged.
        /// </summary>
        public static BlobClient blockBlob;

        /// <summary>
        /// The format has year, month, day, 24-hour hour, minute, second and four fractional-second
        /// digits, giving 18 digits with no separators. As long as the year has four digits, such
        /// strings sort as text in time order.
        /// </summary>
        public static string GetTimestamp(DateTime value)
        {
            return value.ToString("yyyyMMddHHmmssffff");
        }

        /// <summary>
        /// Looks up two variable names through the published app's procedure lines (ProcedureID -1,
        /// CommandID 7004, matched on ObjectID) and reads the integer value of the first variable
        /// as the company id. It then gets a contact id from the accounting.GetContactID stored
        /// procedure and writes it into the second variable. Nothing is returned, so the result
        /// reaches the app only through that variable.
        /// </summary>
        public void GetcontactId(int companyVariableID,int variableID)
        {
            string companyVariableName;
            // Both name lookups expect a matching line. When none exists, FirstOrDefault yields
            // null and reading objectNameResolved throws NullReferenceException before the
            // database is touched.
            companyVariableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == companyVariableID).objectNameResolved;

            var translatedVariableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == variableID).objectNameResolved;
            // The variable must be an integer variable (VariableTypeInteger 1) of the published
            // app, and Convert.ToInt32 turns its IntegerValue into the stored procedure's input.
            // If the variable is missing, this line throws just as the lookups above do.
            int companyId = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == companyVariableName && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            int contactId = 0;
            con.Open();
            cmd = new MySqlCommand("accounting.GetContactID", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new MySqlParameter("CompanyIDIn", companyId));
            cmd.Parameters.Add(new MySqlParameter("@ContactIDOut", MySqlDbType.Int32));
            // The output direction must be set before ExecuteNonQuery so that the provider reads
            // the procedure's out value back into this parameter.
            cmd.Parameters["@ContactIDOut"].Direction = ParameterDirection.Output;
            cmd.ExecuteNonQuery();

            // The cast to int needs the provider to return a boxed Int32. A NULL output comes back
            // as DBNull, and the cast then throws InvalidCastException.
            contactId = (int)cmd.Parameters["@ContactIDOut"].Value;
            con.Close();
            // When the second variable's resolved name is null or empty, the fetched contact id is
            // discarded.
            if (!String.IsNullOrEmpty(translatedVariableName))
            {
                FolioSql.UpdateToAppVariable(translatedVariableName, contactId, SharedDataStructures.publishedApID, 1, false);
            }
        }

        /// <summary>
        /// Three independent lookups, one per argument: propertyId fills property, integer2 fills
        /// dataType and integer3 fills dataValue. An unmapped code, including the default 0, leaves
        /// its field null, and events is never set here. The same number means different things by
        /// position: ControlPropoties(101, 101, 0) gives "Left", "Windows App Version" and null,
        /// while ControlPropoties(107, 661, 11) gives "Text", "String Variable By ID" and "==".
        /// </summary>
        public static Result ControlPropoties(int propertyId = 0, int integer2 = 0, int integer3 = 0)
        {
            Result result = new Result();
            switch (propertyId)
            {
                case 101: result.property = "Left"; break;
                case 102: result.property = "Top"; break;
                case 103: result.property = "Width"; break;
                case 104: result.property = "Height"; break;
                case 105: result.property = "Visibility"; break;
                case 106: result.property = "Enable"; break;
                case 107: result.property = "Text"; break;
                case 108: result.property = "Font"; break;
                case 109: result.property = "Password Text"; break;
                case 110: result.property = "Clear"; break;
                case 111: result.property = "Add Item"; break;
                case 112: result.property = "Color A"; break;
                case 113: result.property = "Color R"; break;
                case 114: result.property = "Color G"; break;
                case 115: result.property = "Color B"; break;
                case 116: result.property = "Selected Index"; break;
                case 117: result.property = "Border Style"; break;
                case 118: result.property = "Active Control"; break;
                case 119: result.property = "Selected Item"; break;
                case 120: result.property = "Tab Stop"; break;
                case 121: result.property = "TextBoxMultiLines"; break;
                case 122: result.property = "Image"; break;
                case 123: result.property = "Remove Item"; break;
                case 124: result.property = "Parent"; break;
                case 125: result.property = "Color RGBA"; break;
                case 126: result.property = "ReadOnly"; break;
                case 127: result.property = "Insert Item"; break;
                case 128: result.property = "Tag"; break;
                case 129: result.property = "Color"; break;
                case 130: result.property = "BringToFront"; break;
                case 131: result.property = "SendToBack"; break;
                case 132: result.property = "PDF"; break;
                case 133: result.property = "Image Style"; break;
                // Code 134 has no case, so it falls to the default and yields null; 143 and 153
                // below behave the same way.
                case 135: result.property = "Video"; break;
                case 136: result.property = "Video Status"; break;
                case 137: result.property = "Fill with query"; break;
                case 138: result.property = "Fill with dictionary"; break;
                case 139: result.property = "Set size rectangle"; break;
                case 140: result.property = "Highlight Color"; break;
                case 141: result.property = "Highlighted Item Font"; break;
                case 142: result.property = "Highlighted Item Color"; break;
                case 144: result.property = "Add Images"; break;
                case 145: result.property = "Hint"; break;
                case 146: result.property = "Hint Font"; break;
                case 147: result.property = "Add Image"; break;
                case 148: result.property = "Map Go To location"; break;
                case 149: result.property = "Browser Go To URL"; break;
                case 150: result.property = "Browser Go Back"; break;
                case 151: result.property = "Browser Go Forward"; break;
                case 152: result.property = "HighlightedTextFont"; break;
                case 154: result.property = "Default Row Height Or Width"; break;
                case 155: result.property = "Change Background Image"; break;
                case 156: result.property = "Vertical Scroll Bar"; break;
                case 157: result.property = "Add Item to Top"; break;
                case 158: result.property = "Drag Item Index"; break;
                case 159: result.property = "Update Item"; break;
                case 160: result.property = "Create New Web Tab"; break;

                case 999: result.property = "Stop Video"; break;

                // Codes 501 to 546 also go into property, not into events, so the events field
                // stays null for them as well.
                case 501: result.property = "On Click"; break;
                case 502: result.property = "Double Click"; break;
                case 503: result.property = "Mouse Enter"; break;
                case 504: result.property = "Mouse Leave"; break;
                case 505: result.property = "Mouse Down"; break;
                case 506: result.property = "Mouse Up"; break;
                case 507: result.property = "Mouse Down - Right"; break;
                case 508: result.property = "Mouse Up - Right"; break;
                case 509: result.property = "On KeyDown"; break;
                case 510: result.property = "Key Up"; break;
                case 511: result.property = "On Enter"; break;
                case 512: result.property = "Leave"; break;
                case 513: result.property = "Mouse Move"; break;
                case 514: result.property = "Gesture"; break;
                case 515: result.property = "DragChangeMouseCursor"; break;
                case 516: result.property = "Drag Drop"; break;
                case 517: result.property = "On Change"; break;
                case 518: result.property = "Tap"; break;
                case 519: result.property = "Touch"; break;
                case 520: result.property = "Mouse Wheel Down"; break;
                case 521: result.property = "Mouse Wheel Up"; break;
                case 522: result.property = "Right Click"; break;
                case 523: result.property = "Resize"; break;
                case 524: result.property = "On Language Change"; break;
                case 525: result.property = "On Minute Change"; break;
                case 526: result.property = "On Hour Change"; break;
                case 527: result.property = "On Day Change"; break;
                case 528: result.property = "On Activate"; break;
                case 535: result.property = "On DragMouseChange"; break;
                case 536: result.property = "On DropFilesFromWindows"; break;
                case 541: result.property = "On CloudVariableChange"; break;
                case 542: result.property = "On MtableUpdate"; break;
                case 543: result.property = "Get To List Top"; break;
                case 544: result.property = "Get To List Bottom"; break;
                case 545: result.property = "Lanuch File Manager"; break;
                case 546: result.property = "On DropFilesFromWeb"; break;


                case 601: result.property = "Update Procedure Names"; break;
                case 602: result.property = "Update App Names"; break;
                case 603: result.property = "Update Procedure Lines"; break;
                case 604: result.property = "Update Design Objects"; break;
                case 605: result.property = "Update Design Events"; break;
                case 606: result.property = "Update Procedure Lines2"; break;
                case 701: result.property = "Update User Background"; break;
                case 702: result.property = "Update User Icons"; break;
                case 703: result.property = "Update Current Folder"; break;
                case 704: result.property = "Update Search Panel"; break;
                case 706: result.property = "Update Desktop App List"; break;
                case 707: result.property = "Update User Account Balance"; break;
                case 708: result.property = "Update File Sync Completion"; break;
                default: result.property = null; break;

            }




            // Second lookup, independent of the first. Several codes share a name (202, 203 and
            // 207 all give "NUMERIC"), so a returned name cannot be mapped back to a single code.
            switch (integer2)
            {
                //literal
                case 51: result.dataType = "Literal Value"; break;
                //Variable
                case 61: result.dataType = "Variable Value"; break;
                //boolean
                case 611: result.dataType = "Boolean Variable By ID"; break;
                case 612: result.dataType = "Boolean Variable Value"; break;
                //double
                case 641: result.dataType = "Double Variable By ID"; break;
                case 642: result.dataType = "Double Variable Value"; break;
                //Integer
                case 651: result.dataType = "Integer Variable By ID"; break;
                case 653: result.dataType = "Long Variable By ID"; break;
                case 654: result.dataType = "Long Variable Value"; break;
                //String
                case 661: result.dataType = "String Variable By ID"; break;
                //Stream
                case 681: result.dataType = "Stream Variable By ID"; break;
                //datetime


                case 632: result.dataType = "Datetime Variable Value"; break;

                case 621: result.dataType = "Date Variable By ID"; break;
                case 631: result.dataType = "Datetime Variable By ID"; break;
                case 671: result.dataType = "Time Variable By ID"; break;
                case 622: result.dataType = "Date Variable Value"; break;
                case 672: result.dataType = "Time Variable Value"; break;

                case 652: result.dataType = "Integer Variable Value"; break;
                case 662: result.dataType = "String Variable Value"; break;
                case 77: result.dataType = "System Variable"; break;
                case 78: result.dataType = "Current Language"; break;
                case 99: result.dataType = "Reader"; break;
                case 81: result.dataType = "Dictionary"; break;
                case 90: result.dataType = "LocalBitmap"; break;
                case 250: result.dataType = "LocalBitmapList"; break;
                case 251: result.dataType = "LocalBitmapMove"; break;
                case 91: result.dataType = "ExecutedQuery"; break;
                case 96: result.dataType = "LocalByteArray"; break;
                case 56: result.dataType = "SharedFiles"; break;
                case 57: result.dataType = "LoadingFileFromURL"; break;
                case 58: result.dataType = "QRCode"; break;
                case 561: result.dataType = "cacheFileToCacheTable"; break;
                case 97: result.dataType = "cacheLocalImage"; break;
                case 98: result.dataType = "cacheLocalVideo"; break;
                case 100: result.dataType = "cacheBackground"; break;
                case 101: result.dataType = "Windows App Version"; break;
                case 761: result.dataType = "Boolean Variable"; break;
                case 88: result.dataType = "Property Value"; break;
                case 971: result.dataType = "Table Exists"; break;
                case 972: result.dataType = "Table Version"; break;
                case 3434: result.dataType = "File Syestem"; break;
                //datatypes
                case 201: result.dataType = "Boolean"; break;
                case 202: result.dataType = "NUMERIC"; break;
                case 203: result.dataType = "NUMERIC"; break;
                case 204: result.dataType = "Double"; break;
                case 205: result.dataType = "Integer"; break;
                case 206: result.dataType = "Varchar"; break;
                case 207: result.dataType = "NUMERIC"; break;
                case 208: result.dataType = "Blob"; break;


                default:
                    result.dataType = null;
                    break;

            }

            // Third lookup, covering fixed values and comparison and logic operators. The
            // operators come back as text such as "==" or "NAND"; this method does not evaluate
            // them.
            switch (integer3)
            {
                case 1103: result.dataValue = "ScreenWidth"; break;
                case 1104: result.dataValue = "ScreenHeight"; break;
                case 21: result.dataValue = "true"; break;
                case 20: result.dataValue = "false"; break;
                case 19: result.dataValue = "Blank"; break;

                //comparor
                case 11: result.dataValue = "=="; break;
                case 12: result.dataValue = "!="; break;
                case 13: result.dataValue = ">"; break;
                case 14: result.dataValue = ">="; break;
                case 15: result.dataValue = "<"; break;
                case 16: result.dataValue = "<="; break;

                //logic
                case 31: result.dataValue = "&&"; break;
                case 32: result.dataValue = "||"; break;
                case 33: result.dataValue = "NOT"; break;
                case 34: result.dataValue = "XOR"; break;
                case 35: result.dataValue = "NAND"; break;
                case 36: result.dataValue = "NOR"; break;

                case 30: result.dataValue = "Encryption"; break;
                default:
                    result.dataValue = null;
                    break;

            }
            return result;
        }//end of ControlPropoties method

        /// <summary>
        /// Two modes, chosen by string5. With "ObjectByID", CommandID is remapped through a fixed
        /// table and controlTypeNumber is ignored. Otherwise CommandID is ignored and derived from
        /// controlTypeNumber 301 to 311. In both modes the name comes from the published app's
        /// procedure line with that CommandID, the given objectID and ProcedureID -1, and an
        /// unmapped code returns null. Example: mode "ObjectByID" with CommandID 6009 and objectID
        /// 12 searches for CommandID 6001 and ObjectID 12.
        /// </summary>
        public static string getComponentsNameBy_ObjectID(int objectID, int CommandID, string string5, int controlTypeNumber = 0)
        {
            if (string5 == "ObjectByID")
            {
                switch (CommandID)
                {
                    case 6011: CommandID = 6010; break;
                    case 6009: CommandID = 6001; break;
                    case 6012: CommandID = 6002; break;
                    case 6031: CommandID = 6019; break;
                    case 6008: CommandID = 6003; break;
                    default: CommandID = 0; break;
                }
                var designObjectName = "";
                if (CommandID != 0)
                {
                    // When the code maps but no line matches, FirstOrDefault returns null and
                    // reading objectNameResolved throws NullReferenceException, so the caller gets
                    // an exception rather than null.
                    designObjectName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == CommandID && x.ObjectID == objectID && x.ProcedureID == -1).objectNameResolved;
                    Console.WriteLine(designObjectName);
                }
                else
                {
                    designObjectName = null;
                }
                return designObjectName;
            }
            else
            {
                // A controlTypeNumber of 0 (the default) or below returns null without touching
                // the procedure lines.
                if (controlTypeNumber > 0)
                {
                    switch (controlTypeNumber)
                    {
                        case 301: CommandID = 6010; break; //Label
                        case 302: CommandID = 6001; break; //rectangle
                        case 303: CommandID = 6002; break;  //PictureBox
                        case 304: CommandID = 6019; break;  //Image
                        case 305: CommandID = 6015; break; //ListBox
                        case 306: CommandID = 6003; break; //TextBox
                        case 307: CommandID = 6016; break;  //PasswordBox
                        case 308: CommandID = 6074; break;  //CollectionView
                        case 309: CommandID = 6004; break;  //Buttons
                        case 310: CommandID = 6006; break;  //RadioButtonGroup
                        case 311: CommandID = 6020; break;  //WebBrowser
                        default: CommandID = 0; break;

                    }//end of selecting parameters according to controlTypeNumber
                    var designObjectName = "";
                    if (CommandID != 0)
                    {
                        designObjectName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.CommandID == CommandID && x.ObjectID == objectID && x.ProcedureID == -1).objectNameResolved;
                        Console.WriteLine(designObjectName);
                    }
                    else
                    {
                        designObjectName = null;
                    }
                    return designObjectName;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Runs resultValue as a query and copies every row into new shared stores.
        /// SharedDataStructures.hashTable maps row numbers 1, 2, 3 and so on to lists of column
        /// values, and SharedDataStructures.dictionary maps each column name to its index in those
        /// lists. tableName picks the database: the four local names use SQLite, the three remote
        /// names use MySQL, and "Outside DB" uses a connection string stored on a component.
        /// Returns the number of rows copied; any other tableName returns 0 with both stores empty.
        /// </summary>
        public int assignReaderValuesToDictionary(string resultValue, string tableName, string queryName, string link = null, string encryptionKey = null)
        {
            // The stores are replaced before the query runs, so after a failed or empty query the
            // previous result is gone rather than left in place. Components that were given the
            // old objects keep them, because only the static fields are reassigned.
            SharedDataStructures.hashTable = new Dictionary<int, List<object>>();
            SharedDataStructures.dictionary = new Dictionary<string, int>();
            Dictionary<string, Hashtable> integrationHashTable = new Dictionary<string, Hashtable>();
            Dictionary<string, Dictionary<string, int>> integrationDictionaries = new Dictionary<string, Dictionary<string, int>>();
            // Row keys start at 1 so that 0 can mean "use the current pointer" in getReaderValue.
            // After three rows, the keys are 1, 2 and 3 and maxReaderRowValue is 3.
            int c = 1; // hashtable values index generage
            int rowsNumber = 0;
            if (tableName == "Local System Table" || tableName == "Local User Table" || tableName == "Local Desktop Table" || tableName == "Local Mtable")
            {
                using (localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
                {
                    localConnection.Open();
                    SQLiteCommand selectCmd = new SQLiteCommand(resultValue, localConnection);
                    // ExecuteScalar runs the query once only to see whether any row exists. It
                    // returns null only for an empty result; a NULL first value comes back as
                    // DBNull and still counts as a row. The query then runs a second time through
                    // ExecuteReader.
                    if (selectCmd.ExecuteScalar() != null)
                    {
                        SQLiteDataReader reader9 = selectCmd.ExecuteReader();
                        int NumberOfColumns = reader9.FieldCount;
                        for (int i = 0; i < NumberOfColumns; i++)
                        {
                            // Dictionary.Add throws ArgumentException if two result columns share
                            // a name, such as a join returning two columns both called Id. The
                            // exception leaves this method with the column map partly filled.
                            SharedDataStructures.dictionary.Add(reader9.GetName(i).ToString(), i);
                        }
                        while (reader9.Read())
                        {
                            SharedDataStructures.hashTable.Add(c, new List<object>());
                            SharedDataStructures.maxReaderRowValue = c;

                            for (int i = 0; i < NumberOfColumns; i++)
                            {
                                // Values are stored as the provider returns them, so NULL columns
                                // become DBNull and blobs become byte arrays; getReaderValue
                                // handles both.
                                SharedDataStructures.hashTable[c].Add(reader9[i]);
                            }
                            c = c + 1;
                            rowsNumber = rowsNumber + 1;
                        }
                        reader9.Close();
                    }
                    else
                    {
                        // On an empty result, every Reader component of the published app with
                        // this queryName gets the new empty stores and 0 is returned. Readers of
                        // that component therefore see no rows rather than the previous query's
                        // rows.
                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == queryName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Reader").ToList().ForEach(c =>
                        {
                            c.hash = SharedDataStructures.hashTable;
                            c.dic = SharedDataStructures.dictionary;
                        });

                        return 0;
                    }
                    // Components receive references to the same objects as the static fields, not
                    // copies. A later call assigns new objects to the static fields, so each
                    // component keeps the rows of its own most recent load.
                    SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == queryName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Reader").ToList().ForEach(c =>
                    {
                        c.hash = SharedDataStructures.hashTable;
                        c.dic = SharedDataStructures.dictionary;
                    });
                }
            }
            else if (tableName == "Remote User Table" || tableName == "Remote System Table" || tableName == "Mtable")
            {
                using (selectCon = new MySqlConnection(SharedDataStructures.connectionString))
                {

                    // The using statement assigns a new connection to the selectCon field and
                    // disposes it when the block ends, closing it even if the query throws.
                    selectCon.Open();
                    MySqlCommand command = new MySqlCommand(resultValue, selectCon);
                    if ((Object)command.ExecuteScalar() != null)
                    {
                        MySqlDataReader reader = command.ExecuteReader();
                        if (reader.HasRows)
                        {
                            int NumberOfColumns = reader.FieldCount;
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                SharedDataStructures.dictionary.Add(reader.GetName(i).ToString(), i);
                            }

                            while (reader.Read())
                            {
                                SharedDataStructures.hashTable.Add(c, new List<object>());
                                SharedDataStructures.maxReaderRowValue = c;

                                for (int i = 0; i < NumberOfColumns; i++)
                                {
                                    // With an encryption key, a column whose lowercased name is in
                                    // mtableStringLists is replaced by the decrypted text of its
                                    // companion column, "E" plus the name. For example, a column
                                    // String3 matches "string3", so its value comes from EString3.
                                    // An empty companion value, a missing companion column or a
                                    // failed decryption stores "" instead. Without a key, and for
                                    // other columns, the raw value is stored.
                                    if (!String.IsNullOrEmpty(encryptionKey))
                                    {
                                        if (mtableStringLists.Contains(reader.GetName(i).ToString().ToLower()))
                                        {
                                            try
                                            {
                                                // Indexing the reader by a column name the result
                                                // lacks throws, and the catch below turns that into
                                                // an empty string. The query must therefore select
                                                // the E column alongside the plain one for a value
                                                // to come through.
                                                string stringtempValue = Convert.ToString(reader["E" + reader.GetName(i).ToString()]);

                                                if (!String.IsNullOrEmpty(stringtempValue))
                                                {
                                                    string testDecrypted = NewAES.Instance.DecryptString_AES(stringtempValue, encryptionKey);
                                                    SharedDataStructures.hashTable[c].Add(testDecrypted);
                                                }
                                                else
                                                {
                                                    SharedDataStructures.hashTable[c].Add("");
                                                }
                                            }
                                            catch
                                            {
                                                SharedDataStructures.hashTable[c].Add("");
                                            }

                                        }
                                        else
                                        {
                                            SharedDataStructures.hashTable[c].Add(reader[i]);
                                        }
                                    }
                                    else
                                    {
                                        SharedDataStructures.hashTable[c].Add(reader[i]);
                                    }
                                }
                                c = c + 1;
                                rowsNumber = rowsNumber + 1;
                            }
                        }

                        reader.Close();
                    }
                    else
                    {
                        SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == queryName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Reader").ToList().ForEach(c =>
                        {
                            c.hash = SharedDataStructures.hashTable;
                            c.dic = SharedDataStructures.dictionary;
                        });
                        return 0;
                    }
                }
                // Runs after the connection has been disposed, and is reached only when the query
                // returned rows, because the empty case returns above.
                SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == queryName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Reader").ToList().ForEach(c =>
                {
                    c.hash = SharedDataStructures.hashTable;
                    c.dic = SharedDataStructures.dictionary;
                });
            }
            else if (tableName == "Outside DB")
            {
                // In this branch resultValue is used twice: first as the name of a component of
                // the published app whose ParentNameResolved holds the MySQL connection string,
                // then as the SQL text itself. Any link that was passed in is overwritten. This
                // branch skips the empty-result check and does not hand the stores to any
                // component.
                link = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == resultValue && x.AppID == SharedDataStructures.publishedApID)?.ParentNameResolved;
                selectCon = new MySqlConnection(link);
                selectCon.Open();
                MySqlCommand command = new MySqlCommand(resultValue, selectCon);
                MySqlDataReader reader = command.ExecuteReader();
                int NumberOfColumns = reader.FieldCount;
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    SharedDataStructures.dictionary.Add(reader.GetName(i).ToString(), i);
                }

                while (reader.Read())
                {
                    SharedDataStructures.hashTable.Add(c, new List<object>());
                    SharedDataStructures.maxReaderRowValue = c;

                    for (int i = 0; i < NumberOfColumns; i++)
                    {
                        SharedDataStructures.hashTable[c].Add(reader[i]);

                    }
                    c = c + 1;
                    rowsNumber = rowsNumber + 1;
                }
                reader.Close();
                selectCon.Close();
            }
            return rowsNumber;
        }//end of assignReaderValuesToDictionary


        /// <summary>
        /// Reads a value from an earlier executed query. The Reader component named queryName plus
        /// "Command" (so "Orders" becomes "OrdersCommand") supplies its stored rows, column map and
        /// rowsNumber, which are installed as the shared stores and pointer before targetField is
        /// read. The installed state remains afterwards, so later getReaderValue calls also read
        /// that component's rows. A missing component leaves thatQuery null, and the next line
        /// throws NullReferenceException.
        /// </summary>
        public static string getExecutedQueryReaderValue(string queryName, string targetField)
        {
            var queryfrom91 = queryName + "Command";

            var thatQuery = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom91 && x.AppID == SharedDataStructures.publishedApID);
            SharedDataStructures.readerQueryPointer = thatQuery.rowsNumber;
            SharedDataStructures.hashTable = thatQuery.hash;
            SharedDataStructures.dictionary = thatQuery.dic;
            // If the component's rowsNumber is 0, getReaderValue falls back to readerQueryPointer,
            // which is now also 0. No row has key 0, so the lookup throws inside getReaderValue
            // and null is returned.
            return getReaderValue(targetField, SharedDataStructures.readerQueryPointer);
        }//end of getExecutedQueryReaderValue method
        /// <summary>
        /// Returns the value of column value in one stored row as text: goToPointer 0 means the row
        /// at readerQueryPointer, and any other number means that row. Byte arrays are decoded as
        /// UTF-8 and other values use ToString, so a database NULL (DBNull) gives "". An unknown
        /// column, a row past the end or any exception gives null. Example: after a three-row load,
        /// getReaderValue("Name", 2) returns the second row's Name and getReaderValue("Name", 4)
        /// returns null.
        /// </summary>
        public static string getReaderValue(string value, int goToPointer = 0)
        {
            string returnValue = null;

            if (goToPointer == 0)
            {
                try
                {
                    // Keys run from 1 to Count, so this check admits every existing row. A pointer
                    // of 0 or below also passes but has no key, and the resulting
                    // KeyNotFoundException is caught below and returned as null.
                    if (SharedDataStructures.hashTable.Count >= SharedDataStructures.readerQueryPointer)
                    {
                        if (SharedDataStructures.dictionary.ContainsKey(value))
                        {
                            if (SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer][SharedDataStructures.dictionary[value]].GetType().Name == "Byte[]")
                            {
                                byte[] getReaderByte = (byte[])SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer][SharedDataStructures.dictionary[value]];
                                returnValue = Encoding.UTF8.GetString(getReaderByte);
                            }
                            else
                            {
                                returnValue = SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer][SharedDataStructures.dictionary[value]].ToString();
                            }
                        }
                    }//end of checking if the required row exists
                    else
                    {
                        return null;
                    }
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                try
                {
                    if (SharedDataStructures.hashTable.Count >= goToPointer)
                    {
                        if (SharedDataStructures.hashTable.Count >= goToPointer)
                        {
                            if (SharedDataStructures.dictionary.ContainsKey(value))
                            {
                                if (SharedDataStructures.hashTable[goToPointer][SharedDataStructures.dictionary[value]].GetType().Name == "Byte[]")
                                {
                                    byte[] getReaderByte = (byte[])SharedDataStructures.hashTable[goToPointer][SharedDataStructures.dictionary[value]];
                                    returnValue = Encoding.UTF8.GetString(getReaderByte);
                                }
                                else
                                {
                                    returnValue = SharedDataStructures.hashTable[goToPointer][SharedDataStructures.dictionary[value]].ToString();
                                }
                            }
                        }//end of checking if the required row exists
                        else
                        {
                            return null;
                        }
                    }
                }
                catch
                {
                    return null;
                }
            }//Use it to extract specific row

            return returnValue;
        }//end of getReaderValue method


        public static Tuple<bool, double> getReaderValueDouble(string value)
        {
            bool status = false;
            double tempValue = 0.0;
            string temp = getReaderValue(value);
            Console.WriteLine("7004 reader: " + temp);
            if (temp != null)
            {
                tempValue = Convert.ToDouble(temp);
            }
            else
            {
                status = true;
            }

            return new Tuple<bool, double>(status, tempValue);

        }//end of getReaderValueDouble method

        /// <summary>
        /// Wraps a non-generic IDictionary as IEnumerable&lt;DictionaryEntry&gt; so LINQ can be
        /// used on it. Iteration is deferred, so the dictionary is read only when the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<DictionaryEntry> CastDict(IDictionary dictionary)
        {
            foreach (DictionaryEntry entry in dictionary)  // DictionaryEntry Is a structure, no null check needed
            {
                yield return entry;
            }
        }

        /// <summary>
        /// Unknown is 0, Image is 1 and Icon is 2. ExeC is an alias with the same value 2, so
        /// FileType.Icon equals FileType.ExeC and GetFileType cannot tell them apart.
        /// </summary>
        public enum FileType : int
        {
            Unknown,
            Image,
            Icon,
            ExeC = Icon
        }

        /// <summary>
        /// Returned by value from ControlPropoties; every field starts null, and events is never
        /// set by that method.
        /// </summary>
        public struct Result
        {
            public string property;
            public string events;
            public string dataType;
            public string dataValue;
        }


        public static string BuildInsertSQL(int user_id, int AppID, string queryName, string tableName)
        {
            var rows = SharedDataStructures.SQLConstructionList.FindAll(
           x => (x.UserID == user_id
           && x.AppID == AppID
           && x.queryName == queryName
           && x.CommandID == 1114));

            StringBuilder itemsNeeded = new StringBuilder("INSERT INTO " + tableName + " (");

            StringBuilder values = new StringBuilder("VALUES (");

            bool first = true;

            bool ifIndex = false;
            string indexLocation = null;
            foreach (var list in rows)
            {

                string field = list.LeftValue;
                string value = list.RightValue;

                // The first flag keeps a separator off the first column, so commas appear only
                // between items.
                if (first) first = false;
                else
                {
                    itemsNeeded.Append(", ");
                    values.Append(", ");
                }

                itemsNeeded.Append(field);
                values.Append("@");
                values.Append(field);

            }//end of veryfing all the insert commands


            itemsNeeded.Append(") ");
            itemsNeeded.Append(values.ToString());
            itemsNeeded.Append(")");
            if (ifIndex)
            {
                itemsNeeded.Append("; SELECT CAST(scope_identity() AS ");
                itemsNeeded.Append(indexLocation);
                itemsNeeded.Append(")");
            }
            Console.WriteLine(itemsNeeded.ToString());
            return itemsNeeded.ToString();
        }

        /// <summary>
        /// Downloads a whole blob into memory and returns it; it runs synchronously despite its
        /// name. An empty or null blobName returns an empty stream. After a download the stream's
        /// Position is left at the end, so callers must rewind before reading, although ToArray is
        /// unaffected.
        /// </summary>
        public static MemoryStream DownloadFromStreamDecryptedAsync(string containerName, string blobName, bool videoOrNot)
        {
            MemoryStream result = new MemoryStream();
            if (!String.IsNullOrEmpty(blobName))
            {

                // Video blobs use a plain client without client-side encryption; other files use
                // the encrypted client, which decrypts while downloading.
                if (videoOrNot)
                {
                    // Retrieve blob
                    blockBlob = getBlockBlob(containerName, blobName);

                    blockBlob.DownloadTo(result);

                }
                else
                {
                    // Download blob
                    try
                    {
                        // On any failure in the given container, the same blob name is tried in a
                        // fixed fallback container, and a second failure propagates to the caller.
                        GetBlobClientEncryptionNETCore5(containerName, blobName).DownloadTo(result);
                    }
                    catch
                    {
                        GetBlobClientEncryptionNETCore5("foliomedia", blobName).DownloadTo(result);
                    }
                }

            }
            return result;

        }//end of DownloadFromStreamDecryptedAsync




        /// <summary>
        /// Builds a plain client from SharedDataStructures.strorageconn without encryption options.
        /// Only the client object is created here; the blob is not contacted until a call such as
        /// DownloadTo.
        /// </summary>
        public static BlobClient getBlockBlob(string containerName, string blobName)
        {
            var blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn);
            var _containerClient = blobServiceClient.GetBlobContainerClient(containerName);
            return _containerClient.GetBlobClient(blobName);
        }//end of getBlockBlob method


        /// <summary>
        /// Read once, when the class is first initialised, from SharedDataStructures.AppSettings.
        /// The credential below reads ConfigurationManager.AppSettings instead, so the two settings
        /// sources are separate.
        /// </summary>
        public static string kvUri = SharedDataStructures.AppSettings["KeyVault:Uri"];

        /// <summary>
        /// Each of these expression-bodied properties builds a new object on every read: cred a new
        /// credential, keyClient a new client, and key a fresh GetKey call to Key Vault, whose
        /// Response converts implicitly to KeyVaultKey. Reading cryptoClient reads key, so every
        /// evaluation of encryptionOptions fetches the key again.
        /// </summary>
        public static ClientSecretCredential cred => new ClientSecretCredential(
            System.Configuration.ConfigurationManager.AppSettings.Get("tenantID"),
            System.Configuration.ConfigurationManager.AppSettings.Get("clientId"),
            System.Configuration.ConfigurationManager.AppSettings.Get("clientSecret"));

        public static KeyClient keyClient => new KeyClient(new Uri(kvUri), cred);
        public static KeyVaultKey key => keyClient.GetKey("folioMediaFiles");

        // Public key resolver to find keys by name.
        public static KeyResolver keyResolver => new KeyResolver(cred);

        // Private CryptographyClient to depends on IKeyEncryptionKey interface.
        public static CryptographyClient cryptoClient => new CryptographyClient(key.Id, cred);

        // Configure the encryption options to be used for upload\download.
        public static ClientSideEncryptionOptions encryptionOptions => new ClientSideEncryptionOptions(ClientSideEncryptionVersion.V1_0)
        {
            // For upload, ensure the private key encrypts the symmetric key.
            KeyEncryptionKey = cryptoClient,

            // For download, ensure the public key can be accessed to decrypt the symmetric key.
            KeyResolver = keyResolver,

            // The encryption protocol to use.
            KeyWrapAlgorithm = "RSA-OAEP"
        };
        private static BlobClientOptions optionsValue;
        /// <summary>
        /// optionsValue caches the first options object, so the chain above (credential, key fetch,
        /// encryption options) runs only on the first read. Later reads reuse it, and changes to
        /// the settings after that are not seen.
        /// </summary>
        public static BlobClientOptions options => optionsValue ??= new SpecializedBlobClientOptions(BlobClientOptions.ServiceVersion.V2020_10_02) { ClientSideEncryption = encryptionOptions };
        /// <summary>
        /// Each call builds a new service client over the same cached options; the container and
        /// blob are not contacted until a download runs.
        /// </summary>
        private static BlobClient GetBlobClientEncryptionNETCore5(string containerName, string blobName)
        {
            var blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn, options);
            var _containerClient = blobServiceClient.GetBlobContainerClient(containerName);
            return _containerClient.GetBlobClient(blobName);
        }

        /// <summary>
        /// Checks only the first four bytes against two fixed signatures. Arrays shorter than four
        /// bytes return Unknown, and a null array throws NullReferenceException at the Length
        /// check.
        /// </summary>
        public static FileType GetFileType(byte[] byteArray)
        {
            if (byteArray.Length < 4)
            {
                return FileType.Unknown;
            }

            // Check for the PNG signature (89 50 4E 47)
            if (byteArray[0] == 0x89 && byteArray[1] == 0x50 && byteArray[2] == 0x4E && byteArray[3] == 0x47)
            {
                return FileType.Image;
            }

            // Check for the ICON signature (00 00 01 00)
            if (byteArray[0] == 0x00 && byteArray[1] == 0x00 && byteArray[2] == 0x01 && byteArray[3] == 0x00)
            {
                return FileType.Icon;
            }

            return FileType.Unknown;
        }


        /// <summary>
        /// Finds the local table that holds originalTableName for app 1001. The FileCache row with
        /// AppID 1001, FileType 'table' and this FileName gives a number in Integer1, and the table
        /// name is "table" followed by that number, so Integer1 7 gives "table7". appID and userID
        /// are only printed. No matching row, or any exception, returns "0"; a NULL Integer1
        /// converts to "" and gives just "table".
        /// </summary>
        public string getLocalTableNameFor1001(string originalTableName, int appID, int userID)
        {
            string returnValue = null;
            Console.WriteLine(appID);
            Console.WriteLine(SharedDataStructures.ifCoding);

            string query = null;
            int tempAppID = 0;
            tempAppID = 1001;
            // The value 1001 is concatenated into the SQL as a literal, while the file name goes
            // through a parameter.
            query = "select Integer1 from FileCache where AppID = " + tempAppID + " and FileName=@FileName and FileType ='table'; ";

            try
            {
                using (localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
                {
                    localConnection.Open();
                    command = new SQLiteCommand(query, localConnection);
                    command.Parameters.AddWithValue("@FileName", originalTableName);


                    var reader = command.ExecuteReader();
                    // If several rows match, each one overwrites returnValue, so the last row read
                    // wins.
                    while (reader.Read())
                    {

                        returnValue = Convert.ToString(reader["Integer1"]);
                    }
                    command.Dispose();
                    if (returnValue != null)
                    {
                        return "table" + returnValue;
                    }
                    else
                    {
                        return "0";
                    }
                }//end of using SQLiteConnection
            }
            catch
            {
                return "0";
            }


        }//end of getLocalTableNameFor1001 method

        /// <summary>
        /// Works like getLocalTableNameFor1001, but for the app whose registry entry has RunningID
        /// appID, using that entry's AppID. The registry lookup runs before the try, so an unknown
        /// appID throws NullReferenceException instead of returning "0". The name "current app 1",
        /// in any letter case, is redirected to the Procedures table of app 1001. When
        /// SharedDataStructures.ifCoding is 1 the match also requires this userID; otherwise any
        /// user's row counts.
        /// </summary>
        public string getLocalTableName(string originalTableName, int appID, int userID)
        {
            string returnValue = null;
            Console.WriteLine(appID);
            Console.WriteLine(SharedDataStructures.ifCoding);
            string query = null;
            int localAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == appID).AppID;
            Console.WriteLine(localAppID);
            if (originalTableName.ToLower() == "current app 1")
            {
                originalTableName = "Procedures";

                return getLocalTableNameFor1001("Procedures", localAppID, SharedDataStructures.user_id);
            }
            if (SharedDataStructures.ifCoding == 1)
            {
                query = "select Integer1 from FileCache where AppID = " + localAppID + " and FileName=@FileName and FileType ='table' and UserID = " + userID + "; ";
            }
            else
            {
                query = "select Integer1 from FileCache where AppID = " + localAppID + " and FileName=@FileName and FileType ='table'; ";
            }

            try
            {
                using (localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
                {
                    localConnection.Open();
                    command = new SQLiteCommand(query, localConnection);
                    command.Parameters.AddWithValue("@FileName", originalTableName);
                    Console.WriteLine(command.CommandText.ToString());


                    var reader = command.ExecuteReader();
                    while (reader.Read())
                    {

                        returnValue = Convert.ToString(reader["Integer1"]);
                    }
                    command.Dispose();
                    if (returnValue != null)
                    {
                        return "table" + returnValue;
                    }
                    else
                    {
                        return "0";
                    }
                }//end of using SQLiteConnection
            }
            catch
            {
                return "0";
            }


        }//end of getLocalTableName method

        /// <summary>
        /// Stores downloaded bytes in an existing row of the given table, matched by
        /// FileStorageKey; tableNumber is a table name such as the "tableN" returned by the lookups
        /// above. If no row has that key, the update changes nothing and raises no error. ToArray
        /// copies the whole stream regardless of its Position.
        /// </summary>
        public void cacheImage(string tableNumber, string fileLocation, MemoryStream downloadedImage, long fileSize)
        {


            string query = "UPDATE " + tableNumber + " SET FileSize = \"" + fileSize + "\", File = @File WHERE FileStorageKey = @FileStorageKey;";
            using (localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
            {
                localConnection.Open();
                SQLiteCommand cmd = localConnection.CreateCommand();
                cmd.CommandText = query;
                byte[] image = downloadedImage.ToArray();
                SQLiteParameter param = new SQLiteParameter("@File", DbType.Binary);
                param.Value = image;
                cmd.Parameters.Add(param);
                cmd.Parameters.AddWithValue("@FileStorageKey", fileLocation);
                cmd.ExecuteNonQuery();
            }//end of using SQLiteConnection
        }//end of cacheImage method



        /// <summary>
        /// Returns the cached bytes for fileUrl from the Cache table of app 1001, or null. When no
        /// row exists, ExecuteScalar returns null, which is not DBNull, so the second ExecuteScalar
        /// runs and casts null to byte[], giving null; a NULL File gives DBNull and skips the cast.
        /// When the table lookup returns "0", the query against a table named 0 fails and the catch
        /// returns null. A found file costs two executions of the query.
        /// </summary>
        public byte[] getFileFromCacheTable(string fileUrl)
        {
            string tableName = getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id);
            byte[] returnFileByte = null;
            try
            {
                string query = "select File from " + tableName + " where FileStorageKey =@FileStorageKey;";
                using (localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
                {
                    localConnection.Open();
                    SQLiteCommand selectCmd = new SQLiteCommand(query, localConnection);
                    selectCmd.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                    if (!(selectCmd.ExecuteScalar() is DBNull))
                    {
                        returnFileByte = (byte[])selectCmd.ExecuteScalar();
                    }


                }//end of using SQLiteConnection
            }
            catch
            {
                returnFileByte = null;
            }
            return returnFileByte;

        }//end of getFileFromCacheTable method 

        /// <summary>
        /// Hex-encodes the whole array and compares its start with fixed signatures; for example,
        /// bytes FF D8 FF E0 give "FFD8FFE0" and so "jpg". Anything else returns null. A null or
        /// empty array makes bytesToHexString return null, and ToUpper then throws
        /// NullReferenceException.
        /// </summary>
        public static string getTypeByStream(byte[] fileTypeByte)
        {
            string fileClass = bytesToHexString(fileTypeByte).ToUpper();
            if (fileClass.StartsWith("FFD8FF", StringComparison.Ordinal))//JPEG (jpg)
            {
                return "jpg";
            }
            else if (fileClass.StartsWith("89504E47", StringComparison.Ordinal))//PNG (png)
            {
                return "png";
            }
            else if (fileClass.StartsWith("47494638", StringComparison.Ordinal))//GIF (gif)
            {
                return "gif";
            }
            else if (fileClass.StartsWith("49492A00", StringComparison.Ordinal))//TIFF (tif)
            {
                return "tif";
            }
            else if (fileClass.StartsWith("424D", StringComparison.Ordinal))//Windows Bitmap (bmp)
            {
                return "bmp";
            }
            else
            {
                return null;
            }

        }//end of getTypeByStream

        /// <summary>
        /// Turns each byte into two uppercase hex digits. ToString("X") drops a leading zero, so
        /// 0x0A becomes "A" and the padding step makes it "0A", while 0xFF gives "FF". Masking with
        /// 0xFF leaves a byte unchanged. Null or empty input returns null, not "".
        /// </summary>
        public static string bytesToHexString(byte[] src)
        {
            StringBuilder builder = new StringBuilder();
            if (src == null || src.Length <= 0)
            {
                return null;
            }
            for (int i = 0; i < src.Length; i++)
            {

                int v = src[i] & 0xFF;
                String hv = v.ToString("X");
                if (hv.Length < 2)
                {
                    builder.Append(0);
                }
                builder.Append(hv);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Updates the background columns of the current user's rows in the given table, with
        /// SharedDataStructures.user_id written into the SQL. If no row matches, nothing changes
        /// and no error is raised.
        /// </summary>
        public void cacheBackground(string tableNumber, string BackgroundLocation, MemoryStream downloadedImage)
        {


            string query = "UPDATE " + tableNumber + " SET BackgroundImage = @BackgroundImage, BackgroundLocation = @BackgroundLocation WHERE UserID = " + SharedDataStructures.user_id + ";";
            using (localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
            {
                localConnection.Open();
                SQLiteCommand cmd = localConnection.CreateCommand();
                cmd.CommandText = query;
                byte[] image = downloadedImage.ToArray();
                SQLiteParameter param = new SQLiteParameter("@BackgroundImage", image);
                cmd.Parameters.Add(param);
                cmd.Parameters.AddWithValue("@BackgroundLocation", BackgroundLocation);
                cmd.ExecuteNonQuery();
            }//end of using SQLiteConnection
        }//end of cacheBackground method

        /// <summary>
        /// Caches a personal file unless getFileFromCacheTable already finds it in the Cache table
        /// of app 1001. Otherwise it removes any row with this key from tableName, downloads the
        /// blob from SharedDataStructures.Azure_PersonalFileContainer through the encrypted client,
        /// and inserts a new row. The presence check and the insert use different tables unless
        /// tableName is that Cache table. Returns the downloaded stream, or null when the file was
        /// already cached or doNotCache is set; with doNotCache the row is still inserted, but
        /// without file bytes or size.
        /// </summary>
        public MemoryStream cachefilesToLocalThread(string tableName, string fileUrl, string latestUse, string firstTime, int userID, int appID, int appType, bool doNotCache = false)
        {

            MemoryStream downloadedImage = null;
            if (getFileFromCacheTable(fileUrl) == null)
            {
                int rowCounts = 0;
                string query = "select count(*),File from " + tableName + " where FileStorageKey =@FileStorageKey;";
                using (localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
                {
                    localConnection.Open();
                    SQLiteCommand selectCmd = new SQLiteCommand(query, localConnection);
                    selectCmd.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                    // The first scalar of "count(*), File" is the count, so rowCounts is the
                    // number of rows already holding this key. The query runs twice when the check
                    // passes.
                    if (!(selectCmd.ExecuteScalar() is DBNull))
                    {
                        rowCounts = Convert.ToInt32(selectCmd.ExecuteScalar());
                    }

                    // Deleting first means that caching the same key again replaces the old row
                    // instead of adding a second one.
                    if (rowCounts > 0)
                    {
                        query = " delete from " + tableName + " where FileStorageKey = @FileStorageKey;";
                        selectCmd = new SQLiteCommand(query, localConnection);
                        selectCmd.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                        selectCmd.ExecuteScalar();
                    }

                    SQLiteCommand cmd = new SQLiteCommand("INSERT INTO " + tableName + " (FileStorageKey,File,LatestUse,Suggested, UserID, InitialSuggestingAppID,AppType,FileSize) VALUES (@FileStorageKey, @File, @LatestUse,@Suggested, @UserID, @InitialSuggestingAppID, @AppType, @FileSize)", localConnection);
                    cmd.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                    if (!doNotCache)
                    {
                        // The download falls back to a fixed container if the personal container
                        // fails. For an empty key it returns an empty stream, in which case an
                        // empty byte array with size 0 is stored.
                        downloadedImage = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, fileUrl, false);
                        cmd.Parameters.AddWithValue("@File", downloadedImage.ToArray());
                        cmd.Parameters.AddWithValue("@FileSize", downloadedImage.Length);
                    }
                    else
                    {
                        downloadedImage = null;
                        cmd.Parameters.AddWithValue("@File", downloadedImage);
                        cmd.Parameters.AddWithValue("@FileSize", downloadedImage);
                    }
                    cmd.Parameters.AddWithValue("@UserID", userID);
                    cmd.Parameters.AddWithValue("@LatestUse", latestUse);
                    cmd.Parameters.AddWithValue("@Suggested", firstTime);
                    cmd.Parameters.AddWithValue("@InitialSuggestingAppID", appID);
                    cmd.Parameters.AddWithValue("@AppType", appType);
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e3)
                    {
                        throw new Exception(e3.Message);
                    }
                }//end of using SQLiteConnection
            }//end of making sure that file is not in the target cache table already

            return downloadedImage;
        }//end of cachefilesToLocalThread

        /// <summary>
        /// Async variant that stores bytes the caller already has. It always deletes any row with
        /// this key from tableName and inserts a new one, without first checking another cache
        /// table and without downloading. With doNotCache the file and size are null; without it,
        /// file must not be null, because file.Length would throw NullReferenceException.
        /// </summary>
        public async System.Threading.Tasks.Task CachefileToCacheTable(string tableName, string fileUrl, byte[] file, string latestUse, string firstTime, int userID, int appID, int appType, bool doNotCache = false)
        {
            using (var connection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString))
            {
                await connection.OpenAsync();
                var delete = new SQLiteCommand("delete from " + tableName + " where FileStorageKey = @FileStorageKey;", connection);
                delete.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                await delete.ExecuteNonQueryAsync();

                SQLiteCommand cmd = new SQLiteCommand("INSERT INTO " + tableName + " (FileStorageKey,File,LatestUse,Suggested, UserID, InitialSuggestingAppID,AppType,FileSize) VALUES (@FileStorageKey, @File, @LatestUse,@Suggested, @UserID, @InitialSuggestingAppID, @AppType, @FileSize)", connection);
                cmd.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                cmd.Parameters.AddWithValue("@File", doNotCache ? null : file);
                // The (object) cast gives the conditional expression a common type for null and an
                // int.
                cmd.Parameters.AddWithValue("@FileSize", doNotCache ? (object)null : file.Length);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@LatestUse", latestUse);
                cmd.Parameters.AddWithValue("@Suggested", firstTime);
                cmd.Parameters.AddWithValue("@InitialSuggestingAppID", appID);
                cmd.Parameters.AddWithValue("@AppType", appType);
                await cmd.ExecuteNonQueryAsync();
            }
        }//end of CachefileToCacheTable

        /// <summary>
        /// Reads the local clock, adds SharedDataStructures.duration and formats the result as
        /// "yyyy-MM-dd HH:mm:ss" with a 24-hour hour. No network time source is queried, despite
        /// the name.
        /// </summary>
        public static string GetNistTime1()
        {
            DateTime netDateTime = DateTime.Now;

            return netDateTime.Add(SharedDataStructures.duration).ToString("yyyy-MM-dd HH:mm:ss");
        }//end of GetNistTime1 method

        /// <summary>
        /// Prepares a local file's metadata and hands it to insertUserFilesnew. The size comes from
        /// FileInfo (a missing file throws FileNotFoundException), the extension is lowercased
        /// without its dot, the name is taken without extension, and a new GUID string becomes the
        /// storage name. The media check upper-cases the extension, so "clip.Mp4" gives "mp4", then
        /// "MP4", and is treated as video.
        /// </summary>
        public void Upload_PersonalFiles(string destinationFile, int CalledProcedureID, int parentFolderID)
        {
            string folderFolder = Path.GetDirectoryName(destinationFile);
            FileInfo fi2 = new FileInfo(destinationFile);
            long actualFileSize = fi2.Length;

            string extension = Path.GetExtension(destinationFile).Replace(".", "");
            extension = extension.ToLower();
            string orignalFileName = Path.GetFileNameWithoutExtension(destinationFile);
            string newFileName = Guid.NewGuid().ToString();
            string tableName = null;
            bool videoOrNot = @Array.Exists(new[] { "WAV", "MID", "MIDI", "WMA", "MP3", "OGG", "RMA", "AVI", "MP4", "DIVX", "WMV" }, element => element == extension.ToUpper());

            insertUserFilesnew(orignalFileName, newFileName, extension, parentFolderID, actualFileSize, destinationFile, tableName, CalledProcedureID, videoOrNot);

        }//end of Upload_PersonalFiles

        /// <summary>
        /// Uploads the file under givenFilename to a fixed container. When calledProcedureID is not
        /// 0, it then records the file through the history.new_PersonalFile stored procedure, with
        /// the original name encrypted, and sends a SignalR notification. Everything runs inside a
        /// TransactionScope, and Complete is reached only after every step succeeds; the blob
        /// upload comes first and is not part of that transaction. Only TransactionException is
        /// caught and logged, so any other exception leaves the using block without Complete and
        /// reaches the caller.
        /// </summary>
        private void insertUserFilesnew(string givenOriginalFileName, string givenFilename, string givenFileType, int givenFolderID, long givenFileSize, string destinationFile, string tableName, int calledProcedureID, bool videoOrNot)
        {
            Console.WriteLine(givenFilename);
            int insertOrNot = 0;
            using (TransactionScope ts = new TransactionScope())
            {
                try
                {
                    BaseCoreCtlr.CoreCtrl.UploadNetCore5(destinationFile, "foliomedia", givenFilename, videoOrNot, null);


                    if (calledProcedureID != 0)
                    {
                        con.Open();
                        // The client time comes from GetNistTime1, which is the local clock plus
                        // the stored duration.
                        string clientTime = GetNistTime1();

                        Console.WriteLine(SharedDataStructures.user_id);
                        Console.WriteLine(givenOriginalFileName);
                        Console.WriteLine(clientTime);
                        Console.WriteLine(givenFilename);
                        Console.WriteLine(givenFileType);
                        Console.WriteLine(givenFileSize);
                        Console.WriteLine(givenFolderID);
                        givenOriginalFileName = NewAES.Instance.EncryptString_AES(givenOriginalFileName);

                        cmd = new MySqlCommand("history.new_PersonalFile", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new MySqlParameter("UserIDIn", SharedDataStructures.user_id));
                        cmd.Parameters.Add(new MySqlParameter("NewFileNameIn", givenOriginalFileName));
                        cmd.Parameters.Add(new MySqlParameter("ClientTimeIN", clientTime));
                        cmd.Parameters.Add(new MySqlParameter("FileLocationIn", givenFilename));
                        cmd.Parameters.Add(new MySqlParameter("FileTypeIn", givenFileType));
                        cmd.Parameters.Add(new MySqlParameter("FileSizeIn", givenFileSize));
                        cmd.Parameters.Add(new MySqlParameter("FileFolderIDIn", givenFolderID));
                        cmd.ExecuteNonQuery();
                        con.Close();
                        SharedLogics.SignalR.UserDesktopAsyncPostApi();
                        insertOrNot = 1;
                    }
                    // Work enlisted in the scope is committed only after Complete; disposing the
                    // scope without it rolls that work back.
                    ts.Complete();
                    ts.Dispose();
                    Console.WriteLine("Transaction succeed! : " + givenOriginalFileName);
                }
                catch (System.Transactions.TransactionException e2)
                {
                    con.Close();

                    ts.Dispose();
                    Console.WriteLine(givenOriginalFileName + ": " + e2.ToString());
                }

            }//end of using
        }//end of insertUserFilesnew

        /// <summary>
        /// Sets the system variable of that name (a string variable of the app, 0 for the program's
        /// own) to value, adding it when there is none.
        /// </summary>
        public void updateSystemVariablesTable(string variableName, string value, int appID, int userID)
        {
            setStringVariable(variableName, value, appID, userID, "System");
        }

        /// <summary>
        /// Sets the user's string variable of that name to value, adding it when there is none.
        /// </summary>
        public void updateStringVariablesTable(string variableName, string value, int appID, int userID)
        {
            setStringVariable(variableName, value, appID, userID, "String");
        }

        /// <summary>
        /// Tries to update an existing variable through FolioSql.UpdateToAppVariable with type code
        /// 2. Only when that reports false is a new string variable added, tagged with appType
        /// ("System" or "String", from the two wrappers above). userID is used only when a variable
        /// is added.
        /// </summary>
        private static void setStringVariable(string variableName, string value, int appID, int userID, string appType)
        {
            if (!FolioSql.UpdateToAppVariable(variableName, value, appID, 2))
                FolioSql.AddToAppVariables(appID, appType, 0, variableName, "string", value, userID);
        }

        /// <summary>
        /// Raised by interpretProcedureComponentsNoExecution: the program re-evaluates what depends on
        /// the variables just updated.
        /// </summary>
        public static event EventHandler VariablesUpdated;

        /// <summary>
        /// Only raises the static VariablesUpdated event, with this instance as the sender; when
        /// there are no subscribers, the null-conditional call does nothing. Handlers run
        /// synchronously on the caller's thread, and an exception in one stops the remaining
        /// handlers and propagates to the caller. Because the event is static, subscribers stay
        /// referenced until they unsubscribe.
        /// </summary>
        public void interpretProcedureComponentsNoExecution()
        {
            VariablesUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
