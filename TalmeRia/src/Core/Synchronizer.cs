/*
 * Shares one QBFC session across the application. Connect counts callers: the first call creates
 * and begins the session, and later callers get the same session only if they want the file
 * already open. Close ends the session when the count returns to zero, and Cleanup ends it at
 * once. Connect turns COM failures into friendlier exceptions tagged with file and mode. The DAQI
 * methods keep one server job record per list and direction, keyed by "Postal:" plus the list key.
 * GetDaqiJob finds or creates the running record, the finish, cancel and progress methods update
 * it, and GetStatusJob picks one to report.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ThreadMessaging;
using TalmeRia.Integration;
using TalmeRia.AddressLists;
using TalmeRia.Core;
using TalmeRia.Exceptions;
using TalmeRia.Logs;
using TalmeRia.Security;
using TalmeRia.Settings;
using TalmeRia.Threading;
using TalmeRia.Webservices;
using Interop.QBFC6;

namespace TalmeRia.Core
{
	internal class Synchronizer
	{
        public const long MAP_PK = 82207L;
        public const long MAP_MASTER_PK = 134973L;
        /// <summary>
        /// The one manager every successful Connect hands out; a new instance replaces it whenever
        /// the count goes from zero to one.
        /// </summary>
        private static QBSessionManager _session;
        /// <summary>
        /// Guards increments and decrements of _sessionCount; Cleanup also holds it while ending
        /// the session.
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// Connect calls not yet matched by Close. A failed Connect still counts until its own
        /// catch calls Close, which brings the count back.
        /// </summary>
        private static int _sessionCount = 0;
        /// <summary>
        /// Set only after BeginSession returns, so Close never ends a session whose BeginSession
        /// threw.
        /// </summary>
        private static bool _sessionBegun;

        /// <summary>
        /// Synchronized on a static method locks on the type, so Close and both Connect overloads
        /// never run at the same time. Extra Close calls at zero leave the count at zero, and a
        /// session that is ended or was never begun is not ended again.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Close()
        {
            lock (locker)
            {
                if (_sessionCount > 0)
                    _sessionCount--;
            }
            if (_sessionBegun && _sessionCount == 0)
            {
                Logger.LogFine("Closing session");
                // Locks the same instance Connect locks while setting up, so ending and beginning
                // do not interleave on one manager.
                lock (_session)
                {
                    // Cleared before EndSession, so if EndSession or CloseConnection throws, a
                    // later Close still sees the session as not begun and does not try again.
                    _sessionBegun = false;
                    _session.EndSession();
                    _session.CloseConnection();
                    //Need to pause briefly to give QB a chance to release the company file
                    try
                    {
                        // Joining the current thread can never complete, so this waits the full
                        // second; any exception from the wait is dropped.
                        Thread.CurrentThread.Join(TimeSpan.FromSeconds(1));
                    }
                    catch (Exception e) { }
                }
            }
        }

        /// <summary>
        /// Passes suppressErrors as false, so a failure also shows the user a notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool Connect(string companyFile, ENOpenMode mode, out QBSessionManager session)
        {
            return Connect(companyFile, mode, out session, false);
        }

        /// <summary>
        /// Returns true or throws; it never returns false. Whether the session is new or shared,
        /// the out value is the single shared manager.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool Connect(string companyFile, ENOpenMode mode, out QBSessionManager session, bool suppressErrors)
        {
            try
            {
                lock (locker)
                {
                    // Counted before any work, so the Close in either catch below always has this
                    // caller's increment to undo.
                    _sessionCount++;
                }
                if (_sessionCount == 1)//Only one session per application per the QBFC specification
                {
                    // Example: the first Connect raises the count from 0 to 1 and builds a new
                    // manager. A second Connect raises it to 2 and takes the else branch.
                    _session = new QBSessionManager();
                    Logger.LogFine("Creating new session for " + companyFile);
                    lock (_session)
                    {
                        _session.QBAuthPreferences.PutAuthFlags(15);
                        _session.OpenConnection2("QB-APP-ID-PLACEHOLDER",
							"DAQI",
							ENConnectionType.ctLocalQBD);
						Logger.LogFine("Begin sesion: '" + companyFile + "' " + mode);
						_session.BeginSession(companyFile, mode);
						_sessionBegun = true;

                        // GetVersionInfo catches its own failures and returns an empty string, so
                        // a failed host query does not stop the connect.
                        string ver = GetVersionInfo(_session);
						string fileName = _session.GetCurrentCompanyFileName();
                        if (JobControl.Settings != null)
                        {
							// The key is the lowercased name QB reports as open, not the
							// companyFile argument.
							CompanySettings companySettings = (CompanySettings)JobControl.Settings.CompanyList[fileName.ToLower()];
                            if (companySettings != null)
                            {
                                companySettings.QbVersion = ver;
                            }
                        }
                        
                    }
                    if (Logger.Verbose)
                    {
                        Logger.Log("Session created for " + companyFile);
                    }
					session = _session;

                }
                else
                {
					// Case-insensitive compare, so "C:\Data\Co.qbw" matches "c:\data\co.qbw". A
					// null or empty request accepts whatever file is open.
					string fileName = _session.GetCurrentCompanyFileName();
                    if (companyFile == "" || companyFile == null || string.Compare(fileName, companyFile, true) == 0)
                    {
                        session = _session;
                    }
                    else
                    {
                        string error = "Different file is open in QB than the requested: " + companyFile;
                        if (Logger.Verbose)
                        {
                            Logger.Log(error);
                        }
                        // Thrown inside the try, so it passes through one of the catches below,
                        // which calls Close to undo this caller's count.
                        throw new QBConnectionException(error);
                    }
                }

            }
			catch (System.Runtime.InteropServices.COMException ce)
            {
                Logger.LogFine("COMException " + ce.Message + System.Environment.NewLine +
                    " With parameters: " +
                    companyFile + " " + mode + " " + suppressErrors);

                // Close runs first. For example, if BeginSession threw on the first call, the
                // count drops from 1 to 0 and nothing is ended, because _sessionBegun is still
                // false.
                Close();
				// ErrorCode is a signed int. The unchecked cast keeps the bits, so -2147220460
				// becomes 0x80040414 for the comparisons below.
				uint errorCode = unchecked((uint)ce.ErrorCode);
                string message = null;
                bool emailException = false;
                Exception exception = null;

				//Notify user of errors in a more friendly fashion.
				if (errorCode == 0x80040414)
				{
					message = TalmeRia.Resources.Errors.QB_80040414;
					exception = new QBConnectionException(message, ce);
				}
				else if (errorCode == 0x8004041B)
				{
					message = TalmeRia.Resources.Errors.QB_8004041B;
					exception = new QBConnectionException(message, ce);
				}
				else if (errorCode == 0x80040422)
				{
					message = TalmeRia.Resources.Errors.QB_80040422;
					exception = new QBConnectionException(message, ce);
				}
				else if (errorCode == 0x80040410)
				{
					message = TalmeRia.Resources.Errors.QB_80040410;
					exception = new QBConnectionException(message, ce);
				}
				else if (errorCode == 0x80040420)
                {
                    message = TalmeRia.Resources.Errors.QB_80040420;
                    // A few codes become QBAccessDeniedException rather than
                    // QBConnectionException, so callers can tell the two apart by type.
                    exception = new QBAccessDeniedException(message, ce);
                }
                else if (errorCode == 0x8004041A)
                {
                    // This resource and two others below are format strings that take the company
                    // file.
                    message = string.Format(TalmeRia.Resources.Errors.QB_8004041A, companyFile);
                    exception = new QBAccessDeniedException(message, ce);
                }
                else if (errorCode == 0x80040416)
                {
                    message = TalmeRia.Resources.Errors.QB_80040416;
                    exception = new QBConnectionException(message, ce);
                }
                else if (errorCode == 0x8004041D)
                {
                    message = string.Format(TalmeRia.Resources.Errors.QB_8004041D, companyFile);
                    exception = new QBAccessDeniedException(message, ce);
                }
                else if (errorCode == 0x8004040A)
                {
                    message = string.Format(TalmeRia.Resources.Errors.QB_8004040A, companyFile);
                    exception = new QBConnectionException(message, ce);
                }
                else
                {
                    // Any code not listed keeps the raw COM message. It is logged in hex, attached
                    // as QBErrorCode and marked to be emailed.
                    message = ce.Message;
					// For a negative int, "X" gives the two's-complement digits, e.g. 80040414,
					// matching the unsigned form above.
					string hex = ce.ErrorCode.ToString("X");
					Logger.LogFine("ErrorCode: " + hex);
					Logger.LogException(ce);
					exception = new QBConnectionException(message, ce);
                    if (exception.Data != null)
                    {
						exception.Data.Add("QBErrorCode", hex);
                    }
                    emailException = true;
                }

                // Only the notification depends on suppressErrors; the exception below is thrown
                // either way.
                if (!suppressErrors)
                {
                    Notifier.ShowMessage(TalmeRia.Resources.Errors.CannotConnectToQuickBooks,
                        message,
                        ToolTipType.Error);
                } 
                if (exception.Data != null)
                {
                    exception.Data.Add("CompanyFile", companyFile);
                    exception.Data.Add("QBConnectMode", mode.ToString());
                    exception.Data.Add("NotifyError", !suppressErrors);
                }
                // Emails go out only for codes not in the list above.
                if (emailException)
                {
                    LogManager.EmailException(exception,
                        TalmeRia.Resources.Errors.QBConnectionException,
                        UserSettings.Settings.Username);
                }
                // A new exception is thrown, with the COMException kept as its inner exception.
                throw exception;
            }
            catch (Exception e)
            {
                if (Logger.Verbose)
                {
                    Logger.LogFine("Exception in Connecting to: " + companyFile);
                    Logger.LogException(e);
                }
                Close();
                if (e.Data != null)
                {
                    e.Data.Add("CompanyFile", companyFile);
                    e.Data.Add("QBConnectMode", mode.ToString());
                    e.Data.Add("NotifyError", !suppressErrors);
                }
                throw;
            }
            return true;
        }

        /// <summary>
        /// Sends one HostQuery through the given session and joins the non-null fields as labelled
        /// pieces, each led by a space, e.g. " MajorVersion: x MinorVersion: y". Any failure is
        /// logged and gives "". This includes the CancelException raised when DoRequests fails,
        /// since the outer catch takes it.
        /// </summary>
        public static string GetVersionInfo(QBSessionManager sessionManager)
        {
			try
			{
				IMsgSetRequest requestMsgSet = null;

				// Create the request set - even if we don't have a request, we need the request set to get a response set.
				requestMsgSet = sessionManager.CreateMsgSetRequest("US", 1, 0);

				requestMsgSet.AppendHostQueryRq();


				IMsgSetResponse responseMsgSet;
				try
				{
					responseMsgSet = sessionManager.DoRequests(requestMsgSet);
				}
				catch (Exception e)
				{
					Logger.LogException(e);
					throw new CancelException(Resources.Errors.ErrorEncountered + e.Message);
				}

				// Only the first response is read, matching the single request appended above.
				IResponse response = responseMsgSet.ResponseList.GetAt(0);


				// If Detail is not an IHostRet, the cast gives null and the next access throws
				// into the outer catch, which returns "".
				IHostRet hostRet = response.Detail as IHostRet;

				string version = "";
				if (hostRet.MajorVersion != null)
					version += " MajorVersion: " + hostRet.MajorVersion.GetValue();
				if (hostRet.MinorVersion != null)
					version += " MinorVersion: " + hostRet.MinorVersion.GetValue();
				if (hostRet.ProductName != null)
					version += " ProductName: " + hostRet.ProductName.GetValue();
				if (hostRet.Country != null)
					version += " Country: " + hostRet.Country.GetValue();
				return version;

			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return "";
			}
        }

		/// <summary>
		/// Ends the session if any Connect is outstanding, setting the count straight to zero
		/// instead of waiting for matching Close calls. Later Close calls then do nothing. Failures
		/// are logged and emailed, not thrown.
		/// </summary>
		public static void Cleanup()
		{
			Logger.LogFine("Cleaning up Synchronizer");
			try
			{
				if (_session != null)
				{
					lock (locker)
					{
						if (_sessionCount > 0)
						{
							_sessionCount = 0;
							lock (_session)
							{
								_sessionBegun = false;
								_session.EndSession();
								_session.CloseConnection();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				LogManager.EmailException(e, Resources.Errors.FailedCleaningUpSynchronizer, JobControl.Settings.Username);
			}
		}

		/// <summary>
		/// Orders records by ascending runsequence. Export records (49) give 49 - 901 = -852
		/// against import records (901), so exports sort first.
		/// </summary>
		private static Comparison<JobcontrolRecord> jobcontrolComparison =
			new Comparison<JobcontrolRecord>(delegate(JobcontrolRecord x, JobcontrolRecord y) { return (int)(x.runsequence - y.runsequence); });

		/// <summary>
		/// Loops until SetLogOn returns or Monitor.RequestValidation returns false, which gives
		/// false. Each LoginException is logged and the logon is tried again. Other exceptions
		/// leave the method.
		/// </summary>
		public bool Login(long customerpk, long storepk, long companypk)
		{
			TalmeRiaProxy proxy = new TalmeRiaProxy();
			proxy.Host = Constants.Host;
			bool retry = false;
			//We just want to check if the user can successfully logon.  We don't need to keep the login info.

			do
			{
				retry = false;
				try
				{
					if (Monitor.RequestValidation())
					{
						proxy.SetLogOn(JobControl.Settings.Username, JobControl.Settings.Password, customerpk, storepk, companypk);
					}
					else
					{
						return false;
					}
				}
				catch (LoginException le)
				{
					Logger.LogException(le);
					retry = true;
				}
			} while (retry);
			return true;
		}

		#region DAQI jobs

		/// <summary>
		/// Finds or creates the list's running record for the given direction, marks it finished at
		/// 100 percent with end time and message, and stores it.
		/// </summary>
		public static void FinishDaqiJob(long listpk, string listname, long customerpk, long storepk, string message, bool isImport)
		{
			ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);
			JobcontrolRecord job = GetDaqiJob(proxy, listpk, listname, customerpk, storepk, isImport);
			job.statusid = 4402L; //Finished
			job.percentcomplete = 100;
			job.end = DateTime.Now;
			job.statusmessage = message;
			proxy.Jobcontrol.storeEntity(job);
		}

		public static void QueueDaqiExport(AddressListSettings listSettings, CompanySettings companySettings)
		{
		}

		public static void QueueDaqiImport(AddressListSettings listSettings, CompanySettings companySettings)
		{
		}

		/// <summary>
		/// Builds the record without storing it; GetDaqiJob sends it to createEntity.
		/// findByReference matches on the reference. Runsequence 901 places import records after
		/// export records (49) in GetStatusJob's sort.
		/// </summary>
		public static JobcontrolRecord CreateNewDaqiImportRecord(long listpk,
			string listname,
			long customerpk,
			long storepk)
		{
			JobcontrolRecord job = new JobcontrolRecord();
			job.reference = "Postal:" + listpk; //Unique reference to the list.
			job.jobtypeid = 4317L;//TalmeRia.Export-Utilities.DaqiImportClient
			job.runsequence = 901;
			job.priority = 5;
			job.intervaltypeid = 4200L;
			job.jobname = "DAQI Import QB: " + listname;
			job.reference = "Postal:" + listpk;
			job.active = true;
			job.start = DateTime.Now;
			job.customerid = customerpk;
			job.storeid = storepk;
			job.statusid = 4400L; //Running
			job.recordsprocessed = 0;
			job.percentcomplete = 0;
			return job;
		}

		/// <summary>
		/// Same fields as the import record except job type 4318, the name prefix and runsequence
		/// 49.
		/// </summary>
		public static JobcontrolRecord CreateNewDaqiExportRecord(long listpk,
			string listname,
			long customerpk,
			long storepk)
		{
			JobcontrolRecord job = new JobcontrolRecord();
			job.reference = "Postal:" + listpk; //Unique reference to the list.
			job.jobtypeid = 4318L;//TalmeRia.Export-Utilities.DaqiClient
			job.runsequence = 49;
			job.priority = 5;
			job.intervaltypeid = 4200L;
			job.jobname = "DAQI Export QB: " + listname;
			job.reference = "Postal:" + listpk;
			job.active = true;
			job.start = DateTime.Now;
			job.customerid = customerpk;
			job.storeid = storepk;
			job.statusid = 4400L; //Running
			job.recordsprocessed = 0;
			job.percentcomplete = 0;
			return job;
		}

		/// <summary>
		/// Closes the program's job record with the message. 4406 is the finished state GetStatusJob
		/// passes over, so a cancelled run does not make the list look failed on the server.
		/// </summary>
		public static void CancelDaqiJob(long listpk, string listname, long customerpk, long storepk, string message, bool isImport)
		{
			ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);
			JobcontrolRecord job = GetDaqiJob(proxy, listpk, listname, customerpk, storepk, isImport);
			// percentcomplete and recordsprocessed keep whatever values were last stored.
			job.statusid = 4406L;
			job.end = DateTime.Now;
			job.statusmessage = message;
			proxy.Jobcontrol.storeEntity(job);
		}

		/// <summary>
		/// Moves the record to 4401. GetDaqiJob accepts 4401 as running, so later progress, finish
		/// or cancel calls find this same record rather than creating another.
		/// </summary>
		public static void UpdateJobProgress(int percentComplete, long recordsProcessed, long listpk, string listname, long customerpk, long storepk, bool isImport)
		{
			ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);
			JobcontrolRecord job = GetDaqiJob(proxy, listpk, listname, customerpk, storepk, isImport);
			job.statusid = 4401L; //Running, with percent
			job.percentcomplete = percentComplete;
			job.recordsprocessed = recordsProcessed;
			proxy.Jobcontrol.storeEntity(job);
		}

		/// <summary>
		/// The program's running import (or export) record of the list, created on the server when
		/// there is none yet.
		/// </summary>
		private static JobcontrolRecord GetDaqiJob(ServicesProxy proxy, long listpk, string listname, long customerpk, long storepk, bool isImport)
		{
			JobcontrolRecord query = new JobcontrolRecord();
			query.reference = "Postal:" + listpk;
			// Among all records sharing the list reference, the job type separates import (4317)
			// from export (4318).
			long jobtypeid = isImport ? 4317L : 4318L;
			foreach (JobcontrolRecord job in proxy.Jobcontrol.findEntities(query, "findByReference"))
			{
				// Only 4400 and 4401 count as running. A finished or cancelled record is passed
				// over, so the next run creates a new record.
				if (job.jobtypeid == jobtypeid && (job.statusid == 4400L || job.statusid == 4401L))
				{
					return job;
				}
			}
			JobcontrolRecord record = isImport ? CreateNewDaqiImportRecord(listpk, listname, customerpk, storepk) : CreateNewDaqiExportRecord(listpk, listname, customerpk, storepk);
			// The entity the server returns from createEntity is what callers update and store.
			return proxy.Jobcontrol.createEntity(record);
		}

		/// <summary>
		/// Fetches every record for the list and sorts them by runsequence. Each record replaces
		/// the current pick, except when the pick is active and the new record has 4406 while the
		/// pick does not. The method returns as soon as the pick has 4403, 4401, 4400, 4404 or
		/// 4405. Otherwise it returns the last pick, or null when there are no records.
		/// </summary>
		public static JobcontrolRecord GetStatusJob(long listpk)
		{
			ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);
			JobcontrolRecord job = new JobcontrolRecord();

			job.reference = "Postal:" + listpk; //Unique reference to the list.
			JobcontrolRecord[] records = null;
			records = proxy.Jobcontrol.findEntities(job, "findByReference");
			JobcontrolRecord curJob = null;
			Array.Sort<JobcontrolRecord>(records, jobcontrolComparison);
			foreach (JobcontrolRecord record in records)
			{
				if (record.error)
				{
					Logger.Log("Jobcontrol Record for list " + listpk + " error/warning message: " + record.error);
				}
				if (curJob == null)
				{
					curJob = record;
				}
				else
				{
					if (curJob.active == false)
					{ //Prefer an active job
						curJob = record;
					}
					else if (!((record.statusid == 4406L) && (curJob.statusid != 4406L)))
					{ //Keep an unfinished job over a finished one
						curJob = record;
					}
				}
				// Example: sorted [export 49, active, 4406; import 901, 4400]. The export is
				// picked, and 4406 does not return. The import then replaces it, since it is not
				// 4406, and 4400 returns it.
				if (curJob.statusid == 4403)
				{
					return curJob;
				}
				if (curJob.statusid == 4401)
				{
					return curJob;
				}
				if (curJob.statusid == 4400)
				{
					return curJob;
				}
				if (curJob.statusid == 4404)
				{
					return curJob;
				}
				if (curJob.statusid == 4405)
				{
					return curJob;
				}
			}
			return curJob;
		}

	#endregion



	}
}
