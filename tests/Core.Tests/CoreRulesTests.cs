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
