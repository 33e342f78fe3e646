using System;
using System.Collections.Generic;
using System.Xml.XPath;
using TalmeRia.Settings;
using TalmeRia.Qbfc5;
using TalmeRia.AddressLists;
using TalmeRia.Logs;
using TalmeRia.Resources;
using TalmeRia.Core;
using Interop.QBFC6;

namespace TalmeRia.Integration {
	/// <summary>
	/// Exports employee records. Employee addresses are only returned because AddIncludedElement
	/// asks for them.
	/// </summary>
	class EmployeeExporter : QBExporter {

		public EmployeeExporter(AddressListSettings listSettings, bool fullSync, DateTime from) : base(listSettings, EntityQueryType.Employee, fullSync, from) {

		}

		protected override BasicAddress[] MakeAddresses(IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings) {
			return AddressMaker.MakeEmployeeAddresses(detail, xml, userMappings);
		}

		/// <summary>
		/// Appends the needed include retlevel element
		/// </summary>
		/// <param name="includeRetList"></param>
		protected override void AddIncludedElement(IBSTRList includeRetList) {
			includeRetList.Add("EmployeeAddress");
		}

		/// <summary>
		/// Called by Exporter.ExportAddresses to get the last iterator id from a set of addresses
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		protected override string GetIteratorId(IResponse response) {
			// Assumes the response holds at least one employee. The name of the last one is used
			// as the iterator id.
			IEmployeeRetList list = (IEmployeeRetList)response.Detail;
			int last = list.Count - 1;
			IEmployeeRet detail = list.GetAt(last);
			return detail.Name.GetValue();
		}
	}
}
