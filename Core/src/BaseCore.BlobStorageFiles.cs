/*
 * Moves app data and files between a MySQL server, a local SQLite connection (localConnection) and
 * Azure Blob Storage. Procedure lines come from a MySQL stored procedure and are copied into a
 * local table. Files are uploaded either through a plain BlobClient or through one built with
 * SharedLogics.options. User files then get thumbnails, if they are video types, and a metadata
 * row written by a stored procedure. Blobs are downloaded into a MemoryStream, which cacheImage
 * stores as bytes in a local table. The upload and insert methods share the class members con and
 * cmd, so their open/close calls must not overlap.
 */
using Azure;
using System.Windows.Forms;
using Azure.Core;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Folio.SharedDataStructure;
using HtmlAgilityPack;
using MediaToolkit;
using MediaToolkit.Model;
using MediaToolkit.Options;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using System.Data.SQLite;
using System.Security.Cryptography;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Reads rows from history.new_getLastestAppLines and inserts each one into tableName on
        /// localConnection inside a single SQLite transaction; localConnection must already be open
        /// for BeginTransaction to work. Commit runs only after every row has been inserted, so a
        /// failure on any row leaves the using block to dispose the transaction uncommitted.
        /// </summary>
        protected void addLatestProcedureLineForApp(int AppID, int MaxLocalAppSpcificID, string tableName)
        {
            MySqlConnection con = new MySqlConnection(SharedDataStructures.connectionString);
            MySqlDataReader reader = null;
            try
            {
            con.Open();
            Console.WriteLine(SharedDataStructures.thisAppID);
            Console.WriteLine(AppID);
            MySqlCommand cmd2 = new MySqlCommand("history.new_getLastestAppLines", con);
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.Parameters.Add("@UserIDIn", MySqlDbType.Int32).Value = SharedDataStructures.user_id;
            cmd2.Parameters.Add("@AppIDIn", MySqlDbType.Int32).Value = AppID;
            // The highest AppSpecificID the caller already holds locally is passed to the
            // procedure; which rows come back is decided on the server side.
            cmd2.Parameters.Add("@maxLocalAppSpecificID", MySqlDbType.Int32).Value = MaxLocalAppSpcificID;
            reader = cmd2.ExecuteReader();
            // The transaction belongs to the local SQLite connection, not the MySQL one; the MySQL
            // reader stays open while the local inserts run.
            using (var transaction = localConnection.BeginTransaction())
            {
                while (reader.Read())
                {
                    {
                        // Column and parameter lists must stay paired by name; SQLite binds named
                        // parameters by name, so the order of the AddWithValue calls below does
                        // not matter. tableName is concatenated in, so it must be a plain table
                        // identifier.
                        SQLiteCommand command = new SQLiteCommand("INSERT INTO " + tableName + " (AppSpecificID, UserID, AppID, ProcedureID, ProcedureLine, CommandID, ObjectNameResolved,Double1,Double2, Double3,Double4,Double5,Integer1,Integer2,Integer3, Integer4, Integer5, String1, String2, String3, String4, String5, Parent,ParentID, Active,Commented,IsActive,ObjectID,CalledProcedureID) VALUES (@AppSpecificID, @UserID, @AppID, @ProcedureID, @ProcedureLine, @CommandID, @ObjectNameResolved,@Double1,@Double2, @Double3,@Double4,@Double5,@Integer1,@Integer2,@Integer3, @Integer4, @Integer5, @String1, @String2, @String3, @String4, @String5, @Parent,@ParentID, @Active,@Commented,@IsActive,@ObjectID,@CalledProcedureID)", localConnection);

                        command.Parameters.AddWithValue("@AppSpecificID", Convert.ToInt32(reader["AppSpecificID"]));
                        // UserID comes from the current session, not from the returned row.
                        command.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
                        command.Parameters.AddWithValue("@AppID", Convert.ToInt32(reader["AppID"]));
                        command.Parameters.AddWithValue("@ProcedureID", Convert.ToInt32(reader["ProcedureID"]));
                        command.Parameters.AddWithValue("@ProcedureLine", Convert.ToInt32(reader["ProcedureLine"]));
                        command.Parameters.AddWithValue("@CommandID", Convert.ToInt32(reader["CommandID"]));
                        // Convert.ToString turns a DBNull column into an empty string, so null
                        // text columns arrive locally as "".
                        command.Parameters.AddWithValue("@ObjectNameResolved", Convert.ToString(reader["ObjectNameResolved"]));
                        command.Parameters.AddWithValue("@Double1", Convert.ToDouble(reader["Double1"]));
                        command.Parameters.AddWithValue("@Double2", Convert.ToDouble(reader["Double2"]));
                        command.Parameters.AddWithValue("@Double3", Convert.ToDouble(reader["Double3"]));
                        command.Parameters.AddWithValue("@Double4", Convert.ToDouble(reader["Double4"]));
                        command.Parameters.AddWithValue("@Double5", Convert.ToDouble(reader["Double5"]));
                        command.Parameters.AddWithValue("@Integer1", Convert.ToInt32(reader["Integer1"]));
                        command.Parameters.AddWithValue("@Integer2", Convert.ToInt32(reader["Integer2"]));
                        command.Parameters.AddWithValue("@Integer3", Convert.ToInt32(reader["Integer3"]));
                        command.Parameters.AddWithValue("@Integer4", Convert.ToInt32(reader["Integer4"]));
                        command.Parameters.AddWithValue("@Integer5", Convert.ToInt32(reader["Integer5"]));
                        command.Parameters.AddWithValue("@String1", Convert.ToString(reader["String1"]));
                        command.Parameters.AddWithValue("@String2", Convert.ToString(reader["String2"]));
                        command.Parameters.AddWithValue("@String3", Convert.ToString(reader["String3"]));
                        command.Parameters.AddWithValue("@String4", Convert.ToString(reader["String4"]));
                        command.Parameters.AddWithValue("@String5", Convert.ToString(reader["String5"]));
                        command.Parameters.AddWithValue("@Parent", Convert.ToString(reader["Parent"]));
                        command.Parameters.AddWithValue("@Active", Convert.ToInt32(reader["Active"]));
                        command.Parameters.AddWithValue("@Commented", Convert.ToInt32(reader["Commented"]));
                        command.Parameters.AddWithValue("@IsActive", Convert.ToInt32(reader["IsActive"]));
                        command.Parameters.AddWithValue("@ObjectID", Convert.ToInt32(reader["ObjectID"]));
                        command.Parameters.AddWithValue("@CalledProcedureID", Convert.ToInt32(reader["CalledProcedureID"]));
                        command.Parameters.AddWithValue("@ParentID", Convert.ToInt32(reader["ParentID"]));
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            // Only the message is kept; the original exception type and stack
                            // trace are lost, and leaving the loop here skips the Commit below.
                            throw new Exception(ex.Message);
                        }
                    }
                }
                // The reader is closed before committing; the finally block may close it a second
                // time.
                reader.Close();
                transaction.Commit();
            }
            }
            finally
            {
                // reader is null when opening the connection or ExecuteReader failed, hence the
                // null-conditional call.
                reader?.Close();
                con.Close();
            }
        }

        /// <summary>
        /// The caller's query runs as one MySQL transaction. Any exception rolls it back and is
        /// passed on to the caller.
        /// </summary>
        protected void publishAppQuery(string query)
        {

            MySqlConnection con = new MySqlConnection(SharedDataStructures.connectionString);
            con.Open();
            var transaction = con.BeginTransaction();
             
            try
            {
                MySqlCommand command1 = new MySqlCommand(query, con, transaction);
                command1.ExecuteNonQuery();
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                con.Close();
            }

        }

        /// <summary>
        /// Returns the StringValue of the first AppVariablesList entry whose VariableName matches
        /// exactly (case-sensitive). If there is no match, the ?. yields null, which replaces the
        /// "" initial value; for example, "Score" finds nothing when the list holds "score".
        /// </summary>
        public static string getVariableValue(string value)
        {
            string stringtest = "";
                stringtest = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == value)?.StringValue;

            return stringtest;

        }
        /// <summary>
        /// Event-handler signature so it can be attached to a timer or control event; sender and e
        /// are ignored, and SharedDataStructures.timerEvent is queued with two zero arguments.
        /// </summary>
        public void doSomething(object sender, EventArgs e)
        {
            queueProcedureLines2(SharedDataStructures.timerEvent, 0, 0);
        }

        /// <summary>
        /// Builds the request URL by appending IP directly to the IpLookup:GeoLocationUrl setting,
        /// then deserialises the JSON reply into IpProperties. A reply whose Status is "fail"
        /// becomes an "Invalid IP" exception; network and JSON errors pass through unchanged,
        /// because the catch only rethrows.
        /// </summary>
        public IpProperties GetIPGeoLocation(string IP)
        {
            var client = new WebClient();
            try
            {
                var content = client.DownloadString(Program.AppSettings["IpLookup:GeoLocationUrl"] + IP);
                var ipProp = JsonConvert.DeserializeObject<IpProperties>(content);

                if (ipProp.Status == "fail")
                    throw new Exception("Invalid IP");

                return ipProp;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sets PercentageComplete to 100 on every row of the local table whose CloudLocation
        /// matches. No matching row means no change and no error.
        /// </summary>
        private void getResult(string tableName, string CloudLocation)
        {
            string query = "update " + tableName + " set PercentageComplete = 100 " + " where CloudLocation = @CloudLocation;";

            SQLiteCommand cmd = new SQLiteCommand(query, localConnection);
            cmd.Parameters.AddWithValue("@CloudLocation", CloudLocation);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// With videoOrNot true, the file goes once to containerNameEncrypt through a plain client
        /// and the method returns, so containerNameUnencrypt is never written. With false, it goes
        /// first to containerNameEncrypt through the options-configured client, then to
        /// containerNameUnencrypt through a plain one.
        /// </summary>
        public async Task UploadFileToContainersAsync(string filePath, string containerNameEncrypt, string containerNameUnencrypt, string blobName, bool videoOrNot)
        {
            BlobServiceClient serviceClientEncrypt = new BlobServiceClient(SharedDataStructures.strorageconn);
            BlobServiceClient serviceClientUnencrypt = new BlobServiceClient(SharedDataStructures.strorageconn);
            BlobContainerClient containerClientEncrypt = serviceClientEncrypt.GetBlobContainerClient(containerNameEncrypt);
            BlobContainerClient containerClientUnencrypt = serviceClientUnencrypt.GetBlobContainerClient(containerNameUnencrypt);
            try
            {
                
                if (videoOrNot)
                {
                    await UploadFileAsync(containerClientEncrypt, filePath, blobName, false, containerNameEncrypt);
                    return;
                }
                else
                {
                    await UploadFileAsync(containerClientEncrypt, filePath, blobName, true, containerNameEncrypt);
                }

                await UploadFileAsync(containerClientUnencrypt, filePath, blobName, false);
            }
            catch (Exception e)
            {
                // Errors are written to the console and not rethrown, so awaiting callers continue
                // as if the upload succeeded; a failure on the first upload also skips the second.
                Console.WriteLine("Error uploading file: " + e.Message);
            }




        }

        /// <summary>
        /// When encrypt is true, containerClient is ignored and the client is rebuilt from
        /// containerName via GetBlobClientEncryptionNETCore5, so containerName must be supplied in
        /// that case. The true passed to UploadAsync overwrites an existing blob of the same name.
        /// </summary>
        private async Task UploadFileAsync(BlobContainerClient containerClient, string filePath, string blobName, bool encrypt, string containerName = null)
        {
            BlobClient blobClient = null;
            if (encrypt) 
            {
                blobClient = BaseCore.GetBlobClientEncryptionNETCore5(containerName, blobName);
            }
            else
            {
                blobClient = containerClient.GetBlobClient(blobName);

            }
  

            using (FileStream fs = File.OpenRead(filePath))
            {
                // Upload the file to the blob
                await blobClient.UploadAsync(fs, true);
            }
        }

        /// <summary>
        /// Uses the caller's stream if one is given, otherwise opens filePath as an
        /// ObservableFileStream that prints progress. Uploads through a plain client when
        /// videoOrNot is true, or through the options-configured client otherwise.
        /// UploadAsync(Stream) does not overwrite, so an existing blob name makes it fail. Being
        /// async void, callers cannot await completion or catch errors raised after the first
        /// await.
        /// </summary>
        public override async void UploadNetCore5(string filePath, string containerName, string blobName, bool videoOrNot, Stream fileStream = null)
        {
            Stream fs = null;
            if (fileStream != null)
            {
                fs = fileStream;

            }
            else
            {
                // The callback reads the captured variable fs, which is assigned by the time
                // progress is reported; for example, 2,500 of 10,000 bytes prints "Uploading 25".
                fs = new ObservableFileStream(filePath, FileMode.Open, (current) => { Console.WriteLine("Uploading " + (((double)current / (double)fs.Length) * 100).ToString()); }
);
            }
            try
            {
            if (videoOrNot)
            {
                Console.WriteLine("media");
                BlobServiceClient blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn);
                BlobContainerClient blobcontainer = blobServiceClient.GetBlobContainerClient(containerName);
                BlobClient blockBlob = blobcontainer.GetBlobClient(blobName);
                await blockBlob.UploadAsync(fs);
            }
            else
            {
                Console.WriteLine("not media");

                BlobClient blockBlob = GetBlobClientEncryptionNETCore5(containerName, blobName);
                await blockBlob.UploadAsync(fs);
            }
            }
            finally
            {
                // Only a stream this method opened is disposed; a caller-supplied stream is left
                // open for the caller.
                if (fileStream == null)
                    fs.Dispose();
            }

        }

        /// <summary>
        /// Same branching as UploadNetCore5, but the stream is uploaded from its current Position,
        /// never rewound and never disposed, so the caller keeps ownership of it.
        /// </summary>
        public async void UploadNetCore6Stream(Stream mFS, string containerName, string blobName, bool videoOrNot = false)
        {
            Stream fs = mFS;
            if (videoOrNot)
            {
                Console.WriteLine("media");
                BlobServiceClient blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn);
                BlobContainerClient blobcontainer = blobServiceClient.GetBlobContainerClient(containerName);
                BlobClient blockBlob = blobcontainer.GetBlobClient(blobName);
                await blockBlob.UploadAsync(fs);
            }
            else
            {
                Console.WriteLine("not media");

                BlobClient blockBlob = GetBlobClientEncryptionNETCore5(containerName, blobName);
                await blockBlob.UploadAsync(fs);
            }

        }
        /// <summary>
        /// Behaves like UploadNetCore5. The non-video branch also goes through
        /// GetBlobClientEncryptionNETCore5, and the video branch rewinds the stream before
        /// uploading.
        /// </summary>
        public async void UploadNetCoreUnencrypted(string filePath, string containerName, string blobName, bool videoOrNot, Stream fileStream=null)
        {

        
            Stream fs = null;
            if (fileStream != null)
            {
                fs = fileStream;

            }
            else
            {
            fs = new ObservableFileStream(filePath, FileMode.Open, (current) => { Console.WriteLine("Uploading " + (((double)current / (double)fs.Length) * 100).ToString()); }
            );
            }
            try
            {
            
            if (videoOrNot)
            {
                Console.WriteLine("media");
                // Setting Position requires a seekable stream; a non-seekable caller stream throws
                // NotSupportedException here.
                fs.Position = 0;
                BlobServiceClient blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn);
                BlobContainerClient blobcontainer = blobServiceClient.GetBlobContainerClient(containerName);
                BlobClient blockBlob = blobcontainer.GetBlobClient(blobName);
                await blockBlob.UploadAsync(fs);
            }
            else
            {
                Console.WriteLine("not media");

                BlobClient blockBlob = GetBlobClientEncryptionNETCore5(containerName, blobName);
                await blockBlob.UploadAsync(fs);
            }
            }
            finally
            {
                if (fileStream == null)
                    fs.Dispose();
            }

        }


        /// <summary>
        /// Runs insertUserFilesnew on the thread pool, mapping filenameNoExtension to the original
        /// name, GUIDString to the blob name, extension to the file type and mediaOrnot to
        /// videoOrNot. Because insertUserFilesnew returns void, the Task.Run task finishes when it
        /// reaches its first await, not when the insert completes.
        /// </summary>
        private async void DoSomething(string filenameNoExtension, string GUIDString, string extension, int FolderParentID2227, int size, string filePath, int newCalledProcedureID, bool mediaOrnot)
        {
            await Task.Run(() => { insertUserFilesnew(filenameNoExtension, GUIDString, extension, FolderParentID2227, size, filePath, mediaOrnot); });
        }

        /// <summary>
        /// Generates thumbnails for the listed media types, but only writes their names to debug
        /// output. It then records the shared file through history.new_sharedFiles under a
        /// TransactionScope. Only TransactionException is caught; other exceptions, such as MySQL
        /// errors, leave the method after the finally block closes con.
        /// </summary>
        private async void insertSharedFilesnew(int domainID, string givenOriginalFileName, string givenFilename, string givenFileType, int givenFolderID, int givenFileSize, string destinationFile, int calledProcedureID, bool videoOrNot, FileStream fs = null)
        {
            Console.WriteLine(givenFilename);

           

            using (var ts = new System.Transactions.TransactionScope())
            {
                try
                {
                    // givenFileType is compared as a bare extension after ToUpper; for example,
                    // "mp4" becomes "MP4" and matches, while ".mp4" would not.
                    if (new[] { "WAV", "AVI", "MP4", "MOV" }.Contains(givenFileType.ToUpper()))
                    {
                        var t = await GenerateThumbnail(destinationFile, 1);
                        Debug.WriteLine(t.Item1);
                        Debug.WriteLine(t.Item2);
                        Debug.WriteLine(t.Item3);

                    }

                    con.Open();




                    
                    Console.WriteLine(givenOriginalFileName);
                    Console.WriteLine(givenFilename);
                    Console.WriteLine(givenFolderID);

                    string currentTime = SharedLogics.GetNistTime1();

                    // The name sent to the procedure, and printed at the end, is the output of
                    // NewAES.Instance.EncryptString_AES, not the plain file name.
                    givenOriginalFileName = NewAES.Instance.EncryptString_AES(givenOriginalFileName);
                    cmd = new MySqlCommand("history.new_sharedFiles", con);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new MySqlParameter("DominIDIn", domainID));
                    cmd.Parameters.Add(new MySqlParameter("UserIDIn", SharedDataStructures.user_id));
                    cmd.Parameters.Add(new MySqlParameter("NewFileNameIn", givenOriginalFileName));
                    cmd.Parameters.Add(new MySqlParameter("ClientTimeIN", currentTime));


                    cmd.Parameters.Add(new MySqlParameter("FileLocationIn", givenFilename));
                    cmd.Parameters.Add(new MySqlParameter("FileTypeIn", givenFileType));
                    cmd.Parameters.Add(new MySqlParameter("FileSizeIn", givenFileSize));

            


                    cmd.Parameters.Add(new MySqlParameter("FileFolderIDIn", givenFolderID));
                    cmd.ExecuteNonQuery();

                    con.Close();
                    // The scope is completed and disposed here; the using block disposes it again
                    // on exit.
                    ts.Complete();
                    ts.Dispose();
                    // Reached only after the stored procedure call and scope completion succeed.
                    SignalR.UserDesktopAsyncPostApi();

                    Console.WriteLine("Transaction succeed! : " + givenOriginalFileName);
                }
                catch (System.Transactions.TransactionException ex)
                {
                    ts.Dispose();
                    Console.WriteLine(givenOriginalFileName + ": " + ex.ToString());
                }
                finally
                {
                    con.Close();
                }
            }

        }

        /// <summary>
        /// An absolute http or https URI gives "Internet". Anything else, including a Windows path
        /// such as C:\a.mp4 (which parses as a file URI), falls through to the existence check. An
        /// existing file or directory gives "Local", and everything else, including null or empty
        /// input, gives "Unknown".
        /// </summary>
        public static string GetSourceType(string path)
        {
            if (Uri.TryCreate(path, UriKind.Absolute, out var uri))
            {
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    return "Internet";
                }
            }

            if (File.Exists(path) || Directory.Exists(path))
            {
                return "Local";
            }

            return "Unknown";
        }

        /// <summary>
        /// Only local files are processed; other sources give three nulls. Frames are taken at
        /// thumbnailSecond, at one third and at two thirds of the duration; for a 90-second video
        /// with thumbnailSecond 1, that is 1 s, 30 s and 60 s. Each frame is written to a temporary
        /// .jpg, uploaded under "thumbnails/" plus a new GUID, and then deleted.
        /// UploadFileToContainersAsync catches its own errors, so the names are returned whether or
        /// not the uploads succeeded.
        /// </summary>
        private async Task<(string thumbNailName1, string thumbNailName2, string thumbNailName3)> GenerateThumbnail(
           string videoPath, int thumbnailSecond)
        {
            if (GetSourceType(videoPath) != "Local")
                return (null, null, null);

            var inputFile = new MediaFile { Filename = videoPath };
            using (var engine = new Engine())
            {
                engine.GetMetadata(inputFile);
                var options = new ConversionOptions { Seek = TimeSpan.FromSeconds(thumbnailSecond) };
                var thumbGUID1 = Guid.NewGuid();
                var thumbGUID2 = Guid.NewGuid();
                var thumbGUID3 = Guid.NewGuid();

                string thumbNailName1 = "thumbnails/" + thumbGUID1.ToString();
                string thumbNailName2 = "thumbnails/" + thumbGUID2.ToString();
                string thumbNailName3 = "thumbnails/" + thumbGUID3.ToString();

                var tempMp4FilePath = Path.ChangeExtension(Path.GetTempFileName(), "jpg");
                var outputFile = new MediaFile { Filename = tempMp4FilePath };
                try
                {
                    options.Seek = TimeSpan.FromSeconds(thumbnailSecond);
                    engine.GetThumbnail(inputFile, outputFile, options);
                    // videoOrNot false sends each frame to both containers: the first through the
                    // options-configured client, the second through a plain one.
                    await UploadFileToContainersAsync(tempMp4FilePath, "foliomedia", "foliomedia-n", thumbNailName1, false);
                }
                finally
                {
                    // Deleting in finally removes the temporary frame even when extraction or
                    // upload throws; File.Delete does not throw if the file was never created.
                    File.Delete(tempMp4FilePath);
                }

                tempMp4FilePath = Path.ChangeExtension(Path.GetTempFileName(), "jpg");
                outputFile = new MediaFile { Filename = tempMp4FilePath };
                try
                {
                    // Uses the duration read by GetMetadata above, so that call must come before
                    // these seeks.
                    options.Seek = TimeSpan.FromSeconds(inputFile.Metadata.Duration.TotalSeconds / 3);
                    engine.GetThumbnail(inputFile, outputFile, options);
                    await UploadFileToContainersAsync(tempMp4FilePath, "foliomedia", "foliomedia-n", thumbNailName2, false);
                }
                finally
                {
                    File.Delete(tempMp4FilePath);
                }

                tempMp4FilePath = Path.ChangeExtension(Path.GetTempFileName(), "jpg");
                outputFile = new MediaFile { Filename = tempMp4FilePath };
                try
                {
                    options.Seek = TimeSpan.FromSeconds(inputFile.Metadata.Duration.TotalSeconds * 2 / 3);
                    engine.GetThumbnail(inputFile, outputFile, options);
                    await UploadFileToContainersAsync(tempMp4FilePath, "foliomedia", "foliomedia-n", thumbNailName3, false);
                }
                finally
                {
                    File.Delete(tempMp4FilePath);
                }

                return (thumbNailName1, thumbNailName2, thumbNailName3);
            }
        }

        /// <summary>
        /// The scope is created with async flow enabled so the ambient transaction survives the
        /// awaits below. The order is: upload the file, build thumbnails for video types, record
        /// the row through history.new_PersonalFile, notify through SignalR, then complete the
        /// scope. Only TransactionException is caught; other errors leave through the finally
        /// block.
        /// </summary>
        public override async void insertUserFilesnew(string givenOriginalFileName, string givenFilename, string givenFileType, int givenFolderID, long givenFileSize, string destinationFile, bool videoOrNot,Stream fs = null)
        {
            Console.WriteLine(givenFilename);

            using (var ts = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
            {
                try
                {
                    if (fs == null)
                    {

                        // With no stream, the file at destinationFile is uploaded to both
                        // containers, or to the first only when videoOrNot is true.
                        await UploadFileToContainersAsync(destinationFile, "foliomedia", "foliomedia-n", givenFilename, videoOrNot);
                    }
                    else
                    {
                        // The stream goes only to the first container, and this call returns void
                        // and is not awaited, so the code below may run while the upload is still
                        // in progress.
                        UploadNetCore6Stream(fs, "foliomedia", givenFilename, videoOrNot);

                    }

                    string thumbnail1Name = null;
                    string thumbnail2Name = null;
                    string thumbnail3Name = null;

                    if (new[] { "WMV", "AVI", "MP4", "MOV" }.Contains(givenFileType.ToUpper()))
                    {
                        // Thumbnails are always read from destinationFile, so a local path is
                        // needed even when a stream was supplied; otherwise GetSourceType yields
                        // three nulls.
                        var t = await GenerateThumbnail(destinationFile, 1);
                        Debug.WriteLine(t.Item1);
                        Debug.WriteLine(t.Item2);
                        thumbnail1Name = t.Item1;
                        thumbnail2Name = t.Item2;
                        thumbnail3Name = t.Item3;


                    }
                    con.Open();

                    string currentTime = SharedLogics.GetNistTime1();

                    Console.WriteLine(SharedDataStructures.user_id);
                    Console.WriteLine(givenOriginalFileName);
                    Console.WriteLine(currentTime);
                    Console.WriteLine(givenFilename);
                    Console.WriteLine(givenFileType);
                    Console.WriteLine(givenFileSize);
                    Console.WriteLine(givenFolderID);
                    givenOriginalFileName = NewAES.Instance.EncryptString_AES(givenOriginalFileName);
                    cmd = new MySqlCommand("history.new_PersonalFile", con);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new MySqlParameter("UserIDIn", SharedDataStructures.user_id));
                    cmd.Parameters.Add(new MySqlParameter("NewFileNameIn", givenOriginalFileName));
                    cmd.Parameters.Add(new MySqlParameter("ClientTimeIN", currentTime));


                    cmd.Parameters.Add(new MySqlParameter("FileLocationIn", givenFilename));
                    // The three frame names stay null for non-video types.
                    cmd.Parameters.Add(new MySqlParameter("FrameLocation1In", thumbnail1Name));
                    cmd.Parameters.Add(new MySqlParameter("FrameLocation2In", thumbnail2Name));
                    cmd.Parameters.Add(new MySqlParameter("FrameLocation3In", thumbnail3Name));
                    cmd.Parameters.Add(new MySqlParameter("FileTypeIn", givenFileType));
                    cmd.Parameters.Add(new MySqlParameter("FileSizeIn", givenFileSize));

                    cmd.Parameters.Add(new MySqlParameter("FileFolderIDIn", givenFolderID));

                    cmd.ExecuteNonQuery();
                    con.Close();

                    SignalR.UserDesktopAsyncPostApi();
                    ts.Complete();
                    ts.Dispose();



                    Console.WriteLine("Transaction succeed! : " + givenOriginalFileName);
                }
                catch (System.Transactions.TransactionException ex)
                {
                    // con is closed here and again in finally; the second Close is reached on
                    // every path.
                    con.Close();
                    ts.Dispose();
                    Console.WriteLine(givenOriginalFileName + ": " + ex.ToString());
                }
                finally
                {
                    con.Close();
                }
            }

        }
        /// <summary>
        /// Identical to getBlockBlob except that the service client is built with
        /// SharedLogics.options, so every transfer through it uses whatever those options
        /// configure. A new service client is made on each call, and no request is sent until an
        /// operation runs.
        /// </summary>
        private static BlobClient GetBlobClientEncryptionNETCore5(string containerName, string blobName)
        {
            var blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn, SharedLogics.options);
            var blobEncrypt = blobServiceClient
                   .GetBlobContainerClient(containerName)
                       .GetBlobClient(blobName);

            return blobEncrypt;
        }

        /// <summary>
        /// Returns a client built with default options; the container and blob are not checked for
        /// existence here.
        /// </summary>
        public static BlobClient getBlockBlob(string containerName, string blobName)
        {
            Debug.WriteLine(containerName);
            Debug.WriteLine(blobName);

            BlobServiceClient blobServiceClient = new BlobServiceClient(SharedDataStructures.strorageconn);
            BlobContainerClient blobcontainer = blobServiceClient.GetBlobContainerClient(containerName);
            BlobClient blockBlob = blobcontainer.GetBlobClient(blobName);
            return blockBlob;
        }

        /// <summary>
        /// Returns the upload Task without awaiting it. The stream is read from its current
        /// Position and not disposed, and an existing blob of the same name makes the upload fail
        /// because overwrite is not requested.
        /// </summary>
        public System.Threading.Tasks.Task UploadFromStreamAsync(string containerName, string blobName, Stream stream)
        {
            BlobClient blockBlob = getBlockBlob(containerName, blobName);
            return blockBlob.UploadAsync(stream);
        }
        /// <summary>
        /// Runs synchronously despite its name. A null or empty blobName returns an empty stream.
        /// On success the stream's Position is left at its end, so a reader must rewind it before
        /// reading.
        /// </summary>
        public static MemoryStream DownloadFromStreamDecryptedAsync(string containerName, string blobName, bool videoOrNot = false)
        {
            MemoryStream ms = new MemoryStream();
            if (!string.IsNullOrEmpty(blobName))
            {


                if (videoOrNot)
                {
                    // Video blobs are read through a plain client and any failure propagates.
                    blockBlob = getBlockBlob(containerName, blobName);

                    blockBlob.DownloadTo(ms);
                }
                else
                {
                    try
                    {
                        BlobClient blockBlob = BaseCore.GetBlobClientEncryptionNETCore5(containerName, blobName);
                        blockBlob.DownloadTo(ms);

                    }
                    catch
                    {
                        // If the first download throws for any reason, the same blob name is
                        // retried in a fixed media container; a failure there propagates to the
                        // caller.
                        BlobClient blockBlob = BaseCore.GetBlobClientEncryptionNETCore5("foliomedia", blobName);
                        blockBlob.DownloadTo(ms);
                    }

                }
            }
            return ms;
        }

        /// <summary>
        /// Stores the downloaded bytes and fileSize in the local table on rows whose FileStorageKey
        /// equals fileLocation; with no matching row, nothing changes. ToArray copies the whole
        /// buffer regardless of Position, so a stream from DownloadFromStreamDecryptedAsync can be
        /// passed without rewinding.
        /// </summary>
        public void cacheImage(string tableNumber, string fileLocation, MemoryStream downloadedImage, long fileSize)
        {

            string query = "UPDATE " + tableNumber + " SET File = @File,FileSize = @FileSize WHERE FileStorageKey = @FileStorageKey;";
            SQLiteCommand cmd1 = localConnection.CreateCommand();
            cmd1.CommandText = query;
            byte[] byteArray = downloadedImage.ToArray();
            System.Data.SQLite.SQLiteParameter param = new System.Data.SQLite.SQLiteParameter("@File", byteArray);
            cmd1.Parameters.Add(param);
            cmd1.Parameters.AddWithValue("@FileSize", fileSize);
            cmd1.Parameters.AddWithValue("@FileStorageKey", fileLocation);
            cmd1.ExecuteNonQuery();





        }

    }
}
