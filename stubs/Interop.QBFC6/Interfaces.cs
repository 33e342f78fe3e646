// Stands in for QuickBooks' QBFC 6 interop (Interop.QBFC6): the enums and interfaces the program uses.
using System;

namespace Interop.QBFC6
{
    public enum ENOpenMode { omDontCare = 2, omDoNotCare = omDontCare }
    public enum ENConnectionType { ctLocalQBD = 1 }
    /// <summary>
    /// QBFC's ENRqOnError also declares other values, such as roeStop. This stub has only
    /// roeContinue.
    /// </summary>
    public enum ENRqOnError { roeContinue = 1 }
    /// <summary>
    /// QBFC's ENmetaData also declares mdNoMetaData, which this stub lacks.
    /// </summary>
    public enum ENmetaData { mdMetaDataOnly = 1, mdMetaDataAndResponseData = 2 }
    public enum ENiterator { itStart, itContinue, itStop }
    /// <summary>
    /// QBFC's ENListDelType names many more lists that can be deleted from, such as accounts and
    /// items. This stub has only the four name lists.
    /// </summary>
    public enum ENListDelType { ldtCustomer, ldtEmployee, ldtOtherName, ldtVendor }

    public interface IQBBase { }
    public interface IQBAuthPreferences { void PutAuthFlags(int authFlags); }

    // Value holders; IQBStringType also holds ListIDs and TxnIDs.
    public interface IQBStringType { string GetValue(); void SetValue(string value); }
    public interface IQBIntType { void SetValue(int value); }
    public interface IQBDateTimeType { void SetValue(DateTime value, bool asDateOnly); }
    public interface IQBUUIDType { void SetValue(string value); }
    public interface IQBENmetaDataType { void SetValue(ENmetaData value); }
    public interface IQBENiteratorType { void SetValue(ENiterator value); }
    /// <summary>
    /// This stub's IQBENActiveStatusType has no SetValue, so a query cannot ask for inactive
    /// records. In QBFC it takes an ENActiveStatus value.
    /// </summary>
    public interface IQBENActiveStatusType { }
    public interface IQBENListDelTypeType { void SetValue(ENListDelType value); }
    /// <summary>
    /// QBFC's IBSTRList also has Count and GetAt, so a caller can read the list back. This stub can
    /// only add to it.
    /// </summary>
    public interface IBSTRList { void Add(string value); }
    public interface IGUIDList { void Add(string value); }

    public interface IAttributes { ENRqOnError OnError { set; } }
    public interface IRequest { int RequestID { get; } }
    public interface IRequestList { int Count { get; } IRequest GetAt(int index); }
    /// <summary>
    /// QBFC's IMsgSetRequest has many more Append methods and further members, such as ToXMLString.
    /// This stub has only those listed here, so code calling any other member does not compile
    /// against it.
    /// </summary>
    public interface IMsgSetRequest
    {
        IAttributes Attributes { get; }
        IRequestList RequestList { get; }
        void ClearRequests();
        IQBBase AppendHostQueryRq();
        ICustomerQuery AppendCustomerQueryRq();
        IVendorQuery AppendVendorQueryRq();
        IEmployeeQuery AppendEmployeeQueryRq();
        IOtherNameQuery AppendOtherNameQueryRq();
        ICustomerAdd AppendCustomerAddRq();
        IVendorAdd AppendVendorAddRq();
        IEmployeeAdd AppendEmployeeAddRq();
        IOtherNameAdd AppendOtherNameAddRq();
        ICustomerMod AppendCustomerModRq();
        IVendorMod AppendVendorModRq();
        IEmployeeMod AppendEmployeeModRq();
        IOtherNameMod AppendOtherNameModRq();
        IListDel AppendListDelRq();
        IInvoiceQuery AppendInvoiceQueryRq();
        ISalesReceiptQuery AppendSalesReceiptQueryRq();
        IEstimateQuery AppendEstimateQueryRq();
        ISalesOrderQuery AppendSalesOrderQueryRq();
        ICreditMemoQuery AppendCreditMemoQueryRq();
        IBillQuery AppendBillQueryRq();
        IInvoiceMod AppendInvoiceModRq();
        ISalesReceiptMod AppendSalesReceiptModRq();
        IEstimateMod AppendEstimateModRq();
        ISalesOrderMod AppendSalesOrderModRq();
        ICreditMemoMod AppendCreditMemoModRq();
    }

