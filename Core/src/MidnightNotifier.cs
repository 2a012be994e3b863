/*
 * Raises day, hour and minute events at clock boundaries for an application id. Each setup method
 * starts a System.Timers.Timer whose first interval is the time left to the next boundary. On each
 * elapse the event is raised and the interval is recomputed, so drift does not build up. Handlers
 * run on timer threads, receive a null sender, and get the id passed to the setup call. Dispose
 * stops and releases whichever timers were created.
 */
using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Core
{
    public class MidnightNotifier
    {
        public event EventHandler<ClockEventsArgs> DayChanged;
        public event EventHandler<ClockEventsArgs> HourChanged;
        public event EventHandler<ClockEventsArgs> MinuteChanged;
        private Timer dayTimer;
        private Timer hourTimer;
        private Timer MinuteTimer;

        public int runningAppID;
        public void Dispose()
        {
            if (dayTimer != null)
            {
                dayTimer.Stop();
                dayTimer.Dispose();
            }

            if (hourTimer != null)
            {
                hourTimer.Stop();
                hourTimer.Dispose();
            }
            if (MinuteTimer != null)
            {
                MinuteTimer.Stop();
                MinuteTimer.Dispose();
            }
        }
        public void setupMinute(int appid)
        {
            this.MinuteTimer = new Timer(this.GetNextMinuteTime());
            this.MinuteTimer.Elapsed += new ElapsedEventHandler((s, e) =>
            {
                this.OnMinuteChanged(appid);
                // Resetting the interval after each tick realigns the next firing to the following
                // minute boundary rather than a fixed sixty seconds.
                this.MinuteTimer.Interval = this.GetNextMinuteTime();
            });
            this.MinuteTimer.Start();
        }
        public void setupHour(int appid)
        {
            this.hourTimer = new Timer(this.GetNextHourTime());
            this.hourTimer.Elapsed += new ElapsedEventHandler((s, e) =>
            {
                this.OnHourChanged(appid);
                this.hourTimer.Interval = this.GetNextHourTime();
            });
            this.hourTimer.Start();
        }

        public void setupDay(int appid)
        {
            this.dayTimer = new Timer(this.GetSleepTime());
            this.dayTimer.Elapsed += new ElapsedEventHandler((s, e) =>
            {
                this.OnDayChanged(appid);
                this.dayTimer.Interval = this.GetSleepTime();
            });
            this.dayTimer.Start();
        }

        /// <summary>
        /// Returns the milliseconds from now to the next midnight; at 23:00 this is 3,600,000.
        /// </summary>
        private double GetSleepTime()
        {
            DateTime midnightDt = DateTime.Today.AddDays(1);
            double milliSecUntilMidnight = (midnightDt - DateTime.Now).TotalMilliseconds;
            return milliSecUntilMidnight;
        }
        /// <summary>
        /// Rounds the time of day up to the whole hour: at 10:15:30 the ceiling of 10.258 hours is
        /// 11, giving 2,670,000 ms. Exactly on the hour it gives 0.
        /// </summary>
        private double GetNextHourTime()
        {
            TimeSpan time = DateTime.Now.TimeOfDay;
            TimeSpan nextHour = TimeSpan.FromHours(Math.Ceiling(time.TotalHours));
            double hourTillNow = (nextHour - time).TotalMilliseconds;
            return hourTillNow;
        }
        /// <summary>
        /// Uses the same rounding by minutes: at 10:15:30.5 the next minute is 10:16, giving 29,500
        /// ms.
        /// </summary>
        private double GetNextMinuteTime()
        {
            TimeSpan time = DateTime.Now.TimeOfDay;
            TimeSpan nextHour = TimeSpan.FromMinutes(Math.Ceiling(time.TotalMinutes));
            double hourTillNow = (nextHour - time).TotalMilliseconds;
            return hourTillNow;
        }

        private void OnDayChanged(int appid)
        {
            ClockEventsArgs e = new ClockEventsArgs();
            e.AppID = appid;
            // Copying the delegate to a local stops a concurrent unsubscribe between the null
            // check and the call from causing a null invocation.
            EventHandler<ClockEventsArgs> handler = DayChanged;
            if (handler != null)
            {
                handler(null, e);
            }
        }
        private void OnHourChanged(int appid)
        {
            ClockEventsArgs e = new ClockEventsArgs();
            e.AppID = appid;
            EventHandler<ClockEventsArgs> handler = HourChanged;
            if (handler != null)
            {
                handler(null, e);
            }
        }
        private void OnMinuteChanged(int appid)
        {
            ClockEventsArgs e = new ClockEventsArgs();
            e.AppID = appid;
            EventHandler<ClockEventsArgs> handler = MinuteChanged;
            if (handler != null)
            {
                handler(null, e);
            }
        }
    }
    /// <summary>
    /// Event data carrying the application id given to the matching setup method.
    /// </summary>
    public class ClockEventsArgs : EventArgs
    {
        public int AppID { get; set; }
    }
}
