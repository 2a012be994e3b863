/*
 * Builds a bitmap from one of several sources picked by integer5, optionally runs one image filter
 * picked by integer6, and then puts the result onto the Bitmap variable named by
 * newObjectNameResolved. The sources are a web address, another Bitmap variable, a reader row, the
 * sign-in background, a dictionary entry, a shared or cached file, a sub-app icon and
 * PropertyMethod. The sign-in background is read from the local SQLite cache, with MySQL history
 * and Azure blobs as fallbacks. The fields bmp (the source image) and ImageBitmap9113 (the target)
 * carry state between the steps, and the finally block clears both. Failures inside the try queue
 * the procedure ExceptionProcedureID and stop.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Folio.Win;

namespace Core
{
    public partial class BaseCore : Folio.SharedDataStructure.BaseCoreCtlr
    {
        #region Draw BitMap 9113
        /// <summary>
        /// This method is used to draw BitMap 9113
        /// </summary>
        public void drawBitmap9113(int CommandID, int newObjectID, string newObjectNameResolved, System.Data.SQLite.SQLiteConnection localConnection, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string3, string string4, string string5, double double1, double double2, double double3, double double4, double double5, double double6, double double7, string parent, int ParentID, int ExceptionProcedureID)
        {
            // A positive newObjectID overrides the passed name with the resolved name of the
            // procedure line whose ProcedureID is -1, CommandID 9100 and ObjectID equals
            // newObjectID. If no line matches, FirstOrDefault returns null and reading
            // objectNameResolved throws here, before the try block, so the exception leaves the
            // method instead of reaching ExceptionProcedureID.
            if (newObjectID > 0)
            {
                newObjectNameResolved = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID).objectNameResolved;
            }

            // bmp is a class field. Clearing it first means that a source branch which finds
            // nothing leaves it null, and the later filter and drawing steps then do nothing.
            bmp = null;
            float float1 = Convert.ToSingle(double1);
            float float2 = Convert.ToSingle(double2);
            float float3 = Convert.ToSingle(double3);
            float float4 = Convert.ToSingle(double4);

            // Each coordinate is resolved again through VariableTypeHelper, using its own type
            // flag integer1 to integer4. The helper gets the value both as text and truncated by
            // Convert.ToInt32, which rounds halves to even: 2.5 becomes 2 and 3.5 becomes 4. These
            // values replace the plain casts just above.
            float1 = Convert.ToSingle(VariableTypeHelper(double1.ToString(), null, integer1, Convert.ToInt32(double1), null, 0, 0, 0));
            float2 = Convert.ToSingle(VariableTypeHelper(double2.ToString(), null, integer2, Convert.ToInt32(double2), null, 0, 0, 0));
            float3 = Convert.ToSingle(VariableTypeHelper(double3.ToString(), null, integer3, Convert.ToInt32(double3), null, 0, 0, 0));
            float4 = Convert.ToSingle(VariableTypeHelper(double4.ToString(), null, integer4, Convert.ToInt32(double4), null, 0, 0, 0));
            // A positive integer7 names a rectangle component. Its name comes from the CommandID
            // 9123 procedure line whose ObjectID is integer7. If the published app has a component
            // of type "Rectangle" with that name, its Double1 to Double4 replace all four
            // coordinates. If the component is missing, the resolved values stay; if the procedure
            // line is missing, the lookup throws outside the try block.
            if (integer7 > 0)
            {
                string RectangleName = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer7).objectNameResolved;

                Folio.SharedDataStructure.AppComponents record = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");
                if (record != null)
                {
                    float1 = Convert.ToSingle(record.Double1);
                    float2 = Convert.ToSingle(record.Double2);
                    float3 = Convert.ToSingle(record.Double3);
                    float4 = Convert.ToSingle(record.Double4);
                }
            }

            // ImageBitmap9113 is the target bitmap that the source image is drawn onto. It is a
            // field, so it is reset before the lookup.
            ImageBitmap9113 = null;
            try
            {
                // The null-conditional operator gives null when no Bitmap variable of that name
                // exists in the published app. A source image is then still loaded and filtered,
                // but it is not drawn or stored anywhere.
                ImageBitmap9113 = (Bitmap)Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID)?.ImageBitmap;
                #region extractBackground
                if (integer5 == 5) // Web URL
                {
                    Uri result;
                    try
                    {
                        result = new Uri(string1);
                    }
                    catch
                    {
                        result = new System.Uri("https://" + string1);
                    }
                    // The download is synchronous and blocks this call until the response stream
                    // is read. The cast to Bitmap fails if the stream decodes as a vector
                    // metafile, and that failure lands in the outer catch.
                    using (WebClient client = new WebClient())
                    {
                        using (System.IO.Stream stream = client.OpenRead(result))
                        {
                            bmp = (Bitmap)Image.FromStream(stream);
                        }
                    }
                }
                else if (integer5 == 3)
                {
                    // Source 3 copies another Bitmap variable. A positive double5 selects the
                    // CommandID 9100 procedure line whose ObjectID equals it; the int ObjectID is
                    // widened to double for the comparison, so 3.0 matches 3 but 3.5 matches
                    // nothing and the lookup throws. Otherwise string1 is taken as the variable
                    // name.
                    if (double5 > 0)
                    {
                        string1 = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == double5).objectNameResolved;
                    }

                    // A missing variable leaves bmp null through the null-conditional operator, so
                    // nothing is drawn.
                    bmp = (Bitmap)Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1 && x.VariableType == "Bitmap" && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID)?.ImageBitmap;
                }
                else if (integer5 == 6) // DataArray
                {
                    // The reader component is found by appending "Command" to string4, so a
                    // string4 of "Orders" looks for a Reader named "OrdersCommand".
                    string queryfrom91 = string4 + "Command";
                    // The row pointer, the row table and the column-name map are written into
                    // shared static fields. Other code that reads those fields sees this reader's
                    // values after the call. If no such Reader exists, the lookup throws into the
                    // outer catch.
                    Folio.SharedDataStructure.SharedDataStructures.readerQueryPointer = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom91 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).rowsNumber;
                    Folio.SharedDataStructure.SharedDataStructures.hashTable = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom91 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).hash;
                    Folio.SharedDataStructure.SharedDataStructures.dictionary = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryfrom91 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).dic;
                    byte[] imageData = null;
                    try
                    {
                        // The row table is cast to a dictionary keyed by int, and the pointer is
                        // checked against its Count before indexing. A pointer that passes the
                        // check but is not a key throws here. The empty catch swallows that, and
                        // imageData stays null.
                        if (((Dictionary<int, List<object>>)Folio.SharedDataStructure.SharedDataStructures.hashTable).Count >= Folio.SharedDataStructure.SharedDataStructures.readerQueryPointer)
                        {
                            var row = ((Dictionary<int, List<object>>)Folio.SharedDataStructure.SharedDataStructures.hashTable)[Folio.SharedDataStructure.SharedDataStructures.readerQueryPointer];
                            int num91 = 0;
                            // string3 is the column name. The map turns it into a position in the
                            // row's value list, and ElementAt reads that position. A value that is
                            // not a byte array fails the cast, which the same empty catch
                            // swallows.
                            if (Folio.SharedDataStructure.SharedDataStructures.dictionary.TryGetValue(string3, out num91))
                            {
                                imageData = (byte[])row.ElementAt(num91);
                            }
                        }
                    }
                    catch { }
                    if (imageData != null)
                    {
                        // The bytes are first decoded as a raster image. If that fails, a fresh
                        // stream over the same bytes starts again at position zero and goes
                        // through SVG-to-PNG conversion. A failure there reaches the outer catch.
                        try
                        {
                            using (var stream = new MemoryStream(imageData))
                            {
                                bmp = new Bitmap(stream);
                            }
                        }
                        catch
                        {
                            using (var stream = new MemoryStream(imageData))
                            {
                                bmp = new Bitmap(modifyControls.ConvertSVGtoPNG(stream));
                            }
                        }
                    }
                }
                else if (integer5 == 3434)
                {
                    // Source 3434 loads the sign-in background. database records whether the local
                    // General table already holds a cached SignInBackground blob in its idGeneral
                    // = 1 row.
                    int database = 0;
                    string localTableNameFor1001 = null;
                    // When ifCoding is 1, the General table name is built for the current user;
                    // otherwise it is built for user 0.
                    if (Folio.SharedDataStructure.SharedDataStructures.ifCoding == 1)
                    {
                        localTableNameFor1001 = sharedLogics.getLocalTableNameFor1001("General", Folio.SharedDataStructure.SharedDataStructures.publishedApID, Folio.SharedDataStructure.SharedDataStructures.user_id);
                    }
                    else
                    {
                        localTableNameFor1001 = sharedLogics.getLocalTableNameFor1001("General", Folio.SharedDataStructure.SharedDataStructures.publishedApID, 0);
                    }
                    using (var command = new System.Data.SQLite.SQLiteCommand(localConnection))
                    {
                        command.CommandText = "SELECT SignInBackground FROM " + localTableNameFor1001 + " where idGeneral = 1; ";
                        using (System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader())
                        {
                            // If more than one row matches, the last row read decides database. If
                            // no row matches, database stays 0.
                            while (reader.Read())
                            {
                                if (reader["SignInBackground"] != null && (!Convert.IsDBNull(reader["SignInBackground"])))
                                {
                                    database = 1;
                                }
                                else { database = 0; }
                            }
                        }
                    }
                    // With no cached blob, the MySQL history is asked how many action-3 records
                    // exist for this machine's MAC address.
                    if (database == 0)
                    {
                        int num = 0;
                        using (MySqlConnection dbcon = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
                        {
                            dbcon.Open();
                            // This sets the TLS protocol for the whole process through
                            // ServicePointManager. It therefore also affects WebClient and other
                            // HTTP requests made later in this process.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                            string query = "SELECT count(*) FROM history.macaddressownershiphistory where action = 3 and MACAddress = @MACAddress;";
                            MySqlCommand cmd4 = new MySqlCommand(query, dbcon);
                            cmd4.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                            cmd4.ExecuteNonQuery();
                            // The count comes from ExecuteScalar and is converted with
                            // Convert.ToInt32.
                            num = Convert.ToInt32(cmd4.ExecuteScalar());
                        }
                        // A positive count means an earlier run already recorded a background for
                        // this MAC address. The local row is read again, and num1 is set when the
                        // blob is null or does not decode.
                        if (num > 0)
                        {
                            int num1 = 0;
                            using (var command = new System.Data.SQLite.SQLiteCommand(localConnection))
                            {
                                command.CommandText = "SELECT SignInBackground FROM " + localTableNameFor1001 + " where idGeneral = 1; ";
                                using (System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        if (reader["SignInBackground"] != null && (!Convert.IsDBNull(reader["SignInBackground"])))
                                        {
                                            try
                                            {
                                                var secondString = (byte[])reader["SignInBackground"];
                                                using (var stream = new MemoryStream(secondString))
                                                {
                                                    bmp = new Bitmap(stream);
                                                }

                                            }
                                            catch
                                            {
                                                num1 = 1;
                                            }
                                        }
                                        else
                                        { num1 = 1; }
                                    }
                                }
                            }
                            // The fallback looks for the newest action-1 BackgroundLocation.
                            // Convert.ToString turns a missing row into an empty string, so
                            // IsNullOrEmpty catches both null and empty. If none is found, the
                            // newest action-3 location is downloaded from the "loginbackground"
                            // container; otherwise the personal-file container is used.
                            if (num1 > 0)
                            {
                                MemoryStream ms = null;
                                using (MySqlConnection dbcon = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
                                {
                                    dbcon.Open();

                                    string query = "select BackgroundLocation from history.macaddressownershiphistory where Action = 1 and MACAddress=@MACAddress order by idMACAddressOwnershipHistory desc limit 1;";
                                    MySqlCommand cmd4 = new MySqlCommand(query, dbcon);
                                    cmd4.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                    cmd4.ExecuteNonQuery();
                                    string backgroundLocation = Convert.ToString(cmd4.ExecuteScalar());
                                    if (string.IsNullOrEmpty(backgroundLocation))
                                    {
                                        query = "select BackgroundLocation from history.macaddressownershiphistory where Action = 3 and MACAddress=@MACAddress order by idMACAddressOwnershipHistory desc limit 1;";
                                        cmd4 = new MySqlCommand(query, dbcon);
                                        cmd4.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                        cmd4.ExecuteNonQuery();
                                        backgroundLocation = Convert.ToString(cmd4.ExecuteScalar());
                                        ms = DownloadFromStreamDecryptedAsync("loginbackground", backgroundLocation, false);

                                    }
                                    else
                                    {
                                        ms = DownloadFromStreamDecryptedAsync(Folio.SharedDataStructure.SharedDataStructures.Azure_PersonalFileContainer, backgroundLocation, false);

                                    }

                                }
                                // Writing the downloaded bytes back into the General row means the
                                // next call finds a cached blob and takes the branch that decodes
                                // it locally. ToArray copies the whole buffer whatever the stream
                                // position is.
                                using (var command = new System.Data.SQLite.SQLiteCommand(localConnection))
                                {
                                    command.CommandText = "update " + localTableNameFor1001 + " set SignInBackground = @SignInBackground  where idGeneral = 1;";
                                    System.Data.SQLite.SQLiteParameter param = new System.Data.SQLite.SQLiteParameter("@SignInBackground", System.Data.DbType.Binary) { Value = ms.ToArray() };
                                    command.Parameters.Add(param);
                                    command.ExecuteNonQuery();

                                    // The preference row for PreferenceID 1 is replaced: the row
                                    // with UserID 0 is deleted, and a row for the current user_id
                                    // is inserted with the image in BLOB1. The empty catch lets
                                    // the drawing continue even if either statement fails.
                                    string LocalTableName = sharedLogics.getLocalTableNameFor1001("Preferences", 0, Folio.SharedDataStructure.SharedDataStructures.user_id);
                                    var SQLiteCommand7 = new System.Data.SQLite.SQLiteCommand("DELETE FROM " + LocalTableName + " WHERE UserID = 0 and PreferenceID = 1 ;", localConnection);
                                    var SQLiteCommandLocal7 = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + LocalTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1,@MACAddress)", localConnection);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@UserID", Folio.SharedDataStructure.SharedDataStructures.user_id);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@PreferenceID", 1);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@Preference", "Sign In Background");
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@BLOB1", ms.ToArray());
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@Boolean1", null);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@DateTime1", null);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@Float1", null);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@Integer1", null);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@String1", null);
                                    SQLiteCommandLocal7.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                    try
                                    {
                                        SQLiteCommand7.ExecuteNonQuery();
                                        SQLiteCommandLocal7.ExecuteNonQuery();
                                    }
                                    catch { }

                                    // The decoded image is copied into a new Bitmap, so bmp no
                                    // longer depends on the temporary Image that the using block
                                    // disposes.
                                    using (var img = Image.FromStream(ms)) { bmp = new Bitmap(img); }
                                }
                            }
                        }
                        else
                        {
                            // With no history for this MAC address, one of the stock backgrounds
                            // is taken from the "loginbackground" blob container.
                            var blobServiceClient = new Azure.Storage.Blobs.BlobServiceClient(Folio.SharedDataStructure.SharedDataStructures.strorageconn);
                            var containerName = blobServiceClient.GetBlobContainerClient("loginbackground");
                            string Number = "";
                            if (Number == "")
                            {
                                Random _random = new Random();
                                // Random.Next excludes its upper bound, so Number is "1", "2" or
                                // "3", and that string is the blob name downloaded next.
                                Number = _random.Next(1, 4).ToString();
                            }
                            var blockBlob = containerName.GetBlobClient(Number);
                            var content = new MemoryStream();
                            // DownloadTo leaves the stream positioned at its end. Resetting
                            // Position to 0 lets Image.FromStream below read the image from its
                            // first byte.
                            blockBlob.DownloadTo(content);
                            content.Position = 0;
                            // The same caching steps as the history path follow: update the
                            // General row, then replace the preference row. Failures of the
                            // preference statements are swallowed.
                            using (var command = new System.Data.SQLite.SQLiteCommand(localConnection))
                            {
                                command.CommandText = "update " + localTableNameFor1001 + " set SignInBackground = @SignInBackground  where idGeneral = 1;";
                                System.Data.SQLite.SQLiteParameter param = new System.Data.SQLite.SQLiteParameter("@SignInBackground", System.Data.DbType.Binary) { Value = content.ToArray() };
                                command.Parameters.Add(param);
                                command.ExecuteNonQuery();

                                string LocalTableName = sharedLogics.getLocalTableNameFor1001("Preferences", 0, Folio.SharedDataStructure.SharedDataStructures.user_id);
                                var SQLiteCommand7 = new System.Data.SQLite.SQLiteCommand("DELETE FROM " + LocalTableName + " WHERE UserID = 0 and PreferenceID =  1 ;", localConnection);
                                var SQLiteCommandLocal7 = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + LocalTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1, @MACAddress)", localConnection);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@UserID", Folio.SharedDataStructure.SharedDataStructures.user_id);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@PreferenceID", 1);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Preference", "Sign In background");
                                SQLiteCommandLocal7.Parameters.AddWithValue("@BLOB1", content.ToArray());
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Boolean1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@DateTime1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Float1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Integer1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@String1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                try
                                {
                                    SQLiteCommand7.ExecuteNonQuery();
                                    SQLiteCommandLocal7.ExecuteNonQuery();
                                }
                                catch { }
                                using (var img = Image.FromStream(content)) { bmp = new Bitmap(img); }
                            }
                            // Recording action 3 with Number as BackgroundLocation links later
                            // runs to this choice. For example, Number "2" is stored; on the next
                            // run without a local cache, the count is above 0, and the action-3
                            // query returns "2", which is then downloaded from "loginbackground".
                            // The UTC time is written as text and ClientTime comes from
                            // GetNistTime1.
                            using (MySqlConnection dbcon = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
                            {
                                dbcon.Open();

                                string query = "insert into history.macaddressownershiphistory(Action,UserID, MACAddress,BackgroundLocation,UTCTime,ClientTime)  values(3,0,@MACAddress," + Number + ",\"" + DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss") + "\",@ClientTime);";
                                MySqlCommand cmd4 = new MySqlCommand(query, dbcon);
                                cmd4.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                cmd4.Parameters.AddWithValue("@ClientTime", Folio.SharedDataStructure.SharedLogics.GetNistTime1());
                                cmd4.ExecuteNonQuery();
                            }

                        }
                    }
                    else
                    {
                        // A cached blob exists here. It is decoded directly, and database1 is set
                        // when it is null or fails to decode, so that the history download below
                        // refreshes the cache.
                        int database1 = 0;
                        using (var command = new System.Data.SQLite.SQLiteCommand(localConnection))
                        {
                            command.CommandText = "SELECT SignInBackground FROM " + localTableNameFor1001 + " where idGeneral = 1; ";
                            using (System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (reader["SignInBackground"] != null && (!Convert.IsDBNull(reader["SignInBackground"])))
                                    {
                                        try
                                        {
                                            var secondString = (byte[])reader["SignInBackground"];
                                            using (var stream = new MemoryStream(secondString))
                                            {
                                                bmp = new Bitmap(stream);
                                            }

                                        }
                                        catch
                                        {
                                            database1 = 1;
                                        }
                                    }
                                    else { database1 = 1; }
                                }
                            }
                        }
                        // The steps match the history fallback above: pick the action-1 or
                        // action-3 location, download it, store it in the General row and the
                        // preference row, then decode it into bmp.
                        if (database1 > 0)
                        {
                            MemoryStream ms = null;
                            using (MySqlConnection dbcon = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
                            {
                                dbcon.Open();

                                string query = "select BackgroundLocation from history.macaddressownershiphistory where Action = 1 and MACAddress=@MACAddress order by idMACAddressOwnershipHistory desc limit 1;";
                                MySqlCommand cmd4 = new MySqlCommand(query, dbcon);
                                cmd4.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                cmd4.ExecuteNonQuery();
                                string backgroundLocation = Convert.ToString(cmd4.ExecuteScalar());
                                if (string.IsNullOrEmpty(backgroundLocation))
                                {
                                    query = "select BackgroundLocation from history.macaddressownershiphistory where Action = 3 and MACAddress=@MACAddress order by idMACAddressOwnershipHistory desc limit 1;";
                                    cmd4 = new MySqlCommand(query, dbcon);
                                    cmd4.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                    cmd4.ExecuteNonQuery();
                                    backgroundLocation = Convert.ToString(cmd4.ExecuteScalar());
                                    ms = DownloadFromStreamDecryptedAsync("loginbackground", backgroundLocation, false);
                                }
                                else
                                {
                                    ms = DownloadFromStreamDecryptedAsync(Folio.SharedDataStructure.SharedDataStructures.Azure_PersonalFileContainer, backgroundLocation, false);
                                }
                            }
                            using (var command = new System.Data.SQLite.SQLiteCommand(localConnection))
                            {
                                command.CommandText = "update " + localTableNameFor1001 + " set SignInBackground = @SignInBackground  where idGeneral = 1;";
                                System.Data.SQLite.SQLiteParameter param = new System.Data.SQLite.SQLiteParameter("@SignInBackground", System.Data.DbType.Binary) { Value = ms.ToArray() };
                                command.Parameters.Add(param);
                                command.ExecuteNonQuery();

                                string LocalTableName = sharedLogics.getLocalTableNameFor1001("Preferences", 0, Folio.SharedDataStructure.SharedDataStructures.user_id);
                                var SQLiteCommand7 = new System.Data.SQLite.SQLiteCommand("DELETE FROM " + LocalTableName + " WHERE UserID = 0 and PreferenceID = 1 ;", localConnection);
                                var SQLiteCommandLocal7 = new System.Data.SQLite.SQLiteCommand("INSERT INTO " + LocalTableName + " (UserID, PreferenceID, Preference, BLOB1, Boolean1,DateTime1,Float1,Integer1,String1,MACAddress) VALUES (@UserID, @PreferenceID, @Preference, @BLOB1, @Boolean1, @DateTime1, @Float1, @Integer1, @String1,@MACAddress)", localConnection);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@UserID", Folio.SharedDataStructure.SharedDataStructures.user_id);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@PreferenceID", 1);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Preference", "Sign In Background");
                                SQLiteCommandLocal7.Parameters.AddWithValue("@BLOB1", ms.ToArray());
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Boolean1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@DateTime1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Float1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@Integer1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@String1", null);
                                SQLiteCommandLocal7.Parameters.AddWithValue("@MACAddress", Folio.SharedDataStructure.SharedDataStructures.macAddress);
                                try
                                {
                                    SQLiteCommand7.ExecuteNonQuery();
                                    SQLiteCommandLocal7.ExecuteNonQuery();
                                }
                                catch { }
                                using (var img = Image.FromStream(ms)) { bmp = new Bitmap(img); }
                            }
                        }
                    }
                    // Every path of source 3434 ends by stretching bmp over the form's background.
                    // A null bmp clears the background. The same bmp also goes on to the filter
                    // and drawing steps below.
                    Form.BackgroundImageLayout = ImageLayout.Stretch;
                    Form.BackgroundImage = bmp;
                }
                else if (integer5 == 81)
                {
                    // Source 81 reads a value from one of the shared dictionaries.
                    // dictionaryCounter is the index into dictionaryList, read from Integer1 of
                    // the matching "Dictionary" component. A positive double5 gets the component
                    // name from the CommandID 1235 procedure line; otherwise string3 is the name.
                    int dictionaryCounter;
                    if (double5 > 0)
                    {
                        string dictionaryName = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == double5).objectNameResolved;

                        dictionaryCounter = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == dictionaryName && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").Integer1;
                    }
                    else
                    {
                        dictionaryCounter = Folio.SharedDataStructure.SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == string3 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").Integer1;
                    }
                    dynamic key = null;
                    dynamic object1 = null;
                    int valueType;
                    // The key kind comes from double6 when it is positive, else from string4.
                    // Convert.ToInt32 turns a null string4 into 0, and non-numeric text throws
                    // into the outer catch.
                    if (double6 > 0)
                    {
                        valueType = Convert.ToInt32(double6);
                    }
                    else
                    {
                        valueType = Convert.ToInt32(string4);
                    }
                    // Kind 651 reads an integer variable whose name comes from the CommandID 7004
                    // line for double7. Kind 652 reads the integer variable named string5. Kinds
                    // 662 and 661 read string variables, named by string5 or by the CommandID 7005
                    // line. Kind 51 uses string5 itself. Any other kind leaves key null.
                    if (valueType == 651)
                    {
                        string variable7004Value = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == Convert.ToInt32(double7)).objectNameResolved;
                        key = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variable7004Value && x.VariableTypeInteger == 1 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (valueType == 652)
                    {
                        key = Convert.ToInt32(Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string5 && x.VariableTypeInteger == 1 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
                    }
                    else if (valueType == 662)
                    {
                        key = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string5 && x.VariableTypeInteger == 2 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).StringValue;
                    }
                    else if (valueType == 661)
                    {
                        string variable7004Value = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == Convert.ToInt32(double7)).objectNameResolved;
                        key = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variable7004Value && x.VariableTypeInteger == 2 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).StringValue;
                    }
                    else if (valueType == 51)
                    {
                        key = string5;
                    }
                    // The key is dynamic, so the int or string form chosen above is passed to the
                    // dictionary's indexer as it is.
                    object1 = Folio.SharedDataStructure.SharedDataStructures.dictionaryList[dictionaryCounter][key];
                    // A null entry queues the exception procedure and returns at once; the finally
                    // block still clears both bitmap fields.
                    if (object1 != null)
                    {
                        // The exact type name is compared. A stored Bitmap is used as it is, and
                        // any other value is treated as image bytes.
                        if (object1.GetType().ToString() == "System.Drawing.Bitmap")
                        {
                            bmp = object1;
                        }
                        else
                        {
                            try
                            {
                                // Icon bytes are first converted to PNG bytes and then decoded.
                                // Other bytes are decoded directly. Any decoding failure retries
                                // the original bytes as SVG, and a failure there reaches the outer
                                // catch.
                                if (GetFileType(object1) == FileType.Icon)
                                {
                                    var svg1 = drawControls.ConvertIconToPngByteArray(object1);
                                    using (var stream = new MemoryStream(svg1))
                                    {
                                        bmp = new Bitmap(stream);
                                    }
                                }
                                else
                                {
                                    using (var stream = new MemoryStream(object1))
                                    {
                                        bmp = new Bitmap(stream);
                                    }
                                }

                            }
                            catch
                            {
                                using (var stream = new MemoryStream(object1))
                                {
                                    bmp = new Bitmap(modifyControls.ConvertSVGtoPNG(stream));
                                }
                            }
                        }
                    }
                    else
                    {
                        Folio.SharedDataStructure.BaseCoreCtlr.CoreCtrl.queueProcedureLines2(ExceptionProcedureID, 0, 0);
                        return;
                    }
                }
                else if (integer5 == 7)
                {
                    // Source 7 looks up the blob key of the shared file whose id is string1,
                    // downloads it decrypted from the personal-file container and decodes it. If
                    // no row matches, Convert.ToString passes an empty key to the download.
                    using (MySqlConnection dbcon = new MySqlConnection(Folio.SharedDataStructure.SharedDataStructures.connectionString))
                    {
                        dbcon.Open();

                        string query = "select BlobStorageRefKey from history.sharedfiles where idSharedFiles=@idSharedFiles  limit 1;";
                        MySqlCommand cmd4 = new MySqlCommand(query, dbcon);
                        cmd4.Parameters.AddWithValue("@idSharedFiles", string1);
                        string backgroundLocation = Convert.ToString(cmd4.ExecuteScalar());
                        MemoryStream ms = null;
                        ms = DownloadFromStreamDecryptedAsync(Folio.SharedDataStructure.SharedDataStructures.Azure_PersonalFileContainer, backgroundLocation, false);

                        bmp = new Bitmap(ms);
                        ms.Dispose();
                    }
                }
                else if (integer5 == 561)
                {
                    // Source 561 loads a cached file by name. integer6 chooses where the name
                    // comes from, and it is also the filter selector below; its values 661, 662
                    // and 91 lie outside filters 1 to 5, so with those values no filter runs.
                    string fileName = null;

                    try
                    {
                        // Kind 661 reads the string variable named by the CommandID 7005 line for
                        // double6. Kind 662 reads the string variable named string1. Kind 91 reads
                        // a query reader value, taking string3 in preference to string1; a
                        // positive double6 first replaces string1 through the CommandID 1117 line.
                        // Any other kind uses a non-empty string1 as the file name.
                        if (integer6 == 661)
                        {

                            string VariableName_7005 = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double6).objectNameResolved;

                            fileName = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).StringValue;
                        }
                        else if (integer6 == 662)
                        {
                            fileName = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1 && x.VariableTypeInteger == 2 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).StringValue;
                        }
                        else if (integer6 == 91)
                        {
                            if (double6 > 0)
                            {
                                string1 = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == double6).objectNameResolved;
                            }
                            if (string3 == null || string3 == "")
                            {
                                fileName = Folio.SharedDataStructure.SharedLogics.getExecutedQueryReaderValue(string1, string2);

                            }
                            else { fileName = Folio.SharedDataStructure.SharedLogics.getExecutedQueryReaderValue(string3, string2); }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(string1))
                                fileName = string1;
                        }
                    }
                    catch { }

                    // A failed name lookup is swallowed above, which leaves fileName null; bmp
                    // then stays null and nothing is drawn.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        MemoryStream ms = null;
                        // The local cache table is tried first. On a miss, cachefilesToLocalThread
                        // fetches the file for the app whose RunningID matches the published app,
                        // passing the current UTC time twice.
                        byte[] cc = sharedLogics.getFileFromCacheTable(fileName);
                        if (cc == null)
                        {
                            ms = sharedLogics.cachefilesToLocalThread(sharedLogics.getLocalTableNameFor1001("Cache", Folio.SharedDataStructure.SharedDataStructures.AppID, Folio.SharedDataStructure.SharedDataStructures.user_id), fileName, DateTime.UtcNow.ToString(), DateTime.UtcNow.ToString(), Folio.SharedDataStructure.SharedDataStructures.user_id, Folio.SharedDataStructure.SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).AppID, Folio.SharedDataStructure.SharedDataStructures.ifCoding, false);

                        }
                        else
                        {
                            ms = new MemoryStream(cc);
                        }
                        try
                        {
                            // A raster decode is tried first. On failure the stream is rewound,
                            // because the failed attempt may have moved its position, and then
                            // converted from SVG. The finally block disposes the stream either
                            // way.
                            try
                            {
                                bmp = new Bitmap(ms);
                            }
                            catch
                            {
                                ms.Position = 0;
                                bmp = new Bitmap(modifyControls.ConvertSVGtoPNG(ms));
                            }
                        }
                        finally
                        {
                            ms.Dispose();
                        }
                    }
                    else { bmp = null; }
                }
                else if (integer5 == 10 || integer5 == 562)// subApp method
                {
                    // Source 10 or 562 shows a sub-app's icon. An app name is found only when
                    // integer6 is 661; otherwise this branch leaves bmp null.
                    string appName = null;

                    if (integer6 == 661)
                    {

                        string VariableName_7005 = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double6).objectNameResolved;

                        appName = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).StringValue;
                    }
                    if (!string.IsNullOrEmpty(appName))
                    {
                        // Spaces are removed and the name is lowercased to match
                        // EntityNameResolved, so "My App" becomes "myapp".
                        string appNameResolved = appName.Replace(" ", "").ToLower();
                        string tableSearch = sharedLogics.getLocalTableNameFor1001("Search", Folio.SharedDataStructure.SharedDataStructures.publishedApID, Folio.SharedDataStructure.SharedDataStructures.user_id);
                        int IsUser = 0;
                        // searchNewItem runs on a thread-pool task that is stored in myNewThread
                        // and not awaited here, so the local query below does not wait for it.
                        myNewThread = System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            searchNewItem(appNameResolved, DuplicateIconFlagNewItem, IsUser, Folio.SharedDataStructure.SharedDataStructures.publishedApID);
                        });
                        // The newest IconFile row is taken by descending UpdateID, limited to
                        // PlatformID 21 and actionID 2.
                        string SQLiteQuery1 = "select DISTINCT IconFile from " + tableSearch + " where EntityNameResolved = @EntityNameResolved and PlatformID=21 and actionID =2 order by UpdateID  desc LIMIT 1; ";
                        var SQLiteCommand1 = new System.Data.SQLite.SQLiteCommand(SQLiteQuery1, localConnection);
                        SQLiteCommand1.Parameters.AddWithValue("@EntityNameResolved", appNameResolved);
                        var reader1 = SQLiteCommand1.ExecuteReader();
                        if (reader1.HasRows)
                        {
                            // Each row read overwrites bmp, and an icon that fails raster decoding
                            // is rewound and converted from SVG.
                            while (reader1.Read())
                            {
                                var svg1 = (byte[])reader1["IconFile"];
                                using (var stream = new MemoryStream(svg1))
                                {
                                    try
                                    {
                                        bmp = new Bitmap(stream);
                                    }
                                    catch
                                    {
                                        stream.Position = 0;
                                        bmp = new Bitmap(modifyControls.ConvertSVGtoPNG(stream));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // If no icon is cached, a separate thread runs
                            // cacheSubappsTolocalOnItsThread and bmp stays null, so this call
                            // draws nothing.
                            System.Threading.Thread SubApp = new System.Threading.Thread(() =>
                            {
                                cacheSubappsTolocalOnItsThread(appNameResolved, 0);
                            });
                            SubApp.Start();
                        }
                    }
                }
                else if (integer5 == 9)
                {
                    // Source 9 draws straight onto the target bitmap and leaves bmp null, so the
                    // later drawing step is skipped. A null target makes the TextureBrush
                    // constructor throw into the outer catch.
                    Color color = Color.Transparent;
                    float num = 2;
                    // The brush is made from the target's pixels before the background fill, so
                    // the text and the ellipse are filled with the bitmap as it was on entry.
                    TextureBrush brush = new TextureBrush(ImageBitmap9113);
                    // The text given to AddString below is Form.Text, so the caption set here is
                    // the text that gets drawn.
                    Form.Text = "abcde";

                    using (Graphics g = Graphics.FromImage(ImageBitmap9113))
                    {
                        // The form's back color is painted over the part of the bitmap covered by
                        // the form's client rectangle.
                        g.FillRectangle(new SolidBrush(Form.BackColor), Form.ClientRectangle);


                        using (GraphicsPath gp = new GraphicsPath())
                        {
                            using (Pen pen = new Pen(color, num)
                            {
                                LineJoin = LineJoin.Round
                            })
                            {
                                using (StringFormat sf = new StringFormat())
                                {
                                    using (SolidBrush brush1 = new SolidBrush(Form.ForeColor))
                                    {
                                        // The text outline uses the form's font family and style
                                        // at an em size of 80, laid out inside the client
                                        // rectangle.
                                        gp.AddString(Form.Text, Form.Font.FontFamily, (int)Form.Font.Style, 80, Form.ClientRectangle, sf);
                                        // The 100 by 100 ellipse has its top-left corner at the
                                        // bitmap's centre; a 400 by 300 bitmap puts it at (200,
                                        // 150).
                                        gp.AddEllipse(new Rectangle(ImageBitmap9113.Width / 2, ImageBitmap9113.Height / 2, 100, 100));
                                        g.SmoothingMode = SmoothingMode.HighQuality;
                                        // A transparent pen of width 2 outlines the path, so the
                                        // visible result comes from the texture fill.
                                        g.DrawPath(pen, gp);
                                        g.FillPath(brush, gp);
                                    }
                                }
                            }
                        }
                    }
                }

                else if (integer5 == 2)
                {
                    // Source 2 works like source 3 but takes the name only from double5. Without
                    // the null-conditional operator, a missing variable throws into the outer
                    // catch.
                    if (double5 > 0)
                    {
                        string Name9100 = Folio.SharedDataStructure.SharedDataStructures.ProcedurelinesDictionary[Folio.SharedDataStructure.SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == double5).objectNameResolved;
                        bmp = (Bitmap)Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Name9100 && x.VariableType == "Bitmap" && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).ImageBitmap;
                    }
                }
                else if (integer5 == 88)
                {
                    // PropertyMethod gets the raw double1 to double3, not the coordinates resolved
                    // above, and its result is cast to Bitmap.
                    bmp = (Bitmap)PropertyMethod(double1, double2, double3, string1);
                }

                #endregion
                // Filters 1 to 5 run only on a loaded source image. Filter 1 blurs with
                // GaussianBlur.Process(8), 2 converts to grayscale and 3 rotates by 90 degrees.
                // Filters 4 and 5 blend the target with the source. Any other value leaves bmp
                // unchanged.
                if (integer6 > 0)
                {
                    if (bmp != null)
                    {
                        if (integer6 == 1)//Blur
                        {
                            GaussianBlur useGaussianAndDivisorImage = new GaussianBlur(bmp);
                            bmp = useGaussianAndDivisorImage.Process(8);
                        }
                        else if (integer6 == 2)//Grey
                        {
                            bmp = drawControls.GrayScaleFilter(bmp);
                        }
                        else if (integer6 == 3)//Turn
                        {
                            bmp = drawControls.RotateImage(bmp, 90);
                        }
                        else if (integer6 == 4)//PrintMultiply
                        {
                            bmp = drawControls.MultiplyBlend(ImageBitmap9113, bmp);
                        }
                        else if (integer6 == 5)//PrintScreen
                        {
                            bmp = drawControls.ScreenBlend(ImageBitmap9113, bmp);
                        }
                    }
                }
                if (bmp != null)
                {

                    if (ImageBitmap9113 != null)
                    {

                        // After a blend (4 or 5), the result replaces the target itself instead of
                        // being drawn at the rectangle.
                        if (integer6 == 4 || integer6 == 5)
                        {
                            ImageBitmap9113 = bmp;
                        }
                        else
                        {
                            // The source is scaled into the box given by the coordinates: 10, 20,
                            // 100, 50 draws it 100 wide and 50 high with its top-left corner at
                            // (10, 20).
                            using (Graphics g = Graphics.FromImage(ImageBitmap9113))
                            {
                                g.DrawImage(bmp, float1, float2, float3, float4);
                            }
                        }

                        // Every matching Bitmap variable gets the target reference. This matters
                        // after a blend, where ImageBitmap9113 points to a new object; otherwise
                        // the same object was already changed in place.
                        if (Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.Where(x => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).ToList().Count > 0)
                            Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.Where(x => x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).ToList().ForEach(c =>
                            {
                                c.ImageBitmap = ImageBitmap9113;
                            });
                    }

                }
            }
            catch
            {
                // Any exception inside the try disposes the source image, queues
                // ExceptionProcedureID and returns; the finally block still runs afterwards.
                if (bmp != null)
                {
                    bmp.Dispose();
                }
                Folio.SharedDataStructure.BaseCoreCtlr.CoreCtrl.queueProcedureLines2(ExceptionProcedureID, 0, 0);
                return;
            }
            finally
            {
                // On success bmp is cleared without being disposed, because after a blend it is
                // the stored target and in source 3434 it is the form's background. Clearing both
                // fields stops this object from holding the images between calls; the variables
                // list and the form keep their own references.
                if (bmp != null)
                {
                    bmp = null;
                }
                if (ImageBitmap9113 != null)
                {
                    ImageBitmap9113 = null;
                }
            }
        }
        #endregion
    }
}