    /// <summary>
    /// QBFC's IResponse also has iteratorRemainingCount, RequestID and Type, which this stub lacks.
    /// CompanyFile still writes an iteratorRemainingCount attribute into the response XML.
    /// </summary>
    public interface IResponse
    {
        int StatusCode { get; }
        string StatusSeverity { get; }
        string StatusMessage { get; }
        IQBBase Detail { get; }
        int retCount { get; }
        string iteratorID { get; }
    }
    public interface IResponseList { int Count { get; } IResponse GetAt(int index); }
    public interface IMsgSetResponse { IResponseList ResponseList { get; } string ToXMLString(); }

    public interface IAddress
    {
        IQBStringType Addr1 { get; } IQBStringType Addr2 { get; } IQBStringType Addr3 { get; } IQBStringType Addr4 { get; }
        IQBStringType City { get; } IQBStringType State { get; } IQBStringType PostalCode { get; }
    }
    public interface IQBBaseRef { IQBStringType ListID { get; } }
    public interface IHostRet : IQBBase
    {
        IQBStringType ProductName { get; } IQBStringType MajorVersion { get; } IQBStringType MinorVersion { get; } IQBStringType Country { get; }
    }

    // Name-list queries
    public interface INameRangeFilter { IQBStringType FromName { get; } }
    public interface IORNameFilter { INameRangeFilter NameRangeFilter { get; } }
    public interface IListFilter
    {
        IQBIntType MaxReturned { get; } IQBENActiveStatusType ActiveStatus { get; }
        IQBDateTimeType FromModifiedDate { get; } IQBDateTimeType ToModifiedDate { get; } IORNameFilter ORNameFilter { get; }
    }
    public interface IORCustomerListQuery { IBSTRList ListIDList { get; } IListFilter CustomerListFilter { get; } }
    public interface IORVendorListQuery { IBSTRList ListIDList { get; } IListFilter VendorListFilter { get; } }
    public interface IORListQuery { IBSTRList ListIDList { get; } IListFilter ListFilter { get; } }
    public interface ICustomerQuery
    {
        IQBENmetaDataType metaData { get; } IQBENiteratorType iterator { get; } IQBUUIDType iteratorID { get; }
        IBSTRList IncludeRetElementList { get; } IGUIDList OwnerIDList { get; } IORCustomerListQuery ORCustomerListQuery { get; }
    }
    public interface IVendorQuery
    {
        IQBENmetaDataType metaData { get; } IQBENiteratorType iterator { get; } IQBUUIDType iteratorID { get; }
        IBSTRList IncludeRetElementList { get; } IGUIDList OwnerIDList { get; } IORVendorListQuery ORVendorListQuery { get; }
    }
    public interface IEmployeeQuery
    {
        IQBENmetaDataType metaData { get; } IBSTRList IncludeRetElementList { get; } IGUIDList OwnerIDList { get; } IORListQuery ORListQuery { get; }
    }
    public interface IOtherNameQuery
    {
        IQBENmetaDataType metaData { get; } IBSTRList IncludeRetElementList { get; } IGUIDList OwnerIDList { get; } IORListQuery ORListQuery { get; }
    }

    // Name-list records
    public interface ICustomerRet : IQBBase
    {
        IQBStringType ListID { get; } IQBStringType EditSequence { get; } IQBStringType Name { get; } IQBStringType CompanyName { get; }
        IQBStringType FirstName { get; } IQBStringType MiddleName { get; } IQBStringType LastName { get; } IQBStringType Contact { get; }
        IAddress BillAddress { get; } IAddress ShipAddress { get; }
    }
    public interface IVendorRet : IQBBase
    {
        IQBStringType ListID { get; } IQBStringType EditSequence { get; } IQBStringType Name { get; } IQBStringType CompanyName { get; }
        IQBStringType FirstName { get; } IQBStringType MiddleName { get; } IQBStringType LastName { get; } IQBStringType Contact { get; }
        IAddress VendorAddress { get; }
    }
    public interface IEmployeeRet : IQBBase
    {
        IQBStringType ListID { get; } IQBStringType EditSequence { get; } IQBStringType Name { get; }
        IQBStringType FirstName { get; } IQBStringType MiddleName { get; } IQBStringType LastName { get; }
        IAddress EmployeeAddress { get; }
    }
    public interface IOtherNameRet : IQBBase
    {
        IQBStringType ListID { get; } IQBStringType EditSequence { get; } IQBStringType Name { get; } IQBStringType CompanyName { get; }
        IQBStringType FirstName { get; } IQBStringType MiddleName { get; } IQBStringType LastName { get; } IQBStringType Contact { get; }
        IAddress OtherNameAddress { get; }
    }
    public interface ICustomerRetList : IQBBase { int Count { get; } ICustomerRet GetAt(int index); }
    public interface IVendorRetList : IQBBase { int Count { get; } IVendorRet GetAt(int index); }
    public interface IEmployeeRetList : IQBBase { int Count { get; } IEmployeeRet GetAt(int index); }
    public interface IOtherNameRetList : IQBBase { int Count { get; } IOtherNameRet GetAt(int index); }

