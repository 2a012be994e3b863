/*
 * Wraps the backend HTTP endpoints the client uses: app names and procedure lines, user login,
 * password, session and device records, and chat groups and messages. Every request URL starts
 * from one base address read from app settings, and every call except the JWT login sends the same
 * bearer header built from the configured token. Most read methods catch Flurl HTTP errors and
 * return null or 0, so callers must check for those values instead of expecting exceptions. The
 * chat methods have no try blocks, so their HTTP, parse and timeout exceptions reach the caller.
 */
using Flurl;
using Flurl.Http;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Folio.SharedDataStructure;

namespace Core
{
    internal class WebApis //API calls
    {

        /// <summary>
        /// Static fields are set once, when the class is first used, so Program.AppSettings must be
        /// loaded before any call here; later changes to the setting are not picked up.
        /// </summary>
        private static readonly string _baseUrl = Program.AppSettings["Backend:BaseUrl"];
        private static String AuthorizationName = "Authorization";
        /// <summary>
        /// Public and writable, and each request reads it when the request is built, so code
        /// elsewhere can swap the token. A configured token "abc" gives "Bearer abc".
        /// </summary>
        public static String bearerPassword = $"Bearer {Program.AppSettings["Backend:Token"]}";

        public static async Task<String> getAppNameWebApi(string AppID)
        {
            try
            {

                // AppendPathSegment adds AppID as one more segment, so AppID "7" targets
                // .../GetAppNameAsync/7. GetStringAsync returns the raw response body.
                var result = await $"{_baseUrl}/api/AppData/GetAppNameAsync"
                   .AppendPathSegment($"{AppID}")
                   .WithHeader(AuthorizationName, bearerPassword)
                   .GetStringAsync();
                return result;
            }
            catch (FlurlHttpException)
            {
                // A non-success status or a failed request returns null, which callers must treat
                // as an unknown name.
                return null;
            }
        }
        public static async Task<List<ProcedurelinesClass>> getProceduresWebApi(int AppID, int VersionNumber)
        {
            // Built by plain concatenation, so AppID 3 and VersionNumber 2 give
            // .../GetProceduresAsync/3/2.
            var endPointAddress = $"{_baseUrl}/api/AppData/GetProceduresAsync/" + AppID +
                        "/" + VersionNumber;
            try
            {
                // The JSON array in the body is deserialized into the list. ConfigureAwait(false)
                // lets the rest of the method run without the caller's synchronization context.
                var result = await endPointAddress
               .WithHeader(AuthorizationName, bearerPassword)
               .GetJsonAsync<List<ProcedurelinesClass>>().ConfigureAwait(false);
                return result;
            }
            catch (FlurlHttpException http)
            {
                // The failure is written only to debug output, and the caller gets null.
                Debug.WriteLine(http.ToString());
                return null;
            }
        }
        public static async Task<String> getGetServerMaxVersionAsyncWebApi(int AppID)
        {
            // The version comes back as text, and parsing it is left to the caller.
            var endPointAddress = $"{_baseUrl}/api/AppData/GetServerMaxVersionAsync/" + AppID;
            try
            {
                var result = await endPointAddress
               .WithHeader(AuthorizationName, bearerPassword)
               .GetStringAsync();
                return result;
            }
            catch (FlurlHttpException http)
            {
                Debug.WriteLine(http.ToString());
                return null;
            }
        }


        public static async Task<int> GetProcedureLineForAppCommandID1000MaxAppSpecificIdAsyncWebApi(int UserID, int AppID)
        {
            var endPointAddress = $"{_baseUrl}/api/AppData/GetProcedureLineForAppCommandID1000MaxAppSpecificIdAsync/" + UserID + "/" + AppID;
            try
            {
                var result = await endPointAddress
               .WithHeader(AuthorizationName, bearerPassword)
               .GetStringAsync();
                // The body text is parsed as an integer, so "42" gives 42. A non-numeric body
                // throws FormatException, which this catch does not handle, so it reaches the
                // caller.
                return Convert.ToInt32(result);
            }
            catch (FlurlHttpException http)
            {
                Debug.WriteLine(http.ToString());
                // An HTTP failure also returns 0, so callers cannot tell it apart from a server
                // that really answered "0".
                return 0;
            }
        }


