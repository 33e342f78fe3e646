/*
 * Adapts the base exporter to vendor records. The constructor fixes the query type to Vendor. The
 * overrides build vendor addresses, add the VendorAddress element to the include list, and read
 * the iterator id from each response.
 */
using System;
using System.Collections.Generic;
using TalmeRia.Qbfc5;
using System.Xml.XPath;
using TalmeRia.Core;
using TalmeRia.Settings;

using Interop.QBFC6;

namespace TalmeRia.Integration
{
    class VendorExporter : QBExporter
    {
        public VendorExporter(AddressListSettings listSettings, bool fullSync, DateTime from)
            : base(listSettings, EntityQueryType.Vendor, fullSync, from)
        {

        }

        protected override BasicAddress[] MakeAddresses(IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings)
        {
            return AddressMaker.MakeVendorAddresses(detail, xml, userMappings);
        }

        protected override void AddIncludedElement(IBSTRList includeRetList)
        {
            includeRetList.Add("VendorAddress");
        }

        protected override string GetIteratorId(IResponse response)
        {
            return response.iteratorID;
        }

    }
}
