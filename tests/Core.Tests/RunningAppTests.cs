/*
 * Tests runtime code that needs no server: a PDF variable that is made, rewritten and stamped, a
 * declined card charge, a coding app's background, restarting and reloading apps, Ctrl+period and
 * Ctrl+comma panel switching, and a search whose database cannot be reached. Most tests fill the
 * static shared lists themselves, call a BaseCore built without running its constructor, then
 * assert on those lists. That state is static, so parallel test runs are switched off for the
 * whole assembly. Async void methods are driven through Inline, which runs posted continuations
 * right away and discards their exceptions, so each test sees the state the method left behind.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AuthorizeNet.Api.Contracts.V1;
using Folio.SharedDataStructure;
using Folio.Win;
using Folio.Win.CustomControls;
using iTextSharp.text.pdf;
using Xunit;

// Forms and panels measure text through libgdiplus and pango, which crash when two test classes do it at once under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Core.Tests
{
    /// <summary>What the running-app files do without a server: PDF variables, a declined card.</summary>
    public class RunningAppTests
    {
        /// <summary>
        /// App number for the PDF and search tests; the PDF test clears its variables first.
        /// </summary>
        private const int App = 77;

        /// <summary>
        /// The runtime without its constructor, which starts the whole desktop (window, splash thread, sign-in); the
        /// methods tested here use none of it.
        /// </summary>
        private static T Runtime<T>() where T : BaseCore => (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));

        /// <summary>
        /// Returns page 1's raw content stream as ASCII. iText writes drawn text as literal strings
        /// in parentheses, which is why the assertions look for "(Second text)".
        /// </summary>
        private static string PageText(byte[] pdf)
        {
            // The using block closes the reader once the bytes are read.
            using (var reader = new PdfReader(pdf))
                return Encoding.ASCII.GetString(reader.GetPageContent(1));
        }

        [Fact]
        public void APdfVariableIsMadeRewrittenAndStampedWithText()
        {
            SharedDataStructures.publishedApID = App;
            // Clearing app 77's variables lets Single below find exactly the one PDF this test
            // makes.
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == App);

            CreatePDF.createPDF("Invoice", 9004, App, 1, 2, "First text");
            // A second call with the same name rewrites the existing variable instead of adding
            // another one, as Single and the DoesNotContain below confirm.
            CreatePDF.createPDF("Invoice", 9004, App, 1, 2, "Second text");
            var pdf = SharedDataStructures.AppVariablesList.Single(x => x.VariableName == "Invoice" && x.AppID == App);
            Assert.Equal(8, pdf.VariableTypeInteger);
            using (var reader = new PdfReader(pdf.PDFStream))
                Assert.Equal(iTextSharp.text.PageSize.Legal.Height, reader.GetPageSize(1).Height);
            Assert.Contains("(Second text)", PageText(pdf.PDFStream));
            Assert.DoesNotContain("First text", PageText(pdf.PDFStream));

            // Stamping adds "Stamped" to the existing page and keeps the text written before it.
            new ModifyControls().modifyPDFItems("Invoice", 0, 9006, App, 10, 20, 0, 0, 0, 51, 51, 0, 0, 0, 51, 0, null, null, "Stamped", 0);
            string page = PageText(pdf.PDFStream);
            Assert.Contains("(Second text)", page);
            Assert.Contains("(Stamped)", page);

            // Page 5 (integer7 51: the page is double7) of a one-page document keeps the document and queues the
            // exception procedure.
            byte[] before = pdf.PDFStream;
            // A RecordingCore is installed as the controller, so the exception procedure that gets
            // queued can be read from core.Queued.
            using (var form = new CoreForm())
            {
                var core = new RecordingCore(form);
                BaseCoreCtlr controller = BaseCoreCtlr.CoreCtrl;
                BaseCoreCtlr.Init(core);
                try
                {
                    new ModifyControls().modifyPDFItems("Invoice", 0, 9006, App, 10, 20, 0, 0, 5, 51, 51, 0, 0, 0, 51, 51, null, null, "Lost", 42);
                }
                finally
                {
                    // The static controller is restored even if the call throws.
                    BaseCoreCtlr.Init(controller);
                }
                // Exactly one procedure is queued, and it is the exception ID 42 passed in the
                // call.
                Assert.Equal(new[] { 42 }, core.Queued);
            }
            // Assert.Same checks reference equality: the byte array was not replaced at all.
            Assert.Same(before, pdf.PDFStream);
        }

        [Fact]
        public void ACardChargeIsDeclinedAndReportedAsFailed()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Run reports its outcome on Console, so output is captured to a StringWriter to be
            // checked.
            Console.SetOut(output);
            ANetApiResponse response;
            try
            {
                response = new ChargeCreditCard().Run("login", "key", 12.50m, "4111111111111111", "2028-12", "123");
            }
            finally
            {
                // Console is restored in finally, so a throwing call does not leave later tests
                // writing into this buffer.
                Console.SetOut(console);
            }

            // The response's result code is Error, and the console text below shows the decline
            // message.
            Assert.Equal(messageTypeEnum.Error, response.messages.resultCode);
            Assert.Contains("Failed Transaction.", output.ToString());
            Assert.Contains("Error message: This transaction has been declined.", output.ToString());
        }
        /// <summary>Runs an async void call to its end on this thread, keeping what it throws from the runner.</summary>
        private sealed class Inline : SynchronizationContext
        {
            /// <summary>
            /// Runs each posted callback at once on the posting thread. An exception escaping an
            /// async void method is posted to its context, and it is swallowed here so it cannot
            /// take down the test runner.
            /// </summary>
            public override void Post(SendOrPostCallback callback, object state)
            {
                try { callback(state); } catch (Exception) { }
            }

            /// <summary>
            /// Installs Inline only for the length of the call and always puts back the previous
            /// context. An async void method started inside captures Inline, so its continuations
            /// run through Post.
            /// </summary>
            public static void Run(Action call)
            {
                SynchronizationContext previous = Current;
                SetSynchronizationContext(new Inline());
                try { call(); } finally { SetSynchronizationContext(previous); }
            }
        }

        /// <summary>The desktop (running ID 1) and app 5 each hold one entry in every shared list; app 5 shows in a panel.</summary>
        private static CustomPanel RunTwoApps(string panelKind)
        {
            // Every shared list and dictionary is emptied first, so only apps 1 and 5 exist once
            // the loop ends.
            SharedDataStructures.AppRegistryList.Clear();
            SharedDataStructures.AppComponentsList.Clear();
            SharedDataStructures.SQLConstructionList.Clear();
            SharedDataStructures.AppVariablesList.Clear();
            SharedDataStructures.ProcedurelinesDictionary.Clear();
            DrawControls.DrawLabelAppProcedureListBox.Clear();
            DrawControls.DrawPanelAppProcedureListBox.Clear();
            DrawControls.DrawCustomComboboxAppProcedureListBox.Clear();
            BaseCore.MidnightNotifierDictionary.Clear();
            DrawControls.NewPanel2.Clear();
            foreach (int app in new[] { 1, 5 })
            {
                // The desktop keeps app ID 1, while running app 5 gets app ID 100200. The restart
                // test checks that this ID carries over to the app's new registration.
                SharedDataStructures.AppRegistryList.Add(new AppRegistry { AppID = app == 1 ? 1 : 100200, RunningID = app });
                SharedDataStructures.AppComponentsList.Add(new AppComponents { AppID = app });
                SharedDataStructures.SQLConstructionList.Add(new SQLConstruction { AppID = app });
                SharedDataStructures.AppVariablesList.Add(new AppVariables { AppID = app });
                SharedDataStructures.ProcedurelinesDictionary[app] = new System.Collections.Generic.List<ProcedurelinesClass>();
                DrawControls.DrawLabelAppProcedureListBox.Add(new Label { AccessibleName = app.ToString() });
                DrawControls.DrawPanelAppProcedureListBox[app] = new System.Collections.Generic.List<PictureBox>();
                DrawControls.DrawCustomComboboxAppProcedureListBox[app] = new System.Collections.Generic.List<CustomCombobox.CustomCombobox1>();
                BaseCore.MidnightNotifierDictionary[app] = new MidnightNotifier();
                // Each panel's Tag is its running ID as a string, and AssertOnlyAppLeft compares
                // against that text.
                DrawControls.NewPanel2.Add(new CustomPanel { Tag = app.ToString(), AccessibleDescription = panelKind });
            }
            // Makes app 5 the published app, the one that restart and reload act on.
            SharedDataStructures.publishedApID = 5;
            // Index 1 is app 5's panel, since the loop adds app 1 first.
            return DrawControls.NewPanel2[1];
        }

        /// <summary>
        /// Checks that app 5 is gone from every structure and that only the given app remains in
        /// the keyed ones. The NotEqual checks always test 5, whatever app is passed in. Null
        /// entries in NewPanel2 are skipped.
        /// </summary>
        private static void AssertOnlyAppLeft(int app)
        {
            Assert.All(SharedDataStructures.AppComponentsList, x => Assert.NotEqual(5, x.AppID));
            Assert.All(SharedDataStructures.SQLConstructionList, x => Assert.NotEqual(5, x.AppID));
            Assert.All(SharedDataStructures.AppVariablesList, x => Assert.NotEqual(5, x.AppID));
            Assert.Contains(SharedDataStructures.AppComponentsList, x => x.AppID == app);
            Assert.False(SharedDataStructures.ProcedurelinesDictionary.ContainsKey(5));
            Assert.Equal(new[] { app.ToString() }, DrawControls.DrawLabelAppProcedureListBox.Select(x => x.AccessibleName));
            Assert.Equal(new[] { app }, DrawControls.DrawPanelAppProcedureListBox.Keys);
            Assert.Equal(new[] { app }, DrawControls.DrawCustomComboboxAppProcedureListBox.Keys);
            Assert.Equal(new[] { app }, BaseCore.MidnightNotifierDictionary.Keys);
            Assert.Equal(new[] { app.ToString() }, DrawControls.NewPanel2.Where(p => p != null).Select(p => p.Tag));
        }

        [Fact]
        public void ACodingAppsBackgroundReachesTheWindowWhenNoAppPanelIsOpen()
        {
            // The coding flag and the window panel are both static, so they are saved here and
            // restored in finally.
            int coding = SharedDataStructures.ifCoding;
            Panel window = DrawControls.NewPanel;
            var apps = new Panel { AccessibleDescription = "App Apps" };
            // A 600 by 400 panel stands in for the window, with one child described "App Apps".
            DrawControls.NewPanel = new Panel { Width = 600, Height = 400 };
            DrawControls.NewPanel.Controls.Add(apps);
            // With NewPanel2 empty, no app panel is open, which is the case this test covers.
            DrawControls.NewPanel2.Clear();
            SharedDataStructures.ifCoding = 1;
            try
            {
                // The bitmap matches the panel's size, and "sample" is the name expected on the
                // window afterwards.
                Runtime<BaseCore>().AppBackgroundImage(0, App, new System.Drawing.Bitmap(600, 400), "sample");
                Assert.Equal("sample", DrawControls.NewPanel.AccessibleDefaultActionDescription);
                Assert.NotNull(DrawControls.NewPanel.BackgroundImage);
                // The image goes to the window itself, not to the "App Apps" child.
                Assert.Null(apps.BackgroundImage);
            }
            finally
            {
                // The test panel is disposed before the saved one is put back.
                DrawControls.NewPanel.Dispose();
                DrawControls.NewPanel = window;
                SharedDataStructures.ifCoding = coding;
            }
        }

        [Fact]
        public void RestartingAnAppDropsItsStateAndRegistersItAnew()
        {
            string server = SharedDataStructures.connectionString;
            // An in-memory SQLite database holding an empty PublishAppProcedures table serves as
            // the local connection during the restart.
            using (var connection = new SQLiteConnection("Data Source=:memory:;Version=3;"))
            {
                connection.Open();
                new SQLiteCommand("create table PublishAppProcedures (AppID int, AppVersion int, ProcedureID int, ProcedureLine int)", connection).ExecuteNonQuery();
                BaseCoreCtlr.localConnection = connection;
                // Port 1 with a 1 s timeout makes the server connection fail quickly, so
                // restartApp goes on without server data.
                SharedDataStructures.connectionString = "Server=127.0.0.1;Port=1;User ID=none;Connect Timeout=1;";
                CustomPanel panel = RunTwoApps("Tray Apps");
                // A chat hub left open by an earlier job would make restartApp finish after an await.
                Task.Run(() => SharedLogics.SignalR.DisconnectChatHubAsync()).Wait();
                try
                {
                    // Inline.Run lets the async void restartApp finish before the assertions run.
                    Inline.Run(Runtime<BaseCore>().restartApp);
                }
                finally
                {
                    SharedDataStructures.connectionString = server;
                    // Cleared because the in-memory connection is closed when the using block
                    // ends.
                    BaseCoreCtlr.localConnection = null;
                }

                AssertOnlyAppLeft(1);
                Assert.True(panel.IsDisposed);
                // The restarted app is registered again under running ID 2 instead of getting its
                // old 5 back, and it keeps app ID 100200.
                Assert.Equal(new[] { 1, 2 }, SharedDataStructures.AppRegistryList.Select(x => x.RunningID));
                Assert.Equal(100200, SharedDataStructures.AppRegistryList[1].AppID);
            }
        }

        [Theory]
        [InlineData(Keys.OemPeriod, true)]  // the only other panel is a tray app's
        [InlineData(Keys.OemPeriod, false)] // the current panel is the last
        [InlineData(Keys.Oemcomma, true)]   // the current panel is the first
        public void ControlPeriodAndCommaShowTheNextPublishedPanelOrKeepTheCurrentOne(Keys key, bool currentFirst)
        {
            var current = new CustomPanel { Tag = "5", AccessibleDescription = "published Apps" };
            // In both currentFirst rows the other panel is a tray app's; when currentFirst is
            // false it is a published one placed before the current panel.
            var other = new CustomPanel { Tag = "6", AccessibleDescription = currentFirst ? "Tray Apps" : "published Apps", Visible = false };
            DrawControls.NewPanel2.Clear();
            DrawControls.NewPanel2.AddRange(currentFirst ? new[] { current, other } : new[] { other, current });
            SharedDataStructures.publishedApID = SharedDataStructures.GlobalPublishedApID = 5;
            // The handler is private, so reflection reaches it; it is invoked with a null sender.
            var keyDown = typeof(BaseCore).GetMethod("Form_KeyDownAsync", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The press runs on a background thread so the Join below can put a time limit on it.
            var press = new Thread(() => Inline.Run(() => keyDown.Invoke(Runtime<BaseCore>(), new object[] { null, new KeyEventArgs(Keys.Control | key) }))) { IsBackground = true };
            try
            {
                press.Start();
                Assert.True(press.Join(TimeSpan.FromSeconds(10)), "the key press did not return");
                // Period with the current panel last expects the earlier published panel, tag 6,
                // so the step wraps around to the start. The two rows where the other panel is a
                // tray app expect the current panel, tag 5, to stay shown.
                CustomPanel shown = currentFirst ? current : other;
                Assert.True(shown.Visible);
                // The global published ID follows whichever panel ends up shown.
                Assert.Equal(Convert.ToInt32(shown.Tag), SharedDataStructures.GlobalPublishedApID);
            }
            finally
            {
                // Cleared so the panels made here do not leak into other tests.
                DrawControls.NewPanel2.Clear();
            }
        }

        [Fact]
        public void ASearchThatCannotReachTheServerLetsTheNextSearchRun()
        {
            string server = SharedDataStructures.connectionString;
            using (var form = new CoreForm())
            {
                var core = new RecordingCore(form);
                // Port 1 makes the connection fail quickly, so the search hits its failure path.
                SharedDataStructures.connectionString = "Server=127.0.0.1;Port=1;User ID=none;Connect Timeout=1;";
                try
                {
                    Inline.Run(() => core.searchNewItem("Issue Search", false, 0, App));
                }
                finally
                {
                    SharedDataStructures.connectionString = server;
                }
                // The private semaphore is read by reflection; a count of 1 means the failed
                // search released it, so the next search can enter.
                var semaphore = (SemaphoreSlim)typeof(BaseCore).GetField("semaphore", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(core);
                Assert.Equal(1, semaphore.CurrentCount);
            }
        }

        [Fact]
        public void ReloadingTheWholeAppKeepsOnlyTheDesktop()
        {
            RunTwoApps("published Apps");
            // Inline.Run lets the async void reload finish before the checks.
            Inline.Run(Runtime<BaseCore>().reloadWholeApp);

            AssertOnlyAppLeft(1);
            Assert.Equal(new[] { 1 }, SharedDataStructures.AppRegistryList.Select(x => x.RunningID));
            // Only the desktop, running ID 1, remains, and the running-app counter is back to 1.
            Assert.Equal(1, SharedDataStructures.RunningAppNumber);
        }
    }
}
