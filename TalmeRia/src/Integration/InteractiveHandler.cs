/*
 * Handles accounting company-file events that arrive as XML, letting the user check and correct
 * the affected address in a dialog and then writing the answer back. InvokeEvent runs Inform on a
 * thread-pool delegate, and Inform handles only one event at a time, dropping any that arrive
 * while one is running. Inform parses the event and sends list events to AddOrModifyEvent and
 * transaction events to AddOrModifyTxnEvent; a Bill is passed back into AddOrModifyEvent as a
 * Vendor event. Both handlers read the record through GetByListId or a transaction query, and
 * ValidateInteractiveAddress shows the dialog on the Monitor's UI thread. After a write-back,
 * UpdateListdetailAsync posts the stored address to the web service in the background. Every QBFC
 * exchange runs under a RequestManager ticket that is opened and closed within one method, and the
 * three last-logon fields let repeated events for the same company skip SetLogOn.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Diagnostics;
using TalmeRia.Core;
using TalmeRia.Webservices;
using TalmeRia.Settings;
using TalmeRia.AddressLists;
using TalmeRia.Resources;
using TalmeRia.Exceptions;
using TalmeRia.Gui;
using System.Windows.Forms;
using Interop.QBFC6;
using ICSharpCode.SharpZipLib.Zip;


using System.ComponentModel;
using System.Net;
using TalmeRia.Qbfc5;
using System.IO;
using System.Web.Services.Protocols;

namespace TalmeRia.Integration
{
    /// <summary>
    /// The only state it keeps between calls is the in-progress flag with its lock and the last
    /// logon keys, which both event handlers read and update.
    /// </summary>
    internal class InteractiveHandler
    {

        #region privateMembers

        /// <summary>
        /// Lock object for eventInProgress; Inform takes it once to claim the flag and once again
        /// in its finally block to release it.
        /// </summary>
        private object eventInProgressLock = new object();
        /// <summary>
        /// True while one event is being handled. A second event that arrives then is logged and
        /// discarded, not queued.
        /// </summary>
        private bool eventInProgress = false;

        /// <summary>
        /// Customer, store and company keys of the last SetLogOn call that did not throw. The
        /// starting value of -1 makes the first event always log on. Each handler compares all
        /// three keys with the current company's keys and logs on again when any one differs.
        /// </summary>
        private long lastCustomerPkLogin = -1;
        private long lastStorePkLogin = -1;
        private long lastCompanyPkLogin = -1;

        #endregion privateMembers

        #region helperFunctions

        /// <summary>
        /// Copies the seven QB address fields into fixed slots of a string array: Addr1 to Addr4 go
        /// in slots 0 to 3, then city, state and postal code in 4, 5 and 6. A field that is absent
        /// leaves a null slot. The array goes to AddressParser.Parse together with the customer
        /// ListID; all other parser inputs are passed as null.
        /// </summary>
        private BasicAddress QbAddressToBasic(
            IAddress iaddress, string listId)
        {
            // The slot order is the contract with AddressParser.Parse, so the order of the
            // assignments below must not change.
            string[] lines = new string[7];
            if (iaddress.Addr1 != null)
                lines[0] = iaddress.Addr1.GetValue();
            else
                lines[0] = null;
            if (iaddress.Addr2 != null)
                lines[1] = iaddress.Addr2.GetValue();
            else
                lines[1] = null;
            if (iaddress.Addr3 != null)
                lines[2] = iaddress.Addr3.GetValue();
            else
                lines[2] = null;
            if (iaddress.Addr4 != null)
                lines[3] = iaddress.Addr4.GetValue();
            else
                lines[3] = null;
            if (iaddress.City != null)
                lines[4] = iaddress.City.GetValue();
            else
                lines[4] = null;
            if (iaddress.State != null)
                lines[5] = iaddress.State.GetValue();
            else
                lines[5] = null;
            if (iaddress.PostalCode != null)
                lines[6] = iaddress.PostalCode.GetValue();
            else
                lines[6] = null;
            // A new parser is created on every call, so no parser state carries over from one
            // event to the next.
            AddressParser parser = new AddressParser();
            return parser.Parse(lines, null, null, null, null, null, null, listId);
        }

        private void QbAddressFromBasic(IAddress iaddress, BasicAddress address)
        {
            // Capacity 4 matches the four Addr fields; the name and firm entries are optional and
            // shift the delivery lines down.
            List<string> lines = new List<string>(4);
            string nameStr = null;
            // The unparsed name is the default name line. Parsed name parts can replace it below.
            if (address.UnparsedName != null && address.UnparsedName != String.Empty)
            {
                nameStr = address.UnparsedName;
            }
            // Parsed parts win only when NameInputParsedInd is set and at least one part differs
            // from Utils.StringEmptyOrNull. ValidateInteractiveAddress sets that flag when the
            // dialog returns any name part.
            if (address.NameInputParsedInd)
            {
                if ((address.First != Utils.StringEmptyOrNull) || (address.Middle != Utils.StringEmptyOrNull) || (address.Last != Utils.StringEmptyOrNull))
                {
                    // Joins first, middle and last with single spaces, trimming as it goes so that
                    // missing parts leave no doubled or edge spaces. Example: F, M and L give "F "
                    // then "F M " then "F M L". With only F and L the result is "F L".
                    string temp = "";
                    if (address.First != Utils.StringEmptyOrNull)
                    { temp = temp + address.First + " "; }

                    if (address.Middle != Utils.StringEmptyOrNull)
                    {
                        temp += address.Middle;
                        temp = temp.Trim() + " ";
                    }
                    if (address.Last != Utils.StringEmptyOrNull)
                    {
                        temp += address.Last;
                        temp = temp.Trim();
                    }
                    // The joined name replaces the unparsed name only when it differs from
                    // Utils.StringEmptyOrNull.
                    if (temp != Utils.StringEmptyOrNull)
                    { nameStr = temp.Trim(); }

                }
            }
            if (nameStr != null)
            {
                lines.Add(nameStr);
            }
            // The firm or recipient line comes after the name line and before the delivery lines.
            if (address.RecipientOrFirm != null && address.RecipientOrFirm != String.Empty)
            {
                lines.Add(address.RecipientOrFirm);
            }

            // DeliveryLine1 is added exactly as it is. A null DeliveryLine2 becomes "", so Addr2,
            // Addr3 or Addr4 always receives a string.
            lines.Add(address.DeliveryLine1);
            lines.Add((address.DeliveryLine2 ?? ""));

            // The count is at least 2 here, so the first two checks always pass. The later two
            // depend on whether a name or a firm line was added.
            if (lines.Count >= 1)
                iaddress.Addr1.SetValue(lines[0]);
            if (lines.Count >= 2)
                iaddress.Addr2.SetValue(lines[1]);
            if (lines.Count >= 3)
                iaddress.Addr3.SetValue(lines[2]);
            if (lines.Count >= 4)
                iaddress.Addr4.SetValue(lines[3]);
            // City, state and zip are set even when empty, replacing whatever the transaction or
            // list record held before.
            iaddress.City.SetValue(address.City);
            iaddress.State.SetValue(address.State);
            iaddress.PostalCode.SetValue(address.ZipCode);

        }

        /// <summary>
        /// Handles one address of a transaction. It reads the transaction by TxnID to get its
        /// EditSequence, the linked customer ListID and the billing or shipping address. It shows
        /// that address in the dialog, and on OK sends a Mod request carrying the same EditSequence
        /// and the new address. If the company integrates the matching customer list and that
        /// customer's stored address differs, it asks whether to copy the address to the customer,
        /// and on Yes updates the customer and posts it to the web service. A Bill carries no
        /// address here: its vendor is handed to AddOrModifyEvent instead.
        /// </summary>
        private void AddOrModifyTxnEvent(
            string type, bool isShipping, string id, string companyFile, string xml)
        {
            CompanySettings company = null;

            // Companies are looked up by the lowercased company-file path. An event for a company
            // that is not configured is ignored without logging.
            company = (CompanySettings)JobControl.Settings.Companies[companyFile.ToLower()];
            if (company == null)
                return;

            // The class name, method name and current UTC ticks make the ticket name distinct for
            // each call, including the two back-to-back calls for the billing and shipping passes.
            string ticket = GetType() + "AddOrModifyTxnEvent" + DateTime.UtcNow.Ticks;

            IMsgSetRequest request;

            // This ticket is bound to the event's company file, and the query, the Mod and any
            // customer update all reuse it.
            request = RequestManager.OpenTicket(ticket, null, companyFile);

            try
            {
                try
                {
                    BasicAddress originalAddress = null;
                    string listType = null, listId = null;

                    // The event type string is compared with the names of the table types. Each
                    // type uses its own filter wrapper to reach TxnIDList, and only one query is
                    // appended.
                    if (type == QBTableType.Invoice.ToString())
                    {
                        IInvoiceQuery query = request.AppendInvoiceQueryRq();
                        query.ORInvoiceQuery.TxnIDList.Add(id);
                    }
                    else if (type == QBTableType.SalesReceipt.ToString())
                    {
                        ISalesReceiptQuery query = request.AppendSalesReceiptQueryRq();
                        query.ORTxnQuery.TxnIDList.Add(id);
                    }
                    else if (type == QBTableType.Estimate.ToString())
                    {
                        IEstimateQuery query = request.AppendEstimateQueryRq();
                        query.ORTxnQuery.TxnIDList.Add(id);
                    }
                    else if (type == QBTableType.SalesOrder.ToString())
                    {
                        ISalesOrderQuery query = request.AppendSalesOrderQueryRq();
                        query.ORTxnNoAccountQuery.TxnIDList.Add(id);
                    }
                    else if (type == QBTableType.CreditMemo.ToString())
                    {
                        ICreditMemoQuery query = request.AppendCreditMemoQueryRq();
                        query.ORTxnQuery.TxnIDList.Add(id);
                    }
                    else if (type == QBTableType.Bill.ToString())
                    {
                        IBillQuery query = request.AppendBillQueryRq();
                        query.ORBillQuery.TxnIDList.Add(id);
                    }

                    // Only one request was appended, so its result is at index 0. Its Detail is
                    // cast below to the ret-list type that matches the query.
                    IMsgSetResponse response = RequestManager.DoRequestsNow(ticket);
                    IQBBase detail = response.ResponseList.GetAt(0).Detail;
                    // The EditSequence read here is sent back unchanged in the Mod request, so the
                    // Mod applies to the version of the transaction just read.
                    string editSeq = null;

                    // For customer transactions, listType records which customer list (billing or
                    // shipping) the address corresponds to, and listId holds the customer's
                    // ListID. Both are used later to compare the transaction address with the
                    // customer's own address. The invoice, sales receipt, sales order and credit
                    // memo branches differ only in their types.
                    if (type == QBTableType.Invoice.ToString())
                    {
                        IInvoiceRetList list = (IInvoiceRetList)detail;
                        if (list.GetAt(0) != null)
                        {
                            if (list.GetAt(0).EditSequence != null)
                                editSeq = list.GetAt(0).EditSequence.GetValue();

                            if (list.GetAt(0).CustomerRef != null &&
                                list.GetAt(0).CustomerRef.ListID != null)
                            {
                                if (isShipping)
                                    listType = QBTableType.CustomerShipping.ToString();
                                else
                                    listType = QBTableType.CustomerBilling.ToString();

                                listId = list.GetAt(0).CustomerRef.ListID.GetValue();
                            }

                            if (isShipping)
                            {
                                if (list.GetAt(0).ShipAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).ShipAddress, listId);
                            }
                            else
                            {
                                if (list.GetAt(0).BillAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).BillAddress, listId);
                            }
                        }
                    }
                    else if (type == QBTableType.SalesReceipt.ToString())
                    {
                        ISalesReceiptRetList list = (ISalesReceiptRetList)detail;
                        if (list.GetAt(0) != null)
                        {
                            if (list.GetAt(0).EditSequence != null)
                                editSeq = list.GetAt(0).EditSequence.GetValue();

                            if (list.GetAt(0).CustomerRef != null &&
                                list.GetAt(0).CustomerRef.ListID != null)
                            {
                                if (isShipping)
                                    listType = QBTableType.CustomerShipping.ToString();
                                else
                                    listType = QBTableType.CustomerBilling.ToString();

                                listId = list.GetAt(0).CustomerRef.ListID.GetValue();
                            }

                            if (isShipping)
                            {
                                if (list.GetAt(0).ShipAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).ShipAddress, listId);
                            }
                            else
                            {
                                if (list.GetAt(0).BillAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).BillAddress, listId);
                            }

                        }
                    }
                    else if (type == QBTableType.Estimate.ToString())
                    {
                        // An estimate is always treated as a billing address. A shipping pass
                        // leaves originalAddress null, which makes the dialog step return null and
                        // ends the method with no change.
                        IEstimateRetList list = (IEstimateRetList)detail;
                        if (list.GetAt(0) != null)
                        {
                            if (list.GetAt(0).EditSequence != null)
                                editSeq = list.GetAt(0).EditSequence.GetValue();

                            if (list.GetAt(0).CustomerRef != null &&
                                list.GetAt(0).CustomerRef.ListID != null)
                            {
                                listType = QBTableType.CustomerBilling.ToString();
                                listId = list.GetAt(0).CustomerRef.ListID.GetValue();
                            }

                            if (!isShipping)
                            {
                                if (list.GetAt(0).BillAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).BillAddress, listId);
                            }
                            else
                                originalAddress = null;
                        }
                    }
                    else if (type == QBTableType.SalesOrder.ToString())
                    {
                        ISalesOrderRetList list = (ISalesOrderRetList)detail;
                        if (list.GetAt(0) != null)
                        {
                            if (list.GetAt(0).EditSequence != null)
                                editSeq = list.GetAt(0).EditSequence.GetValue();

                            if (list.GetAt(0).CustomerRef != null &&
                                list.GetAt(0).CustomerRef.ListID != null)
                            {
                                if (isShipping)
                                    listType = QBTableType.CustomerShipping.ToString();
                                else
                                    listType = QBTableType.CustomerBilling.ToString();

                                listId = list.GetAt(0).CustomerRef.ListID.GetValue();
                            }

                            if (isShipping)
                            {
                                if (list.GetAt(0).ShipAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).ShipAddress, listId);
                            }
                            else
                            {
                                if (list.GetAt(0).BillAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).BillAddress, listId);
                            }

                        }
                    }
                    else if (type == QBTableType.CreditMemo.ToString())
                    {
                        ICreditMemoRetList list = (ICreditMemoRetList)detail;
                        if (list.GetAt(0) != null)
                        {
                            if (list.GetAt(0).EditSequence != null)
                                editSeq = list.GetAt(0).EditSequence.GetValue();

                            if (list.GetAt(0).CustomerRef != null &&
                                list.GetAt(0).CustomerRef.ListID != null)
                            {
                                if (isShipping)
                                    listType = QBTableType.CustomerShipping.ToString();
                                else
                                    listType = QBTableType.CustomerBilling.ToString();

                                listId = list.GetAt(0).CustomerRef.ListID.GetValue();
                            }

                            if (isShipping)
                            {
                                if (list.GetAt(0).ShipAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).ShipAddress, listId);
                            }
                            else
                            {
                                if (list.GetAt(0).BillAddress != null)
                                    originalAddress = QbAddressToBasic(list.GetAt(0).BillAddress, listId);
                            }

                        }
                    }
                    else if (type == QBTableType.Bill.ToString())
                    {
                        // A Bill has no address edit of its own. A bill with a vendor reference
                        // becomes a Vendor list event, handled with its own ticket inside
                        // AddOrModifyEvent. Either way the method returns here, and the finally
                        // block still closes this method's ticket.
                        IBillRetList list = (IBillRetList)detail;
                        if (list.GetAt(0) != null)
                        {
                            if (
                                list.GetAt(0).VendorRef != null &&
                                list.GetAt(0).VendorRef.ListID != null)
                            {
                                listId = list.GetAt(0).VendorRef.ListID.GetValue();

                                AddOrModifyEvent(QBTableType.Vendor.ToString(), listId, companyFile, xml);
                                return;
                            }
                            else
                                return;
                        }
                    }

                    BasicOutputAddress modifiedAddress = null;
                    // These three keys identify the account context for both the logon and the
                    // dialog.
                    long customerPk = company.CustomerInfo.PrimaryKey;
                    long storePk = company.Store.PrimaryKey;
                    long companyPk = company.ParentCompany.PrimaryKey;

                    // Logs on only when the key triple differs from the last one that did not
                    // throw.
                    if ((lastCustomerPkLogin != customerPk || lastStorePkLogin != storePk || lastCompanyPkLogin != companyPk))
                    {
                        // A failed logon here is only logged, with no prompt for new credentials.
                        // The cached keys stay unchanged, so the next event tries again.
                        TalmeRiaProxy intProxy = new TalmeRiaProxy();
                        intProxy.Host = Constants.Host;
                        try
                        {
                            intProxy.SetLogOn(JobControl.Settings.Username,
                                JobControl.Settings.Password, customerPk,
                                storePk, companyPk);

                            //i'm assuming this has completed successfully if we get here w/o exception
                            lastCustomerPkLogin = customerPk;
                            // Store and company keys are updated together with the customer key,
                            // so the triple always describes one logon.
                            lastStorePkLogin = storePk;
                            lastCompanyPkLogin = companyPk;
                        }
                        catch (Exception e)
                        {
                            Logs.Logger.LogException(e);
                        }
                    }
                    // The description tells the user which address is shown. For example, an
                    // invoice shipping pass appends " Shipping Address" to the invoice type name.
                    string description = type;
                    if (isShipping)
                        description += " Shipping Address";
                    else
                        description += " Billing Address";

                    // -1 is passed as the list key because a transaction address belongs to no
                    // address list. A null result (cancel, a dialog error or no original address)
                    // ends the event with no write.
                    modifiedAddress = ValidateInteractiveAddress(originalAddress, -1,
                            customerPk, storePk, companyPk, description);
                    if (modifiedAddress == null)
                        return;


                    try
                    {
                        Logs.Logger.LogFine("Building mod request");
                        // Clears the query from the shared ticket so that the next DoRequestsNow
                        // sends only the Mod.
                        request.ClearRequests();

                        // Each Mod gets the TxnID and the EditSequence read earlier, then the
                        // billing or shipping block is filled by QbAddressFromBasic. An estimate
                        // always writes its billing block.
                        if (type == QBTableType.Invoice.ToString())
                        {
                            IInvoiceMod mod = request.AppendInvoiceModRq();
                            mod.EditSequence.SetValue(editSeq);
                            mod.TxnID.SetValue(id);

                            if (isShipping)
                                QbAddressFromBasic(mod.ShipAddress, modifiedAddress);
                            else
                                QbAddressFromBasic(mod.BillAddress, modifiedAddress);
                        }
                        else if (type == QBTableType.SalesReceipt.ToString())
                        {
                            ISalesReceiptMod mod = request.AppendSalesReceiptModRq();
                            mod.EditSequence.SetValue(editSeq);
                            mod.TxnID.SetValue(id);

                            if (isShipping)
                                QbAddressFromBasic(mod.ShipAddress, modifiedAddress);
                            else
                                QbAddressFromBasic(mod.BillAddress, modifiedAddress);
                        }
                        else if (type == QBTableType.Estimate.ToString())
                        {
                            IEstimateMod mod = request.AppendEstimateModRq();
                            mod.EditSequence.SetValue(editSeq);
                            mod.TxnID.SetValue(id);
                            QbAddressFromBasic(mod.BillAddress, modifiedAddress);
                        }
                        else if (type == QBTableType.SalesOrder.ToString())
                        {
                            ISalesOrderMod mod = request.AppendSalesOrderModRq();
                            mod.EditSequence.SetValue(editSeq);
                            mod.TxnID.SetValue(id);

                            if (isShipping)
                                QbAddressFromBasic(mod.ShipAddress, modifiedAddress);
                            else
                                QbAddressFromBasic(mod.BillAddress, modifiedAddress);
                        }
                        else if (type == QBTableType.CreditMemo.ToString())
                        {
                            ICreditMemoMod mod = request.AppendCreditMemoModRq();
                            mod.EditSequence.SetValue(editSeq);
                            mod.TxnID.SetValue(id);

                            if (isShipping)
                                QbAddressFromBasic(mod.ShipAddress, modifiedAddress);
                            else
                                QbAddressFromBasic(mod.BillAddress, modifiedAddress);
                        }

                        // A non-zero status on the Mod is only logged; the customer-copy check
                        // below still runs.
                        response = RequestManager.DoRequestsNow(ticket);
                        if (response.ResponseList.GetAt(0).StatusCode != 0)
                        {
                            int resultStatus = response.ResponseList.GetAt(0).StatusCode;
                            string resultSeverity = response.ResponseList.GetAt(0).StatusSeverity;
                            string resultMessage = response.ResponseList.GetAt(0).StatusMessage;
                            Logs.Logger.LogBadStatusCode(resultStatus, resultSeverity, resultMessage);
                        }

                        // Cleared again so that only the optional customer update goes out on this
                        // ticket.
                        request.ClearRequests();
                        //find out what corresponding list we will compare to, and the address list itself
                        bool countsAsCustomerList = false;
                        QBListType listToCompareTo = QBListType.AnyCustomer;
                        // The customer-copy step applies only when the company integrates the list
                        // that matches listType. The key strings are the same ones Inform uses
                        // when it fans out customer list events.
                        List<UserMapping> customerMappings = null;
                        if (listType == QBTableType.CustomerBilling.ToString() &&
                            company.Lists.ContainsKey("Customer Billing"))
                        {
                            listToCompareTo = QBListType.CustomerBilling;
                            customerMappings = company.Lists["Customer Billing"].UserMappings;
                            countsAsCustomerList = true;
                        }
                        else if (listType == QBTableType.CustomerShipping.ToString() &&
                          company.Lists.ContainsKey("Customer Shipping"))
                        {
                            listToCompareTo = QBListType.CustomerShipping;
                            customerMappings = company.Lists["Customer Shipping"].UserMappings;
                            countsAsCustomerList = true;
                        }

                        if (countsAsCustomerList)
                        {
                            // Reads the customer's current address from the matching list so it
                            // can be compared with the address just written to the transaction.
                            BasicAddress customerAddress = GetByListId(listToCompareTo, listId, customerMappings);
                            //if the name and address are the same, ignore, otherwise, update customer records
                            if (customerAddress != null)
                            {
                                //first match Foreign Id and Userdata2, otherwise user mapping might not get applied
                                modifiedAddress.ForeignId = listId;
                                // Marks the address before it is sent with the customer update.
                                modifiedAddress.TempDevField = "OVERRIDE";
                                modifiedAddress.Inputs.ForeignId = listId;
                                modifiedAddress.Userdata2 = customerAddress.Userdata2;
                                modifiedAddress.Inputs.Userdata2 = customerAddress.Userdata2;
                                //set modifiedAddress.Lastline based on those 3 components
                                modifiedAddress.Lastline = modifiedAddress.City + " " + modifiedAddress.State + " " + modifiedAddress.ZipCode;
                                // The comparison uses the ToString form of both addresses, so any
                                // difference in a field included there triggers the prompt. Both
                                // forms are logged at verbose level as Addr1 and Addr2.
                                string strCustomerBasicAddress = customerAddress.ToString();
                                string strOutputBasicAddress = modifiedAddress.ToString();
                                Logs.Logger.LogVerbose("Addr1" + Environment.NewLine + strCustomerBasicAddress);
                                Logs.Logger.LogVerbose("Addr2" + Environment.NewLine + strOutputBasicAddress);
                                if (!strCustomerBasicAddress.Equals(strOutputBasicAddress))
                                {
                                    // The prompt is owned by the main window of the first QBW32
                                    // process. If the window handle is rejected with "The handle
                                    // is invalid", the loop tries again. From the eleventh attempt
                                    // on, the message box is shown with no owner. Any other
                                    // Win32Exception is rethrown.
                                    bool retryCommonDialogs;
                                    int commonDialogsRetryCount = 0;
                                    System.Windows.Forms.DialogResult cdrResult = System.Windows.Forms.DialogResult.No;

                                    do
                                    {
                                        cdrResult = System.Windows.Forms.DialogResult.No;
                                        retryCommonDialogs = false;

                                        //get Main QBW32 window.  If its not available, that means the dialog should not have been shown to the user
                                        Process[] processes = Process.GetProcessesByName("QBW32");
                                        // With no QBW32 process the loop ends with the answer
                                        // still No, so no customer update is made.
                                        if (processes.Length != 0)
                                        {
                                            IntPtr mainWindowHandle = processes[0].MainWindowHandle;
                                            // Only the window handle value is kept; the process
                                            // objects are disposed before the dialog is shown.
                                            foreach (Process p in processes) { if (p != null) { p.Dispose(); } }


                                            try
                                            {
                                                string confirmMessage = "This " + type + " is linked to a " + listType + ". Would you like to copy the address into the related " + listType + " record?";

                                                string confirmTitle = @"Copy DAQI Changes?";

                                                // Count example: each invalid-handle failure adds
                                                // one. After ten failures the count is 10, which
                                                // fails this test and switches to the unowned
                                                // overload.
                                                if (commonDialogsRetryCount < 10)
                                                {
                                                    cdrResult = MessageBox.Show(
                                                        new WindowWrapper(mainWindowHandle),
                                                         confirmMessage,
                                                         confirmTitle, MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Question);
                                                }
                                                else
                                                {
                                                    cdrResult = MessageBox.Show(
                                                        confirmMessage,
                                                        confirmTitle, MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Question);
                                                }
                                            }
                                            catch (Win32Exception win32ex)
                                            {
                                                if (win32ex.Message.Equals("The handle is invalid"))
                                                {
                                                    //try again
                                                    retryCommonDialogs = true;
                                                    // Other message texts go to the rethrow below and
                                                    // leave the handler through Inform's general catch.
                                                    commonDialogsRetryCount++;
                                                }
                                                else
                                                    throw;
                                            }
                                        }
                                    }
                                    while (retryCommonDialogs);
                                    // Only Yes continues: the customer update is appended for the
                                    // billing or shipping side and sent on the same ticket.
                                    if (cdrResult == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        AddressListSettings customerListDetail = null;
                                        switch (listToCompareTo)
                                        {
                                            case QBListType.CustomerBilling:
                                                AddressMaker.AppendCustomerUpdate(modifiedAddress, request, CustomerType.Billing);
                                                customerListDetail = company.Lists["Customer Billing"];
                                                break;
                                            case QBListType.CustomerShipping:
                                                AddressMaker.AppendCustomerUpdate(modifiedAddress, request, CustomerType.Shipping);
                                                customerListDetail = company.Lists["Customer Shipping"];
                                                break;
                                        }
                                        RequestManager.DoRequestsNow(ticket);
                                        // The web-service post needs the list key. The customer is
                                        // read again by ForeignId, which was set to the
                                        // transaction's customer ListID above, so the post sends
                                        // the address as the company file now stores it.
                                        if (customerListDetail != null)
                                            if (customerListDetail.ListPk.HasValue)
                                            {
                                                BasicAddress newCustomerAddress = GetByListId(listToCompareTo, modifiedAddress.ForeignId, customerListDetail.UserMappings);
                                                if (newCustomerAddress != null)
                                                    UpdateListdetailAsync(customerListDetail.ListPk.Value, company.CustomerInfo.PrimaryKey, newCustomerAddress);
                                            }
                                    }//if answer was yes

                                }//if addresses do no compare
                            }//if customerAddressList was obtained
                        }//skip if list not being integrated
                    }
                    catch (UnanticpatedStatusCodeException e)
                    {
                        // Status errors from GetByListId or the customer update end the event
                        // after logging; the ticket is still closed by the outer finally block.
                        Logs.Logger.LogBadStatusCode(e.Response.StatusCode,
                          e.Response.StatusSeverity.ToString(),
                          e.Response.StatusMessage);
                    }
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException is treated as an expected way to end the event and is
                    // logged only at fine level.
                    Logs.Logger.LogFine("Caught anticipated ArgumentException " + ex.Message);
                }
            }
            finally
            {
                // Runs on every exit, including the early returns for a Bill, a missing address or
                // a cancelled dialog.
                RequestManager.CloseTicket(ticket);
            }

        }

        /// <summary>
        /// Handles one list record for one integrated address list, where type is the list settings
        /// key. It reads the record by ListID, logs on (prompting for credentials if the logon is
        /// rejected), shows the dialog with the list's key, and writes the confirmed address back
        /// through the AddressMaker builder for the list type. When the list has no key yet,
        /// ListNotInitializedException starts a lookup of the key by name and the dialog is shown
        /// anyway. After the write, the record is read again and posted to the web service in the
        /// background.
        /// </summary>
        private void AddOrModifyEvent(
            string type, string id, string companyFile, string xml)
        {
            AddressListSettings list = null;
            CompanySettings company = null;

            company = (CompanySettings)JobControl.Settings.Companies[companyFile.ToLower()];
            if (company == null)
                return;

            // The settings key is the event type as passed in, such as "Customer Billing" or
            // "Other" from Inform, or the Vendor type name from a Bill.
            string key = type;

            // Lists the company does not integrate are dropped here, before any QBFC query is
            // made.
            if (!company.Lists.ContainsKey(key))
            {
                Logs.Logger.LogFine("Dropped event for " +type.ToString() + " is not set to integrate");
                return;
            }
            list = company.Lists[key];

            try
            {
                //find matching address
                QBListType listType = QBAddressList.GetListType(list.Name);
                // GetByListId opens and closes its own ticket. Exceptions it throws here, other
                // than ArgumentException, go up to Inform's handlers.
                BasicAddress address = GetByListId(listType, id, list.UserMappings);

                BasicOutputAddress answers = null;

                try
                {
                    if (address == null)
                    {
                        Logs.Logger.LogFine("Address is null");
                        return;
                    }

                    Logs.Logger.LogFine("Validating address for " + key);
                    long customerPk = company.CustomerInfo.PrimaryKey;
                    long storePk = company.Store.PrimaryKey;
                    long companyPk = company.ParentCompany.PrimaryKey;

                    //prompt user
                    if ((lastCustomerPkLogin != customerPk || lastStorePkLogin != storePk || lastCompanyPkLogin != companyPk))
                    {
                        TalmeRiaProxy intProxy = new TalmeRiaProxy();
                        intProxy.Host = Constants.Host;
                        // Logon loop: a rejected login asks the Monitor for new credentials and
                        // tries again, and a refusal abandons the event. Any other exception is
                        // logged and ends the loop, and processing goes on without updating the
                        // cached keys.
                        bool done = false;
                        do
                        {
                            done = false;
                            try
                            {
                                intProxy.SetLogOn(JobControl.Settings.Username, JobControl.Settings.Password, customerPk, storePk, companyPk);
                                done = true;
                                lastCustomerPkLogin = customerPk;
                                lastStorePkLogin = storePk;
                                lastCompanyPkLogin = companyPk;
                            }
                            catch (LoginException)
                            {
                                Logs.Logger.Log("Invalid login for '" + JobControl.Settings.Username + "'! Requesting user credentials");
                                if (!Monitor.RequestValidation())
                                {
                                    Logs.Logger.Log("User canceled login.");
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logs.Logger.LogException(ex);
                                done = true;
                            }
                        } while (!done);
                    }
                    // A list without a key is first looked up on the service by its name.
                    if (list.ListPk == null)
                        throw new ListNotInitializedException();
                    // ListPk is known to be non-null here because of the check above.
                    long listPk = (long)list.ListPk;
                    answers = ValidateInteractiveAddress(address, listPk,
                        customerPk, storePk, companyPk, key);
                }
                catch (ListNotInitializedException)
                {
                    // Recovery path: listPk stays -1 unless the service returns a key, and the
                    // dialog is shown in either case.
                    long customerPk = company.CustomerInfo.PrimaryKey;
                    long storePk = company.Store.PrimaryKey;
                    long companyPk = company.ParentCompany.PrimaryKey;
                    ServicesProxy servicesProxy = ServicesProxy.GetProxy(
                        JobControl.Settings.Username, JobControl.Settings.Password);
                    long listPk = -1;
                    //query to see if required data is available in ddb
                    try
                    {
                        // The service stores the list under the company name and the list name
                        // joined by an underscore, for example "Main_Vendor".
                        string listName = list.CompanySettings.CompanyName + "_" + list.Name;
                        ListRecord tempList = new ListRecord();
                        tempList.customerid = customerPk;
                        tempList.b4addresslistname = listName;
                        // The finder's result replaces tempList, so the fields read below come
                        // from the service response.
                        tempList = servicesProxy.List.findEntity(tempList, "findByCustomeridListName");
                        if (tempList.listpk != null)
                        {
                            listPk = (long)tempList.listpk;
                            Logs.Logger.LogFine("Listpk found for list " + listName + " listpk saved as " + listPk);
                            // Cached list information is cleared before the new key is stored.
                            // Later events then take the normal path with this key.
                            list.ClearCachedInfo();
                            list.SetListPk(listPk);
                        }
                        // The error flag is logged whether or not a key was found.
                        if (tempList.error) { Logs.Logger.Log("findByCustomeridListName Error: " + tempList.errormessage + Environment.NewLine + tempList.errormsg); }
                    }
                    catch (ObjectNotFoundException ex) { Logs.Logger.LogException(ex); }
                    catch (MultipleResponseException ex) { Logs.Logger.LogException(ex); }
                    catch (Exception ex)
                    {
                        // Finder errors that start with this text are only logged. Any other
                        // failure is also emailed with the customer key and list name.
                        if (ex.Message.StartsWith("javax.ejb.FinderException: Single object finder returned"))
                            Logs.Logger.LogException(ex);
                        else
                        {
                            Logs.Logger.LogException(ex);
                            Logs.LogManager.EmailException(ex, "Error looking up listpk by name", JobControl.Settings.Username,
                                "customerpk " + customerPk + "\r\n Name " + list.Name);
                        }
                    }

                    answers = ValidateInteractiveAddress(address, listPk,
                        customerPk, storePk, companyPk, key);
                }

                // Null answers mean the user cancelled, the dialog failed, or
                // ValidateInteractiveAddress rejected the input.
                if (answers == null)
                {
                    Logs.Logger.LogFine("Answers are null for event " + xml);
                    return;
                }

                try
                {
                    // This ticket passes an empty company-file argument, as GetByListId does, and
                    // runs on the session Inform connected.
                    string ticket = "InteractiveTicket" + DateTime.UtcNow.Ticks;
                    try
                    {
                        IMsgSetRequest request;

                        request = RequestManager.OpenTicket(ticket, null, "");
                        if (address != null)
                        {
                            // ForeignId and Userdata2 come from the record read from the company
                            // file, replacing the ForeignId the dialog returned.
                            answers.ForeignId = address.ForeignId;
                            answers.Userdata2 = address.Userdata2;
                            answers.Inputs.Userdata2 = address.Userdata2;
                            // Each list type selects its update builder, and AnyCustomer updates
                            // both customer address kinds. A list type with no case here appends
                            // nothing.
                            switch (listType)
                            {
                                case QBListType.CustomerBilling:
                                    AddressMaker.AppendCustomerUpdate(
                                        answers, request, CustomerType.Billing);
                                    break;
                                case QBListType.CustomerShipping:
                                    AddressMaker.AppendCustomerUpdate(
                                        answers, request, CustomerType.Shipping);
                                    break;
                                case QBListType.AnyCustomer:
                                    AddressMaker.AppendCustomerUpdate(
                                        answers, request, CustomerType.Both);
                                    break;
                                case QBListType.Employee:
                                    AddressMaker.AppendEmployeeUpdate(
                                        answers, request);
                                    break;
                                case QBListType.OtherName:
                                    AddressMaker.AppendOtherNameUpdate(
                                        answers, request);
                                    break;
                                case QBListType.Vendor:
                                    AddressMaker.AppendVendorUpdate(
                                        answers, request);
                                    break;
                            }

                            RequestManager.DoRequestsNow(ticket);

                            // The key may have been set moments earlier by the recovery path.
                            // Without a key, the web-service post is skipped.
                            if (list.ListPk != null)
                            {
                                //get original address list item
                                address = GetByListId(listType, id, list.UserMappings);
                                if (address != null)
                                    UpdateListdetailAsync(list.ListPk.Value,
                                        list.CompanySettings.CustomerInfo.PrimaryKey, address);
                            }
                        }
                    }
                    finally
                    {
                        RequestManager.CloseTicket(ticket);
                    }
                }
                catch (UnanticpatedStatusCodeException e)
                {
                    // Status errors from the write or the reread end the event after logging; the
                    // finally block above has already closed the ticket.
                    Logs.Logger.LogBadStatusCode(e.Response.StatusCode,
                      e.Response.StatusSeverity.ToString(),
                      e.Response.StatusMessage);
                }

            }
            catch (ArgumentException ex)
            {
                // Expected ArgumentExceptions from any step in this method end the event quietly.
                Logs.Logger.LogFine("Caught anticipated ArgumentException " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the address dialog and returns the user's corrected address, or null. When called
        /// off the UI thread it re-enters itself through the Monitor's Invoke, which blocks until
        /// the dialog closes. It returns null when the Monitor is disposed, the address is null,
        /// the dialog reports an error, the result is not OK, or an ArgumentException occurs.
        /// </summary>
        private BasicOutputAddress ValidateInteractiveAddress(
            BasicAddress address, long listPk, long customerPk, long storePk,
            long companyPk, string description)
        {
            if (!Monitor.GetInstance().IsDisposed)
            {

                if (Monitor.GetInstance().InvokeRequired)
                {
                    // The arguments are passed in the delegate's parameter order; a mismatch would
                    // fail at run time rather than at compile time.
                    return (BasicOutputAddress)Monitor.GetInstance().Invoke(new ValidateInteractiveHandler(
                    ValidateInteractiveAddress), new object[] {
                    address,
                    listPk,
                    customerPk,
                    storePk,
                    companyPk,
                    description});
                }
                else
                {
                    if (address != null)
                    {
                        CheckAddress interactive;
                        try
                        {
                            // The dialog receives the logon credentials, the address, the list and
                            // account keys, the caption text and the developer-mode flag.
                            interactive = new CheckAddress(
                           JobControl.Settings.Username,
                           JobControl.Settings.Password,
                           address,
                           listPk,
                           customerPk,
                           storePk,
                           companyPk,
                           description,
                           UserSettings.Settings.DeveloperMode
                           );

                            // The dialog is disposed after its fields are read, on every path out
                            // of this block.
                            using (interactive)
                            {
                                DialogResult answer = interactive.ShowDialog();

                                // The error check runs before the dialog result, so a dialog that
                                // closes with OK but also reports an error still returns null.
                                if (interactive.Error != null)
                                {
                                    Logs.Logger.LogException(interactive.Error);
                                    Logs.Notifier.ShowMessage(Errors.DAQIInteractiveError,
                                        GetFriendlyErrorMessage(interactive.Error),
                                        Logs.ToolTipType.Fatal);

                                    Logs.LogManager.EmailException(
                                        interactive.Error, "Interactive Failure",
                                        UserSettings.Settings.Username);
                                    return null;
                                }
                                else if (answer == DialogResult.OK)
                                {
                                    // The result starts from the original address and then takes
                                    // every editable field from the dialog. NameInputParsedInd is
                                    // set when any name part differs from Utils.StringEmptyOrNull,
                                    // which tells QbAddressFromBasic to build the name line from
                                    // the parts.
                                    BasicOutputAddress validated = new BasicOutputAddress(address);
                                    if ((interactive.FirstName != Utils.StringEmptyOrNull) || (interactive.MiddleName != Utils.StringEmptyOrNull) || (interactive.LastName != Utils.StringEmptyOrNull))
                                    { validated.NameInputParsedInd = true; }
                                    validated.DeliveryLine1 = interactive.DeliveryLine1;
                                    validated.DeliveryLine2 = interactive.DeliveryLine2;
                                    validated.ForeignId = interactive.ForeignId;
                                    validated.First = interactive.FirstName;
                                    validated.Middle = interactive.MiddleName;
                                    validated.Last = interactive.LastName;
                                    validated.RecipientOrFirm = interactive.FirmOrRecipient;
                                    validated.UnparsedName = interactive.UnparsedName;
                                    validated.City = interactive.City;
                                    validated.State = interactive.State;
                                    validated.ZipCode = interactive.Zip;
                                    // Userdata and Userdata2 are taken from the original address,
                                    // not from the dialog.
                                    validated.Userdata2 = address.Userdata2;
                                    validated.Userdata = address.Userdata;
                                    return validated;
                                }
                            }
                        }
                        catch (ArgumentException exception)
                        {
                            // Constructing or using the dialog can raise ArgumentException; it is
                            // logged and the method returns null.
                            Logs.Logger.Log("Didn't interactively edit entity: " +
                                exception.Message);
                        }
                    }
                }
                return null;
            }

            return null;
        }
        #endregion helperFunctions

        #region Public Interface

        /// <summary>
        /// Reads one list record by ListID and turns it into a BasicAddress. The customer list
        /// types query customers, and other list types query their own entity. The response is
        /// converted to XML and parsed by AddressMaker together with its Detail. A zero status
        /// gives a parsed address or null, statuses 1 and 3391 give null, 3260 throws
        /// InsufficientPermissionsException, and any other status throws
        /// UnanticpatedStatusCodeException. Any exception is tagged with diagnostic data and
        /// rethrown.
        /// </summary>
        public BasicAddress GetByListId(
            QBListType listType, string listId, List<UserMapping> userMappings)
        {
            BasicAddress parsedAdd = null;
            string ticketName = GetType() + ".GetByListId" + DateTime.UtcNow.Ticks;
            try
            {
                IMsgSetRequest request;

                request = RequestManager.OpenTicket(ticketName, null, "");
                // List types not in the switch return null; the finally block still closes the
                // ticket.
                EntityQueryType qtype = EntityQueryType.Other;

                switch (listType)
                {
                    case QBListType.CustomerBilling:
                    case QBListType.CustomerShipping:
                    case QBListType.AnyCustomer:
                        qtype = EntityQueryType.Customer;
                        break;
                    case QBListType.Employee:
                        qtype = EntityQueryType.Employee;
                        break;
                    case QBListType.OtherName:
                        qtype = EntityQueryType.Other;
                        break;
                    case QBListType.Vendor:
                        qtype = EntityQueryType.Vendor;
                        break;
                    default:
                        return null;
                }

                // EntityQuery appends the query for the chosen entity kind to this ticket's
                // request set.
                EntityQuery qbfc5Request = new EntityQuery(qtype,request);
                qbfc5Request.OwnerIDList.Add("0");
                qbfc5Request.listQuery.ListIDList.Add(listId);

                IMsgSetResponse response = RequestManager.DoRequestsNow(ticketName);

                //Convert the response to an xmlDocument
                string xml = response.ToXMLString();
                // The XML form is built for every response, before the status check, and is passed
                // to AddressMaker alongside the typed Detail.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);
                XPathNavigator responseXml = xmlDoc.CreateNavigator();

                // Only one request was sent, so its response is at index 0.
                IResponse resp = response.ResponseList.GetAt(0);
                if (resp.StatusCode == 0)
                {

                    try
                    {
                        BasicAddress[] parsedAddresses = null;
                        // AnyCustomer has no case here, so parsedAddresses stays null and the
                        // method returns null for it.
                        switch (listType)
                        {
                            case QBListType.CustomerBilling:
                                parsedAddresses = AddressMaker.MakeCustomerAddresses(resp.Detail, responseXml, userMappings, CustomerType.Billing);
                                break;
                            case QBListType.CustomerShipping:
                                parsedAddresses = AddressMaker.MakeCustomerAddresses(resp.Detail, responseXml, userMappings, CustomerType.Shipping);
                                break;
                            case QBListType.Employee:
                                parsedAddresses = AddressMaker.MakeEmployeeAddresses(resp.Detail, responseXml, userMappings);
                                break;
                            case QBListType.OtherName:
                                parsedAddresses = AddressMaker.MakeOtherNameAddresses(resp.Detail, responseXml, userMappings);
                                break;
                            case QBListType.Vendor:
                                parsedAddresses = AddressMaker.MakeVendorAddresses(resp.Detail, responseXml, userMappings);
                                break;
                        }

                        if (parsedAddresses != null)
                        {
                            //get "best" address if multiple results for a billing/shipping list were returned
                            if (listType == QBListType.CustomerShipping || listType == QBListType.CustomerBilling)
                            {
                                // A customer can yield addresses for both kinds, and Userdata8
                                // tags each one. The first address tagged "Billing" or "Shipping"
                                // that matches the requested list is chosen; if none matches, the
                                // result is null.
                                foreach (BasicAddress addy in parsedAddresses)
                                {
                                    if (addy != null)
                                    {
                                        if ((addy.Userdata8 == "Billing" && listType == QBListType.CustomerBilling) ||
                                            (addy.Userdata8 == "Shipping" && listType == QBListType.CustomerShipping))
                                        {
                                            parsedAdd = addy;
                                            break;
                                        }
                                    }
                                }

                            }
                            else
                                //should only return one
                                parsedAdd = parsedAddresses[0];
                        }
                    }
                    catch (AddressParserException e)
                    {
                        // A parse failure is logged and gives a null result, not an exception.
                        Logs.Logger.LogException(e);
                    }
                    request.ClearRequests();
                }
                else if (resp.StatusCode == 1)
                {
                    return null;
                }
                else if (resp.StatusCode == 3391)
                {
                    return null;
                }
                else if (resp.StatusCode == 3260)
                {
                    // The message names the list type that could not be read; Inform shows it only
                    // when verbose logging is on.
                    string message = string.Format(Resources.Errors.InsufficientPermissionsDetail, listType);
                    throw new InsufficientPermissionsException(message);
                }
                else
                    throw new UnanticpatedStatusCodeException(resp);

                return parsedAdd;
            }
            catch(Exception e)
            {
                // Diagnostic entries are added to the exception's Data under keys prefixed with
                // this class and method, for example the key ending in ".listid".
                if(e.Data != null)
                {
                    string key = GetType().ToString() + ".GetByListId.";
                    if(parsedAdd != null)
                        e.Data.Add(key+"address",parsedAdd.ToString());
                    else
                        e.Data.Add(key+"address","null");
                    e.Data.Add(key+"listid", listId);
                    e.Data.Add(key+"listtype", listType.ToString());
                }
                // The bare throw keeps the original stack trace.
                throw;
            }
            finally
            {
                // Closes the ticket on every path, including the early null returns and any
                // exception.
                RequestManager.CloseTicket(ticketName);
            }
        }
        #endregion Public Interface

        #region threadedFunctions
        /// <summary>
        /// Delegate used to run Inform asynchronously through BeginInvoke.
        /// </summary>
        private delegate void InformEvent(string xml);
        /// <summary>
        /// Processes one event. It drops the event if the program is exiting, interactive mode is
        /// off, or another event is running. Otherwise it reads the type, operation, ID and company
        /// path from the XML, connects to that company file, and dispatches to the list or
        /// transaction handler. The connection is closed in every case. Errors are logged by kind,
        /// and unexpected ones are also shown to the user and emailed.
        /// </summary>
        private void Inform(string xml)
        {
            if (JobControl.State == SynchState.Exiting)
            {
                Logs.Logger.Log("Dropping interactive event, DAQI is exiting.");
                return;
            }
            if (!UserSettings.Settings.InteractiveEnabled)
            {
                Logs.Logger.Log("Interactive is disabled, event dropped");
                return;
            }
            // ownsEvent makes sure only the call that set the flag clears it. A dropped call
            // leaves the running event's flag alone.
            bool ownsEvent = false;
            try
            {
                try
                {
                    //drop event if one is already in process
                    lock (eventInProgressLock)
                    {
                        // The test and the set happen under the same lock, so two events can never
                        // both claim the flag.
                        if (eventInProgress == false)
                        {
                            eventInProgress = true;
                            ownsEvent = true;
                        }
                        else
                        {
                            Logs.Logger.LogFine("Dropped event, another event is in progress");
                            // This return still passes through the outer finally block, where
                            // ownsEvent is false.
                            return;
                        }
                    }

                    Logs.Logger.LogFine("Received QBEvent");
                    Logs.Logger.Log(xml);
                    //parse event
                    QBEventType eventType = QBEventType.None;
                    string id = "";
                    string type = "";
                    string operation = "";
                    string companyFile = "";

                    // Walks every node of the event. List and transaction element names write to
                    // the same variables, and a later element with the same name overwrites an
                    // earlier one.
                    using (XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(xml)))
                    {
                        reader.Read();

                        while (reader.Read())
                        {
                            reader.MoveToElement();
                            if (reader.Name == "ListEventType")
                            {
                                type = reader.ReadString();
                                eventType = QBEventType.List;
                            }
                            else if (reader.Name == "TxnEventType")
                            {
                                type = reader.ReadString();
                                eventType = QBEventType.Txn;

                            }
                            else if (reader.Name == "ListEventOperation" ||
                                reader.Name == "TxnEventOperation")
                            {
                                operation = reader.ReadString();
                            }
                            else if (reader.Name == "ListID" ||
                                reader.Name == "TxnID")
                            {
                                id = reader.ReadString();
                            }
                            else if (reader.Name == "CompanyFilePath")
                            {
                                companyFile = reader.ReadString();
                            }
                        }
                    }

                    try
                    {
                        QBSessionManager session;
                        // The connection is opened before the company check, so the finally block
                        // below closes it even when the event is dropped.
                        Synchronizer.Connect(companyFile, ENOpenMode.omDontCare, out session);

                        CompanySettings company = null;
                        // Uses the same lowercased-path lookup as both handlers.
                        company = (CompanySettings)JobControl.Settings.Companies[companyFile.ToLower()];
                        if (company == null)
                        {
                            Logs.Logger.LogFine("Dropped event, the company (" + companyFile + ") is not integrated");
                            return;
                        }
                        if (eventType == QBEventType.List)
                        {

                            string type1 = null, type2 = null;
                            // Maps the event's list type to settings keys. A customer fans out to
                            // the billing and shipping lists, each handled separately with its own
                            // dialog. OtherName maps to "Other", and unknown types are ignored.
                            switch (type)
                            {
                                case "Customer":
                                    type1 = "Customer Billing";
                                    type2 = "Customer Shipping";
                                    break;
                                case "Employee":
                                    type1 = "Employee";
                                    break;
                                case "Vendor":
                                    type1 = "Vendor";
                                    break;
                                case "OtherName":
                                    type1 = "Other";
                                    break;
                                default:
                                    //unsupported type
                                    return;
                            }


                            // Only Add and Modify are handled; other operations fall through with
                            // no action.
                            switch (operation)
                            {
                                case "Add":
                                case "Modify":
                                    AddOrModifyEvent(type1, id, companyFile, xml);
                                    if (type2 != null)
                                        AddOrModifyEvent(type2, id, companyFile, xml);
                                    break;
                            }
                        }
                        else if (eventType == QBEventType.Txn)
                        {
                            bool hasShipAddress = false;
                            // Types that carry a ship address get a billing pass and then a
                            // shipping pass, each with its own ticket and dialog; the goto shares
                            // the call code. For example, a modified invoice calls
                            // AddOrModifyTxnEvent first with false and then with true. Bill and
                            // Estimate get only the billing pass.
                            switch (type)
                            {
                                //transactions can all behave in a way we know, now
                                //even their relationship to shipping addresses
                                case QBTableType.SalesOrder:
                                case QBTableType.SalesReceipt:
                                case QBTableType.CreditMemo:
                                case QBTableType.Invoice:
                                    hasShipAddress = true;
                                    goto case QBTableType.Bill;
                                case QBTableType.Bill:
                                case QBTableType.Estimate:
                                    AddOrModifyTxnEvent(type, false, id, companyFile, xml);
                                    if (hasShipAddress)
                                        AddOrModifyTxnEvent(type, true, id, companyFile, xml);
                                    break;
                                default:
                                    //unsupported type
                                    return;
                            }
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the block above, including the unsupported-type
                        // returns.
                        Synchronizer.Close();
                    }
                }
                catch (QBConnectionException ex)
                {
                    // Connection failures are only logged.
                    Logs.Logger.LogException(ex);

                }
                catch (InsufficientPermissionsException ex)
                {
                    // Permission errors are logged and shown only when verbose logging is on;
                    // otherwise they pass silently.
                    if (Logs.Logger.Verbose)
                    {
                        Logs.Logger.LogException(ex);
                        Logs.Notifier.ShowMessage(Errors.DAQIInteractiveError, ex.Message, Logs.ToolTipType.Error);
                    }

                }
                catch (Exception ex)
                {
                    // Any other failure is logged, shown as a fatal notice and emailed along with
                    // the event XML.
                    Logs.Logger.LogException(ex);
                    string message = string.Format("{0}  {1}", Resources.Errors.UnexepectedError, Resources.Errors.NoFurtherActionRequired);
                    Logs.Notifier.ShowMessage(Errors.DAQIInteractiveError, message, Logs.ToolTipType.Fatal);
                    Logs.LogManager.EmailException(ex, "Interactive Failure: InformEvent",
                        JobControl.Settings.Username, xml);
                }
            }
            finally
            {
                // Releases the flag only for the call that claimed it, so the next event can run
                // even after an exception.
                if (ownsEvent)
                {
                    lock (eventInProgressLock)
                    {
                        eventInProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once; Inform runs on a thread-pool thread, and EndInform completes the
        /// asynchronous call.
        /// </summary>
        public void InvokeEvent(string xml)
        {
            InformEvent ie = new InformEvent(Inform);
            ie.BeginInvoke(xml, new AsyncCallback(EndInform), ie);
        }


        private void EndInform(IAsyncResult result)
        {
            // EndInvoke completes the call started by BeginInvoke and rethrows any exception that
            // escaped Inform.
            InformEvent ie = (InformEvent)result.AsyncState;
            ie.EndInvoke(result);
        }
        #endregion

        #region Async GUI Requests
        /// <summary>
        /// Has the same signature as ValidateInteractiveAddress, so the Monitor can invoke it on
        /// the UI thread.
        /// </summary>
        private delegate TalmeRia.Core.BasicOutputAddress ValidateInteractiveHandler(
            TalmeRia.Core.BasicAddress address, long listPk, long customerPk,
            long storePk, long companyPk, string description);

        private delegate void UpdateListdetailHandler(long listPk, long customerPk, BasicAddress address);
        /// <summary>
        /// Posts an address to the web service as list-detail input for one list and customer.
        /// Every address field is copied into the filter, and the city, state and zip are joined
        /// into the last line, for example "Springfield IL 62701". The filter is sent through
        /// validateInteractive. The proxy uses the UserSettings credentials, and every failure is
        /// only logged.
        /// </summary>
        private void UpdateListdetail(long listPk, long customerPk, BasicAddress address)
        {
            try
            {

                WsPostalinputRecordFilter rtf = new WsPostalinputRecordFilter();
                // The Specified flags go with their values so that updateinputs and listpk are
                // included in the serialized request.
                rtf.updateinputs = true;
                rtf.updateinputsSpecified = true;
                rtf.userdata = address.Userdata;
                rtf.userdata2 = address.Userdata2;
                rtf.userdata3 = address.Userdata3;
                rtf.userdata4 = address.Userdata4;
                rtf.userdata5 = address.Userdata5;
                rtf.userdata6 = address.Userdata6;
                rtf.userdata7 = address.Userdata7;
                rtf.userdata8 = address.Userdata8;
                rtf.unparsednameinput = address.UnparsedName;
                rtf.firstnameinput = address.First;
                rtf.middlenameinput = address.Middle;
                rtf.lastnameinput = address.Last;
                rtf.firmorrecipientinput = address.RecipientOrFirm;
                rtf.deliveryaddressline1Input = address.DeliveryLine1;
                rtf.deliveryaddressline2Input = address.DeliveryLine2;
                rtf.lastlineinput = address.City + " " + address.State + " " + address.ZipCode;
                rtf.foreignid = address.ForeignId;
                rtf.listpk = listPk;
                rtf.listpkSpecified = true;
                rtf.customerpk = customerPk;
                ServicesProxy servicesProxy = ServicesProxy.GetProxy(
                    UserSettings.Settings.Username, UserSettings.Settings.Password);
                servicesProxy.PostML.validateInteractive(rtf.Record);
            }
            catch (Exception ex)
            {
                Logs.Logger.LogException(ex);
            }


        }

        /// <summary>
        /// Starts UpdateListdetail on a thread-pool thread and returns at once, so neither event
        /// handler waits for the service.
        /// </summary>
        private void UpdateListdetailAsync(long listPk, long customerPk, BasicAddress address)
        {
            UpdateListdetailHandler ul = new UpdateListdetailHandler(UpdateListdetail);
            ul.BeginInvoke(listPk, customerPk, address, new AsyncCallback(FinishedUpdateListdetailAsync), ul);
        }

        /// <summary>
        /// Completes the background post; any exception that escapes UpdateListdetail is caught
        /// here and logged.
        /// </summary>
        private void FinishedUpdateListdetailAsync(IAsyncResult result)
        {
            try
            {
                UpdateListdetailHandler ul = (UpdateListdetailHandler)result.AsyncState;
                ul.EndInvoke(result);
            }
            catch (Exception ex)
            {
                Logs.Logger.LogException(ex);

            }
        }
        #endregion

        #region Error Message Mapping
        /// <summary>
        /// Maps a dialog error to the text shown to the user. A WebException gets the
        /// server-communication message. A SoapHeaderException gets an unexpected communication
        /// error plus the "no further action" note. Every other exception gets the same generic
        /// unexpected-error pair.
        /// </summary>
        private string GetFriendlyErrorMessage(Exception e)
        {
            if (e is WebException)
                return Errors.ProblemCommunicatingWithServer;
            else if (e is SoapHeaderException)
            {
                //these are all about the same length so that they don't cause the window to be resized when switching errors
                return string.Format("{0}  {1}", Resources.Errors.UnexpectedErrorCommunicatingWithServer, Resources.Errors.NoFurtherActionRequired);
            }
            else if (e is InvalidOperationException)//out of sequence exception
            {
                return string.Format("{0}  {1}", Resources.Errors.UnexepectedError, Resources.Errors.NoFurtherActionRequired);
            }
            else
            {
                return string.Format("{0}  {1}", Resources.Errors.UnexepectedError, Resources.Errors.NoFurtherActionRequired);
            }
        }
        #endregion
    }
}