        public static async Task<List<ProcedurelinesClass>> GetProcedureLinesForCommandId1000AsyncWebApi(int UserID, int AppID)
        {
            var endPointAddress = $"{_baseUrl}/api/AppData/GetProcedureLinesForCommandId1000Async/" + UserID + "/" + AppID;
            try
            {
                var result = await endPointAddress
               .WithHeader(AuthorizationName, bearerPassword)
                .GetJsonAsync<List<ProcedurelinesClass>>();
                return result;
            }
            catch (FlurlHttpException http)
            {
                Debug.WriteLine(http.ToString());
                return null;
            }
        }

        public static async Task<UserInfo> GetSystemLoginAsyncWebApi(string tempUseranme)
        {

            // The username is added to the path by plain concatenation.
            var endPointAddress = $"{_baseUrl}/api/UserData/GetSystemLoginAsync/" + tempUseranme;
            try
            {
                var result = await endPointAddress
               .WithHeader(AuthorizationName, bearerPassword)
               .GetJsonAsync<UserInfo>();
                return result;
            }
            catch (FlurlHttpException http)
            {
                Debug.WriteLine(http.ToString());
                return null;
            }


        }

        /// <summary>
        /// Not marked async: the task from PostAsync is returned as is, so the request finishes
        /// only when the caller awaits it. All three values travel in the URL path.
        /// </summary>
        public static Task CreatePasswordAsyncWebApi(int UserID, string UserName, string newPassword)
        {
            var endPointAddress = $"{_baseUrl}/api/UserData/CreatePasswordAsync/" + UserID + "/" + UserName + "/" + newPassword;
            try
            {
                var result = endPointAddress
                .WithHeader(AuthorizationName, bearerPassword)
                    .PostAsync(null);
                return result;
            }
            catch (FlurlHttpException http)
            {
                Debug.WriteLine(http.ToString());
                return null;
            }

        }


        /// <summary>
        /// Starts the POST and returns at once. The response is never awaited, and the caller gets
        /// nothing back.
        /// </summary>
        public static void CreateUserSessionIdAsync(int UserID, string MacAddress)
        {
            try
            {
                var endPointAddress = $"{_baseUrl}/api/UserData/CreateUserSessionIdAsync/" + UserID + "/" + MacAddress;

                var result = endPointAddress
               .WithHeader(AuthorizationName, bearerPassword)
               .PostAsync(null);
            }
            catch (FlurlHttpException http)
            {
                Debug.WriteLine(http.ToString());
            }

        }

        public static void CreateDeviceApprovalAsync(int UserID, string MacAddress, string clientTime)
        {
            try
            {
                var endPointAddress = $"{_baseUrl}/api/UserData/CreateDeviceApprovalAsync/" + UserID + "/" + MacAddress;


                // The third argument marks clientTime as already encoded, so the caller must pass
                // a value that is safe to put in a URL.
                var result = endPointAddress.SetQueryParam("currentTime", clientTime, true)
                .WithHeader(AuthorizationName, bearerPassword)
                .PostAsync(null);
            }
            catch (FlurlHttpException http)
            {
                Debug.WriteLine(http.ToString());
            }

        }

        public static async Task<String> LoginWebApiWithJWTAsync(string username,
            string password)
        {
            // No bearer header is attached, because this call is the one that obtains a token.
            var endPointAddress = $"{_baseUrl}/Auth/jwtLogIn";
            try
            {
                // Posts a JSON body with the username, the password and a fixed email field.
                var res = await endPointAddress.PostJsonAsync(new
                {
                    username = username,
                    password = password,
                    email = "fake@mail.example"
                });

                Debug.WriteLine(res.GetStringAsync().Result);
                // .Result blocks the calling thread until the body is read, and the body is
                // returned as the token text.
                return res.GetStringAsync().Result;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("An error occurred: " + ex.Message);
                // Any exception, not only HTTP ones, gives an empty string, so callers test for ""
                // rather than null.
                return "";
            }
        }

