/*
 * Composites an image onto a named bitmap variable belonging to the published app. The method
 * first finds the target canvas and the draw rectangle. It then loads a source image chosen by
 * integer5: a web address, another bitmap variable, a byte column in a reader row, a sign-in
 * background kept in the local and remote databases and in blob storage, a dictionary entry, a
 * shared or cached file, or a stored search icon. An optional filter chosen by integer6 is
 * applied, and the result is either drawn into the canvas or replaces it. Every matching bitmap
 * variable then receives the canvas, while most failures are caught and queue the procedure named
 * by ExceptionProcedureID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using Azure.Storage.Blobs;
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.BaseCoreCtlr;
using static Folio.SharedDataStructure.SharedLogics;

namespace Folio.Win
{
    public partial class DrawControls
    {
        /// <summary>
        /// Parameters are positional. double1 to double4 give the draw rectangle and integer1 to
        /// integer4 feed their conversions. integer5 picks the image source. integer6 picks a
        /// filter, and in modes 10 and 562 it also gates the file lookup. integer7 names an
        /// optional rectangle component. string1, string3 to string5 and double5 to double7 carry
        /// source details whose meaning depends on integer5. Nothing is returned; the outcome is
        /// the updated bitmap variable or a queued exception procedure.
        /// </summary>
        public void drawBitmap9113(int CommandID, int newObjectID, string newObjectNameResolved, System.Data.SQLite.SQLiteConnection localConnection, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string3, string string4, string string5, double double1, double double2, double double3, double double4, double double5, double double6, double double7, string parent, int ParentID, int ExceptionProcedureID)
        {
            {
                if (newObjectID > 0)
                {
                    // When an object ID is given, the target name becomes the objectNameResolved
                    // of the procedure line with ProcedureID -1, CommandID 9100 and that ObjectID.
                    // This runs before the try below, so the matching line must exist; if it does
                    // not, the null dereference leaves this method rather than queueing the
                    // exception procedure.
                    newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID).objectNameResolved;
                }
                Bitmap Image1 = null;
                // The plain conversions give each coordinate a value first; the helper calls below
                // then overwrite all four.
                float imageX1 = Convert.ToSingle(double1);
                float imageY1 = Convert.ToSingle(double2);
                float imageW1 = Convert.ToSingle(double3);
                float imageH1 = Convert.ToSingle(double4);
                // Each coordinate goes through VariableTypeHelper with three inputs: the double's
                // text form, its paired integer parameter and an integer copy of the double.
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 12.5 passes
                // 12 and 13.5 passes 14.
                imageX1 = Convert.ToSingle(VariableTypeHelper(double1.ToString(), null, integer1, Convert.ToInt32(double1), null, 0, 0, 0));
                imageY1 = Convert.ToSingle(VariableTypeHelper(double2.ToString(), null, integer2, Convert.ToInt32(double2), null, 0, 0, 0));
                imageW1 = Convert.ToSingle(VariableTypeHelper(double3.ToString(), null, integer3, Convert.ToInt32(double3), null, 0, 0, 0));
                imageH1 = Convert.ToSingle(VariableTypeHelper(double4.ToString(), null, integer4, Convert.ToInt32(double4), null, 0, 0, 0));

                //9123
                if (integer7 > 0)
                {
                    // A positive integer7 names a rectangle component through the procedure line
                    // with CommandID 9123; this lookup also needs that line to exist, or it throws
                    // before the try.
                    String RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer7).objectNameResolved;
                    AppComponents rec = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");
                    // When the Rectangle component is found, its Double1 to Double4 replace all
                    // four coordinates and take precedence over the parameters. When it is not
                    // found, the converted parameter values stay in effect.
                    if (rec != null)
                    {
                        imageX1 = Convert.ToSingle(rec.Double1);
                        imageY1 = Convert.ToSingle(rec.Double2);
                        imageW1 = Convert.ToSingle(rec.Double3);
                        imageH1 = Convert.ToSingle(rec.Double4);
                    }
                }

                Bitmap ImageBitmap9113 = null;
                try
                {
                    // The target canvas is the Bitmap variable named newObjectNameResolved in the
                    // published app. The null-conditional access leaves it null when no such
                    // variable exists, and a null canvas later skips the drawing step instead of
                    // throwing.
                    ImageBitmap9113 = (Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID)?.ImageBitmap;
                    // Mode 5 loads from a web address. This test stands apart from the else-if
                    // chain below, so after it runs the chain finds no match and control goes
                    // straight to the filter step.
                    if (integer5 == 5)
                    {
                        Uri myUri = null;
                        try
                        {
                            myUri = new Uri(string1);
                        }
                        catch
                        {
                            myUri = new Uri("https://" + string1);
                        }
                        // The response stream is read synchronously and decoded into a bitmap. Any
                        // network or decode error falls to the outer catch.
                        using (WebClient client = new WebClient())
                        {
                            using (Stream stream = client.OpenRead(myUri))
                            {
                                Image1 = (Bitmap)Image.FromStream(stream);
                            }
                        }
                    }
                    // Mode 3 copies another Bitmap variable. A positive double5 replaces string1
                    // with the name held by the CommandID 9100 line for that ObjectID; otherwise
                    // string1 is used as the variable name as given.
                    if (integer5 == 3)
                    {
                        if (double5 > 0)
                        {
                            string1 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == double5).objectNameResolved;
                        }
                        // If no variable matches, Image1 stays null and nothing is drawn.
                        Image1 = (Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1 && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID)?.ImageBitmap;
                    }
                    else if (integer5 == 6)
                    {
                        // Mode 6 reads a byte column from a reader component whose name is string4
                        // with Command appended; for example, Orders becomes OrdersCommand.
                        string queryfrom91 = string4 + "Command";
                        // The reader's row number, row table and column map are copied into shared
                        // static fields, so code that runs later sees this reader as the current
                        // one. A missing component throws here and ends in the outer catch.
                        SharedDataStructures.readerQueryPointer = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom91 && x.AppID == SharedDataStructures.publishedApID).rowsNumber;
                        SharedDataStructures.hashTable = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom91 && x.AppID == SharedDataStructures.publishedApID).hash;
                        SharedDataStructures.dictionary = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom91 && x.AppID == SharedDataStructures.publishedApID).dic;

                        byte[] dataToShow138 = null;

                        try
                        {
                            // The row table is indexed by the row pointer to get that row's
                            // values. string3 is then looked up in the column map to find the
                            // position of the image column within that row.
                            if (SharedDataStructures.hashTable.Count >= SharedDataStructures.readerQueryPointer)
                            {
                                List<dynamic> coll138 = SharedDataStructures.hashTable[SharedDataStructures.readerQueryPointer];
                                int Value112 = 0;
                                if (SharedDataStructures.dictionary.TryGetValue(string3, out Value112))
                                {
                                    // The cell must hold a byte array. Any failure in this lookup
                                    // is swallowed and leaves dataToShow138 null, so the decoding
                                    // step below produces no image.
                                    dataToShow138 = (byte[])coll138.ElementAt(Value112);
                                }
                            }
                        }
                        catch
                        {

                        }
                        try
                        {
                            if (dataToShow138 != null)
                            {
                                // The bytes are first decoded as a raster image. If GDI+ rejects
                                // them, the catch retries them as SVG through ConvertSVGtoPNG.
                                using (MemoryStream row138 = new MemoryStream(dataToShow138))
                                {
                                    Image1 = new Bitmap(row138);
                                }
                            }
                        }
                        catch
                        {
                            if (dataToShow138 != null)
                            {
                                using (MemoryStream row138 = new MemoryStream(dataToShow138))
                                {
                                    Image1 = new Bitmap(modifyControls.ConvertSVGtoPNG(row138));
                                }
                            }
                        }
                    }
                    else if (integer5 == 3434)
                    {
                        // Mode 3434 produces the sign-in background. A MySQL connection is opened
                        // to count history rows with action 3 for this machine's MAC address.
                        var ConnectionString1001 = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionString);
                        // TLS 1.2 is set on ServicePointManager before the connection opens. This
                        // is a process-wide setting, so later web requests in the process also use
                        // it.
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        ConnectionString1001.Open();
                        var command96 = new MySql.Data.MySqlClient.MySqlCommand("SELECT count(*) FROM history.macaddressownershiphistory where action = 3 and MACAddress = @MACAddress;", ConnectionString1001);
                        command96.Parameters.AddWithValue("@MACAddress", SharedDataStructures.macAddress);
                        command96.ExecuteNonQuery();
                        // The count picks the branch. Zero means a background is fetched and
                        // recorded now; any other count means the locally stored copy is used,
                        // with a remote fallback.
                        int data1235 = Convert.ToInt32(command96.ExecuteScalar());
                        string tableName100 = null;
                        // When ifCoding is 1 the local General table name is built with the
                        // current user id; otherwise it is built with 0.
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            tableName100 = sharedLogics.getLocalTableNameFor1001("General", SharedDataStructures.publishedApID, SharedDataStructures.user_id);
                        }
                        else
                        {
                            tableName100 = sharedLogics.getLocalTableNameFor1001("General", SharedDataStructures.publishedApID, 0);
                        }
                        if (data1235 == 0)
                        {
                            // On the first-time path, a blob is downloaded from the
                            // loginbackground container.
                            BlobServiceClient blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn);
                            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient("loginbackground");
                            string backgroundFileName = "";
                            // The name starts empty, so a random one is always chosen.
                            // Random.Next(1, 4) excludes its upper bound, giving 1, 2 or 3.
                            if (backgroundFileName == "")
                            {
                                Random rands = new Random();
                                backgroundFileName = rands.Next(1, 4).ToString();
                            }
                            BlobClient blobClient = containerClient.GetBlobClient(backgroundFileName);
                            MemoryStream BlobMemoryStream = new MemoryStream();
                            // DownloadTo writes the whole blob into the memory stream and leaves
                            // its position at the end.
                            blobClient.DownloadTo(BlobMemoryStream);
                            // The bytes are stored in the SignInBackground column of the General
                            // row with idGeneral 1. Table names are concatenated into the SQL
                            // text, while values are passed as parameters.
                            var cmd12 = new System.Data.SQLite.SQLiteCommand(localConnection) { CommandText = "update " + tableName100 + " set SignInBackground = @SignInBackground  where idGeneral = 1;" };
                            var PreferencesParameter0 = new System.Data.SQLite.SQLiteParameter("@SignInBackground", DbType.Binary) { Value = BlobMemoryStream.ToArray() };
                            cmd12.Parameters.Add(PreferencesParameter0);
                            cmd12.ExecuteNonQuery();
                            string PreferencesTablename2 = sharedLogics.getLocalTableNameFor1001("Preferences", 0, SharedDataStructures.user_id);
                            // The preference with ID 1 is replaced in two steps: the old row is
                            // deleted, then a new row is inserted with the same bytes and the
                            // other value columns set to null.
                            System.Data.SQLite.SQLiteCommand command122a = new System.Data.SQLite.SQLiteCommand("DELETE FROM " + PreferencesTablename2 + " WHERE UserID = 0 and PreferenceID =  1 ;", localConnection);
                            System.Data.SQLite.SQLiteCommand command132a = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + PreferencesTablename2 + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", localConnection);
                            command132a.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                            command132a.Parameters.AddWithValue("@PreferenceID", 1);
                            command132a.Parameters.AddWithValue("@Preference", "Sign In background");
                            command132a.Parameters.AddWithValue("@BLOB1", BlobMemoryStream.ToArray());
                            command132a.Parameters.AddWithValue("@Boolean1", null);
                            command132a.Parameters.AddWithValue("@DateTime1", null);
                            command132a.Parameters.AddWithValue("@Float1", null);
                            command132a.Parameters.AddWithValue("@Integer1", null);
                            command132a.Parameters.AddWithValue("@String1", null);
                            command132a.Parameters.AddWithValue("@MACAddress", SharedDataStructures.macAddress);

                            // Both statements share one try with an empty catch. A failure in the
                            // delete also skips the insert, and neither failure stops the image
                            // from loading.
                            try
                            {
                                command122a.ExecuteNonQuery();
                                command132a.ExecuteNonQuery();

                            }
                            catch
                            {
                            }
                            // The position is rewound because DownloadTo left it at the end.
                            // ToArray above ignores position, but Image.FromStream reads from the
                            // current position.
                            BlobMemoryStream.Position = 0;
                            // The decoded image is copied into a new Bitmap that becomes the
                            // source image.
                            Image1 = new Bitmap(Image.FromStream(BlobMemoryStream));
                            // A history row with action 3 records this MAC address and the chosen
                            // blob name. The next call therefore counts at least one row and takes
                            // the stored-copy path.
                            var command98 = new MySql.Data.MySqlClient.MySqlCommand("insert into history.macaddressownershiphistory(Action,UserID, MACAddress,BackgroundLocation,UTCTime,ClientTime)  values(3,0,@MACAddress,@BackgroundLocation,@UTCTime,@ClientTime);", ConnectionString1001);
                            command98.Parameters.AddWithValue("@MACAddress", SharedDataStructures.macAddress);
                            command98.Parameters.AddWithValue("@BackgroundLocation", backgroundFileName);
                            // UTCTime is the local clock converted to UTC and formatted as
                            // yyyy-MM-dd HH:mm:ss; ClientTime comes from GetNistTime1.
                            command98.Parameters.AddWithValue("@UTCTime", DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                            command98.Parameters.AddWithValue("@ClientTime", SharedLogics.GetNistTime1());
                            command98.ExecuteNonQuery();
                        }
                        else
                        {
                            // tada becomes 1 when the local copy is missing or cannot be decoded,
                            // and that value triggers the remote fallback below.
                            int tada = 0;
                            using (var cmd99 = new System.Data.SQLite.SQLiteCommand(localConnection))
                            {

                                cmd99.CommandText = "SELECT SignInBackground FROM " + tableName100 + " where idGeneral = 1; ";
                                using (var reader = cmd99.ExecuteReader())
                                {
                                    // Each returned row overwrites Image1, so the last row wins.
                                    // With no rows, tada stays 0 and Image1 stays null, so neither
                                    // the fallback nor an image results.
                                    while (reader.Read())
                                    {
                                        // A null or DBNull column sets tada, and so do bytes that
                                        // GDI+ cannot decode.
                                        if (reader["SignInBackground"] != null && !Convert.IsDBNull(reader["SignInBackground"]))

                                        {
                                            try
                                            {
                                                using (MemoryStream ms = new MemoryStream((byte[])reader["SignInBackground"]))
                                                {
                                                    Image1 = new Bitmap(ms);
                                                }

                                            }
                                            catch
                                            {
                                                tada = 1;
                                            }
                                        }
                                        else tada = 1;
                                    }
                                }
                            }
                            // In the fallback, the newest action 1 row for this MAC address names
                            // a file in the personal file container. If there is none, the newest
                            // action 3 row names a blob in the loginbackground container.
                            if (tada == 1)
                            {
                                MemoryStream dataToShow3434 = null;
                                var command97 = new MySql.Data.MySqlClient.MySqlCommand("select BackgroundLocation from history.macaddressownershiphistory where Action = 1 and MACAddress=@MACAddress order by idMACAddressOwnershipHistory desc limit 1;", ConnectionString1001);
                                command97.Parameters.AddWithValue("@MACAddress", SharedDataStructures.macAddress);
                                command97.ExecuteNonQuery();

                                // Convert.ToString turns a null or DBNull scalar into an empty
                                // string, so IsNullOrEmpty covers both the no-row case and the
                                // empty-value case.
                                string fileLocation = Convert.ToString(command97.ExecuteScalar());
                                if (String.IsNullOrEmpty(fileLocation))
                                {
                                    var command112 = new MySql.Data.MySqlClient.MySqlCommand("select BackgroundLocation from history.macaddressownershiphistory where Action = 3 and MACAddress=@MACAddress order by idMACAddressOwnershipHistory desc limit 1;", ConnectionString1001);
                                    command112.Parameters.AddWithValue("@MACAddress", SharedDataStructures.macAddress);
                                    command112.ExecuteNonQuery();
                                    fileLocation = Convert.ToString(command112.ExecuteScalar());
                                    // DownloadFromStreamDecryptedAsync is called directly here and
                                    // its result is used as a MemoryStream, with false as the
                                    // third argument.
                                    dataToShow3434 = SharedLogics.DownloadFromStreamDecryptedAsync("loginbackground", fileLocation, false);
                                }
                                else
                                {
                                    dataToShow3434 = SharedLogics.DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, fileLocation, false);
                                }
                                // The downloaded bytes refresh the local General row and the
                                // preference row in the same way as the first-time path, so the
                                // next call can use the local copy.
                                var cmd111 = new System.Data.SQLite.SQLiteCommand(localConnection) { CommandText = "update " + tableName100 + " set SignInBackground = @SignInBackground  where idGeneral = 1;" };
                                var PreferencesParameter0 = new System.Data.SQLite.SQLiteParameter("@SignInBackground", DbType.Binary) { Value = dataToShow3434.ToArray() };
                                cmd111.Parameters.Add(PreferencesParameter0);
                                cmd111.ExecuteNonQuery();
                                string PreferencesTablename2 = sharedLogics.getLocalTableNameFor1001("Preferences", 0, SharedDataStructures.user_id);
                                System.Data.SQLite.SQLiteCommand command122a = new System.Data.SQLite.SQLiteCommand("DELETE FROM " + PreferencesTablename2 + " WHERE UserID = 0 and PreferenceID = 1 ;", localConnection);
                                System.Data.SQLite.SQLiteCommand command132a = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + PreferencesTablename2 + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1,@MACAddress)", localConnection);
                                command132a.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                                command132a.Parameters.AddWithValue("@PreferenceID", 1);
                                command132a.Parameters.AddWithValue("@Preference", "Sign In Background");
                                command132a.Parameters.AddWithValue("@BLOB1", dataToShow3434.ToArray());
                                command132a.Parameters.AddWithValue("@Boolean1", null);
                                command132a.Parameters.AddWithValue("@DateTime1", null);
                                command132a.Parameters.AddWithValue("@Float1", null);
                                command132a.Parameters.AddWithValue("@Integer1", null);
                                command132a.Parameters.AddWithValue("@String1", null);
                                command132a.Parameters.AddWithValue("@MACAddress", SharedDataStructures.macAddress);
                                try
                                {
                                    command122a.ExecuteNonQuery();
                                    command132a.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                // The source image is decoded from the downloaded stream.
                                Image1 = new Bitmap(Image.FromStream(dataToShow3434));
                            }
                        }
                    }
                    else if (integer5 == 81)
                    {
                        // Mode 81 takes a value from an in-memory dictionary. Its slot in
                        // dictionaryList is the Integer1 of a Dictionary component. That component
                        // is named by the CommandID 1235 line when double5 is positive, or
                        // directly by string3 otherwise.
                        int dictionaryListIndex = 0;
                        if (double5 > 0)
                        {
                            String dictionaryName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == double5).objectNameResolved;
                            dictionaryListIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == dictionaryName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").Integer1;
                        }
                        else
                        {
                            dictionaryListIndex = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == string3 && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").Integer1;
                        }
                        dynamic keyValue = null;
                        dynamic DictionaryValue = null;
                        int integer7Value;
                        // The key-source code comes from double6 when it is positive; otherwise
                        // string4 is parsed as an integer, and a non-numeric string4 throws into
                        // the outer catch.
                        if (double6 > 0)
                        {
                            integer7Value = Convert.ToInt32(double6);
                        }
                        else
                        {
                            integer7Value = Convert.ToInt32(string4);
                        }
                        // Codes 652 and 651 read an integer variable's IntegerValue, named by
                        // string5 or by the CommandID 7004 line for ObjectID double7. Codes 662
                        // and 661 read a string variable's StringValue in the same way, using
                        // CommandID 7005. Code 51 uses string5 itself, and any other code leaves
                        // the key null.
                        if (integer7Value == 652)
                        {
                            keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string5 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue;
                        }
                        else if (integer7Value == 651)
                        {
                            var variable7004Value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == Convert.ToInt32(double7)).objectNameResolved;
                            keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variable7004Value && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue;
                        }
                        else if (integer7Value == 662)
                        {
                            keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string5 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;
                        }
                        else if (integer7Value == 661)
                        {
                            var variable7004Value = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == Convert.ToInt32(double7)).objectNameResolved;
                            keyValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variable7004Value && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;

                        }
                        else if (integer7Value == 51)
                        {
                            keyValue = string5;
                        }

                        // The lookup goes through dynamic dispatch, so the dictionary's own
                        // indexer decides what happens for a missing or null key.
                        DictionaryValue = SharedDataStructures.dictionaryList[dictionaryListIndex][keyValue];

                        // A null value queues the exception procedure and leaves Image1 null, so
                        // nothing is drawn.
                        if (DictionaryValue != null)
                        {
                            // A stored Bitmap is used as it is; any other value is treated as a
                            // byte array.
                            if (DictionaryValue.GetType().FullName == "System.Drawing.Bitmap")
                            {
                                Image1 = DictionaryValue;
                            }
                            else
                            {
                                try
                                {
                                    // Bytes that GetFileType classifies as ExeC go through
                                    // ConvertIconToPngByteArray before decoding. Other bytes are
                                    // decoded directly, and any decode failure retries them as
                                    // SVG.
                                    if (SharedLogics.GetFileType(DictionaryValue) == SharedLogics.FileType.ExeC)
                                    {
                                        using (MemoryStream ms = new MemoryStream(ConvertIconToPngByteArray(DictionaryValue)))
                                        {
                                            Image1 = new Bitmap(ms);
                                        }
                                    }
                                    else
                                    {
                                        using (MemoryStream ms = new MemoryStream(DictionaryValue))
                                        {
                                            Image1 = new Bitmap(ms);
                                        }
                                    }
                                }
                                catch
                                {
                                    using (System.IO.MemoryStream row138 = new System.IO.MemoryStream(DictionaryValue))
                                    {
                                        Image1 = new Bitmap(modifyControls.ConvertSVGtoPNG(row138));
                                    }
                                }
                            }
                        }
                        else
                        {
                            CoreCtrl.queueProcedureLines2(ExceptionProcedureID, 0, 0);
                        }
                    }
                    else if (integer5 == 7)
                    {
                        // Mode 7 loads a shared file. string1 is the idSharedFiles key, and its
                        // BlobStorageRefKey names the encrypted blob in the personal file
                        // container. This connection is disposed when the block ends.
                        using (var ConnectionString1001 = new MySql.Data.MySqlClient.MySqlConnection(SharedDataStructures.connectionString))
                        {
                            ConnectionString1001.Open();
                            var command97 = new MySql.Data.MySqlClient.MySqlCommand("select BlobStorageRefKey from history.sharedfiles where idSharedFiles=@idSharedFiles  limit 1;", ConnectionString1001);
                            command97.Parameters.AddWithValue("@idSharedFiles", string1);
                            string imageName109 = Convert.ToString(command97.ExecuteScalar());
                            Image1 = new Bitmap(SharedLogics.DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, imageName109, false));
                        }
                    }
                    else if (integer5 == 561) //DespatchFile
                    {
                        // Mode 561 loads a file from the location in string1; an empty string1
                        // leaves Image1 null.
                        if (!String.IsNullOrEmpty(string1))
                        {
                            string despatchFileLocation = null;
                            {
                                try
                                {
                                    despatchFileLocation = string1;
                                }
                                catch
                                {
                                }
                            }

                            MemoryStream FileStream = null;
                            if (!string.IsNullOrEmpty(despatchFileLocation))
                            {
                                // The local cache table is checked first. On a miss,
                                // cachefilesToLocalThread fetches and caches the file, using the
                                // Cache table for SharedDataStructures.AppID, the current UTC time
                                // twice, and the AppID of the registry entry whose RunningID is
                                // the published app.
                                byte[] dnb = sharedLogics.getFileFromCacheTable(despatchFileLocation);
                                if (dnb == null)
                                {
                                    FileStream = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id), despatchFileLocation, DateTime.UtcNow.ToString(), DateTime.UtcNow.ToString(), SharedDataStructures.user_id, SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppID, SharedDataStructures.ifCoding, false);
                                }
                                else
                                {
                                    FileStream = new MemoryStream(dnb);
                                }
                                // The stream is first decoded as a raster image. On failure it is
                                // rewound, because the failed attempt may have read from it, and
                                // then converted from SVG.
                                try
                                {
                                    Image1 = new Bitmap(FileStream);
                                }
                                catch
                                {
                                    FileStream.Position = 0;
                                    Image1 = new Bitmap(modifyControls.ConvertSVGtoPNG(FileStream));
                                }
                            }
                            else
                            {
                                Image1 = null;
                            }
                        }
                    }
                    else if (integer5 == 10 || integer5 == 562)
                    {
                        // Modes 10 and 562 show a stored icon. The location is read only when
                        // integer6 is 661, from the string variable named by the CommandID 7005
                        // line for ObjectID double6. Because 661 matches none of the filter codes
                        // and is neither 4 nor 5, the icon is then drawn into the rectangle
                        // unfiltered.
                        string despatchFileLocation = null;
                        if (integer6 == 661)
                        {
                            String VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double6).objectNameResolved;
                            despatchFileLocation = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;
                        }
                        if (!String.IsNullOrEmpty(despatchFileLocation))
                        {
                            // Spaces are dropped and the text is lowercased before matching
                            // EntityNameResolved, so My Files becomes myfiles.
                            String SearchTableName = despatchFileLocation.Replace(" ", "").ToLower();
                            var tableName102 = sharedLogics.getLocalTableNameFor1001("Search", SharedDataStructures.publishedApID, SharedDataStructures.user_id);
                            // The query returns at most one IconFile: the one with the highest
                            // UpdateID among rows with PlatformID 21 and actionID 2.
                            var command102 = new System.Data.SQLite.SQLiteCommand("select DISTINCT IconFile from " + tableName102 + " where EntityNameResolved = @EntityNameResolved and PlatformID=21 and actionID =2 order by UpdateID  desc LIMIT 1; ", localConnection);
                            command102.Parameters.AddWithValue("@EntityNameResolved", SearchTableName);
                            var reader = command102.ExecuteReader();
                            while (reader.Read())
                            {
                                // The column must hold a byte array. A raster decode is tried
                                // first, then an SVG conversion after rewinding the stream.
                                using (MemoryStream dnb1 = new MemoryStream((byte[])reader["IconFile"]))
                                {
                                    try
                                    {
                                        Image1 = new Bitmap(dnb1);
                                    }
                                    catch
                                    {
                                        dnb1.Position = 0;
                                        Image1 = new Bitmap(modifyControls.ConvertSVGtoPNG(dnb1));
                                    }
                                }
                            }
                        }
                    }
                    else if (integer5 == 9)
                    {
                        // Mode 9 draws straight onto the target canvas instead of setting Image1.
                        // A null canvas makes the TextureBrush constructor throw, which ends in
                        // the outer catch.
                        Color shadowColor = Color.Transparent;
                        float shadowSize = 2;
                        TextureBrush texture = new TextureBrush(ImageBitmap9113);
                        Form.Text = "abcde";
                        using (Graphics graphics = Graphics.FromImage(ImageBitmap9113))
                        {
                            // The form's client rectangle on the canvas is filled with the form's
                            // back color, covering that part of the existing picture.
                            graphics.FillRectangle(new SolidBrush(Form.BackColor), Form.ClientRectangle);
                            using (GraphicsPath path = new GraphicsPath())
                            {
                                using (Pen pen = new Pen(shadowColor, shadowSize))
                                {
                                    pen.LineJoin = LineJoin.Round;
                                    using (StringFormat sf = new StringFormat())
                                    {
                                        using (new SolidBrush(Form.ForeColor))
                                        {
                                            // The form text is added at size 80 in the form's font
                                            // family and style, laid out inside the client
                                            // rectangle. A 100 by 100 ellipse is then added with
                                            // its top-left corner at the canvas centre, so on a
                                            // 400 by 300 canvas it spans 200 to 300 across and 150
                                            // to 250 down.
                                            path.AddString(Form.Text, Form.Font.FontFamily, (int)Form.Font.Style, 80, Form.ClientRectangle, sf);
                                            // Adjust the coordinates to draw the ellipse on top of the existing image
                                            path.AddEllipse(new Rectangle(ImageBitmap9113.Width / 2, ImageBitmap9113.Height / 2, 100, 100));

                                            // The path is outlined with a round-joined 2-pixel
                                            // transparent pen, then filled with a brush tiled from
                                            // the canvas itself. Image1 stays null, so the
                                            // draw-and-store step below is skipped for this mode.
                                            graphics.SmoothingMode = SmoothingMode.AntiAlias;
                                            graphics.DrawPath(pen, path);
                                            graphics.FillPath(texture, path);
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else if (integer5 == 2)
                    {
                        // Mode 2 copies the Bitmap variable named by the CommandID 9100 line for
                        // ObjectID double5. Unlike mode 3 it has no null-conditional, so a missing
                        // variable throws into the outer catch; a non-positive double5 gives no
                        // image.
                        if (double5 > 0)
                        {
                            String Name9100_S = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == double5).objectNameResolved;
                            Image1 = (Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Name9100_S && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ImageBitmap;
                        }
                    }

                    // Filters apply only when a source image was produced. Code 1 blurs with
                    // GaussianBlur.Process(8), 2 converts to grayscale and 3 rotates by 90
                    // degrees. Codes 4 and 5 blend the source with the canvas by multiply or
                    // screen, and other values leave the image unchanged.
                    if ((integer6 > 0) && (Image1 != null))
                    {
                        if (integer6 == 1)
                        {
                            var BlurImage = new GaussianBlur(Image1);
                            Image1 = BlurImage.Process(8);
                        }
                        else if (integer6 == 2)
                        {
                            Image1 = GrayScaleFilter(Image1);
                        }
                        else if (integer6 == 3)
                        {
                            Image1 = RotateImage(Image1, 90f);
                        }
                        else if (integer6 == 4)
                        {
                            Image1 = MultiplyBlend(ImageBitmap9113, Image1);
                        }
                        else if (integer6 == 5)
                        {
                            Image1 = ScreenBlend(ImageBitmap9113, Image1);
                        }
                    }

                    // Drawing needs both images. For filters 4 and 5 the blended result replaces
                    // the canvas outright. Otherwise the source is scaled into the rectangle, so
                    // with x 10, y 20, width 100 and height 50 it fills the area from (10, 20) to
                    // (110, 70).
                    if ((Image1 != null) && (ImageBitmap9113 != null))
                    {
                        if (integer6 != 4 && integer6 != 5)
                        {
                            using (Graphics graphics = Graphics.FromImage((Image)ImageBitmap9113))
                            {
                                graphics.DrawImage(Image1, imageX1, imageY1, imageW1, imageH1);
                            }
                        }
                        else ImageBitmap9113 = Image1;

                        // Every Bitmap variable in the published app with the target name receives
                        // the resulting canvas. ToList collects the matches before ForEach assigns
                        // to each one.
                        SharedDataStructures.AppVariablesList.Where(x => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c => c.ImageBitmap = ImageBitmap9113);

                    }
                }
                catch
                {
                    // On any failure, the source image is disposed if one was loaded. The
                    // procedure named by ExceptionProcedureID is then queued with two zero
                    // arguments.
                    if (Image1 != null)
                    {
                        Image1.Dispose();
                    }
                    CoreCtrl.queueProcedureLines2(ExceptionProcedureID, 0, 0);
                }
            }
        }
    }
}
