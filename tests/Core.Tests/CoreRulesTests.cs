/*
 * Checks rules that need no running app: password hashing, parsing text into a requested type, and
 * the minute, hour and day timers of MidnightNotifier. Two more classes in the Program collection
 * cover the client SQLite database. One covers the tables and marker row that createClientTable
 * writes; the other covers NormalizeUrl and the lookup of cached files by key. Each SQLite test
 * opens a new temporary file, points BaseCoreCtlr.localConnection at it and deletes the file at
 * the end. Private members are reached through reflection.
 */
using System;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Core.Tests
{
    public class CoreRulesTests
    {
        [Fact]
        public void APasswordHashVerifiesOnlyTheSamePassword()
        {
            // With one argument encryptPassword returns a hash; with a stored hash it verifies, so
            // the same text passes and "S3cret", which differs only in case, fails.
            string hash = PasswordEncryption.encryptPassword("s3cret");
            Assert.NotEqual("s3cret", hash);
            Assert.True(PasswordEncryption.encryptPassword("s3cret", hash));
            Assert.False(PasswordEncryption.encryptPassword("S3cret", hash));
        }

        [Fact]
        public void TextConvertsToTheAskedTypeOrFails()
        {
            // The out variable's type picks the conversion; on failure the call returns false and
            // the int is left at 0.
            Assert.True("42".TryParse(out int number));
            Assert.Equal(42, number);
            Assert.True("True".TryParse(out bool flag));
            Assert.True(flag);
            Assert.False("forty".TryParse(out int none));
            Assert.Equal(0, none);
        }

        /// <summary>
        /// Each row names a setup method, its private timer field, its event and the longest first
        /// interval in milliseconds: one minute, one hour and one day.
        /// </summary>
        [Theory]
        [InlineData("setupMinute", "MinuteTimer", "MinuteChanged", 60000)]
        [InlineData("setupHour", "hourTimer", "HourChanged", 3600000)]
        [InlineData("setupDay", "dayTimer", "DayChanged", 86400000)]
        public void EachClockTimerRaisesItsEventForTheAppAndWaitsForTheNextBoundary(string setup, string timerField, string eventName, double period)
        {
            var notifier = new MidnightNotifier();
            var raised = new ManualResetEventSlim();
            int appId = 0;
            typeof(MidnightNotifier).GetEvent(eventName).AddEventHandler(notifier, new EventHandler<ClockEventsArgs>((s, e) => { appId = e.AppID; raised.Set(); }));
            // The setup takes the app id 7, which the handler reads back from ClockEventsArgs.
            typeof(MidnightNotifier).GetMethod(setup).Invoke(notifier, new object[] { 7 });
            var timer = (System.Timers.Timer)typeof(MidnightNotifier).GetField(timerField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(notifier);
            // The first interval is the time left to the next boundary, so it lies between 0 and
            // one period.
            Assert.InRange(timer.Interval, 0, period);

            // An interval of 1 ms makes the timer fire at once. After firing, the notifier sets a
            // new interval, and SpinUntil waits for it to move off 1 before disposing.
            timer.Interval = 1;
            Assert.True(raised.Wait(5000));
            Assert.True(SpinWait.SpinUntil(() => timer.Interval != 1, 5000));
            notifier.Dispose();
            Assert.Equal(7, appId);
            Assert.InRange(timer.Interval, 0, period);
        }
    }
}

namespace Core.Tests
{
    [Collection("Program")]
    public class ClientDatabaseTests
    {
        [Fact]
        public void AFreshClientDatabaseGetsTheCacheTablesAndItsVersionMarker()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file + ";Version=3;Pooling=false;"))
            using (var form = new CoreForm())
            {
                connection.Open();
                // createClientTable works through BaseCoreCtlr.localConnection, so that has to be
                // set before the call. The argument 7 comes back as Integer2 of the marker row.
                Folio.SharedDataStructure.BaseCoreCtlr.localConnection = connection;
                typeof(BaseCore).GetMethod("createClientTable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new BaseCore(form), new object[] { 7 });

                var tables = new System.Data.SQLite.SQLiteCommand("select group_concat(name) from (select name from sqlite_master where type='table' order by name)", connection).ExecuteScalar();
                // The names are sorted before they are joined, so exactly these two tables must
                // exist, in this order.
                Assert.Equal("FileCache,PublishAppProcedures", tables);
                var marker = new System.Data.SQLite.SQLiteCommand("select AppID || ',' || FileType || ',' || Integer2 from FileCache where FileName='PublishAppProcedures'", connection).ExecuteScalar();
                // The marker is the FileCache row with FileName 'PublishAppProcedures', AppID
                // PredesktopAppID and FileType 'system table'.
                Assert.Equal(Folio.SharedDataStructure.SharedDataStructures.PredesktopAppID + ",system table,7", marker);
                var columns = new System.Data.SQLite.SQLiteCommand("select count(*) from pragma_table_info('PublishAppProcedures')", connection).ExecuteScalar();
                // The procedures cache table is created with 35 columns.
                Assert.Equal(35L, columns);
            }
            System.IO.File.Delete(file);
        }
    }
}

namespace Core.Tests
{
    [Collection("Program")]
    public class CacheLookupTests
    {
        [Fact]
        public void AWebAddressLosesItsWwwAndOtherTextStaysAsItIs()
        {
            using (var form = new CoreForm())
            {
                var core = new BaseCore(form);
                Assert.Equal("https://example.com/a/b?c=1", core.NormalizeUrl("https://www.example.com/a/b?c=1"));
                Assert.Equal("not a url", core.NormalizeUrl("not a url"));
            }
        }

        [Fact]
        public void ACachedFileIsFoundByItsKeyInTheTableFileCacheNames()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file + ";Version=3;Pooling=false;"))
            using (var form = new CoreForm())
            {
                connection.Open();
                // This sets up the cache index: the FileCache row 'Cache' of type 'table' has
                // Integer1 5, which names table5 as the table of keyed files.
                // getFileFromCacheTable finds that table without being told its name.
                foreach (string sql in new[] {
                    "create table FileCache(ID INTEGER PRIMARY KEY, AppID int, FileName varchar(500), FileType varchar(15), Integer1 int)",
                    "insert into FileCache(AppID, FileName, FileType, Integer1) values (1001, 'Cache', 'table', 5)",
                    "create table table5(FileStorageKey varchar(500), File blob)",
                    "insert into table5 values ('k1', x'010203'), ('k2', null)" })
                    new System.Data.SQLite.SQLiteCommand(sql, connection).ExecuteNonQuery();
                Folio.SharedDataStructure.BaseCoreCtlr.localConnection = connection;
                var core = new BaseCore(form);

                Assert.Equal(new byte[] { 1, 2, 3 }, core.getFileFromCacheTable("k1"));
                // A stored null blob and a key that is not there both give null.
                Assert.Null(core.getFileFromCacheTable("k2"));
                Assert.Null(core.getFileFromCacheTable("missing"));
                Assert.Equal(new byte[] { 1, 2, 3 }, core.getFileFromCacheTableForLogin("k1", connection, "table5"));
                // When the table is passed in, a table that does not exist gives null rather than
                // an exception.
                Assert.Null(core.getFileFromCacheTableForLogin("k1", connection, "table6"));
            }
            System.IO.File.Delete(file);
        }
    }
}
