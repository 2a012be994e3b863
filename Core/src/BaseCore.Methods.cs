/*
 * Keeps a local SQLite cache of downloaded files and records search activity in central MySQL
 * history tables. The cache readers look up a File blob by FileStorageKey. The cache writers check
 * that cache, replace any existing row for the key in the target table, download and decrypt the
 * file, and insert it with usage metadata, either inline or on a background thread. The two search
 * entry points share the semaphore and the methodExecuted flag. A first-seen name or URL gets a
 * favicon check, then history rows for the name, URL, favicon, page title and description, and a
 * thread that caches sub-apps. For known entries, a favicon is fetched again only when a URL row
 * exists without an icon row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Folio.SharedDataStructure;
using HtmlAgilityPack;
using MySql.Data.MySqlClient;
using QRCoder;
using System.Net.Http;
using System.Threading;
using Folio.Win;
using static Folio.SharedDataStructure.SharedDataStructures;
using static Folio.SharedDataStructure.SharedLogics;
using Folio.SharedDataStructure;
using Core;
using System.Diagnostics;
using System.Linq;
using System.Data.SQLite;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Media;
using Microsoft.Win32;
using FlurlClient = Flurl.Http.FlurlClient;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using System.Runtime.InteropServices;
using System.Security.Policy;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Looks up a cached blob in the per-app, per-user cache table on the shared
        /// localConnection. A null result means one of three things: no row for the key, a row
        /// whose File is null, or a failed query.
        /// </summary>
        public byte[] getFileFromCacheTable(string fileUrl)
        {
            byte[] file = null;
            // The table name comes from the current AppID and user_id, so the result depends on
            // which app and user are active when the call is made.
            string chachedFilesLocalTabelName = getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id);

            try
            {
                int  rowCountCachedFileTable = 0;
                // Only the table name is concatenated, because SQL identifiers cannot be bound as
                // parameters; the key itself is bound as @FileStorageKey.
                string checkCachedFile = "select File from " + chachedFilesLocalTabelName + " where FileStorageKey = @FileStorageKey;";
                SQLiteCommand checkCachedFileCommand = new SQLiteCommand(checkCachedFile, localConnection);
                checkCachedFileCommand.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                // ExecuteScalar returns null, not DBNull, when no row matches, so this test passes
                // and the cast below yields null. The DBNull case only arises for an existing row
                // with a null File.
                if (!(checkCachedFileCommand.ExecuteScalar() is DBNull))
                {
                    file = (byte[])checkCachedFileCommand.ExecuteScalar();
                }

            }
            catch
            {
                // Any failure, for example a missing cache table, is reported the same way as a
                // cache miss.
                file = null;
            }


            return file;
        }

        /// <summary>
        /// Same lookup as getFileFromCacheTable, but the caller supplies both the connection and
        /// the resolved table name. cachefilesToLocalThread uses it to check the cache on the
        /// connection it was handed.
        /// </summary>
        public byte[] getFileFromCacheTableForLogin(string fileUrl, SQLiteConnection writeConnection, string cacheTableNumber)
        {
            byte[] file = null;

            try
            {


                int rowCountCachedFileTable = 0;
                string checkCachedFile = "select File from " + cacheTableNumber + " where FileStorageKey = @FileStorageKey;";
                SQLiteCommand checkCachedFileCommand = new SQLiteCommand(checkCachedFile, writeConnection);
                checkCachedFileCommand.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                if (!(checkCachedFileCommand.ExecuteScalar() is DBNull))
                {
                    file = (byte[])checkCachedFileCommand.ExecuteScalar();
                }

            }
            catch
            {
                file = null;
            }


            return file;
        }

        /// <summary>
        /// Writes one file into tableName unless the cache table already holds a non-null blob for
        /// the key. In that case nothing is written and null is returned, so a caller cannot use
        /// the return value to read an already cached file. The existence check uses the resolved
        /// cache table, while the delete and insert target tableName.
        /// </summary>
        public MemoryStream cachefilesToLocalThread(string tableName, string fileUrl, string latestUse, string firstTime, int userID, int appID, int appType, SQLiteConnection localConnection1, SQLiteTransaction tran = null, bool doNotCache = false)
        {
            MemoryStream returnFile = null;
            // Resolves the cache table on the supplied connection and transaction rather than the
            // shared connection, so it can run inside a caller's transaction or on a thread's own
            // connection.
            string chachedFilesLocalTabelName = getLocalTableNameFor1001("Cache", SharedDataStructures.AppID, SharedDataStructures.user_id, tran, localConnection1);
            if (getFileFromCacheTableForLogin(fileUrl, localConnection1, chachedFilesLocalTabelName) == null)
            {
               
                int rowCount = 0;
                // ExecuteScalar returns only the first column, so rowCount is the number of rows
                // for the key; the File column is never read here.
                string checkCachedFile = "select count(*),File from " + tableName + " where FileStorageKey = @FileStorageKey;";
                SQLiteCommand checkCachedFileCommand = new SQLiteCommand(checkCachedFile, localConnection1);
                checkCachedFileCommand.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                if (!(checkCachedFileCommand.ExecuteScalar() is DBNull))
                {
                    rowCount = Convert.ToInt32(checkCachedFileCommand.ExecuteScalar());
                }

                // Existing rows for the key are deleted first, so the insert below leaves exactly
                // one row per FileStorageKey in tableName.
                if (rowCount > 0)
                {
                    checkCachedFile = " delete from " + tableName + " where FileStorageKey = @FileStorageKey;";
                    checkCachedFileCommand = new SQLiteCommand(checkCachedFile, localConnection1);
                    checkCachedFileCommand.Parameters.AddWithValue("@FileStorageKey", fileUrl);
                    checkCachedFileCommand.ExecuteScalar();
                }

                SQLiteCommand localCacheCommand = new SQLiteCommand("INSERT INTO " + tableName + " (FileStorageKey,File,LatestUse,Suggested, UserID, InitialSuggestingAppID,AppType,FileSize) VALUES (@FileStorageKey, @File, @LatestUse,@Suggested, @UserID, @InitialSuggestingAppID, @AppType, @FileSize)", localConnection1);

                localCacheCommand.Parameters.AddWithValue("@FileStorageKey", fileUrl);

                // With doNotCache set, the row is still inserted as a placeholder with null File
                // and FileSize, and no download happens.
                if (!doNotCache)
                {
                    // The file is downloaded and decrypted synchronously. ToArray copies the whole
                    // stream regardless of its position, and Length gives the byte count stored as
                    // FileSize.
                    returnFile = DownloadFromStreamDecryptedAsync(SharedDataStructures.Azure_PersonalFileContainer, fileUrl);
                    localCacheCommand.Parameters.AddWithValue("@File", returnFile.ToArray());
                    localCacheCommand.Parameters.AddWithValue("@FileSize", returnFile.Length);

                }
                else
                {
                    returnFile = null;
                    localCacheCommand.Parameters.AddWithValue("@File", returnFile);
                    localCacheCommand.Parameters.AddWithValue("@FileSize", returnFile);
                }

                localCacheCommand.Parameters.AddWithValue("@UserID", userID);
                localCacheCommand.Parameters.AddWithValue("@LatestUse", latestUse);
                localCacheCommand.Parameters.AddWithValue("@Suggested", firstTime);
                localCacheCommand.Parameters.AddWithValue("@InitialSuggestingAppID", appID);
                localCacheCommand.Parameters.AddWithValue("@AppType", appType);

                try
                {
                    localCacheCommand.ExecuteNonQuery();

                }
                catch (Exception e)
                {
                    // The insert error is rethrown as a plain Exception that carries only the
                    // message text.
                    throw new Exception(e.Message);
                }

            }

            // Returns the freshly downloaded stream, or null when the key was already cached or
            // doNotCache was set.
            return returnFile;
        }

        /// <summary>
        /// With loginCache the write runs inline on the shared localConnection and errors reach the
        /// caller. Otherwise it runs on a background thread and the method returns at once.
        /// </summary>
        public void cacheFilesToLocal(string tableName, string fileUrl, string latestUse, string firstTime, int userID, int appID, int appType, bool doNotCache = false, bool loginCache = false)
        {
            if (loginCache == true)
            {
                {
                    cachefilesToLocalThread(tableName, fileUrl, latestUse, firstTime, userID, appID, appType, localConnection, null, doNotCache);
                }
            }
            else
            {
                // The thread opens its own connection from the same connection string, so the
                // background write does not use the shared localConnection at the same time as
                // other code.
                string cacheConnectionString = localConnection.ConnectionString;
                var th = new Thread(() =>
                {
                    // Marked as a background thread so an unfinished cache write does not keep the
                    // process alive at exit.
                    Thread.CurrentThread.IsBackground = true;
                    try
                    {
                        using (var threadConnection = new SQLiteConnection(cacheConnectionString))
                        {
                            threadConnection.Open();
                            cachefilesToLocalThread(tableName, fileUrl, latestUse, firstTime, userID, appID, appType, threadConnection, null, doNotCache);
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures on the background path, including download and insert errors,
                        // are only written to the debug output; the caller is never told.
                        Debug.WriteLine(e.Message);
                    }
                });
                th.Start();
            }
        }
        /// <summary>
        /// Like cacheFilesToLocal, but both paths use the caller's connection and transaction.
        /// Those must therefore stay open until the background thread finishes.
        /// </summary>
        public void cacheFilesToLocalForLogin(string tableName, string fileUrl, string latestUse, string firstTime, int userID, int appID, int appType, SQLiteConnection writeConnection1, SQLiteTransaction tran, bool doNotCache = false, bool loginCache = false)
        {
            if (loginCache == true)
            {
                cachefilesToLocalThread(tableName, fileUrl, latestUse, firstTime, userID, appID, appType, writeConnection1, tran, doNotCache);
            }
            else
            {
                var th = new Thread(() =>
                {
                    Thread.CurrentThread.IsBackground = true;
                    try
                    {
                        cachefilesToLocalThread(tableName, fileUrl, latestUse, firstTime, userID, appID, appType, writeConnection1, tran, doNotCache);
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e.Message);
                    }
                });
                th.Start();
            }
        }

        /// <summary>
        /// Runs at most one search at a time. A call that finds methodExecuted already set returns
        /// without doing anything, and a call that was waiting on the semaphore re-checks the flag
        /// before working. Because the method is async void, callers cannot await it or observe its
        /// completion.
        /// </summary>
        public async void searchNewItem(string searchName, bool DuplicateIconFlagNewItem, int IsUser,int incomingAppID)
        {
            if (!methodExecuted)
            {
                await semaphore.WaitAsync();
                // Second check after acquiring the semaphore: another call may have set the flag
                // while this one was waiting.
                if (!methodExecuted)
                {
                    methodExecuted = true;
                    try
                    {
                        int newSearchNameInSearchHistory = 0;
                        // The resolved form strips all spaces and lowercases, for example "My
                        // Shop" becomes "myshop". This is the key used in every history lookup
                        // below.
                        string searchNameResolved = searchName.Replace(" ", "").ToLower();

                        using (var ccon = new MySqlConnection(connectionString))
                        {
                            ccon.Open();

                            string newSearchNameInSearchHistoryQ = "Select count(*) from centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved";
                            var newSearchNameInSearchHistoryCmd = new MySqlCommand(newSearchNameInSearchHistoryQ, ccon);
                            newSearchNameInSearchHistoryCmd.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);
                            // Counts history rows of any action for the resolved name; zero means
                            // the name has never been searched.
                            newSearchNameInSearchHistory = Convert.ToInt32(newSearchNameInSearchHistoryCmd.ExecuteScalar());

                            ccon.Close();
                        }

                        if (newSearchNameInSearchHistory == 0)
                        {
                            string webUrl = "https://www." + searchName + ".com";
                            webUrl = webUrl.Replace(" ", "").ToLower();

                            // Item1 is the icon stream and Item2 the URL it came from. Reading
                            // Result blocks this method until the check completes.
                            var vvtask = Folio.SharedDataStructure.Favicon.checkFavicon(webUrl);
                            // check for favicon
                            {
                                // The name, URL, favicon and title/description rows are written
                                // only when icon bytes were found; a name without a reachable icon
                                // leaves no history row.
                                if (vvtask.Result.Item1 != null && vvtask.Result.Item1.Length > 0)
                                {
                                    InsertSearchName(searchName, false, IsUser);
                                    InsertSearchNameWithURL(2, 1, searchNameResolved, webUrl, IsUser);
                                    InsertValidSearchNameFavicon(vvtask.Result.Item1, 2, 21, searchNameResolved, vvtask.Result.Item2, IsUser);
                                    await InsertWebTitleAndDescription(webUrl, 2, searchNameResolved, IsUser);
                                }

                                    // The sub-app caching thread starts whether or not a favicon
                                    // was found. The lock only guards creating and starting the
                                    // thread, not the work the thread does.
                                    lock (__lockObj)
                                    {
                                        Thread thread = new Thread(() =>
                                        {
                                            cacheSubappsTolocalOnItsThread(searchNameResolved, incomingAppID);
                                        }
                                       );

                                        thread.Start();
                                    }

                            }
                        }
                        else
                        {
                            // Known name: only repairs a missing favicon, when a URL row (platform
                            // 1) exists but no icon row (platform 21) does.
                            using (var ccon = new MySqlConnection(connectionString))
                            {
                                ccon.Open();

                                string checkWebAvailableAction = "Select count(*) from centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved and ActionID = 2 and PlatformID =1";
                                cmd = new MySqlCommand(checkWebAvailableAction, ccon);
                                cmd.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);
                                int searchWebresults = Convert.ToInt32(cmd.ExecuteScalar());

                                string checkIconAvailableAction = "Select count(*) from centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved and ActionID = 2 and PlatformID =21";
                                cmd = new MySqlCommand(checkIconAvailableAction, ccon);
                                cmd.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);
                                int searchIconresults = Convert.ToInt32(cmd.ExecuteScalar());

                                if (searchWebresults > 0 && searchIconresults == 0)
                                {
                                    // limit 1 makes the loop run at most once, using the most
                                    // recent URL row for the name.
                                    string q1 = "Select String1 from centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved and ActionID = 2 and PlatformID =1 order by idSocialSearch desc limit 1;";
                                    cmd = new MySqlCommand(q1, ccon);
                                    cmd.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);
                                    MySqlDataReader rdr = cmd.ExecuteReader();
                                    while (rdr.Read())
                                    {
                                        string webUrl = Convert.ToString(rdr["String1"]);
                                        // Not awaited, so the favicon fetch finishes in the
                                        // background. Its own sub-app thread starts only if an
                                        // icon is fetched.
                                        CheckAndInsertSearchNameWithFavicon(2, 21, searchName, webUrl, IsUser, incomingAppID);
                                    }
                                    rdr.Close();
                                }

                                ccon.Close();
                            }
                        }
                    }
                    finally
                    {
                        // The flag is cleared before the semaphore is released, so the next waiter
                        // sees it unset and proceeds.
                        methodExecuted = false;
                        semaphore.Release();
                    }
                }
                else
                {
                    semaphore.Release();
                }
            }
        }


        /// <summary>
        /// Case-insensitive test for a ".com" suffix; "Example.COM" passes, while "example.com/"
        /// fails because of the trailing slash.
        /// </summary>
        static bool CheckIfEndsWithCom(string url)
        {
            return url.EndsWith(".com", StringComparison.OrdinalIgnoreCase);
        }

        static bool UrlEndsWithAny(string url)
        {
            string processedUrl = url.Replace(" ", "").ToLower();
            List<string> tlds = new List<string> { ".com", ".org", ".net", ".gov", ".edu", ".int", ".biz", ".info", ".me", ".name" };

            foreach (var tld in tlds)
            {
                // Regex.Escape makes the dot literal and $ anchors the match at the end, so ".me"
                // matches "site.me" but not "siteme".
                string pattern = Regex.Escape(tld) + "$";
                if (Regex.IsMatch(processedUrl, pattern, RegexOptions.IgnoreCase))
                {
                    return true; // URL ends with a valid TLD
                }
            }

            return false; // URL does not end with any valid TLD
        }

        /// <summary>
        /// Uses the same single-search gate as searchNewItem. Input ending in a listed suffix is
        /// treated as a website; anything else is treated as a previously searched entity and only
        /// gets a favicon repair.
        /// </summary>
        public async void searchNewWebsite(string inputURL, bool DuplicateIconFlagWeb, int IsUser, int incomingAppID)
        {
            if (!methodExecuted)
            {
                await semaphore.WaitAsync();
                if (!methodExecuted)
                {
                    methodExecuted = true;
                    try
                    {
                        if (UrlEndsWithAny(inputURL) ==true)
                        {
                            using (var con = new MySqlConnection(connectionString))
                            {
                                con.Open();

                                string searchURLResolved;
                                // Spaces are removed and the text lowercased, and this string is
                                // used both as the entity key and as the URL.
                                searchURLResolved = inputURL.Replace(" ", "").ToLower();

                                //Check for a vlid url
                                bool isValidURL = Uri.IsWellFormedUriString(searchURLResolved, UriKind.Absolute);

                                if (isValidURL == false)
                                {
                                    searchURLResolved = "https://" + searchURLResolved;
                                }
                                // The favicon check runs before the history lookup, so a network
                                // request is made even for URLs already in history.
                                var vvtask = Folio.SharedDataStructure.Favicon.checkFavicon(searchURLResolved);
                                // check for favicon
                                if (vvtask.Result.Item1 != null && vvtask.Result.Item1.Length > 0)
                                {
                                    //Query availability in the central repository
                                    string newSearchNameInSearchHistoryQ = "Select count(*) from centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved";
                                    var newSearchNameInSearchHistoryCmd = new MySqlCommand(newSearchNameInSearchHistoryQ, con);
                                    newSearchNameInSearchHistoryCmd.Parameters.AddWithValue("@EntityNameResolved", searchURLResolved);
                                    int newSearchNameInSearchHistory = Convert.ToInt32(newSearchNameInSearchHistoryCmd.ExecuteScalar());

                                    // A URL already in history, or one without an icon, writes
                                    // nothing and starts no sub-app thread.
                                    if (newSearchNameInSearchHistory == 0)
                                    {
                                        // Passing true stores the resolved URL as EntityName as
                                        // well, so both name columns hold the same text.
                                        InsertSearchName(searchURLResolved, true, IsUser);
                                        InsertSearchNameWithURL(2, 1, searchURLResolved, searchURLResolved, IsUser);
                                        InsertValidSearchNameFavicon(vvtask.Result.Item1, 2, 21, searchURLResolved, vvtask.Result.Item2, IsUser);

                                        await InsertWebTitleAndDescription(searchURLResolved, 2, searchURLResolved, IsUser);

                                        lock (__lockObj)
                                        {
                                            Thread thread = new Thread(() =>
                                            {
                                                cacheSubappsTolocalOnItsThread(searchURLResolved,incomingAppID);
                                            }
                                            );

                                            thread.Start();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This branch queries with the raw inputURL, without stripping spaces
                            // or lowercasing, so the match depends on how the entity was stored.
                            using (var con = new MySqlConnection(connectionString))
                            {
                                con.Open();

                                string q = "Select count(*) from centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved";
                                var cmdd = new MySqlCommand(q, con);
                                cmdd.Parameters.AddWithValue("@EntityNameResolved", inputURL);
                                var result = Convert.ToInt32(cmdd.ExecuteScalar());

                                // When no history rows exist, the only effect is a console
                                // message.
                                if (result == 0 || Convert.IsDBNull(result))
                                {
                                    Console.WriteLine("No results found.");
                                }
                                else
                                {
                                    string checkIconAvailableAction = "Select count(*) from centraldbset.socialsearchhistory where ActionID = 2 and PlatformID = 21 and EntityNameResolved = @EntityNameResolved";
                                    cmdd = new MySqlCommand(checkIconAvailableAction, con);
                                    cmdd.Parameters.AddWithValue("@EntityNameResolved", inputURL);
                                    int searchIconresults = Convert.ToInt32(cmdd.ExecuteScalar());


                                    // The same favicon repair as in searchNewItem: fetch the
                                    // latest stored URL (platform 1) and retry the icon when no
                                    // platform 21 row exists.
                                    if (searchIconresults == 0)
                                    {
                                        string q2 = "Select String1 from centraldbset.socialsearchhistory where EntityNameResolved = @EntityNameResolved and ActionID = 2 and PlatformID =1 order by idSocialSearch desc limit 1;";
                                        cmdd = new MySqlCommand(q2, con);
                                        cmdd.Parameters.AddWithValue("@EntityNameResolved", inputURL);
                                        MySqlDataReader rdr = cmdd.ExecuteReader();
                                        while (rdr.Read())
                                        {
                                            string webUrl = Convert.ToString(rdr["String1"]);
                                            CheckAndInsertSearchNameWithFavicon(2, 21, inputURL, webUrl, IsUser, incomingAppID);
                                        }
                                        rdr.Close();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Reset in finally, so an exception in either branch still reopens the
                        // gate for later searches.
                        methodExecuted = false;
                        semaphore.Release();
                    }
                }
                else
                {
                    semaphore.Release();
                }
            }
        }

        public string NormalizeUrl(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                // Remove 'www' subdomain
                string host = uri.Host.Replace("www.", "");
                // Construct the normalized URL
                return uri.Scheme + "://" + host + uri.PathAndQuery;
            }
            // Input that is not an absolute URL, such as "example.com", comes back unchanged.
            return url; // Return the original URL if it's not valid
        }
        /// <summary>
        /// Writes the ActionID 1 history row holding both the display name and its resolved form.
        /// ClientTime comes from GetNistTime1, not the local clock.
        /// </summary>
        public void InsertSearchName(string searchName, bool webUrl, int IsUser)
        {
            using (var ccon = new MySqlConnection(connectionString))
            {
                ccon.Open();

                string searchNameResolved = searchName.Replace(" ", "").ToLower();
                // For URLs the display name is replaced by the resolved form, so the original
                // spacing and casing are not kept.
                if (webUrl == true)
                {
                    searchName = searchNameResolved;
                }
                // IsUser is concatenated into the SQL as an integer; the text values are bound as
                // parameters.
                string insertActionQuery = "insert into history.socialsearch( ActionID,ClientTime,EntityName,EntityNameResolved,IsUser) values(1,@ClientTime,@EntityName,@EntityNameResolved, " + IsUser + " ); ";
                var insertAction = new MySqlCommand(insertActionQuery, ccon);
                insertAction.Parameters.AddWithValue("@ClientTime", GetNistTime1());
                insertAction.Parameters.AddWithValue("@EntityName", searchName);
                insertAction.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);

                insertAction.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes one history row linking the resolved name to a URL stored in String1. Action and
        /// platform IDs are concatenated as integers.
        /// </summary>
        public void InsertSearchNameWithURL(int actionID, int platfromID, string searchNameResolved, string webUrl, int IsUser)
        {
            using (var ccon = new MySqlConnection(connectionString))
            {
                ccon.Open();

                string insertActionQuery = "insert into history.socialsearch(ActionID,PlatformID,ClientTime,EntityNameResolved,String1,IsUser) values(" + actionID + "," + platfromID + ",@ClientTime,@EntityNameResolved,@String1," + IsUser + " ); ";

                var insertAction = new MySqlCommand(insertActionQuery, ccon);
                insertAction.Parameters.AddWithValue("@ClientTime", GetNistTime1());
                insertAction.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);
                insertAction.Parameters.AddWithValue("@String1", webUrl);

                insertAction.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Fetches a 64-pixel favicon through the favicon service (Favicon:ServiceUrl), uploads it under a new
        /// GUID and records it in the history. It always returns true, even when no icon was found.
        /// </summary>
        public async Task<bool> CheckAndInsertSearchNameWithFavicon(int actionID, int platfromID, string searchName, string webUrl, int IsUser, int incomingAppID)
        {
            // Fetches an icon through the configured favicon service for a stored URL. When it
            // gets one, it uploads it, records it, and starts the sub-app caching thread.
            Favicon favicon = new Favicon();
            // Normalizes the URL the same way as the resolved names before it is appended to the
            // service URL.
            webUrl = webUrl.Replace(" ", "").ToLower();

            // The new GUID names the uploaded blob and is stored in String1, so it is the link
            // between the history row and the media file.
            string GUIDString = Guid.NewGuid().ToString();
            MemoryStream returnFile = null;
            string faviconUrl = null;

            byte[] data = null;

            using (HttpClient httpClient = new HttpClient())
            {
                // Each of the two requests below is capped at five seconds.
                httpClient.Timeout = TimeSpan.FromSeconds(5);

                try
                {
                    try
                    {
                        faviconUrl = Program.AppSettings["Favicon:ServiceUrl"] + webUrl;
                        data = await httpClient.GetByteArrayAsync(faviconUrl);
                    }
                    catch
                    {
                        string url = faviconUrl.Replace("www.", "");
                        data = await httpClient.GetByteArrayAsync(url);
                    }
                }
                catch
                {
                    data = null;
                }
            }
            // This logs the first-attempt URL even when the retry is the one that succeeded, and
            // that same URL is stored in String2 below.
            Debug.WriteLine(faviconUrl);

            // When both attempts fail, nothing is uploaded or recorded and no sub-app thread
            // starts.
            if (data != null)
            {
                returnFile = new MemoryStream(data);
                // The upload comes before the history insert, so a failed insert can leave an
                // uploaded blob with no row pointing to it.
                UploadNetCore6Stream(returnFile, "foliomedia", GUIDString);

                using (var ccon = new MySqlConnection(connectionString))
                {
                    ccon.Open();

                    string searchNameResolved;
                    searchNameResolved = searchName.Replace(" ", "").ToLower();

                    string insertActionQuery = "insert into history.socialsearch( ActionID,PlatformID,ClientTime,EntityNameResolved,String1,String2,IsUser) values(" + actionID + "," + platfromID + ",@ClientTime,@EntityNameResolved,@String1,@String2, " + IsUser + " ); ";

                    var insertAction = new MySqlCommand(insertActionQuery, ccon);
                    insertAction.Parameters.AddWithValue("@ClientTime", GetNistTime1());
                    insertAction.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);
                    insertAction.Parameters.AddWithValue("@String1", GUIDString);
                    insertAction.Parameters.AddWithValue("@String2", faviconUrl);

                    insertAction.ExecuteNonQuery();
                }
                // Get the data from the url and fetch required items
                lock (__lockObj)
                {
                    Thread thread = new Thread(() =>
                    {
                        // The thread receives the unresolved searchName, unlike the other callers,
                        // which pass the resolved name.
                        cacheSubappsTolocalOnItsThread(searchName, incomingAppID);
                    }
                    );

                    thread.Start();
                }
            }
            // Returns true in every case, so the result does not say whether an icon was stored.
            return true;
        }

        /// <summary>
        /// Uploads an icon stream under a new GUID, then records a history row with the GUID in
        /// String1 and the icon URL in String2.
        /// </summary>
        public void InsertValidSearchNameFavicon(MemoryStream mem, int actionID, int platfromID, string searchNameResolved, string faviconUrl, int IsUser)
        {
            try
            {
                Guid g = Guid.NewGuid();
                string GUIDString = g.ToString();

                // The null-forgiving operator only silences the compiler; a null stream fails
                // inside the upload and is caught below.
                UploadNetCore6Stream(mem!, "foliomedia", GUIDString);

                using (var ccon = new MySqlConnection(connectionString))
                {
                    ccon.Open();


                    string insertActionQuery = "insert into history.socialsearch( ActionID,PlatformID,ClientTime,EntityNameResolved,String1,String2,IsUser) values(" + actionID + "," + platfromID + ",@ClientTime,@EntityNameResolved,@String1,@String2, " + IsUser + " ); ";

                    var insertAction = new MySqlCommand(insertActionQuery, ccon);
                    insertAction.Parameters.AddWithValue("@ClientTime", GetNistTime1());
                    insertAction.Parameters.AddWithValue("@EntityNameResolved", searchNameResolved);
                    insertAction.Parameters.AddWithValue("@String1", GUIDString);
                    insertAction.Parameters.AddWithValue("@String2", faviconUrl);

                    // Every exception is swallowed. A failed upload writes no row, while a failed
                    // insert after a successful upload leaves the blob unrecorded.
                    insertAction.ExecuteNonQuery();
                }
            }
            catch
            {
             
            }
        }



        /// <summary>
        /// Downloads the page and writes up to two history rows, one for the title (platform 22)
        /// and one for the meta description (platform 23), each on its own connection.
        /// </summary>
        public static async Task InsertWebTitleAndDescription(string webUrl, int actionID, string searchNameResolved, int IsUser)
        {
            try
            {
                var websiteData = await GetWebsiteData(webUrl);
                string webTitle = websiteData.Title;
                string webDescription = websiteData.Description;
                int platfromID = 0;

                // A missing or empty title skips only the title row; the description is still
                // checked.
                if (!string.IsNullOrEmpty(webTitle))
                {
                    platfromID = 22;
                    using MySqlConnection conn = new MySqlConnection(SharedDataStructures.connectionString);
                    await conn.OpenAsync();

                    string insertActionQuery = "INSERT INTO history.socialsearch (ActionID, PlatformID, ClientTime, EntityNameResolved, String1, IsUser) VALUES (@actionID, @platfromID, @clientTime, @entityNameResolved, @string1, @isUser);";

                    using MySqlCommand command = new MySqlCommand(insertActionQuery, conn);

                    command.Parameters.AddWithValue("@actionID", actionID);// For web url 2 else 1 for just name && String
                    command.Parameters.AddWithValue("@platfromID", platfromID);
                    command.Parameters.AddWithValue("@clientTime", SharedLogics.GetNistTime1());
                    command.Parameters.AddWithValue("@entityNameResolved", searchNameResolved);
                    command.Parameters.AddWithValue("@string1", webTitle);
                    command.Parameters.AddWithValue("@isUser", 0); // For Web it is 0, For user it is 1

                    await command.ExecuteNonQueryAsync();
                }
                // If the title insert throws, control jumps to the catch, so the description row
                // is not attempted.
                if (!string.IsNullOrEmpty(webDescription))
                {
                    using MySqlConnection conn = new MySqlConnection(SharedDataStructures.connectionString);
                    platfromID = 23;
                    await conn.OpenAsync();

                    string insertActionQuery = "INSERT INTO history.socialsearch (ActionID, PlatformID, ClientTime, EntityNameResolved, String1, IsUser) VALUES (@actionID, @platfromID, @clientTime, @entityNameResolved, @string1, @isUser);";
                    using MySqlCommand command = new MySqlCommand(insertActionQuery, conn);

                    command.Parameters.AddWithValue("@actionID", actionID);// For web url 2 else 1 for just name && String
                    command.Parameters.AddWithValue("@platfromID", platfromID);
                    command.Parameters.AddWithValue("@clientTime", SharedLogics.GetNistTime1());
                    command.Parameters.AddWithValue("@entityNameResolved", searchNameResolved);
                    command.Parameters.AddWithValue("@string1", webDescription);
                    command.Parameters.AddWithValue("@isUser", 0); // For Web it is 0, For user it is 1

                    await command.ExecuteNonQueryAsync();
                }
            }
            catch
            {
             
            }
        }

        /// <summary>
        /// Downloads the HTML as text and extracts the first title element and the content of a
        /// meta tag whose name is exactly "description". Either value is null when its element is
        /// absent.
        /// </summary>
        private static async Task<WebsiteData> GetWebsiteData(string url)
        {
            HttpClient httpClient = new HttpClient();
            // Exceptions from the download propagate to the caller, and
            // InsertWebTitleAndDescription swallows them.
            string html = await httpClient.GetStringAsync(url);

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);

            // The null-conditional operator keeps a page without a title from throwing; Trim
            // removes surrounding whitespace.
            string title = doc.DocumentNode.SelectSingleNode("//title")?.InnerText.Trim();

            // The XPath attribute test is case-sensitive, so a meta tag named "Description" is not
            // matched. A matching tag without content gives an empty string rather than null.
            string description = doc.DocumentNode.SelectSingleNode("//meta[@name='description']")?.GetAttributeValue("content", string.Empty).Trim();

            return new WebsiteData
            {
                Title = title,
                Description = description
            };
        }


    }
}
