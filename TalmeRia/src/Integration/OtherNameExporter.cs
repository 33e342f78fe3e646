/*
 * Plugs other names into QBExporter: it picks the Other query type, requests the OtherNameAddress
 * element, builds addresses through AddressMaker and returns the last record's name, which GetSet
 * reuses as the iterator ID or the next FromName.
 */
using TalmeRia.Qbfc5;
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using Interop.QBFC6;
using TalmeRia.Core;
using TalmeRia.Settings;


namespace TalmeRia.Integration
{
	internal class OtherNameExporter : QBExporter
	{
		public OtherNameExporter(AddressListSettings listSettings, bool fullSync, DateTime from)
			: base(listSettings, EntityQueryType.Other, fullSync, from)
		{ }

		protected override BasicAddress[] MakeAddresses(IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings)
		{
			return AddressMaker.MakeOtherNameAddresses(detail, xml, userMappings);
		}

		protected override void AddIncludedElement(IBSTRList includeRetList)
		{
			includeRetList.Add("OtherNameAddress");
		}

		protected override String GetIteratorId(IResponse response)
		{
			IOtherNameRetList list = (IOtherNameRetList)response.Detail;
			int count = list.Count;
			// The last record in the response decides where the next set starts.
			IOtherNameRet name = list.GetAt(count - 1);
			return name.Name.GetValue();
		}
	}
}
