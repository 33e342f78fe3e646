/*
 * Holds two WsListdetailRecord references, QueryRecord and MeregeToRecord, behind plain get/set
 * properties that neither check nor copy the values; either may be null, as nothing sets them on
 * construction.
 */
using TalmeRia.Exceptions;
using TalmeRia.Settings;
using TalmeRia.Qbfc5;
using Interop.QBFC6;
using TalmeRia.Logs;

namespace TalmeRia.Core {
	public class PendingListdetailUpdate {
		private Webservices.WsListdetailRecord queryRecord;
		public Webservices.WsListdetailRecord QueryRecord {
			get { return queryRecord; }
			set { queryRecord = value; }
		}

		private Webservices.WsListdetailRecord meregeToRecord;
		public Webservices.WsListdetailRecord MeregeToRecord {
			get { return meregeToRecord; }
			set { meregeToRecord = value; }
		}

		public void Resolve() {

		}
	}
}
