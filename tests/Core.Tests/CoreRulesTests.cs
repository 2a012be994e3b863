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
            string hash = PasswordEncryption.encryptPassword("s3cret");
            Assert.NotEqual("s3cret", hash);
            Assert.True(PasswordEncryption.encryptPassword("s3cret", hash));
            Assert.False(PasswordEncryption.encryptPassword("S3cret", hash));
        }

        [Fact]
        public void TextConvertsToTheAskedTypeOrFails()
        {
            Assert.True("42".TryParse(out int number));
            Assert.Equal(42, number);
            Assert.True("True".TryParse(out bool flag));
            Assert.True(flag);
            Assert.False("forty".TryParse(out int none));
            Assert.Equal(0, none);
        }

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
            typeof(MidnightNotifier).GetMethod(setup).Invoke(notifier, new object[] { 7 });
            var timer = (System.Timers.Timer)typeof(MidnightNotifier).GetField(timerField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(notifier);
            Assert.InRange(timer.Interval, 0, period);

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
                Folio.SharedDataStructure.BaseCoreCtlr.localConnection = connection;
                typeof(BaseCore).GetMethod("createClientTable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new BaseCore(form), new object[] { 7 });

                var tables = new System.Data.SQLite.SQLiteCommand("select group_concat(name) from (select name from sqlite_master where type='table' order by name)", connection).ExecuteScalar();
                Assert.Equal("FileCache,PublishAppProcedures", tables);
                var marker = new System.Data.SQLite.SQLiteCommand("select AppID || ',' || FileType || ',' || Integer2 from FileCache where FileName='PublishAppProcedures'", connection).ExecuteScalar();
                Assert.Equal(Folio.SharedDataStructure.SharedDataStructures.PredesktopAppID + ",system table,7", marker);
                var columns = new System.Data.SQLite.SQLiteCommand("select count(*) from pragma_table_info('PublishAppProcedures')", connection).ExecuteScalar();
                Assert.Equal(35L, columns);
            }
            System.IO.File.Delete(file);
        }
    }
}
