/*
 * Runs queued synchronization jobs on one background thread and reports the outcome to the user.
 * Callers enqueue jobs with AddJob and start a run with RunJobs. Run holds jobPoolLock for the
 * whole run and passes over the queue again and again, requeuing jobs that are not done and
 * sleeping on the same lock when a pass makes no progress, until the queue empties or State leaves
 * Synching. Cancel and Exit change the shared static State and pulse the lock, so a sleeping run
 * wakes and throws CancelException. Address lists that jobs register here turn into a
 * conflict-resolution job and into log-upload targets, and every way out of Run passes through one
 * finally block that cleans up and resets State.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TalmeRia.IO;
using TalmeRia.Logs;
using TalmeRia.Jobs;
using TalmeRia.Settings;
using TalmeRia.Gui;
using TalmeRia.Integration;
using TalmeRia.Exceptions;
using TalmeRia.Properties;
using TalmeRia.Resources;
using TalmeRia.Threading;

namespace TalmeRia.Core
{
    using Resources = TalmeRia.Properties.Resources;

    /// <summary>
    /// In this file Monitor.GetInstance() is the application's own class, while the threading
    /// primitive is always written out as System.Threading.Monitor.
    /// </summary>
    public class JobControl
    {
        /// <summary>
        /// Static, so it is shared by every instance and reassigned from the UserSettings singleton
        /// by each constructor; Run reads IsAuto, the schedule and the credentials from it.
        /// </summary>
        private static UserSettings settings;
        /// <summary>
        /// Static progress window shared across runs; RunJobs creates it on first use or after it
        /// is disposed, and reuses it otherwise.
        /// </summary>
        private static IProgress progress;
        /// <summary>
        /// Pending jobs; Run both dequeues from it and requeues unfinished jobs into it, so its
        /// count changes during a pass.
        /// </summary>
        private SynchronizedQueue<Job> jobs;
        /// <summary>
        /// Null until the first RunJobs; after that it keeps the last thread, which RunJobs and
        /// Exit test with IsAlive.
        /// </summary>
        private Thread backgroundThread;
        /// <summary>
        /// Run owns this monitor for its whole run, so other threads can enter it only while Run is
        /// inside System.Threading.Monitor.Wait or after Run has finished.
        /// </summary>
        private object jobPoolLock = "jobpoollock";
        private object jobThreadMsg = "jobthreadmsg";
        /// <summary>
        /// Serializes RunJobs, so two callers cannot both see a dead thread and start two runs.
        /// </summary>
        private object runJobsLock = new object();
        private System.Windows.Forms.NotifyIcon appIcon;
        /// <summary>
        /// Guards _state through the static State property; GetStateLock hands the same object out.
        /// </summary>
        private static object stateLock = new Object();
        private static SynchState _state;
        /// <summary>
        /// Tick count taken when a run starts; the developer report prints only sync reports whose
        /// RunSequence equals it.
        /// </summary>
        private long runSequence;

        public event MethodInvoker StartRunJobs;
        public event MethodInvoker StopRunJobs;

        /// <summary>
        /// Lists that jobs finished with during the current run; the finally block of Run reads
        /// them for log upload and the developer report, then clears them.
        /// </summary>
        List<AddressListSettings> processedLists = new List<AddressListSettings>();
        /// <summary>
        /// Lists that ended with conflicts; on a non-automatic run they are turned into one
        /// ResolveConflictsJob once the queue drains.
        /// </summary>
        List<AddressListSettings> conflictedLists = new List<AddressListSettings>();

        /// <summary>
        /// Lets other code lock the same object as State, to make a read followed by a write of the
        /// state atomic.
        /// </summary>
        public static Object GetStateLock()
        {
            return stateLock;
        }

        /// <summary>
        /// Leaves State at Dead, which RunJobs needs (together with a null thread) before it will
        /// start the first run.
        /// </summary>
        public JobControl(System.Windows.Forms.NotifyIcon appIcon)
        {
            jobs = new SynchronizedQueue<Job>();
            State = SynchState.Dead;
            settings = UserSettings.GetInstance();
            this.appIcon = appIcon;
            resources = new System.Resources.ResourceManager("TalmeRia.Properties.Resources", this.GetType().Assembly);
        }

        private void NotifyStart()
        {
            // With no subscribers the event field is null, so invoking it without this check would
            // throw.
            if (StartRunJobs != null)
                StartRunJobs();
        }
        private void NotifyStop()
        {
            if (StopRunJobs != null)
                StopRunJobs();
        }

        /// <summary>
        /// Jobs may be added while a run is in progress; Run sees them on its next pass, because
        /// each pass only takes the count it had at the start. An interrupted Enqueue is ignored
        /// and not retried.
        /// </summary>
        public void AddJob(Job job)
        {
            if (Logger.Verbose)
                Logger.Log("Adding job to queue:" + job.ToString());
            try
            {
                jobs.Enqueue(job);
            }
            catch (ThreadInterruptedException)
            { 
            }
        }

        /// <summary>
        /// Takes jobPoolLock, so a caller on another thread blocks until Run waits or ends, while
        /// the run thread itself can re-enter the monitor. Null and already-listed settings, as
        /// judged by Contains, are skipped, so each list is held once.
        /// </summary>
        public void AddProcessedList(AddressListSettings listSettings)
        {
            lock (jobPoolLock)
            {
                if (listSettings != null && !processedLists.Contains(listSettings))
                    processedLists.Add(listSettings);
            }
        }

        /// <summary>
        /// Same locking and duplicate rule as AddProcessedList, for the conflicted list.
        /// </summary>
        public void AddConflictedList(AddressListSettings listSettings)
        {
            lock (jobPoolLock)
            {
                if (listSettings != null && !conflictedLists.Contains(listSettings))
                    conflictedLists.Add(listSettings);
            }
        }

        /// <summary>
        /// makes a new thread which will execute a RunJobs method
        /// </summary>
        public void RunJobs(bool isAutoSync)
        {
            // Anything that runs while this lock is held must not wait on Run, since Run is
            // started from inside it.
            lock (runJobsLock)
            {
                // && binds tighter than ||, so this reads (Dead and never started) or (started
                // before and that thread has ended). A call made while a run is alive does
                // nothing, and the isAutoSync of that call is dropped.
                if (State == SynchState.Dead && backgroundThread == null || backgroundThread != null && !backgroundThread.IsAlive)
                {
                    // Set on the shared settings before the thread starts, because Run decides at
                    // its top whether to compute the schedule window.
                    Settings.IsAuto = isAutoSync;
                    State = SynchState.Synching;
                    // State becomes Synching before the thread exists; every loop check in Run
                    // throws CancelException for any other state.
                    if (progress == null || progress.IsDisposed)
                    {
                        progress = new ProgressForm(appIcon);
                    }
                    else
                    {
                        progress.Init();
                    }

                    // A background thread does not keep the process alive on its own; Exit joins
                    // it so that the cleanup in Run can finish.
                    backgroundThread = new Thread(Run);
                    
                    backgroundThread.Name = "JobControl";
                    backgroundThread.IsBackground = true;
                    backgroundThread.Start();
                }
            }
        }//end RunJobs(bool)

        /// <summary>
        /// Changes state into cancel, this means that depending on the 
        /// scenario, the background thread will either throw an exception
        /// or it will do some stuff to wind down cleanly. 
        /// </summary>
        public void Cancel()
        {
            // Run tests State between jobs and before waiting; the pulse below cuts short a wait
            // on jobPoolLock, so the cancel takes effect without waiting out the full five-minute
            // wait.
            State = SynchState.Canceling;
            //now we need to pulse the threadpool
            if (backgroundThread != null)
                PulsePool();
        }

        /// <summary>
        /// Changes state into exit, this means that the entire application 
        /// will close. It is very similar to a cancel, except that this 
        /// enables the form to wind everything down faster. 
        /// This method waits for the background thread to exit
        /// before closing down.
        /// </summary>
        public void Exit()
        {
            // State is set before the pulse, as in Cancel, so a Run woken from its wait sees Exiting.
            State = SynchState.Exiting;
            if (backgroundThread != null)
                PulsePool();
            // Blocks the caller until Run has finished its finally block, including the settings
            // save and the log upload.
            if (backgroundThread != null && backgroundThread.IsAlive)
                backgroundThread.Join();
        }

        /// <summary>
        /// Lets a caller sleep on jobPoolLock for up to waitTime, or until a PulsePool wakes it.
        /// Failing to get the lock within two seconds and being interrupted are both logged and
        /// treated as a normal return.
        /// </summary>
        public void WaitOnJobLock(TimeSpan waitTime)
        {
            long temp = DateTime.UtcNow.Ticks;
            Logger.LogFine("Starting Pulse: " + temp);
            try
            {
                // The two-second limit keeps the caller from blocking for the whole time Run holds
                // the lock; on a timeout no wait happens.
                using (TimedLock.Lock(jobPoolLock, TimeSpan.FromSeconds(2)))
                {
                    // Wait releases jobPoolLock while sleeping and takes it back before returning,
                    // and it returns at the timeout even if no pulse arrives.
                    System.Threading.Monitor.Wait(jobPoolLock, waitTime);
                }
                Logger.LogFine("Pulse: " + temp);
            }
            catch (LockTimeoutException)
            {//could not get the pool lock
                Logger.LogFine("Pulse Timeout: " + temp);
            }
            catch (ThreadInterruptedException)
            {//to be expected as an interruption
                Logger.LogFine("Pulse Interrupted: " + temp);
            }
        }

        /// <summary>
        /// Wakes one thread waiting on jobPoolLock, normally Run in its wait for jobs that made no
        /// progress. If the lock cannot be taken within two seconds, for example because Run is
        /// busy in a job, the timeout is logged and that pulse is not delivered.
        /// </summary>
        private void PulsePool()
        {
            long temp = DateTime.UtcNow.Ticks;
            Logger.LogFine("Starting Pulse: " + temp);
            try
            {
                using (TimedLock.Lock(jobPoolLock, TimeSpan.FromSeconds(2)))
                {
                    // Pulse wakes only one waiter; if both Run and a WaitOnJobLock caller are
                    // waiting, only one of them is woken.
                    System.Threading.Monitor.Pulse(jobPoolLock);
                }
                Logger.LogFine("Pulse: " + temp);
            }
            catch (LockTimeoutException)
            {//could not get the pool lock
                Logger.LogFine("Pulse Timeout: " + temp);
            }
            catch (ThreadInterruptedException)
            {//to be expected as an interruption
                Logger.LogFine("Pulse Interrupted: " + temp);
            }
        }

        /// <summary>
        /// Runs PulsePool on a thread-pool thread, so the caller does not block for up to two
        /// seconds on the lock; EndInvoke in the callback completes the asynchronous call.
        /// </summary>
        public void PulseJobPool()
        {
            MethodInvoker invoker = new MethodInvoker(PulsePool);
            invoker.BeginInvoke(delegate(IAsyncResult result)
                      {
                          invoker.EndInvoke(result);
                      }, null);
        }

        /// <summary>
        /// method that will run in the qbfc thread, it will take on a 
        /// def number of jobs, run the jobs and then wait for new jobs
        /// to be submitted
        /// </summary>
        private void Run()
        {
            // Body of the background thread. It works in passes: each pass dequeues the jobs
            // counted at its start, runs them and requeues those that are not done. Passes repeat
            // while jobs remain, and a failure or cancel leaves the run through one of the catch
            // blocks below.
            Logger.Log("Begin JobRun (" + Thread.CurrentThread.ManagedThreadId + ")");
            // Held for the whole run; the only places it is given up early are the
            // System.Threading.Monitor.Wait calls.
            lock (jobPoolLock)
            {
                // For automatic runs the window is today's date at the scheduled start and stop
                // times of day.
                if (Settings.IsAuto)
                {
                    DateTime now = DateTime.Now;
                    DateTime start = Settings.Schedule.Time;
                    DateTime stop = Settings.StopTime.Time;
                    Settings.Started = new DateTime(now.Year, now.Month, now.Day, start.Hour, start.Minute, start.Second);
                    // A stop time of day before the start means the window crosses midnight; for
                    // example a start at 22:00 and a stop at 06:00 give WillStop tomorrow at
                    // 06:00, while 08:00 to 17:00 stays on today.
                    if (stop.TimeOfDay < start.TimeOfDay)
                    {
                        now = now.AddDays(1.0);
                    }
                    Settings.WillStop = new DateTime(now.Year, now.Month, now.Day, stop.Hour, stop.Minute, stop.Second);
                    if (Logger.Verbose)
                    {
                        Logger.Log("Started: " + Settings.Started);
                        Logger.Log("Will Stop: " + Settings.WillStop);
                    }
                }
                if (Logger.Verbose)
                    Logger.WriteXml(new XmlToStr(Settings.Save));

                progress.Tell("Address Synchronization Started");
                Monitor.GetInstance().Notify.Text = "TalmeRia Address Quality Integrator";
                // Stays true unless the job loop ends normally or the run is paused because the
                // window closed; the finally block uses it to choose the done or error icon and to
                // skip the completion message.
                bool done_err = true;
                // Ties the sync reports written during this run to it, for the developer report at
                // the end.
                runSequence = DateTime.Now.Ticks;
                try
                {
                    NotifyStart();
                    Notifier.ShowMessage(Properties.Resources.DAQI_Title, Properties.Resources.SynchronizationStarted, ToolTipType.Info);
                    RunGC(null);
                    TimeSpan liveLockTimeSpan = TimeSpan.FromMinutes(5);//we want a five minute live lock breaker
                    // The outer loop ends only when a pass leaves the queue empty and no conflict
                    // job was added.
                    while (JobsCount > 0)
                    {
                        //Let the job control have some say in how long the QBFC and internet traffic may live
                        DateTime processingStart = DateTime.UtcNow;
                        // Counts the jobs requeued in this pass because they were not done;
                        // compared with the queue length after the pass to detect that nothing
                        // advanced.
                        int invalidAttempts = 0;
                        // remaining snapshots the queue length, so one pass dequeues each job
                        // at most once. Jobs requeued below land behind that count and are retried
                        // on the next pass of the while loop.
                        for (int remaining = JobsCount; remaining > 0; )
                        {//loop through once
                            // Checked before each job, so a cancel takes effect between jobs and
                            // not in the middle of one.
                            if (State != SynchState.Synching)
                                throw new CancelException();
                            CleanResources();
                            Job job = null;
                            try
                            {
                                // Jobs already run in this pass are requeued behind the snapshot,
                                // so this reaches each queued job once before those.
                                job = jobs.Dequeue();
                                --remaining;
                            }
                            catch (ThreadInterruptedException)
                            {
                                // An interrupted dequeue does not decrement remaining, so the
                                // pass tries the same slot again.
                                continue;
                            }//keep trying
                            catch (InvalidOperationException)
                            {//this happens when there are no more elements, therefore....we are done
                                break;
                            }
                            if (job != null)
                            {
                                try
                                {
                                    // Any exception other than ThreadInterruptedException leaves
                                    // the loop and goes to the outer catch blocks; the finally
                                    // below still requeues the job first if it is not done.
                                    job.Init();
                                    job.Run();
                                }
                                catch (ThreadInterruptedException ex)
                                {
                                    //its just a job, keep on going....
                                    if (State != SynchState.Synching)
                                        throw new CancelException();
                                    Logger.LogException(ex);
                                }
                                finally
                                {
                                    // Only finished jobs are shut down; an unfinished one goes
                                    // back on the queue for a later pass, and if the run is
                                    // ending, the cleanup in the outer finally shuts it down.
                                    if (job.IsDone)
                                        job.Shutdown();
                                    else
                                    {
                                        invalidAttempts++; //update the invalid count
                                        jobs.Enqueue(job);
                                    }
                                }
                            }
                        }//end loop attempting opportunities
                        // Jobs still queued after a full pass are either waiting on something
                        // outside this thread or were added during the pass.
                        if (JobsCount > 0)
                        {
                            //state check
                            if (State != SynchState.Synching)
                                throw new CancelException();
                            //is there the 'chance to spin'
                            if (JobsCount <= invalidAttempts)
                            {
                                // If every remaining job was requeued in this pass, the run sleeps
                                // for what is left of five minutes since the pass began. For
                                // example, a pass of 1 minute that leaves 3 jobs, all requeued,
                                // waits up to 4 minutes; a pass of 5 minutes or more does not
                                // wait.
                                TimeSpan elapsed = DateTime.UtcNow - processingStart;
                                if (elapsed < liveLockTimeSpan)
                                {
                                    //state check
                                    if (State != SynchState.Synching)
                                        throw new CancelException();
                                    //calc wait time
                                    TimeSpan waitTime = liveLockTimeSpan - elapsed;
                                    if (waitTime > TimeSpan.Zero)
                                    {
                                        try
                                        {
                                            //state check
                                            if (State != SynchState.Synching)
                                                throw new CancelException();
                                            progress.Tell("Waiting on queued jobs");
                                            // Gives up jobPoolLock while sleeping, so
                                            // AddProcessedList, AddConflictedList and PulsePool
                                            // from other threads can run; a pulse or Cancel ends
                                            // the wait early.
                                            System.Threading.Monitor.Wait(jobPoolLock, waitTime);
                                        }
                                        catch (ThreadInterruptedException ex)
                                        {
                                            //no news here
                                            if (Logger.Verbose)
                                                Logger.LogException(ex);
                                        }
                                    }
                                }
                            }//end chance to spin
                        }
                        else if (!UserSettings.Settings.IsAuto && this.conflictedLists.Count>0)
                        {//There are no more jobs left, so....try to show the conflicted list
                            // Reached only on a non-automatic run whose queue is empty. Lists
                            // without a ListPk or with an empty conflict report add nothing, but a
                            // ResolveConflictsJob is queued either way.
                            ConflictReports reports = new ConflictReports();
                            foreach (AddressListSettings listSettings in this.conflictedLists)
                            {
                                if (listSettings.ListPk.HasValue)
                                {
                                    ConflictReport conflictReport = listSettings.ConflictReport;
                                    if (conflictReport != null && conflictReport.Count > 0)
                                        reports.AddReport(conflictReport);
                                }
                            }
                            // Cleared before queuing the job, so the next empty queue does not
                            // build the same reports again and the loop can end.
                            this.conflictedLists.Clear();
                            ResolveConflictsJob cj = new ResolveConflictsJob(reports);
                            // The queue is no longer empty, so the while loop runs another pass
                            // with the conflict job.
                            AddJob(cj);
                        }//end is conflict stuff
                    }//end while all jobs
                    // Reached only when the while loop ends normally.
                    jobs.Clear();
                    done_err = false;
                }//end try
                catch (System.Web.Services.Protocols.SoapHeaderException ex)
                {
                    // Each catch below shows its own message, sets the tray text and returns; the
                    // finally block still runs and does the common cleanup.
                    string businessErrorStr = Errors.UnexpectedErrorCommunicatingWithServer;
                    string displayBalloonStr = businessErrorStr + "  " + Errors.NoFurtherActionRequired;
                    Logger.LogException(ex);
                    progress.Tell(displayBalloonStr, false);
                    Notifier.ShowMessage(Errors.UnexpectedDaqiError, displayBalloonStr, ToolTipType.Error);
                    Monitor.GetInstance().SetNotify(businessErrorStr);
                    LogManager.EmailException(ex, "SoapException", Settings.Username);
                    return;
                }
                catch (System.Net.WebException ex)
                {
                    // Connection failures are only logged and shown; unlike the SOAP failure, no
                    // email is sent.
                    string businessErrorStr = Errors.ProblemCommunicatingWithServer;
                    Logger.LogException(ex);
                    progress.Tell(businessErrorStr, false);
                    Notifier.ShowMessage(Resources.DAQI_Title, businessErrorStr, ToolTipType.Error);
                    Monitor.GetInstance().SetNotify(businessErrorStr);
                    return;
                }
                catch (LoginException ex)
                {
                    // Wrong credentials end the run; the tray text shows only the short message,
                    // while the balloon and progress window also get the details.
                    string messageStr = Errors.InvalidUserPass + "  " + Errors.InvalidUserPassDetails;
                    Logger.LogException(ex);
                    progress.Tell(messageStr, false);
                    string titleStr = string.Format(Errors.DAQIFormatTitle, Errors.AuthenticationFailed);
                    Notifier.ShowMessage(titleStr, messageStr, ToolTipType.Error);
                    Monitor.GetInstance().SetNotify(Errors.InvalidUserPass);
                    done_err = true;
                    return;
                }
                catch (CancelException ex)
                {
                    // A closed sync window counts as a pause and not a failure, so done_err is
                    // cleared and the finally block shows the done icon without the completion
                    // message.
                    if (State == SynchState.WindowClosed)
                    {
                        string balloonStr = Resources.SyncWindowClosed;
                        progress.Tell(balloonStr, false);
                        string title = string.Format(Errors.DAQIFormatTitle, Resources.SyncPaused);
                        Notifier.ShowMessage(title, balloonStr, ToolTipType.Info);
                        Monitor.GetInstance().SetNotify(Resources.SyncPaused);
                        done_err = false;
                    }
                    else
                    {
                        // A cancel that carries a message is reported as an error and emailed; an
                        // empty message, such as from the State checks in this method, only
                        // reports that cancellation is complete.
                        if (ex.Message != "" && ex.Message != null)
                        {
                            string balloonStr = string.Format(Resources.SyncCanceledWithMessage, ex.Message);
                            progress.Tell(balloonStr);
                            string titleStr = string.Format(Errors.DAQIFormatTitle, Resources.SyncCanceled);
                            Notifier.ShowMessage(titleStr, balloonStr, ToolTipType.Error);
                            LogManager.EmailException(ex, Errors.SyncCanceledInvoluntarily, Settings.Username);
                        }
                        else
                            progress.Tell(Resources.CancellationComplete);
                        Monitor.GetInstance().SetNotify(Resources.SyncCanceled);
                    }
                    return;
                }
                catch (QBConnectionException ex)
                {
                    // The exception message is shown as it is, with no email.
                    string userMsg = ex.Message;
                    Logger.LogException(ex);
                    string titleStr = string.Format(Errors.DAQIFormatTitle, Errors.CannotConnectToQuickBooks);
                    Notifier.ShowMessage(titleStr, userMsg, ToolTipType.Error);
                    Monitor.GetInstance().SetNotify(Errors.CannotConnectToQuickBooks);
                    return;
                }
                catch (UnknownResultException ex)
                {
                    // Handled the same way as TalmeRiaException below; this clause comes first, so
                    // the more specific type is matched first if it derives from that one.
                    string titleStr = string.Format(Errors.DAQIFormatTitle, Errors.SyncAborted);
                    string balloonStr = string.Format("{0}  {1}",
                        Errors.UnexpectedErrorCommunicatingWithServer,
                        Errors.NoFurtherActionRequired);
                    Logger.LogException(ex);
                    LogManager.EmailException(ex, titleStr, UserSettings.Settings.Username);
                    progress.Tell(balloonStr, false);
                    Notifier.ShowMessage(titleStr, balloonStr, ToolTipType.Error);
                    Monitor.GetInstance().SetNotify(Errors.SyncAborted);
                    return;
                }
                catch (TalmeRiaException ex)
                {
                    string titleStr = string.Format(Errors.DAQIFormatTitle, Errors.SyncAborted);
                    string balloonStr = string.Format("{0}  {1}",
                        Errors.UnexpectedErrorCommunicatingWithServer,
                        Errors.NoFurtherActionRequired);
                    Logger.LogException(ex);
                    LogManager.EmailException(ex, titleStr, UserSettings.Settings.Username);
                    progress.Tell(balloonStr, false);
                    Notifier.ShowMessage(titleStr, balloonStr, ToolTipType.Error);
                    Monitor.GetInstance().SetNotify(Errors.SyncAborted);
                    return;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged, shown as a fatal error and emailed.
                    string titleStr = string.Format(Errors.DAQIFormatTitle, Errors.UnexpectedErrorTitle);
                    string balloonStr = string.Format("{0}  {1}", Errors.FatalError, Errors.NoFurtherActionRequired);
                    Logger.LogException(ex);
                    progress.Tell(balloonStr, false);
                    Notifier.ShowMessage(titleStr, balloonStr, ToolTipType.Error);
                    Monitor.GetInstance().SetNotify(titleStr);
                    LogManager.EmailException(ex, Errors.ExceptionInJobcontrol, Settings.Username);
                    // Like the failures above, this ends the run and not the program.
                    return;
                }//end catch
                finally
                {
                    // Runs after every catch above and after the normal path; subscribers hear of
                    // the stop before the cleanup.
                    NotifyStop();
                    #region extra thread safety
                    // Shuts down whatever is still queued after a failure or cancel; one job that
                    // throws in Shutdown is logged and does not stop the rest.
                    if (jobs != null && jobs.Count > 0)
                    {
                        while (jobs.Count > 0)
                        {
                            try
                            {
                                Job job = jobs.Dequeue();
                                if (job == null)
                                    continue;
                                try
                                {
                                    job.Shutdown();
                                }
                                catch (Exception ex2)
                                {
                                    Logger.LogException(ex2);
                                }
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }
                    }
                    #endregion
                    // Reports and list keys are gathered only after the queue is emptied;
                    // duplicates are skipped, so each list key and each report appears once.
                    jobs.Clear();
                    List<long> listIDs = new List<long>();
                    List<SyncReport> reports = new List<SyncReport>();
                    if (processedLists.Count > 0)
                    {
                        foreach (AddressListSettings listSettings in processedLists)
                        {
                            if (listSettings != null)
                            {
                                if (listSettings.ListPk.HasValue)
                                {
                                    if (!listIDs.Contains((long)listSettings.ListPk))
                                        listIDs.Add((long)listSettings.ListPk);
                                }
                                if (listSettings.Report != null && !reports.Contains(listSettings.Report))
                                    reports.Add(listSettings.Report);
                            }
                        }
                    }
                    // Both lists are emptied here, so the next run starts with no lists from this
                    // one.
                    processedLists.Clear();
                    conflictedLists.Clear();
                    Logger.WriteXml(new XmlToStr(Settings.Save));
                    // Settings are saved before the log upload, so a failing upload cannot prevent
                    // the save.
                    UserSettings.Settings.Save();
                    SendLogs(listIDs.ToArray());
                    // The state is captured before it is reset, because the completion message
                    // depends on whether this run ended with the window closed.
                    SynchState tempState = State;
                    // Exiting is kept, so a state set by Exit survives the cleanup; any other
                    // state returns to Dead, which RunJobs needs to start again.
                    if (State != SynchState.Exiting)
                        State = SynchState.Dead;
                    progress.Done();
                    //set the message to show that we are done with the sync process....dont show this message if it was a failure
                    if (!done_err && tempState != SynchState.WindowClosed)
                    {
                        // Shown only for runs that ended normally.
                        Notifier.ShowMessage(Resources.DAQI_Title, Resources.SyncComplete, ToolTipType.Info);
                        progress.Tell(Resources.SyncComplete);
                        if (UserSettings.Settings.DeveloperMode)
                        {
                            // Only reports stamped with this run's runSequence are printed, so
                            // reports kept from earlier runs are left out.
                            reports.Sort(SyncReport.CompareByName);
                            StringBuilder reportStr = new StringBuilder();
                            reportStr.AppendLine("Sync Report:");
                            foreach (SyncReport report in reports)
                                if (report != null && report.RunSequence == runSequence)
                                    report.Write(reportStr, 1);
                            progress.Tell(reportStr.ToString(), false);
                        }
                        Monitor.GetInstance().SetNotify(Resources.DAQI_Title);
                    }
                    progress.Tell(Resources.DoneMsg);
                    // The tray icon shows the error image whenever done_err is still true, which
                    // includes cancels other than a closed window.
                    if (done_err)
                        Monitor.GetInstance().SetNotifyIcon(Resources.error);
                    else
                        Monitor.GetInstance().SetNotifyIcon(Resources.done);
                    RunGC(null);
                }//end finally - cleanup
            }//end global synch lock
            // Logged after jobPoolLock is released at the end of the lock block.
            Logger.Log("End JobRun (" + Thread.CurrentThread.ManagedThreadId + ")");
        }//end method

        /// <summary>
        /// Uploads rotated log files as compressed attachments to the list records touched in this
        /// run. With no list keys nothing is done, and the .log files stay where they are.
        /// </summary>
        private void SendLogs(long[] listPks)
        {
            // Resets the logs first, so this run's logs can be among the files found in oldlogs.
            Monitor.GetInstance().LogManager.ResetLogs();
            progress.Tell("Organizing Logs");
            // The path is built from the process's current directory, so it moves if that
            // directory changes.
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            currentDirectory += "\\logs";
            string oldLogLoc = currentDirectory + "\\" + "oldlogs";
            // No oldlogs directory means nothing to upload.
            if (!System.IO.Directory.Exists(oldLogLoc))
                return;
            System.IO.DirectoryInfo oldLogInfo = new System.IO.DirectoryInfo(oldLogLoc);
            System.IO.FileInfo[] oldLogs = oldLogInfo.GetFiles("*.log");
            TalmeRiaProxy ds = new TalmeRiaProxy();
            ds.Host = Webservices.Constants.Host;
            foreach (System.IO.FileInfo oldLog in oldLogs)
            {
                if (listPks != null && listPks.Length > 0)
                {//there is something we can do with this
                    // The zip takes the log's base name in the temp folder, so app.log becomes
                    // app.zip under Path.GetTempPath().
                    string temp = System.IO.Path.GetFileNameWithoutExtension(oldLog.FullName);
                    temp += ".zip";
                    temp = System.IO.Path.GetTempPath() + temp;
                    try
                    {
                        int listPkIndex = 0;
                        IO.FileManager.ZipFile(oldLog.FullName, temp);
                        // The first list key gets the real upload; its returned id is passed to
                        // CreateDocumentMaster for every other key. For keys {12, 40}, the file is
                        // attached to "12" and a document master for "40" refers to that id.
                        long id = ds.AttachFile(temp, Settings.Username, Settings.Password, listPks[listPkIndex].ToString(), "com.ds.ejbr.ListRecord", "compressedlogs", AttachDocumentType.File);
                        //now create a document master for every other list that this log file referenced
                        for (listPkIndex = 1; listPkIndex < listPks.Length; listPkIndex++)
                        {
                            ds.CreateDocumentMaster(temp, Settings.Username, Settings.Password, listPks[listPkIndex].ToString(), "com.ds.ejbr.ListRecord", "compressedlogs", "zip", id, AttachDocumentType.File);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                    finally
                    {//cleanup
                        // Runs whether or not the upload worked: the zip takes the log's creation
                        // time and is moved into oldlogs, and the .log is deleted. A failing step
                        // stops the later ones and is logged.
                        try
                        {
                            System.IO.File.SetCreationTime(temp, oldLog.CreationTime);
                            System.IO.File.Move(temp, oldLogLoc + "\\" + System.IO.Path.GetFileName(temp));
                            System.IO.File.Delete(oldLog.FullName);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex);
                        }
                    }//end finally
                }
            }//end foreach oldlog
        }

        /// <summary>
        /// Forces a full collection and runs pending finalizers; called at the start and at the end
        /// of a run, and the argument is not used.
        /// </summary>
        private void RunGC(object o)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Static view of the shared settings object that Run reads.
        /// </summary>
        public static UserSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// The shared progress window; null until the first RunJobs.
        /// </summary>
        public static IProgress Progress
        {
            get { return progress; }
        }

        /// <summary>
        /// Public setter lets outside code replace the stamp that Run sets at the start of each
        /// run, which changes which reports the developer report includes.
        /// </summary>
        public long RunSequence
        {
            get { return runSequence; }
            set { runSequence = value; }
        }

        /// <summary>
        /// Static, so every instance shares one state; both the getter and the setter lock
        /// stateLock.
        /// </summary>
        public static SynchState State
        {
            get
            {
                lock (stateLock)
                    return _state;
            }
            set
            {
                lock (stateLock)
                    _state = value;
            }
        }

        /// <summary>
        /// Reads the live queue, so the value changes as Run dequeues and requeues jobs.
        /// </summary>
        public int JobsCount
        {
            get { return jobs.Count; }
        }

        private System.Resources.ResourceManager resources;

        private static Predicate<AddressListSettings> listBlankPredicate = new Predicate<AddressListSettings>(IsListBlank);
        private static bool IsListBlank(AddressListSettings list)
        {
            if (list == null)
                return true;
            return false;
        }

        private void CleanResources()
        {

        }

        private delegate DialogResult DialogInvoker();
    }
}