        //Create new chat group for future message sending and receiving
        public static string CreateGroupUUID(string userIDs, string groupName)
        {
            // The group id is made on the client and returned, so the caller has it without
            // reading the response.
            var guidString = Guid.NewGuid().ToString();
            var timezone = TimeZoneInfo.Local.Id; //gets client time zone
            // GetAwaiter().GetResult() blocks until the POST finishes, and any failure is thrown
            // to the caller. The body sends local DateTime.Now as utcTime, the UTC time from
            // NTPconnection, and the local zone's display string.
            var result = $"{_baseUrl}/api/SocialData/CreateChatGroup"
            .WithHeader("Content-Type", "application/json")
            .WithHeader(AuthorizationName, bearerPassword)
                .PostJsonAsync(new
                {
                    groupUUID = guidString,
                    userIDs = userIDs,
                    groupName = groupName,
                    utcTime = DateTime.Now,
                    clientUTCTime = Folio.Win.DrawControls.NTPconnection.GetUtc(), //Client UTC time for message queeing, multicasting
                    timeZone = TimeZoneInfo.Local.ToString()
                })
            .ConfigureAwait(false).GetAwaiter().GetResult();


            return guidString;
        }

        public static async Task MulticastMessageAsync(string groupUUID,
            int senderUserId, string senderName, string message, string deviceType)
        {
            // new Guid throws FormatException when groupUUID is not a GUID, before any request is
            // sent.
            var messageguid = new Guid(groupUUID); //parse
            var messageguidtect = Guid.NewGuid();
            Debug.WriteLine(messageguidtect);
            var messageguid2 = Guid.NewGuid();
            var timezone = TimeZoneInfo.Local.Id; //gets client time zone
            string ConstDeviceKey = "FOLIO_DEVICEKEY";
            // Posts a text message (messageType 1) with fixed attachment fields. It awaits the
            // send but reads no response.
            await $"{_baseUrl}/api/Chat"
            .AppendPathSegment("/MulticastMessageAsync")
            .WithHeader("Content-Type", "application/json")
            .WithHeader(AuthorizationName, bearerPassword)
                .PostJsonAsync(new
            {

                groupUUID = messageguid,
                messageId = messageguidtect,
                sessionId = messageguid2,
                senderId = senderUserId,
                senderName = senderName,
                messageBody = message,
                messageType = 1,
                createdTimeUtc = Folio.Win.DrawControls.NTPconnection.GetUtc(), //Client UTC time for message queeing, multicasting
                clientUTCTime = TimeZoneInfo.Local.ToString(),
                isForwarded = false,
                attachmentFileName = "postman.txt",
                driveLocation = "/path/from/no/where",
                fileExtension = "txt",
                url = "url"

            });

        }

        public static async Task<List<SearchMessageResponse>> GetChatHistyMessageAsync(string groupUUID, string createdTime)
        {
            var endPointAddress = $"{_baseUrl}/api/SocialData/SearchMessages/";
            // A request that takes longer than five seconds fails with a timeout exception, which
            // reaches the caller.
            var timeout = TimeSpan.FromSeconds(5);
            // DateTime.Parse uses the current culture and throws on text it cannot parse.
            DateTime converttimeCreated = DateTime.Parse(createdTime);
            var messageguid = new Guid(groupUUID); //parse
            // Posts the group id and time as JSON and deserializes the reply into the list of
            // matching messages.
            var todoItems = await endPointAddress
            .WithHeader("Content-Type", "application/json")
            .WithHeader(AuthorizationName, bearerPassword)

            .WithTimeout(timeout)
            .PostJsonAsync(new
            {
                groupUUID = messageguid,
                messageTime = converttimeCreated,

            })
            .ReceiveJson<List<SearchMessageResponse>>()
            .ConfigureAwait(false);


            return todoItems;
        }

        public static async Task<List<GetGroupIdResponse>> GetUserGroupsAsync(int userid, string createdTime)
        {
            var endPointAddress = $"{_baseUrl}/api/SocialData/SearchGroups/";
            // Same five-second limit as the chat history call.
            var timeout = TimeSpan.FromSeconds(5);
            DateTime converttimeCreated = DateTime.Parse(createdTime);
            // Same pattern as the chat history call, keyed by user id and the last message time,
            // returning the user's groups.
            var todoItems = await endPointAddress
            .WithHeader("Content-Type", "application/json")
            .WithHeader(AuthorizationName, bearerPassword)

            .WithTimeout(timeout)
            .PostJsonAsync(new
            {
                userId = userid,
                lastMessageTime = converttimeCreated,

            })
            .ReceiveJson<List<GetGroupIdResponse>>()
            .ConfigureAwait(false);


            return todoItems;
        }
    }
}
