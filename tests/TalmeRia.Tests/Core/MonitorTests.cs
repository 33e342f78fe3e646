/*
 * Tests the tray monitor: its start-up objects and scheduled run, a failing job that ends only its
 * run, a scheduled run past its stop time, and the schedule arithmetic of IsScheduledSyncDue. The
 * tests that start the monitor do it through Ui.StartMonitor and quit it in finally. Private
 * members are reached by reflection. JobControl.State and UserSettings.Settings are static and
 * shared across tests, so the stop-time test puts the state back to Dead in finally.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TalmeRia.Core;
using TalmeRia.Jobs;
using Monitor = TalmeRia.Core.Monitor;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Tests.Setup;
using TalmeRia.Tests.Sync;
using Xunit;

namespace TalmeRia.Tests.Core
{
    [Collection("Server")]
    public class MonitorTests
    {
        private readonly ServerFixture server;

        public MonitorTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void StartsWithTrayIconAndJobControlAndRunsTheScheduleAndExitEndsTheRun()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            env.Integrate("Vendor");
            // Automatic sync of every company file every hour in a window that opened an hour ago; the last scheduled run
            // is long past.
            UserSettings settings = UserSettings.Settings;
            // The progress window shows; it refuses to close while the run goes on.
            settings.ShowDialog = true;
            settings.CanAuto = true;
            settings.MultiSynch = true;
            // The schedule runs every hour in a window that starts an hour before now and, by the
            // next line, ends two hours after, so the current time lies inside the window.
            settings.Schedule = new ScheduleOptions { IsEvery = true, Frequency = "Hours", FrequencyCount = 1, Time = DateTime.Now.AddHours(-1) };
            settings.StopTime = new ScheduleOptions { Time = DateTime.Now.AddHours(2) };
            // The last scheduled sync time is kept so the wait below can tell when the scheduler
            // has stamped a new run.
            DateTime last = settings.LastScheduledSync;
            // QuickBooks is busy, so the run waits in its first request until Exit has been asked for.
            object quickBooks = typeof(Interop.QBFC6.QBSessionManager).Assembly.GetType("Interop.QBFC6.CompanyFile").GetField("FileLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Monitor monitor = Ui.StartMonitor();
            bool exited = false;
            try
            {
                Assert.Same(monitor, Monitor.GetInstance());
                Assert.NotNull(monitor.JobControl);
                Assert.True(monitor.Notify.Visible);
                Assert.NotNull(monitor.LogManager);
                // The lock is released only after the state has reached Exiting, so Quit is tested
                // against a run that cannot finish yet.
                lock (quickBooks)
                {
                    // The scheduler's first tick, a minute after the start, starts the run.
                    Ui.Until(() => settings.LastScheduledSync > last, 90);
                    // A progress window an earlier test's run left closed is not this run's.
                    Ui.Until(() => JobControl.Progress != null && !JobControl.Progress.IsDisposed && ExportTests.ProgressLog().Contains("Exporting"));
                    // Quit is asked for while the run is still blocked; exited notes this and is
                    // handed to Ui.Quit in finally.
                    monitor.Quit();
                    exited = true;
                    Ui.Until(() => JobControl.State == SynchState.Exiting);
                }
            }
            finally
            {
                Ui.Quit(monitor, exited);
            }
            Assert.False(monitor.Notify.Visible);
        }

        [Fact]
        public void JobThatFailsUnexpectedlyEndsTheRunAndNotTheProgram()
        {
            new ProgramEnvironment(server);
            Exception unhandled = null;
            // The handler only records the exception; if the run's thread let one go, this
            // process-wide event would fire and unhandled would be set.
            UnhandledExceptionEventHandler noteUnhandled = (sender, e) => unhandled = (Exception)e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += noteUnhandled;
            Monitor monitor = Ui.StartMonitor();
            try
            {
                // The job is queued before the sync is started, so the run started next calls its
                // Run, which throws.
                monitor.JobControl.AddJob(new FailingJob());
                ExportTests.SynchronizeNow(monitor);
                // An exception the run's thread lets go ends the program; the test host only notes it.
                Thread run = Ui.Field<Thread>(monitor.JobControl, "backgroundThread");
                // The background thread ending means the run finished in spite of the exception.
                Ui.Until(() => !run.IsAlive);
                Assert.Null(unhandled);
            }
            finally
            {
                // The handler is removed because the event is process-wide, so later tests'
                // exceptions would otherwise be written into this test's variable.
                AppDomain.CurrentDomain.UnhandledException -= noteUnhandled;
                Ui.Quit(monitor);
            }
        }

        private class FailingJob : Job
        {
            public FailingJob() : base("Failing", null) { }
            /// <summary>
            /// Init and Shutdown do nothing, so the failure comes only from Run.
            /// </summary>
            public override void Init() { }
            public override void Run() { throw new InvalidOperationException("The job failed."); }
            public override void Shutdown() { }
        }

        [Fact]
        public void ScheduledRunPastItsStopTimeIsPaused()
        {
            // The tick is called directly on a Monitor that is never run, so no scheduler timer is
            // involved.
            new ProgramEnvironment(null);
            UserSettings settings = UserSettings.Settings;
            settings.IsAuto = true;
            // Auto sync is on, the stop time is one minute past and the state says a sync is
            // running; one tick must turn that into WindowClosed.
            settings.WillStop = DateTime.Now.AddMinutes(-1);
            JobControl.State = SynchState.Synching;
            try
            {
                // SchedulerTick is private and is invoked with a null sender and empty event
                // arguments, as from a timer tick.
                typeof(Monitor).GetMethod("SchedulerTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Monitor(), new object[] { null, EventArgs.Empty });
                Assert.Equal(SynchState.WindowClosed, JobControl.State);
            }
            finally
            {
                JobControl.State = SynchState.Dead;
            }
        }

        /// <summary>
        /// In the every-2-hours rows a last run at 10:00 makes the next run due at 12:00, so 11:59
        /// is not due and 12:00 is, while 18:30 lies past the 18:00 window end and is not due. In
        /// the weekly rows a last run one week back is not due for a 2-week schedule, and one two
        /// weeks back is. In the monthly rows a last run a day short of a month back is not due,
        /// and one a full month back is.
        /// </summary>
        [Theory]
        // every 2 hours in a 08:00-18:00 window
        [InlineData("Hours", 2, "", "08:00", "18:00", "2026-12-07 10:00", "2026-12-07 11:59", false)]
        [InlineData("Hours", 2, "", "08:00", "18:00", "2026-12-07 10:00", "2026-12-07 12:00", true)]
        [InlineData("Hours", 2, "", "08:00", "18:00", "2026-12-07 10:00", "2026-12-07 18:30", false)]
        // every day in a window across midnight, 19:00-07:00
        [InlineData("Days", 1, "", "19:00", "07:00", "2026-12-07 19:05", "2026-12-08 19:00", true)]
        [InlineData("Days", 1, "", "19:00", "07:00", "2026-12-07 19:05", "2026-12-08 02:00", false)]
        [InlineData("Days", 1, "", "19:00", "07:00", "2026-12-08 01:00", "2026-12-08 19:30", true)]
        [InlineData("Days", 1, "", "19:00", "07:00", "2026-12-07 19:05", "2026-12-08 18:00", false)]
        // every 2 weeks, every month
        [InlineData("Weeks", 2, "", "19:00", "07:00", "2026-11-30 19:05", "2026-12-07 19:30", false)]
        [InlineData("Weeks", 2, "", "19:00", "07:00", "2026-11-23 19:05", "2026-12-07 19:30", true)]
        [InlineData("Months", 1, "", "19:00", "07:00", "2026-11-08 19:05", "2026-12-07 19:30", false)]
        [InlineData("Months", 1, "", "19:00", "07:00", "2026-11-07 19:05", "2026-12-07 19:30", true)]
        // on Mondays (2026-12-07 is a Monday), once a window
        [InlineData(null, 0, "MON", "19:00", "07:00", "2026-12-01 19:05", "2026-12-07 20:00", true)]
        [InlineData(null, 0, "MON", "19:00", "07:00", "2026-12-01 19:05", "2026-12-08 01:00", true)]
        [InlineData(null, 0, "MON", "19:00", "07:00", "2026-12-07 19:05", "2026-12-08 01:00", false)]
        [InlineData(null, 0, "MON", "19:00", "07:00", "2026-12-01 19:05", "2026-12-08 20:00", false)]
        public void ScheduledSyncIsDue(string frequency, int count, string day, string start, string stop, string last, string now, bool due)
        {
            // The window start and stop are given as times of day on a fixed date. IsEvery is set
            // exactly when a frequency is given, and the day-of-week rows set MON instead.
            ScheduleOptions schedule = new ScheduleOptions { Frequency = frequency, FrequencyCount = count, IsEvery = frequency != null, MON = day == "MON", Time = DateTime.Parse("1753-01-01 " + start) };
            ScheduleOptions stopTime = new ScheduleOptions { Time = DateTime.Parse("1753-01-01 " + stop) };

            // With a window across midnight, a run at 19:05 followed by a check at 02:00 the next
            // night falls in the same window and is not due. A check at 18:00 the next day lies
            // outside the window and is not due, while 19:00 the next day is. For the Monday rows
            // a run last week is due on Monday evening and again in the small hours after it,
            // which still belong to Monday's window. A run already made that evening is not due
            // again, and Tuesday evening is not a Monday window.
            Assert.Equal(due, Monitor.IsScheduledSyncDue(schedule, stopTime, DateTime.Parse(last), DateTime.Parse(now)));
        }
    }
}