    // Name-list changes
    public interface ICustomerAdd
    {
        IQBStringType Name { get; } IQBStringType CompanyName { get; } IQBStringType FirstName { get; } IQBStringType MiddleName { get; }
        IQBStringType LastName { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; }
    }
    public interface IVendorAdd
    {
        IQBStringType Name { get; } IQBStringType CompanyName { get; } IQBStringType FirstName { get; } IQBStringType MiddleName { get; }
        IQBStringType LastName { get; } IAddress VendorAddress { get; }
    }
    public interface IEmployeeAdd { IQBStringType FirstName { get; } IQBStringType MiddleName { get; } IQBStringType LastName { get; } IAddress EmployeeAddress { get; } }
    public interface IOtherNameAdd
    {
        IQBStringType Name { get; } IQBStringType CompanyName { get; } IQBStringType FirstName { get; } IQBStringType MiddleName { get; }
        IQBStringType LastName { get; } IAddress OtherNameAddress { get; }
    }
    public interface ICustomerMod { IQBStringType ListID { get; } IQBStringType EditSequence { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface IVendorMod { IQBStringType ListID { get; } IQBStringType EditSequence { get; } IAddress VendorAddress { get; } }
    public interface IEmployeeMod { IQBStringType ListID { get; } IQBStringType EditSequence { get; } IAddress EmployeeAddress { get; } }
    public interface IOtherNameMod { IQBStringType ListID { get; } IQBStringType EditSequence { get; } IAddress OtherNameAddress { get; } }
    public interface IListDel { IQBENListDelTypeType ListDelType { get; } IQBStringType ListID { get; } }

    // Transactions
    public interface IORTxnQuery { IBSTRList TxnIDList { get; } }
    public interface IInvoiceQuery { IORTxnQuery ORInvoiceQuery { get; } }
    public interface ISalesReceiptQuery { IORTxnQuery ORTxnQuery { get; } }
    public interface IEstimateQuery { IORTxnQuery ORTxnQuery { get; } }
    public interface ISalesOrderQuery { IORTxnQuery ORTxnNoAccountQuery { get; } }
    public interface ICreditMemoQuery { IORTxnQuery ORTxnQuery { get; } }
    public interface IBillQuery { IORTxnQuery ORBillQuery { get; } }
    public interface IInvoiceRet { IQBStringType EditSequence { get; } IQBBaseRef CustomerRef { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface ISalesReceiptRet { IQBStringType EditSequence { get; } IQBBaseRef CustomerRef { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface IEstimateRet { IQBStringType EditSequence { get; } IQBBaseRef CustomerRef { get; } IAddress BillAddress { get; } }
    public interface ISalesOrderRet { IQBStringType EditSequence { get; } IQBBaseRef CustomerRef { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface ICreditMemoRet { IQBStringType EditSequence { get; } IQBBaseRef CustomerRef { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface IBillRet { IQBBaseRef VendorRef { get; } }
    public interface IInvoiceRetList : IQBBase { IInvoiceRet GetAt(int index); }
    public interface ISalesReceiptRetList : IQBBase { ISalesReceiptRet GetAt(int index); }
    public interface IEstimateRetList : IQBBase { IEstimateRet GetAt(int index); }
    public interface ISalesOrderRetList : IQBBase { ISalesOrderRet GetAt(int index); }
    public interface ICreditMemoRetList : IQBBase { ICreditMemoRet GetAt(int index); }
    public interface IBillRetList : IQBBase { IBillRet GetAt(int index); }
    public interface IInvoiceMod { IQBStringType TxnID { get; } IQBStringType EditSequence { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface ISalesReceiptMod { IQBStringType TxnID { get; } IQBStringType EditSequence { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface IEstimateMod { IQBStringType TxnID { get; } IQBStringType EditSequence { get; } IAddress BillAddress { get; } }
    public interface ISalesOrderMod { IQBStringType TxnID { get; } IQBStringType EditSequence { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
    public interface ICreditMemoMod { IQBStringType TxnID { get; } IQBStringType EditSequence { get; } IAddress BillAddress { get; } IAddress ShipAddress { get; } }
}
