using System;
using TalmeRia.Core;
using TalmeRia.Settings;
using System.Runtime.InteropServices;
using TalmeRia.Integration;
using TalmeRia.Exceptions;
using TalmeRia.Qbfc5;
using TalmeRia.Logs;
using System.Collections.Generic;
using System.Xml.XPath;
using Interop.QBFC6;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Creates QuickBooks employees from addresses, which must carry parsed name parts.
    /// </summary>
    class EmployeeImporter : QBImporter
    {
        public EmployeeImporter( string companyFileName, AddressListSettings listSettings )
            : base( companyFileName, listSettings, EntityQueryType.Employee )
        {
        }

        #region Overrides

        protected override bool CreateNew( BasicOutputAddress address )
        {
            Logger.LogFine( "EmployeeList.CreateNew" );
            
            // Once a list-limit response clears canCreateNew, every later record is skipped
            // without sending a request.
            if ( !canCreateNew )
            {
                ReportAddressSkipped( null, address, "Couldn't add address: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'" );
                return false;
            }
            
            string ticket = "CreateNewTicket" + this.ToString();
            IMsgSetRequest requestSet = RequestManager.OpenTicket( ticket, null, companyFileName );
            try
            {
                // The record is skipped only when all three parts are empty strings or all three
                // are null.
                if ( ((address.First == String.Empty) && (address.Middle == String.Empty) && (address.Last == String.Empty)) ||
                    ((address.First == null) && (address.Middle == null) && (address.Last == null)) )
                {
                    ReportAddressSkipped( null, address, "Could not create address with foreignid(" + address.ForeignId + ") does not have parsed name input.  Employee items REQUIRE parsed name input" );
                    return false;
                }

                string first = address.First;
                string middle = address.Middle;
                string last = address.Last;
                int attempts = 1;
                // Retries rename the last name. A null last name becomes "{1}", "{2}" and so on,
                // because null concatenates as empty.
                string originalLast = last;
                string lastToTry = last;
                bool retry = true;
                // The cuts run on every attempt, after the suffix is added, and the cut first and
                // middle names stay cut for later attempts. A middle name over 5 characters keeps
                // only its first letter.
                const int maxNameLength = 25;
                do
                {
                    if ( cancelRequested ) throw new CancelException();
                    last = lastToTry;
                    try
                    {
                        retry = false;
                        // Clearing first keeps one request in the set, so GetAt(0) is this add's
                        // response.
                        requestSet.ClearRequests();
                        IEmployeeAdd create = requestSet.AppendEmployeeAddRq();
                        if ( first != null && first.Length > maxNameLength )
                            first = first.Substring( 0, maxNameLength );
                        if ( middle != null && middle.Length > 5 )
                            middle = middle.Substring( 0, 1 );
                        if ( last != null && last.Length > maxNameLength )
                            last = last.Substring( 0, maxNameLength );
                        if ( first != null )
                            create.FirstName.SetValue( first );
                        if ( middle != null )
                            create.MiddleName.SetValue( middle );
                        if ( last != null )
                            create.LastName.SetValue( last );
                        create.EmployeeAddress.Addr1.SetValue( address.DeliveryLine1 );
                        create.EmployeeAddress.Addr2.SetValue( address.DeliveryLine2 );
                        create.EmployeeAddress.City.SetValue( address.City );
                        create.EmployeeAddress.State.SetValue( address.State );
                        create.EmployeeAddress.PostalCode.SetValue( address.ZipCode );

                        IMsgSetResponse responseSet = RequestManager.DoRequestsNow( ticket );
                        IResponse response = responseSet.ResponseList.GetAt( 0 );
                        if ( response.StatusCode == 0 )
                        {
                            IEmployeeRet ret = (IEmployeeRet)response.Detail;
                            // Order matters: the old foreign id moves to Inputs before ForeignId
                            // takes the new ListID.
                            address.Inputs.ForeignId = address.ForeignId;
                            address.ForeignId = ret.ListID.GetValue();

                            return true;
                        }
                        else
                        {
                            // Only 3100 and 3000 retry here. The limit comes from JobControl
                            // settings: with a limit of 3, "Lee", "Lee{1}" and "Lee{2}" are tried
                            // before the skip.
                            if ( response.StatusCode == 3100 || response.StatusCode == 3000 )
                            {
                                lastToTry = originalLast + "{" + attempts + "}";
                                attempts++;

                                if ( attempts > JobControl.Settings.DuplicateEntryLmit )
                                {
                                    string message = "Couldn't create record in QuickBooks, Too many new imports, currently " + attempts + ", share this name";
                                    ReportAddressSkipped( null, address, message );
                                    return false;
                                }
                                retry = true;
                            }
                            else if ( response.StatusCode == 3180 )
                            {
                                string skipMessage = "Couldn't create record in QuickBooks: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'";
                                ReportAddressSkipped( null, address, skipMessage );
                                canCreateNew = false;
                                return false;
                            }
                            else if ( response.StatusCode == 3090 )
                            {
                                string skipMessage = "Couldn't create record in QuickBooks: " + response.StatusMessage;
                                ReportAddressSkipped( null, address, skipMessage );
                                return false;
                            }
                            else
                            {
                                Exception ex = new UnanticpatedStatusCodeException( response );
                                // The else pairs with the inner test, so "null" is recorded only
                                // when Data exists and address is null.
                                if ( ex.Data != null ) if ( address != null )
                                        ex.Data.Add( "address", address.ToString() );
                                    else
                                        ex.Data.Add( "address", "null" );
                                throw ex;
                            }
                        }
                    }
                    catch ( COMException e )
                    {
                        Logger.LogException( e );
                        uint errorCode = (uint)e.ErrorCode;
                        // This is the same value as 0x80040304. The record is skipped and retry is
                        // still false, so the loop ends and false is returned below.
                        if ( errorCode == 2147746564 )
                        {
                            string skipMessage = "Couldn't create record in QuickBooks: String too long";
                            ReportAddressSkipped( null, address, skipMessage );
                        }
                        else
                        {
                            if ( e.Data != null ) if ( address != null )
                                    e.Data.Add( "address", address.ToString() );
                                else
                                    e.Data.Add( "address", "null" );
                            throw;
                        }
                    }
                }
                while ( retry );
            }
            finally
            {
                RequestManager.CloseTicket( ticket );
            }
            // Reached only after the string-too-long COM error.
            return false;
        }

        #region Make Address Methods
        protected override BasicAddress[] MakeAddresses( IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings )
        {
            return AddressMaker.MakeEmployeeAddresses( detail, xml, userMappings );
        }

        protected override BasicAddress MakeAddress( IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings )
        {
            return AddressMaker.MakeEmployeeAddress( detail, xml, userMappings );
        }
        #endregion

        protected override void AppendUpdate( BasicAddress address, IMsgSetRequest request )
        {
            AddressMaker.AppendEmployeeUpdate( address, request );
        }

        protected override void AddIncludedElement( IBSTRList includeRetList )
        {
            includeRetList.Add( "EmployeeAddress" );
        }
        #endregion
    }

}
