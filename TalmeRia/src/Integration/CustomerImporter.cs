/*
 * Creates QuickBooks customer records, or builds customer updates, from standardized addresses,
 * filling only the address side chosen at construction, either billing or shipping. The stored
 * customerType is handed to every override, so the address read, the elements requested in query
 * returns, the fields written on add and the update request all follow that one side. CreateNew
 * fills one CustomerAdd request under a ticket and resends it with numbered names while QuickBooks
 * rejects it. It clears the inherited canCreateNew flag once the list limit is hit, so later
 * addresses are skipped without a request.
 */
using System;
using System.Collections.Generic;
using Qbfc = Interop.QBFC6;
using System.Xml.XPath;
using TalmeRia.Exceptions;
using TalmeRia.Logs;
using TalmeRia.Core;
using TalmeRia.Settings;
using System.Runtime.InteropServices;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Imports TalmeRia/MoveDataQB data into a QuickBooks company as customers.
    /// </summary>
    class CustomerImporter : QBImporter
    {
        /// <summary>
        /// Fixed for the life of the importer and never Both, because the constructor rejects that
        /// value; every override below passes it on to pick the address block.
        /// </summary>
        private CustomerType customerType;

        public CustomerImporter(String companyFileName, AddressListSettings listSettings, CustomerType customerType)
            : base(companyFileName, listSettings, TalmeRia.Qbfc5.EntityQueryType.Customer)
        {
            // One source fills one address block, so Both is refused here, after the base
            // constructor has already run.
            if (customerType == Integration.CustomerType.Both)
            {
                throw new ArgumentException("Cannot import both customer types from the same source.");
            }
            this.customerType = customerType;
        }

        /// <summary>
        /// Creates the addresses for this Customer list (based on the <paramref name="customerType"/> field
        /// of this <see cref="CustomerImporter"/> instance).
        /// </summary>
        override protected BasicAddress[] MakeAddresses(Qbfc::IQBBase detail, XPathNavigator xml,
            List<UserMapping> userMappings)
        {
            // Passes customerType to AddressMaker, so the addresses built from the QuickBooks
            // detail and the XML come from this importer's side only.
            return AddressMaker.MakeCustomerAddresses(detail, xml, userMappings, customerType);
        }

        override protected BasicAddress MakeAddress(Qbfc::IQBBase detail, XPathNavigator xml,
            List<UserMapping> userMappings)
        {
            // Same as MakeAddresses but for a single address, again keyed by customerType.
            return AddressMaker.MakeCustomerAddress(detail, xml, userMappings, customerType);
        }

        override protected void AddIncludedElement(Qbfc::IBSTRList includeRetList)
        {
            // Adds the matching address element to the include list so query returns carry that
            // block; any other type adds nothing.
            switch (customerType)
            {
                case CustomerType.Shipping:
                    includeRetList.Add("ShipAddress");
                    break;
                case CustomerType.Billing:
                    includeRetList.Add("BillAddress");
                    break;
                default:
                    //do nothing;
                    break;
            }
        }

        override protected bool CreateNew(BasicOutputAddress address)
        {
            Logger.LogFine("Customer.CreateNew");
            // canCreateNew is cleared below on status 3180, so after the list limit is hit each
            // later address is reported and skipped here without a request being sent.
            if (!canCreateNew)
            {
                ReportAddressSkipped(null, address, "Couldn't add address: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'");
                return false;
            }
            // The ticket key comes from this instance's ToString, and the finally at the end
            // closes it on every way out of the try.
            string ticket = "CreateNewTicket" + this.ToString();
            Qbfc::IMsgSetRequest request = RequestManager.OpenTicket(ticket, null, companyFileName);
            try
            {
                string name = GetEntryName(address);
                // A null entry name returns false without a skip report; the finally still closes
                // the ticket.
                if (name == null) return false;
                
                //initialize variables to be used in case of a duplicate entry
                int outNum = 1;
                string outName = name;
                string orginalName = name;

                //continue to loop until there isn't a duplicate entry
                bool repeat = true;

                //customer variables used in the loop
                Qbfc::ICustomerAdd customerAddRequest;
                // Each pass rebuilds the whole request from scratch; only the name-retry branch
                // sets repeat and loops with the next name.
                do
                {
                    // Checked before every attempt, so a cancel takes effect between sends, not
                    // during one.
                    if (cancelRequested)
                    {
                        throw new CancelException();
                    }
                    name = outName;
                    try
                    {                 
                        // Cleared before sending so that only the retry branch can ask for another
                        // pass; the "string too long" COM case leaves it false and the loop ends.
                        repeat = false;
                        // Drops the previous attempt's CustomerAdd so the set holds exactly one
                        // request, which is why the response is read at index 0.
                        request.ClearRequests();

                        //Append a CustomerAdd request to the request set.
                        customerAddRequest = request.AppendCustomerAddRq();
                       
                        //populate the xml document
                        customerAddRequest.CompanyName.SetValue(address.RecipientOrFirm);

                        customerAddRequest.Name.SetValue(name);
                        string parsedName = null;

                        //attempt to add name input fields
                        if (address.NameInputParsedInd)
                        {
                            // Joins the parts that are present with single spaces, e.g. First
                            // "Ann", Middle "B", Last "Lee" gives "Ann B Lee"; it uses the input
                            // values, not the shortened ones sent in the name fields.
                            String sparsedName = "";

                            if (!String.IsNullOrEmpty(address.First))
                            {
                                string first = address.First;
                                // First and last names are cut to 25 characters before being set;
                                // a middle name longer than five characters is cut to its first
                                // character.
                                if (first.Length > 25) first = first.Remove(25);
                                customerAddRequest.FirstName.SetValue(first);
                                sparsedName += address.First + " ";
                            }
                            if(!String.IsNullOrEmpty(address.Middle))
                            {
                                string middle = address.Middle;
                                if (middle.Length > 5) middle = middle.Remove(1);
                                customerAddRequest.MiddleName.SetValue(middle);
                                sparsedName += address.Middle;
                                sparsedName = sparsedName.Trim() + " ";
                            }
                            if(!String.IsNullOrEmpty(address.Last))
                            {
                                string last = address.Last;
                                if (last.Length >25) last = last.Remove(25);
                                customerAddRequest.LastName.SetValue(last);
                                sparsedName += address.Last;
                                sparsedName = sparsedName.Trim();
                            }
                            if (!String.IsNullOrEmpty(sparsedName))
                            {
                                parsedName = sparsedName;
                            }
                        }
                        //make the first last name consistent
                        if (address.UnparsedName != null && address.UnparsedName.Equals
                            (address.RecipientOrFirm, StringComparison.OrdinalIgnoreCase))
                        {
                            // Drops an unparsed name that matches the firm ignoring case, so the
                            // same text is not written as both of the first two address lines;
                            // this changes the address object itself.
                            address.UnparsedName = null;
                        }
                        // A name built from parsed parts wins; the unparsed name is only the
                        // fallback when no part was present.
                        if (parsedName == null)
                        {
                            parsedName = address.UnparsedName;
                        }

                        List<String> customerAddr = new List<String>();

                        //load the address lines
                        if(!String.IsNullOrEmpty(parsedName)) customerAddr.Add(parsedName);
                        if (!String.IsNullOrEmpty(address.RecipientOrFirm)) customerAddr.Add(address.RecipientOrFirm);
                        if (!String.IsNullOrEmpty(address.DeliveryLine1)) customerAddr.Add(address.DeliveryLine1);
                        if (!String.IsNullOrEmpty(address.DeliveryLine2)) customerAddr.Add(address.DeliveryLine2);

                        //populate the address fields appropriately, given the customer type
                        switch (customerType)
                        {
                            // Only the block matching customerType is filled, with Addr1 to Addr4
                            // taking the collected lines in order; any other type sends the
                            // customer with no address.
                            case CustomerType.Billing:
                                if (customerAddr.Count >= 1) customerAddRequest.BillAddress.Addr1.SetValue(customerAddr[0]);
                                if (customerAddr.Count >= 2) customerAddRequest.BillAddress.Addr2.SetValue(customerAddr[1]);
                                if (customerAddr.Count >= 3) customerAddRequest.BillAddress.Addr3.SetValue(customerAddr[2]);
                                if (customerAddr.Count >= 4) customerAddRequest.BillAddress.Addr4.SetValue(customerAddr[3]);

                                customerAddRequest.BillAddress.City.SetValue(address.City);
                                customerAddRequest.BillAddress.State.SetValue(address.State);
                                customerAddRequest.BillAddress.PostalCode.SetValue(address.ZipCode);
                                break;
                            case CustomerType.Shipping:
                                if (customerAddr.Count >= 1) customerAddRequest.ShipAddress.Addr1.SetValue(customerAddr[0]);
                                if (customerAddr.Count >= 2) customerAddRequest.ShipAddress.Addr2.SetValue(customerAddr[1]);
                                if (customerAddr.Count >= 3) customerAddRequest.ShipAddress.Addr3.SetValue(customerAddr[2]);
                                if (customerAddr.Count >= 4) customerAddRequest.ShipAddress.Addr4.SetValue(customerAddr[3]);

                                customerAddRequest.ShipAddress.City.SetValue(address.City);
                                customerAddRequest.ShipAddress.State.SetValue(address.State);
                                customerAddRequest.ShipAddress.PostalCode.SetValue(address.ZipCode);

                                break;
                            default:
                                break;
                        }

                        //send it
                        Qbfc::IMsgSetResponse response = RequestManager.DoRequestsNow(ticket);
                        // The set holds one request, so its single response is at index 0.
                        Qbfc::IResponse resp = response.ResponseList.GetAt(0);
                        if (resp.StatusCode == 0)
                        {
                            // On success the source ID moves to Inputs and ForeignId takes the new
                            // ListID, tying the address to the created customer.
                            Qbfc::ICustomerRet lastRet = (Qbfc::ICustomerRet)resp.Detail;
                            address.Inputs.ForeignId = address.ForeignId;
                            address.ForeignId = lastRet.ListID.GetValue();
                            return true;
                        }
                        else if (resp.StatusCode == 3100 || (resp.StatusCode > 3000 && resp.StatusCode != 3180 && resp.StatusCode != 3090))
                        //add after, becasuse these auto add a number, so there is no dulicate entry
                        {
                            // Every status above 3000 except 3180 and 3090 comes here. With a
                            // limit of 3, the names sent are the original, "{1}" and "{2}"; the
                            // third rejection builds "{3}", outNum becomes 4 and the address is
                            // reported and skipped.
                            outName = orginalName + "{" + outNum + "}";
                            outNum++;
                            if (outNum > UserSettings.Settings.DuplicateEntryLmit)
                            {
                                String message = "Couldn't create record in QuickBooks, Too many new imports, currently " + outNum + ", share this name";
                                ReportAddressSkipped(null, address, message);
                                { return false; }
                            }
                            //Adjust the name and retry

                            repeat = true;

                        }
                        else if (resp.StatusCode == 3180)
                        {
                            String message = "Couldn't create record in QuickBooks: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'";
                            ReportAddressSkipped(null, address, message);
                            // Clearing the flag makes every later CreateNew call skip at its first
                            // check.
                            canCreateNew = false;
                            return false;
                        }
                        else if (resp.StatusCode == 3090)
                        {
                            // Status 3090 skips this one address but, unlike 3180, leaves
                            // canCreateNew set.
                            String message = "Couldn't create record in QuickBooks: " + resp.StatusMessage;
                            ReportAddressSkipped(null, address, message);
                            return false;
                        }
                        else
                        {
                            // Any other nonzero status at or below 3000 becomes an exception
                            // carrying the address text in Data; it leaves the loop and the method
                            // after the finally closes the ticket.
                            Exception ex = new UnanticpatedStatusCodeException(resp);
                            if (ex.Data != null)
                            {
                                if (address != null)
                                {
                                    ex.Data.Add("address", address.ToString());
                                }
                                else
                                {
                                    ex.Data.Add("address", "null");
                                }
                            }
                            throw ex;
                        }
                    }
                    catch (COMException e)
                    {
                        Logger.LogException(e);
                        // The HRESULT is compared as unsigned. That code is reported as a too-long
                        // string and repeat stays false, so the loop ends and the method returns
                        // false. Other COM errors get the address in Data and are rethrown
                        // unchanged.
                        uint iErrorCode = (uint)e.ErrorCode;
                        if (iErrorCode == 0x80040304u)
                        {
                            String message = "Couldn't create record in QuickBooks: String too long";
                            ReportAddressSkipped(null, address, message);
                        }
                        else
                        {
                            if (e.Data != null)
                            {
                                if (address != null)
                                {
                                    e.Data.Add("address", address.ToString());
                                }
                                else
                                {
                                    e.Data.Add("address", "null");
                                }
                            }
                            throw;
                        }
                    }
                }
                while (repeat);
            }
            finally
            {
                // Runs on success, skip, cancel and exception alike, so the ticket opened above is
                // closed on each path.
                RequestManager.CloseTicket(ticket);
            }
            // Reached only when the "string too long" COM case ends the loop; every other path
            // returns or throws inside it.
            return false;
        }

        protected override void AppendUpdate(BasicAddress address, Qbfc::IMsgSetRequest request)
        {
            // Passes customerType, so the update request is built for the same address side that
            // the adds fill.
            AddressMaker.AppendCustomerUpdate(address, request, customerType);
        }
    }
}
