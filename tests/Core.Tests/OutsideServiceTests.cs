/*
 * Drives each call that leaves the process (the chat hub, the mail writer, the company-website
 * search and the favicon fetch) through a RecordingCore on a real CoreForm, with app 1515 made the
 * published app. The constructor runs before every test, clearing that app's variables and
 * replacing its procedure lines, so no test sees another's leftovers. The chat and mail tests
 * finish asynchronously, so they poll through WaitFor, which keeps pumping the window's messages.
 * The "Shared state" collection makes xUnit run these tests one at a time alongside the other
 * classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// The jobs that reach an outside service, against its stand-in in stubs/Backend (appsettings.json points at it):
    /// the chat hub, the e-mail send, the company-website search and the favicon of the web-site search.
    /// </summary>
    [Collection("Shared state")]
    public class OutsideServiceTests : IDisposable
    {
        /// <summary>
        /// The one app number used here, both as the published ID and as the key of the
        /// procedure-line dictionary.
        /// </summary>
        private const int App = 1515;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own form, which
        /// Dispose releases.
        /// </summary>
        private readonly CoreForm form = new CoreForm();
        private readonly RecordingCore core;

        public OutsideServiceTests()
        {
            core = new RecordingCore(form);
            // Both IDs are set, so code that reads either of them resolves variables of app 1515.
            SharedDataStructures.publishedApID = SharedDataStructures.GlobalPublishedApID = App;
            // Without this, a text15 value left by an earlier test could satisfy the chat or
            // search assertions.
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == App);
            // Assigning the list, rather than adding to it, drops lines that an earlier test
            // appended, such as the chat test's 4100 line.
            SharedDataStructures.ProcedurelinesDictionary[App] = new List<ProcedurelinesClass>
            {
                new ProcedurelinesClass { ProcedureID = -1, CommandID = 7005, ObjectID = 5, objectNameResolved = "text15" },
            };
        }

        public void Dispose() => form.Dispose();

        /// <summary>
        /// Polls every 50 ms for up to 10 s and pumps the message queue on each pass, so callbacks
        /// sent to this thread can run. It returns the first non-null result, or null on timeout so
        /// the caller's assertion reports the failure. A result that shows up after 120 ms is found
        /// on about the third pass.
        /// </summary>
        private static T WaitFor<T>(Func<T> found) where T : class
        {
            for (var clock = Stopwatch.StartNew(); clock.Elapsed < TimeSpan.FromSeconds(10); Thread.Sleep(50))
            {
                Application.DoEvents();
                if (found() is T value)
                    return value;
            }
            return null;
        }

        [Fact]
        public void AChatMessageSentByTheProgramReachesTheListenerOnTheChatHub()
        {
            // The test then waits for procedure 8 to be queued, which is the sign that this line
            // reacted to the incoming message.
            SharedDataStructures.ProcedurelinesDictionary[App].Add(new ProcedurelinesClass { CommandID = 4100, Integer3 = 661, Double3 = 5, CalledProcedureID = 8 });
            // CoreCtrl is static and other tests read it, so it is saved here and restored in the
            // finally block.
            var controller = BaseCoreCtlr.CoreCtrl;
            BaseCoreCtlr.Init(core);
            // Reading Handle forces the window handle to be created, and KeepAlive keeps the form
            // reachable while the hub is in use.
            GC.KeepAlive(form.Handle); // the hub's callbacks come through the window's message loop
            try
            {
                // The hub has to be connected before the message below is sent, or no listener
                // would receive it.
                Task.Run(() => SharedLogics.SignalR.UserDesktopAsyncPostApi()).Wait(); // off the window's thread, which Wait holds
                // A fresh Guid is used as the group, and the task is not awaited; its arrival is
                // seen through WaitFor instead.
                WebApis.MulticastMessageAsync(Guid.NewGuid().ToString(), 15, "Ann", "Hello from the other desk", "desktop");

                // text15 is read only once procedure 8 is queued, so the check does not run before
                // the handler has written the variable.
                var message = WaitFor(() => core.Queued.Contains(8) ? SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == "text15") : null);
                // On timeout message is null, so the ?. turns that into a failed comparison rather
                // than a NullReferenceException.
                Assert.Equal("Hello from the other desk", message?.StringValue);
            }
            finally
            {
                // All three hubs are closed, so later tests start with no hub open; restartApp in
                // RunningAppTests relies on the chat hub being closed.
                Task.Run(async () =>
                {
                    await SharedLogics.SignalR.DisconnectChatHubAsync();
                    await SharedLogics.SignalR.DisconnectAppHistoryHubAsync();
                    await SharedLogics.SignalR.DisconnectUserDesktopHubAsync();
                }).Wait();
                // Puts back the controller saved before the test, even when an assertion failed.
                BaseCoreCtlr.Init(controller);
            }
        }

        [Fact]
        public void AFailedServerCallReachesItsCaller()
        {
            // The backend serves neither the lines of command 1000 nor the group creation: both answer 404, as an unknown name's account does.
            Assert.Null(WebApis.GetProcedureLinesForCommandId1000AsyncWebApi(1, 1).Result);
            // Blocking on Result shows that these two calls answer null, rather than throwing,
            // when the server replies 404.
            Assert.Null(WebApis.GetSystemLoginAsyncWebApi("no such name").Result);
            // Unlike the two calls above, this one lets the HTTP failure escape to the caller.
            Assert.Throws<Flurl.Http.FlurlHttpException>(() => WebApis.CreateGroupUUID("1,2", "sample group"));
            // "not a group" does not parse as a Guid, so the returned task carries a
            // FormatException inside its AggregateException.
            Assert.IsType<FormatException>(WebApis.MulticastMessageAsync("not a group", 15, "Ann", "Hello", "desktop").Exception.InnerException);
        }

        [Fact]
        public void ATemporaryPasswordEmailIsWrittenWithItsRecipientAndText()
        {
            // The pattern match fails for a null setting, so either a missing or an empty
            // Mail:Folder falls back to folio-mail in the temp folder.
            string folder = Program.AppSettings["Mail:Folder"] is string f && f.Length > 0 ? f : Path.Combine(Path.GetTempPath(), "folio-mail");
            // A unique recipient keeps .eml files from other runs from matching.
            string recipient = "temporary-password-" + Guid.NewGuid().ToString("N") + "@example.com";
            // The method is private, so it is reached by reflection; its last argument "5" shows
            // up as "5GB" in the text asserted below.
            typeof(BaseCore).GetMethod("sendTempPasswordEmail", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(core, new object[] { recipient, "ann15", "Tmp-4711", "5" });

            // Waits until the folder exists and one of its .eml files has a To header naming this
            // recipient.
            string file = WaitFor(() => Directory.Exists(folder) ? Directory.GetFiles(folder, "*.eml").FirstOrDefault(x => File.ReadAllText(x).Contains("To: " + recipient)) : null);
            Assert.NotNull(file);
            Assert.Contains("For your 5GB account, sign in using: Name:  ann15, Password: Tmp-4711 This password is temporary", File.ReadAllText(file));
            // The file is removed so the mail folder does not grow across runs.
            File.Delete(file);
        }

        [Fact]
        public void ACompanyWebsiteSearchReturnsTheAddressOfAHeldPage()
        {
            FolioSql.AddToAppVariables(App, "published", 1, "text15", "string", "Contoso", 0);
            // The search reads the name "Contoso" from text15, set just above, and returns the
            // address of the matching held page.
            Assert.Equal("https://www.contoso.example/", core.functions_String(13, double1: 661, double2: 5));

            // A name that no held page matches gives no address, and no exception procedure.
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == App);
            FolioSql.AddToAppVariables(App, "published", 1, "text15", "string", "zzqxvj", 0);
            // exceptionID 31 is passed, yet the assertion below expects nothing queued for a name
            // with no match.
            Assert.Null(core.functions_String(13, double1: 661, double2: 5, exceptionID: 31));
            Assert.Empty(core.Queued);
        }

        [Fact]
        public void TheFaviconOfAHeldSiteCanBeWaitedForOnTheWindowsThread()
        {
            Tuple<MemoryStream, string> icon = null;
            var window = new Thread(() =>
            {
                // The new thread gets a WindowsFormsSynchronizationContext, so any continuation
                // that checkFavicon schedules back onto it would wait behind the blocked Result.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // As searchNewWebsite (9892) waits for it, on the window's thread.
                icon = Favicon.checkFavicon("https://www.folio-test.org").Result;
            }) { IsBackground = true };
            // A WindowsFormsSynchronizationContext needs a single-threaded apartment thread, and
            // the apartment state must be set before Start.
            window.SetApartmentState(ApartmentState.STA);
            window.Start();

            // A Join that times out means the thread is still stuck in Result, which is the freeze
            // this test guards against.
            Assert.True(window.Join(TimeSpan.FromSeconds(20)), "the favicon check froze the window's thread");
            // Item2 is expected to be the configured favicon service URL with the site address
            // appended.
            Assert.Equal(Program.AppSettings["Favicon:ServiceUrl"] + "https://www.folio-test.org", icon.Item2);
            Assert.NotNull(icon.Item1);
        }
    }
}
