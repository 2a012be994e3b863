/*
 * Runs procedure lines and private BaseCore methods against the server's MariaDB as user 912012,
 * with app 912 published and registered, then checks the resulting rows with direct SQL. The
 * constructor gives the BaseCore its own MySqlConnection through reflection and switches the
 * shared user ID. Dispose deletes the rows these tests write, restores the user ID, removes app
 * 912's lines, registry entry and variables, and clears the payment gateway's test answer. Run
 * publishes a set of lines as app 912's and runs one procedure. Sql and Local each run a single
 * scalar query, on the server and on the client's SQLite connection respectively.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers;
using Folio.SharedDataStructure;
using Folio.Win;
using MySql.Data.MySqlClient;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// The jobs that reach the server database (Core/Database/schema.sql) on the MariaDB of .ci/run,
    /// as user 912012 (rows of that user and of names holding "sample" are removed afterwards).
    /// </summary>
    [Collection("Program")]
    public class ServerDatabaseTests : IDisposable
    {
        /// <summary>
        /// Dispose deletes by this user ID and by names starting with "sample", so data the tests
        /// write must use one or the other.
        /// </summary>
        private const int User = 912012, App = 912;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the user ID from
        /// before the switch.
        /// </summary>
        private readonly int oldUser = SharedDataStructures.user_id;
        private readonly CoreForm form = new CoreForm();
        private readonly BaseCore core;

        public ServerDatabaseTests()
        {
            core = new BaseCore(form);
            SharedDataStructures.user_id = User;
            // The private con field gets a connection built on the connection string in effect at
            // this moment.
            typeof(BaseCore).GetField("con", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(core, new MySqlConnection(SharedDataStructures.connectionString));
            SharedDataStructures.publishedApID = App;
            // Registered under running ID 912, so lookups by running ID find the published app.
            SharedDataStructures.AppRegistryList.Add(new AppRegistry { RunningID = App, AppID = App });
        }

        /// <summary>Publishes the lines as app 912's and runs the procedure through queueProcedureLines2.</summary>
        private void Run(int procedure, params ProcedurelinesClass[] lines)
        {
            // Assigning a new list drops any lines from an earlier Run.
            SharedDataStructures.ProcedurelinesDictionary[App] = lines.ToList();
            // The assertions that follow read results straight after this call, so they rely on it
            // having finished its work.
            core.queueProcedureLines2(procedure);
        }

        public void Dispose()
        {
            // One multi-statement command, with @v bound to the test user. The "sample%" pattern
            // removes accounts created under sample names, such as sampleuser.
            Sql("delete from history.users where UserName like 'sample%';" +
                "delete from history.usersessions where UserID = @v; delete from dbo.userlogouts where UserID = @v;" +
                "delete from valuesdb.userdesktop where UserID = @v; delete from history.sharedfiles where UserID = @v;" +
                "delete from valuesdb.codinglines where UserID = @v; delete from centraldbset.appprocedurelines where UserID = @v;" +
                "delete from centraldbset.publishedapps where UserID = @v; delete from centraldbset.appaliases where aliasnameresolved = 'sampleapp';" +
                "delete from centraldbset.domainleases where DomainNameResolved = 'sampleapp'; delete from payments.cardpayments where UserID = @v;" +
                "delete from history.socialsearch where EntityNameResolved = 'samplesearch';" +
                "delete from history.loggingtablehistory where UserID = @v; delete from history.errorreporting where UserID = @v;", User);
            SharedDataStructures.user_id = oldUser;
            SharedDataStructures.ProcedurelinesDictionary.Remove(App);
            SharedDataStructures.AppRegistryList.RemoveAll(x => x.RunningID == App);
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == App);
            // Clears the approval hook, so the next test does not get an approved payment by
            // accident.
            createTransactionController.TestAnswer = null;
            form.Dispose();
        }

        /// <summary>
        /// Opens a fresh connection for each call and returns the first column of the first result
        /// set. For "insert ...; select last_insert_id()", that is the new ID, because the insert
        /// produces no result set.
        /// </summary>
        private static object Sql(string sql, object value = null)
        {
            using (var connection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                connection.Open();
                var command = new MySqlCommand(sql, connection);
                command.Parameters.AddWithValue("@v", value);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Uses the shared local connection as it stands, so it must already be open.
        /// </summary>
        private static object Local(string sql) => new SQLiteCommand(sql, BaseCoreCtlr.localConnection).ExecuteScalar();

        [Fact]
        public void ASignUpGivesANewAccountOnceAndTheSignOutRecordsTheSessionAndTheLogouts()
        {
            // Procedure 661: its first line sets the account name; functions_Integer 10 (Double2 661) signs it up. Procedure 662
            // signs up the name in the string variable that String1 names (Double1 662).
            var lines = new[]
            {
                new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 1, CommandID = 7005, ObjectID = 1, objectNameResolved = "account" },
                new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 2, CommandID = 7004, ObjectID = 2, objectNameResolved = "newUser" },
                new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 3, CommandID = 7005, ObjectID = 3, objectNameResolved = "second" },
                new ProcedurelinesClass { ProcedureID = 662, ProcedureLine = 1, CommandID = 7008, objectNameResolved = "second", Integer2 = 51, String3 = "Sample Second" },
                new ProcedurelinesClass { ProcedureID = 662, ProcedureLine = 2, CommandID = 7031, objectNameResolved = "newUser", Integer1 = 10, Double1 = 662, String1 = "second" },
                new ProcedurelinesClass { ProcedureID = 661, ProcedureLine = 1, CommandID = 7008, objectNameResolved = "account", Integer2 = 51, String3 = "Sample User" },
                new ProcedurelinesClass { ProcedureID = 661, ProcedureLine = 2, CommandID = 7031, objectNameResolved = "newUser", Integer1 = 10, Double2 = 661 },
                new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 1, CommandID = 3013 },
            };
            // The -1 lines set up the variables account, newUser and second, which the later
            // procedures write.
            Run(-1, lines);
            int NewUser() => Convert.ToInt32(SharedDataStructures.AppVariablesList.Single(x => x.AppID == App && x.VariableName == "newUser").IntegerValue);
            // The first sign-up of "Sample User" is expected to store a positive new ID in
            // newUser.
            core.queueProcedureLines2(661);
            int id = NewUser();
            Assert.True(id > 0);
            // AccountInfo returns the stored name, lowercased and without spaces: "Sample User"
            // becomes "sampleuser".
            Assert.Equal("sampleuser", Sql("call history.AccountInfo(@v)", id));
            core.queueProcedureLines2(661);
            // Running 661 again tries the same name, and the result is 0 because the account
            // already exists.
            Assert.Equal(0, NewUser());
            core.queueProcedureLines2(662);
            // Procedure 662 reads the name from the variable that String1 names ("second"), so the
            // account stored is "samplesecond".
            Assert.Equal("samplesecond", Sql("call history.AccountInfo(@v)", NewUser()));

            // The sign-out of reloadWholeApp (3013) records the open session.
            var start = DateTime.UtcNow.AddHours(-2);
            SharedDataStructures.UserLoginSessions.Add(new UserLoginSession { UserID = User, LoginTimeUTC = start, LoginTimeClient = start.ToLocalTime() });
            // ??= creates a panel only if no earlier test left one behind.
            DrawControls.LoginPanel ??= new System.Windows.Forms.Panel(); // made at the start (BaseCore.ClientDatabaseAndForm.cs)
            core.queueProcedureLines2(5);
            // The sign-out removes the user's open session from the list once it is written to the
            // server.
            Assert.DoesNotContain(SharedDataStructures.UserLoginSessions, s => s.UserID == User);
            Assert.Equal("02:00", Sql("select left(UTCSessionDuration, 5) from history.usersessions where UserID = @v", User));

            // AppLogOut's first two steps: the SQL of a ---SQL--- coding line.
            var coding = typeof(BaseCore).GetMethod("clientBottomCoding1", BindingFlags.Instance | BindingFlags.NonPublic);
            // Each call wraps one logout procedure in a ---SQL--- coding line and waits for the
            // returned Task.
            foreach (var call in new[] { "dE1_I_User_Logout", "dE1_I_User_LogoutSession" })
                ((Task)coding.Invoke(core, new object[] { "---SQL---\nSET @UserID = " + User + "\nCALL dbo." + call + "(@UserID)" })).Wait();
            // The two procedures leave rows with Session 0 and 1, listed in order.
            Assert.Equal("0,1", Sql("select group_concat(Session order by Session) from dbo.userlogouts where UserID = @v", User));
        }

        [Fact]
        public void ASignInWithTheRightPasswordOpensTheSessionThatTheSignOutRecords()
        {
            // A real account is created here and deleted in finally, whatever the outcome.
            int id = AddUser.CreateNewUserID("i20signin");
            try
            {
                // 20: the password line (functions_Integer 14) for the account; 21, 22: the sign-in (13) with a wrong, then
                // the right password, a failure running procedure 23; 5: the sign-out (3013).
                Run(-1,
                    new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 1, CommandID = 7004, ObjectID = 1, objectNameResolved = "user" },
                    new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 2, CommandID = 7005, ObjectID = 2, objectNameResolved = "failed" },
                    new ProcedurelinesClass { ProcedureID = 20, ProcedureLine = 1, CommandID = 7008, objectNameResolved = "user", Integer2 = 51, String3 = id.ToString() },
                    new ProcedurelinesClass { ProcedureID = 20, ProcedureLine = 2, CommandID = 7031, objectNameResolved = "user", Integer1 = 14, String1 = "i20signin", String2 = "right", Double3 = 652, String3 = "user" },
                    new ProcedurelinesClass { ProcedureID = 21, ProcedureLine = 1, CommandID = 7031, objectNameResolved = "user", Integer1 = 13, String1 = "i20signin", String2 = "wrong", ExceptionProcedureID = 23 },
                    new ProcedurelinesClass { ProcedureID = 22, ProcedureLine = 1, CommandID = 7031, objectNameResolved = "user", Integer1 = 13, String1 = "i20signin", String2 = "right", ExceptionProcedureID = 23 },
                    new ProcedurelinesClass { ProcedureID = 23, ProcedureLine = 1, CommandID = 7008, objectNameResolved = "failed", Integer2 = 51, String3 = "yes" },
                    new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 1, CommandID = 3013 });
                AppVariables Variable(string name) => SharedDataStructures.AppVariablesList.Single(x => x.AppID == App && x.VariableName == name);
                core.queueProcedureLines2(20);
                // The wrong password gives 0 in "user", runs procedure 23 (which sets "failed" to
                // "yes"), and leaves the shared user ID at 912012.
                core.queueProcedureLines2(21);
                Assert.Equal(0, Variable("user").IntegerValue);
                Assert.Equal("yes", Variable("failed").StringValue);
                Assert.Equal(User, SharedDataStructures.user_id);
                // Called before the right-password sign-in, whose opening of the desktop is
                // checked below.
                AppRun.ClientDatabase(core);
                core.queueProcedureLines2(22);
                Assert.Equal(id, Variable("user").IntegerValue);
                // The right password puts the account's ID into both the variable and the shared
                // user ID.
                Assert.Equal(id, SharedDataStructures.user_id);
                // The desktop app (2000) opened in place of the sign-in panel.
                var desktop = DrawControls.NewPanel2.Single(x => x.AccessibleName == "DesktopAppPanel");
                // The desktop panel is matched to its registry entry by comparing its Tag with the
                // running ID as text; that app must be 2000 and the sign-in panel hidden.
                Assert.Equal((2000, false), (SharedDataStructures.AppRegistryList.Single(x => x.RunningID.ToString() == (string)desktop.Tag).AppID, DrawControls.LoginPanel.Visible));

                core.queueProcedureLines2(5);
                // count(*) comes back as a long, so 1L is compared; the session must have an end
                // no earlier than its start.
                Assert.Equal(1L, Sql("select count(*) from history.usersessions where UserID = @v and UTCSessionEnd >= UTCSessionStart", id));
                Assert.True(desktop.IsDisposed);
            }
            finally
            {
                // Deletes the sessions, session IDs and account, since Dispose only cleans up rows
                // of user 912012.
                Sql("delete from history.usersessions where UserID = @v; delete from history.usersessionids where UserID = @v;" +
                    "delete from history.users where UserID = @v;", id);
            }
        }

        [Fact]
        public void APngLineOfAnOpenedAppStoresItsPictureUnderTheAppsOwnID()
        {
            const int Opened = 912024;
            // Adds the app's header row (active) and one line of procedure 14, with String1
            // 'tulip.png' and sizes '64' and '32' given as literal values.
            Sql("insert into centraldbset.publishedapps(AppID, AppVersion, String1, Active) values (@v, 1, 'Opened app', 1);" +
                "insert into centraldbset.publishedapps(AppID, AppVersion, ProcedureID, ProcedureLine, CommandID, String1, String2, String3, String4, String5)" +
                " values (@v, 1, 14, 1, 9010, 'tulip.png', 'Literal Value', '64', 'Literal Value', '32')", Opened);
            // Starts at 0, so the reset in finally gets a value even if the open fails before the
            // lookup.
            int running = 0;
            try
            {
                // The desktop's procedure 5 opens the app (3010, a literal id), which the program fetches and registers.
                AppRun.OpenDesktop(core, new List<ProcedurelinesClass>
                {
                    new ProcedurelinesClass { ProcedureID = 0, ProcedureLine = 0, String1 = "Test" },
                    new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 1, CommandID = 3010, Integer3 = 51, String2 = Opened.ToString() },
                });
                core.queueProcedureLines2(5);
                running = SharedDataStructures.AppRegistryList.Single(x => x.AppID == Opened).RunningID;
                // The registry gives the opened app a running ID distinct from its app ID.
                Assert.NotEqual(Opened, running);

                // Two clicks in the opened app run its procedure 14 under its running number (DrawControls.labelClickProcedure2).
                SharedDataStructures.publishedApID = SharedDataStructures.AppID = running;
                core.queueProcedureLines2(14);
                // Emptying the contents between the two runs makes the second run fill them in
                // again.
                Local("update FileCache set FileContents = null");
                core.queueProcedureLines2(14);

                // The rows are read back to check the picture that procedure 14 stored.
                using (var reader = new SQLiteCommand("select AppID, FileType, Integer1, Integer2, FileContents from FileCache where FileNameResolved = 'tulip.png'", BaseCoreCtlr.localConnection).ExecuteReader())
                {
                    Assert.True(reader.Read());
                    // The row is stored under the app's own ID, not its running ID; SQLite returns
                    // the sizes as long values.
                    Assert.Equal((Opened, "png", 64L, 32L), (reader.GetInt32(0), reader.GetString(1), reader.GetInt64(2), reader.GetInt64(3)));
                    // Decoding the stored bytes confirms a 64 by 32 PNG image.
                    using (var image = new Bitmap(new MemoryStream((byte[])reader["FileContents"])))
                        Assert.Equal((new Size(64, 32), ImageFormat.Png.Guid), (image.Size, image.RawFormat.Guid));
                    // Only one row: the second run updated the first row rather than adding
                    // another.
                    Assert.False(reader.Read());
                }
            }
            finally
            {
                Sql("delete from centraldbset.publishedapps where AppID = @v", Opened);
                AppRun.Reset(running);
                // Both the opened app and the desktop are reset, so later tests start without
                // them.
                AppRun.Reset(AppRun.Desktop);
            }
        }

        [Fact]
        public void TheChatHistoryLineShowsABubbleAndKeepsTheSenderTextAndTimeOfEachMessage()
        {
            int id = AddUser.CreateNewUserID("i25chat");
            string group = Guid.NewGuid().ToString();
            // The chat user becomes the current user; Dispose later restores the ID captured when
            // the class was built.
            SharedDataStructures.user_id = id;
            try
            {
                // The first message is inserted directly, one minute in the past, with a
                // server-made GUID.
                Sql("insert into centraldbset.chatmessages(groupGuid, messageGuid, senderUserId, message, sentTimeUtc)" +
                    " select @v, uuid(), UserID, 'first', utc_timestamp() - interval 1 minute from history.users where UserName = 'i25chat'", group);
                string first = Convert.ToString(Sql("select messageGuid from centraldbset.chatmessages where groupGuid = @v", group));
                // The second message goes through the web API; the loop below waits for it to be
                // stored.
                WebApis.MulticastMessageAsync(group, id, "i25chat", "second", "desktop");
                // Polls at most 100 times, 100 ms apart (10 s in all), until both rows exist.
                for (int i = 0; i < 100 && Convert.ToInt32(Sql("select count(*) from centraldbset.chatmessages where groupGuid = @v", group)) < 2; i++)
                    System.Threading.Thread.Sleep(100);

                // The desktop's start declares the group's variable (1), three dictionaries (2, 3, 4) and an image list box
                // (5); its procedure 5 sets the group and runs the chat-history line.
                AppRun.OpenDesktop(core, new List<ProcedurelinesClass>
                {
                    new ProcedurelinesClass { ProcedureID = 0, ProcedureLine = 0, String1 = "Test" },
                    new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 1, CommandID = 7005, ObjectID = 1, objectNameResolved = "group" },
                    new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 2, CommandID = 1235, ObjectID = 2, objectNameResolved = "senders", Integer1 = 1 },
                    new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 3, CommandID = 1235, ObjectID = 3, objectNameResolved = "texts", Integer1 = 2 },
                    new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 4, CommandID = 1235, ObjectID = 4, objectNameResolved = "times", Integer1 = 3 },
                    new ProcedurelinesClass { ProcedureID = -1, ProcedureLine = 5, CommandID = 6020, ObjectID = 5, objectNameResolved = "bubbles", Double3 = 750, Double4 = 300, String4 = "true", parent = "" },
                    new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 1, CommandID = 7008, objectNameResolved = "group", Integer2 = 51, String3 = group },
                    new ProcedurelinesClass { ProcedureID = 5, ProcedureLine = 2, CommandID = 9996, Integer1 = 661, Double1 = 1, Integer2 = 2, Integer3 = 3, Integer4 = 4, Integer5 = 5 },
                });
                core.queueProcedureLines2(5);

                // Finds the desktop component by name; its Integer1 is the index into the shared
                // dictionary list.
                System.Collections.IDictionary Dictionary(string name) => SharedDataStructures.dictionaryList[SharedDataStructures.AppComponentsList.Single(x => x.AppID == AppRun.Desktop && x.ComponentName == name).Integer1];
                // The image list box shows one bubble per message, two in all.
                Assert.Equal(2, DrawControls.DrawImageListboxAppProcedureListBox.Single(x => (string)x.Tag == "bubbles").ItemList.Count);
                // The dictionaries are keyed by message GUID: the first message maps to its
                // sender's ID and its text.
                Assert.Equal((id, "first"), (Dictionary("senders")[first], Dictionary("texts")[first]));
                // Values are sorted before comparing, since the dictionary's order is not what is
                // being tested.
                Assert.Equal(new object[] { "first", "second" }, Dictionary("texts").Values.Cast<object>().OrderBy(x => x));
                // Both messages have a DateTime time.
                Assert.Equal(2, Dictionary("times").Values.OfType<DateTime>().Count());
            }
            finally
            {
                Sql("delete from centraldbset.chatmessages where groupGuid = @v", group);
                Sql("delete from history.users where UserID = @v", id);
                // Deletes the messages and the account, then resets the desktop opened by this
                // test.
                AppRun.Reset(AppRun.Desktop);
            }
        }

        [Fact]
        public void TheDesktopsUserIconsOfTheFirstPageThenTheRestReachTheClientsIconTable()
        {
            var oldLocal = BaseCoreCtlr.localConnection;
            // A private in-memory database replaces the client's one until finally restores it.
            BaseCoreCtlr.localConnection = new SQLiteConnection("Data Source=:memory:");
            BaseCoreCtlr.localConnection.Open();
            // The FileCache rows point 'Desktop Icons' and 'Users' to table1 and table2, matching
            // their Integer1 numbers. The user's update IDs start at 0.
            new SQLiteCommand("create table FileCache(AppID int, FileName text, FileType text, Integer1 int);" +
                "insert into FileCache values (1001, 'Desktop Icons', 'table', 1), (1001, 'Users', 'table', 2);" +
                "create table table1(UserSpecificID int, UpdateID int, IconGroup int, Position int, RowNumber int, DomainID int, UserID int," +
                " AppType int, Action int, ContentType int, Domain text, primary key (UserID, UserSpecificID));" +
                "create table table2(UserID int, DesktopIconUpdateID int, DesktopIconFirstPageUpdateID int);" +
                "insert into table2 values (" + User + ", 0, 0);", BaseCoreCtlr.localConnection).ExecuteNonQuery();
            // Three server icons: 'mail' in group 1, 'maps' in group 2, and 'gone' in group 1 but
            // marked deleted.
            Sql("insert into valuesdb.userdesktop(UserID, UserSpecificID, Action, IconGroup, Position, DomainID, String1, IsDeleted) values " +
                "(@v, 1, 1, 1, 0, 501, 'mail', 0), (@v, 2, 1, 2, 0, 502, 'maps', 0), (@v, 3, 1, 1, 1, 503, 'gone', 1)", User);
            var fill = typeof(BaseCore).GetMethod("fillDesktopIcon", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                // This call differs from the next only in its second argument. It copies just
                // 'mail': the group-1 icon that is not deleted.
                Assert.Equal((0, 1), fill.Invoke(core, new object[] { 0, true, false, true, null, null }));
                Assert.Equal("mail", Local("select group_concat(Domain) from table1"));
                // The second pass adds 'maps', the group-2 icon, and 'gone' still stays out.
                Assert.Equal((0, 2), fill.Invoke(core, new object[] { 0, false, false, true, null, null }));
                Assert.Equal("mail,maps", Local("select group_concat(Domain) from (select Domain from table1 order by UserSpecificID)"));
                // The user's desktop-icon update ID in table2 is advanced from 0 to 2.
                Assert.Equal(2, Convert.ToInt32(Local("select DesktopIconUpdateID from table2")));
            }
            finally
            {
                BaseCoreCtlr.localConnection.Close();
                BaseCoreCtlr.localConnection = oldLocal;
            }
        }

        [Fact]
        public void ACodingAppIsPublishedUnderItsDomainAsTheNextVersion()
        {
            // The lease's insert ID becomes the app number the publish uses.
            int domain = Convert.ToInt32(Sql("insert into centraldbset.domainleases(DomainName, DomainNameResolved) values ('Sample App', 'sampleapp'); select last_insert_id()"));
            Sql("insert into valuesdb.codinglines(UserID, AppID, String1) values (@v, 912, 'coded')", User);
            // Two lines: a header whose String1 is 'coded' with OnResize 4, and a label line
            // (command 6002) whose Double1 is set to 1.5 below.
            Sql("insert into centraldbset.appprocedurelines(UserID, AppID, ProcedureID, ProcedureLine, CommandID, String1, OnResize) values " +
                "(@v, 912, 0, 0, 0, 'coded', 4), (@v, 912, 3, 1, 6002, 'label text', 0)", User);
            Sql("update centraldbset.appprocedurelines set Double1 = 1.5 where UserID = @v and CommandID = 6002", User);

            // Under a locale whose decimal mark is a comma.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE, 1.5 is formatted "1,5", so this checks that publishing does not write
            // the value through the locale's format.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Run(4, new ProcedurelinesClass { ProcedureID = 4, ProcedureLine = 1, CommandID = 3014, String1 = "coded", String2 = "Sample App" });
                // Run has already run procedure 4 once, so this second run publishes version 2.
                core.queueProcedureLines2(4);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // The value 1.5 is kept unchanged in both published versions.
            Assert.Equal("1.5,1.5", Sql("select group_concat(Double1) from centraldbset.publishedapps where UserID = @v and CommandID = 6002", User));

            // Each version copies both lines; the header's String1 becomes the domain name 'Sample
            // App', and OnResize is kept.
            Assert.Equal("1:0:0:Sample App:4,1:3:1:label text:0,2:0:0:Sample App:4,2:3:1:label text:0", Sql(
                "select group_concat(concat_ws(':', AppVersion, ProcedureID, ProcedureLine, String1, OnResize) order by AppVersion, ProcedureID)" +
                " from centraldbset.publishedapps where UserID = @v and AppID = " + domain, User));
            // The procedure returns the latest version, 2.
            Assert.Equal(2, Convert.ToInt32(Sql("call centraldbset.clientBottomPublishedApps3(@v)", domain)));
            // One alias row is added for each version.
            Assert.Equal("1,2", Sql("select group_concat(currentversion order by currentversion) from centraldbset.appaliases where appnumber = @v", domain));

            // An alias longer than its column fails the publish, which is logged as a failing line.
            Run(4, new ProcedurelinesClass { ProcedureID = 4, ProcedureLine = 1, CommandID = 3014, String1 = "coded", String2 = new string('s', 300) });
            // MySQL rejects the 300-character alias with its "Data too long" error, which is
            // logged under the user.
            Assert.StartsWith("Data too long", Convert.ToString(Sql("select message from history.loggingtablehistory where UserID = @v", User)));
        }

        [Fact]
        public void ASharedFilesRecordKeepsItsBlobReference()
        {
            var share = typeof(BaseCore).GetMethod("insertSharedFilesnew", BindingFlags.Instance | BindingFlags.NonPublic);
            // Going by the assertion below, the arguments 77, 5 and 120 end up as DomainID,
            // FolderID and FileSize.
            share.Invoke(core, new object[] { 77, "notes", "sample-blob", "txt", 5, 120, "notes.txt", 0, false, null });

            Assert.Equal("77:txt:120:5", Sql("select concat_ws(':', DomainID, FileType, FileSize, FolderID) from history.sharedfiles where BlobStorageRefKey = 'sample-blob'"));
            // Looks up the user's row by its ID and expects the same blob key back.
            Assert.Equal("sample-blob", Sql("select BlobStorageRefKey from history.sharedfiles where idSharedFiles = @v",
                Sql("select idSharedFiles from history.sharedfiles where UserID = @v", User)));
        }

        [Fact]
        public void ASearchRowOfPlatform21WithoutAnIconReachesTheClientsSearchTable()
        {
            var oldLocal = BaseCoreCtlr.localConnection;
            // In-memory client tables: FileCache maps 'Search' to table2, and table1 holds the
            // user's entry for 'samplesearch'.
            BaseCoreCtlr.localConnection = new SQLiteConnection("Data Source=:memory:");
            BaseCoreCtlr.localConnection.Open();
            new SQLiteCommand("create table FileCache(AppID int, FileName text, FileType text, Integer1 int);" +
                "insert into FileCache values (1001, 'Desktop Icons', 'table', 1), (1001, 'Search', 'table', 2);" +
                "create table table1(UserID int, UserSpecificID int, Domain text);" +
                "insert into table1 values (" + User + ", 1, 'samplesearch');" +
                "create table table2(UpdateID int, ActionID int, EntityName text, EntityNameResolved text, PlatformID int," +
                " String1 text, String2 text, String3 text, Integer1 int, Integer2 int, IconFile blob);", BaseCoreCtlr.localConnection).ExecuteNonQuery();
            // A platform-21 search row with no icon file.
            Sql("insert into history.socialsearch(ActionID, PlatformID, EntityName, EntityNameResolved, String1) values (1, 21, 'Sample Search', @v, 'Sample Search')", "samplesearch");
            // A reload of the whole app (another test's) leaves loading stopped.
            BaseCore.stopLoading = false;
            try
            {
                typeof(BaseCore).GetMethod("fillSearchTable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(core, new object[] { App, 0, null, null });
                // ifnull shows a missing icon as empty, so "1:21:" means the row was copied with
                // no icon.
                Assert.Equal("1:21:", Local("select ActionID || ':' || PlatformID || ':' || ifnull(IconFile, '') from table2 where EntityNameResolved = 'samplesearch'"));
            }
            finally
            {
                BaseCoreCtlr.localConnection.Close();
                BaseCoreCtlr.localConnection = oldLocal;
            }
        }

        [Fact]
        public void ASearchsStepsAreItsHistory()
        {
            core.InsertSearchName("Sample Search", false, 0);
            // Together with the name insert above, this leaves two history rows for
            // 'samplesearch'.
            core.InsertSearchNameWithURL(2, 1, "samplesearch", "https://www.samplesearch.com", 0);

            // The queries of searchNewItem (BaseCore.Methods.cs).
            Assert.Equal(2L, Sql("Select count(*) from centraldbset.socialsearchhistory where EntityNameResolved = @v", "samplesearch"));
            // The newest row of action 2 on platform 1 carries the URL.
            Assert.Equal("https://www.samplesearch.com", Sql("Select String1 from centraldbset.socialsearchhistory where EntityNameResolved = @v and ActionID = 2 and PlatformID =1 order by idSocialSearch desc limit 1;", "samplesearch"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ACardPaymentIsRecordedOnlyWhenTheGatewayApprovesIt(bool approved)
        {
            // Only the approved case installs the hook's reply. The declined case leaves
            // TestAnswer null, as Dispose does after every test.
            if (approved)
                createTransactionController.TestAnswer = request => new createTransactionResponse
                {
                    messages = new messagesType { resultCode = messageTypeEnum.Ok },
                    transactionResponse = new transactionResponse { transId = "sample-tx", responseCode = "1", messages = new[] { new transactionResponseMessage { code = "1", description = "Approved" } } },
                };

            // The shared connection is made once, with the connection string of that moment (another test swaps it for a while).
            SharedLogics.coreShared.con.ConnectionString = SharedDataStructures.connectionString;
            // Charges 12.50 to a card ending in 1111 through the 9997 line.
            Run(9, new ProcedurelinesClass { ProcedureID = 9, ProcedureLine = 1, CommandID = 9997, String1 = "login", String2 = "key", Double1 = 12.5, String3 = "4111111111111111", String4 = "2030-12", String5 = "123" });

            // When approved, the row holds the amount to two decimals, the last four digits and
            // the transaction ID. When declined, no row is written, so Sql returns null.
            Assert.Equal(approved ? "12.50:1111:sample-tx" : null,
                Sql("select concat_ws(':', Amount, CardLastFour, Confirmation) from payments.cardpayments where UserID = @v", User));
        }
    }
}
