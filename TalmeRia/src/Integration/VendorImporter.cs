using System;
using System.Collections.Generic;
using System.Xml.XPath;
using TalmeRia.Settings;
using TalmeRia.Qbfc5;
using TalmeRia.Core;
using TalmeRia.Exceptions;
using Interop.QBFC6;
using TalmeRia.Logs;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Vendor flavour of QBImporter: the base is told to query vendor entities, and the overrides
    /// below map vendor addresses and create new vendor records.
    /// </summary>
    class VendorImporter : QBImporter
    {

        public VendorImporter(string companyFileName, AddressListSettings listSettings)
            : base(companyFileName, listSettings, EntityQueryType.Vendor)
        { }

        protected override BasicAddress[] MakeAddresses(IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings)
        {
            return AddressMaker.MakeVendorAddresses(detail, xml, userMappings);
        }

        protected override BasicAddress MakeAddress(IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings)
        {
            return AddressMaker.MakeVendorAddress(detail, xml, userMappings);
        }

        protected override void AddIncludedElement(IBSTRList includeRetList)
        {
            includeRetList.Add("VendorAddress");
        }

        /// <summary>
        /// Returns true only when the vendor was added. On success the new ListID replaces
        /// address.ForeignId, and the previous id moves to address.Inputs.ForeignId. Cancellation,
        /// unexpected status codes and unrecognised COM errors throw; every other outcome reports
        /// the address as skipped and returns false.
        /// </summary>
        protected override bool CreateNew(BasicOutputAddress address)
        {
            Logger.LogFine("Vendor.CreateNew");

            //first check if we can create a new vendor
            if (!canCreateNew)
            {
                ReportAddressSkipped(null, address, "Couldn't add address: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'");
                return false;
            }

            string myTicket = "CreateNewTicket" + this.ToString();

            IMsgSetRequest set = Core.RequestManager.OpenTicket(myTicket, null, companyFileName);
            try
            {

                string entryName = GetEntryName(address);
                // A null name means GetEntryName has already reported the skip.
                if (entryName == null)
                {
                    //report is generated in getEntryName 
                    return false;
                }

                //note that if there is change to the name we need to keep track of this

                int nameEntryIncrement = 1;
                // The prefix never changes, so each retry appends "{n}" to the original name
                // rather than to the last attempt: "Acme", then "Acme{1}", then "Acme{2}".
                string entryNamePrefix = entryName;
                string lastEntryName = entryName;

                //if the first newEntry fails because of a name existing.. this is set to re-trun
                bool iterate = true;

                // Only the duplicate branch sets iterate back to true; every other branch returns
                // or throws.
                do
                {
                    // Checked before every attempt, so a cancel also stops a run of name retries.
                    if (cancelRequested)
                        throw new CancelException();

                    entryName = lastEntryName;
                    IVendorAdd vendorAdd;
                    try
                    {

                        // Cleared first so that the swallowed "string too long" COM error ends the
                        // loop.
                        iterate = false;

                        //create an new request list 
                        set.ClearRequests();

                        // The set is emptied before each attempt so it holds exactly one
                        // VendorAdd, which is why only response 0 is read below.
                        vendorAdd = set.AppendVendorAddRq();

                        //set the company name to the firm
                        vendorAdd.CompanyName.SetValue(address.RecipientOrFirm);

                        //set the name
                        vendorAdd.Name.SetValue(entryName);

                        //set the first middle and last Name
                        string parsedName = null;
                        if (address.NameInputParsedInd)
                        {
                            string parsedNameForVendor = "";
                            if (!string.IsNullOrEmpty(address.First))
                            {
                                //In quickbooks first name is restricted to 25 characters
                                string firstName = address.First;
                                // Only the value sent is cut to 25 characters; the address line
                                // built below still uses the full first name.
                                if (firstName.Length > 25)
                                {
                                    firstName = firstName.Remove(25);
                                }
                                vendorAdd.FirstName.SetValue(firstName);
                                parsedNameForVendor += address.First + " ";
                            }
                            if (!string.IsNullOrEmpty(address.Middle))
                            {
                                //In quickbooks Middle name is resricted to 5 characters
                                string midName = address.Middle;
                                if (midName.Length > 5)
                                {
                                    midName = midName.Remove(1);
                                }
                                vendorAdd.MiddleName.SetValue(midName);
                                parsedNameForVendor += address.Middle;
                                parsedNameForVendor = parsedNameForVendor.Trim() + " ";
                            }
                            if (!string.IsNullOrEmpty(address.Last))
                            {
                                //In quickbooks Last Name is restricted to 25 characters
                                string lastName = address.Last;
                                if (lastName.Length > 25)
                                {
                                    lastName = lastName.Remove(25);
                                }
                                vendorAdd.LastName.SetValue(lastName);
                                parsedNameForVendor += address.Last;
                                parsedNameForVendor = parsedNameForVendor.Trim();
                            }

                            // This starts as "", so it is non-empty only when at least one name
                            // part was present.
                            if (!string.IsNullOrEmpty(parsedNameForVendor))
                            {
                                parsedName = parsedNameForVendor;
                            }
                        }


                        //split the name into forms, not created if not approperate
                        if (address.UnparsedName != null && address.UnparsedName.Equals(address.RecipientOrFirm,StringComparison.OrdinalIgnoreCase))
                        {
                            // A name equal to the firm, ignoring case, is dropped so the same text
                            // is not written on two address lines. This changes the caller's
                            // address object.
                            address.UnparsedName = null;
                        }

                        // Falls back to the unparsed name when parsing is not flagged or gave no
                        // parts.
                        if (parsedName == null)
                        {
                            parsedName = address.UnparsedName;
                        }

                        //now add the addresses in order, loean heuristic stuff first... always very consistent
                        List<string> addressLines = new List<string>();

                        if (!string.IsNullOrEmpty(parsedName))
                            addressLines.Add(parsedName);
                        if (!string.IsNullOrEmpty(address.RecipientOrFirm))
                            addressLines.Add(address.RecipientOrFirm);
                        if (!string.IsNullOrEmpty(address.DeliveryLine1))
                            addressLines.Add(address.DeliveryLine1);
                        if (!string.IsNullOrEmpty(address.DeliveryLine2))
                            addressLines.Add(address.DeliveryLine2);

                        if (addressLines.Count >= 1)
                            vendorAdd.VendorAddress.Addr1.SetValue(addressLines[0]);
                        if (addressLines.Count >= 2)
                            vendorAdd.VendorAddress.Addr2.SetValue(addressLines[1]);
                        if (addressLines.Count >= 3)
                            vendorAdd.VendorAddress.Addr3.SetValue(addressLines[2]);
                        if (addressLines.Count >= 4)
                            vendorAdd.VendorAddress.Addr4.SetValue(addressLines[3]);


                        //CRITICAL in 2010... if we add these bypass the address lines or we get a failure
                        vendorAdd.VendorAddress.City.SetValue(address.City);
                        vendorAdd.VendorAddress.State.SetValue(address.State);
                        vendorAdd.VendorAddress.PostalCode.SetValue(address.ZipCode);

                        IMsgSetResponse setRet = RequestManager.DoRequestsNow(myTicket);
                        // The set holds one request, so the first response is the only one.
                        IResponse ret = setRet.ResponseList.GetAt(0); //there should be only one in our list

                        if (ret.StatusCode == 0) //0 status code indicates success
                        {
                            IVendorRet vendorRet = ret.Detail as IVendorRet;
                            // The old id must be saved before ForeignId is overwritten with the
                            // new ListID.
                            address.Inputs.ForeignId = address.ForeignId;
                            address.ForeignId = vendorRet.ListID.GetValue();
                            return true;
                        }
                        else if (ret.StatusCode == 3100 || (ret.StatusCode > 3000 && ret.StatusCode != 3180 && ret.StatusCode != 3090))  //duplicate error
                        {
                            //note that we don't debug on name failures as it's the norm for newer imports
                            //with our 1.2 import code 

                            //we add the increment and then try again
                            lastEntryName = entryNamePrefix + "{" + nameEntryIncrement + "}";

                            //increment so next time it's different
                            nameEntryIncrement++;

                            // With a limit of 3, the names tried are the base name, {1} and {2}.
                            // The {3} name is built but never sent, and the message reports 4.
                            if (nameEntryIncrement > UserSettings.Settings.DuplicateEntryLmit)
                            {
                                string statusMessage = "Couldn't create record in QuickBooks, Too many new imports, currently " + nameEntryIncrement + ", share this name";
                                ReportAddressSkipped(null, address, statusMessage);
                                return false;
                            }
                            else
                            {
                                iterate = true;
                            }
                        }
                        else if (ret.StatusCode == 3180)  // list limit error message
                        {
                            string statusMessage = "Couldn't create record in QuickBooks: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'";
                            ReportAddressSkipped(null, address, statusMessage);
                            canCreateNew = false;
                            return false;
                        }
                        else if (ret.StatusCode == 3090) // invalid content error code  
                        {
                            // 3090 Invalid content supplied : 
                            // contents must contain 0x009 or greater. The value supplied was = 0x00f
                            // contents must contain 0x009 or greater. The value supplied was = 0x010

                            string statusMessage = "Couldn't create record in QuickBooks: " + ret.StatusMessage ;
                            ReportAddressSkipped(null, address, statusMessage);
                            return false;
                        }
                        else
                        {
                            // The address text is attached to the exception data so the failing
                            // record can be identified from the log.
                            var error = new UnanticpatedStatusCodeException(ret);
                            if (error.Data != null)
                            {
                                if (address != null)
                                {
                                    error.Data.Add("address", address.ToString());
                                }
                                else
                                {
                                    error.Data.Add("address", "null");
                                }
                            }
                            throw error;
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        Logger.LogException(ex);

                        //Sometimes a COM Exception is thrown if too many characters are stuffed into a text widget
                        uint errorCode = (uint)ex.ErrorCode;

                        // This code is the one treated as an over-long field. The address is
                        // skipped, and the loop ends because iterate is already false.
                        if (errorCode == 2147746564u)
                        {
                            //we log a report object

                            string statusMessage = "Couldn't create record in QuickBooks: String too long";
                            ReportAddressSkipped(null, address, statusMessage);
                        }
                        else
                        {
                            // The address is added before the rethrow, and the bare throw keeps
                            // the original stack trace.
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
                            //if we don't understand the code we rethrow
                            throw;
                        }
                    }

                } while (iterate);

                // Reached only after the "string too long" COM case.
                return false;
            }
            finally
            {
                // The ticket is closed on every path, including cancellation and rethrown errors.
                Core.RequestManager.CloseTicket(myTicket);
            }
        }

        protected override void AppendUpdate(BasicAddress address, IMsgSetRequest request)
        {
            AddressMaker.AppendVendorUpdate(address, request);
        }
    }
}
