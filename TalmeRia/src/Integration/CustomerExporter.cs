/*
 * Customer variant of the QuickBooks exporter. The customer type fixed at construction decides
 * which address blocks the query asks QuickBooks to return, and which addresses are built from
 * each customer record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalmeRia.Exceptions;
using TalmeRia.Core;
using TalmeRia.Logs;
using TalmeRia.IO;
using TalmeRia.Integration;
using TalmeRia.Settings;
using TalmeRia.Qbfc5;
using TalmeRia.AddressLists;
using TalmeRia.Resources;
using System.Xml.XPath;
using Microsoft.Web.Services3;
using FlexCell;
using TalmeRia.Util;
using Interop.QBFC6;
namespace TalmeRia.Integration
{
    class CustomerExporter : QBExporter
    {
        private CustomerType customerType;

        public CustomerExporter(AddressListSettings listSettings, bool fullSync, DateTime from, CustomerType customerType)
            : base(listSettings, EntityQueryType.Customer, fullSync, from)
        {
            this.customerType = customerType;
        }

        protected override BasicAddress[] MakeAddresses(Interop.QBFC6.IQBBase detail, XPathNavigator xml, List<Settings.UserMapping> userMappings)
        {
            return AddressMaker.MakeCustomerAddresses(detail, xml, userMappings, this.customerType);
        }

        /// <summary>
        /// Limits the returned customer data to the address blocks needed; Both requests ship and
        /// bill addresses.
        /// </summary>
        protected override void AddIncludedElement(Interop.QBFC6.IBSTRList includeRetList)
        {
            switch (this.customerType)
            {
                case CustomerType.Both:
                    includeRetList.Add("ShipAddress");
                    includeRetList.Add("BillAddress");
                    break;
                case CustomerType.Shipping:
                    includeRetList.Add("ShipAddress");
                    break;
                case CustomerType.Billing:
                    includeRetList.Add("BillAddress");
                    break;
            }
        }

        protected override string GetIteratorId(Interop.QBFC6.IResponse response)
        {
            // The iterator id identifies a QBFC iterative query across requests.
            return response.iteratorID;
        }
    }
}
