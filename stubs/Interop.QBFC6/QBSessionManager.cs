// Stands in for QuickBooks' QBFC 6 interop (Interop.QBFC6): the session with QuickBooks and its company file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Interop.QBFC6
{
    /// <summary>
    /// A session on one company file (see CompanyFile). The file QuickBooks has open is the one
    /// the QuickBooks stand-in (stubs/QuickBooks/qbw32pro.exe) wrote into "open-company" in the
    /// folder $QB_STATE_DIR, by default /tmp/quickbooks-standin. BeginSession("") takes that
    /// file; a named file can be opened when it is that file or when none is open.
    /// </summary>
    public class QBSessionManager : IQBAuthPreferences
    {
        private string companyFile;
        // This session's iterators: the IDs still to be returned, by iteratorID.
        private readonly Dictionary<string, Queue<string>> iterators = new Dictionary<string, Queue<string>>();

        public IQBAuthPreferences QBAuthPreferences => this;

        void IQBAuthPreferences.PutAuthFlags(int authFlags) { }

        public void OpenConnection(string appID, string appName) { }

        public void OpenConnection2(string appID, string appName, ENConnectionType connType) { }

        public void BeginSession(string qbFile, ENOpenMode openMode)
        {
            qbFile = qbFile ?? "";
            string state = Path.Combine(Environment.GetEnvironmentVariable("QB_STATE_DIR") ?? "/tmp/quickbooks-standin", "open-company");
            string open = File.Exists(state) ? File.ReadAllText(state).Trim() : "";
            if (qbFile == "" && open == "")
            {
                throw new COMException("If QuickBooks is not running, a call to BeginSession must include the name of the company file.",
                    unchecked((int)0x80040416));
            }
            if (qbFile != "" && open != "" && string.Compare(Path.GetFullPath(qbFile), Path.GetFullPath(open), true) != 0)
            {
                throw new COMException("A QuickBooks company data file is already open and it is different from the one requested.",
                    unchecked((int)0x8004040A));
            }
            if (qbFile != "" && !File.Exists(qbFile))
            {
                throw new COMException("Could not open the specified QuickBooks company data file.", unchecked((int)0x80040403));
            }
            companyFile = qbFile == "" ? open : qbFile;
        }

        public string GetCurrentCompanyFileName() => companyFile;

        public IMsgSetRequest CreateMsgSetRequest(string country, short qbXMLMajorVersion, short qbXMLMinorVersion) => new MsgSet();

        public IMsgSetResponse DoRequests(IMsgSetRequest request)
        {
            lock (iterators)
            {
                return CompanyFile.Run(companyFile, ((MsgSet)request).Requests, iterators);
            }
        }

        /// <summary>
        /// Ends the session, also when none was begun, and drops its iterators.
        /// </summary>
        public void EndSession()
        {
            lock (iterators)
            {
                companyFile = null;
                iterators.Clear();
            }
        }

        public void CloseConnection() { }
    }
}
