// Stands in for QuickBooks' QBFC 6 interop (Interop.QBFC6): request and response objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace Interop.QBFC6
{
    /// <summary>
    /// A message set: each Append*Rq adds one request, built as a qbXML element such as
    /// &lt;CustomerModRq&gt;. RequestIDs count from 0 again after ClearRequests.
    /// </summary>
    internal class MsgSet : IMsgSetRequest, IAttributes, IRequestList
    {
        internal readonly List<Node> Requests = new List<Node>();
        private readonly XmlDocument doc = new XmlDocument();

        public IAttributes Attributes => this;
        // Every request is carried out and answered whatever the others give, as with roeContinue.
        public ENRqOnError OnError { set { } }
        public IRequestList RequestList => this;
        public int Count => Requests.Count;
        public IRequest GetAt(int index) => Requests[index];
        public void ClearRequests() => Requests.Clear();

        private Node Append(string name)
        {
            Node request = new Node(doc.CreateElement(name + "Rq"), true) { RequestID = Requests.Count };
            Requests.Add(request);
            return request;
        }

        public IQBBase AppendHostQueryRq() => Append("HostQuery");
        public ICustomerQuery AppendCustomerQueryRq() => Append("CustomerQuery");
        public IVendorQuery AppendVendorQueryRq() => Append("VendorQuery");
        public IEmployeeQuery AppendEmployeeQueryRq() => Append("EmployeeQuery");
        public IOtherNameQuery AppendOtherNameQueryRq() => Append("OtherNameQuery");
        public ICustomerAdd AppendCustomerAddRq() => Append("CustomerAdd");
        public IVendorAdd AppendVendorAddRq() => Append("VendorAdd");
        public IEmployeeAdd AppendEmployeeAddRq() => Append("EmployeeAdd");
        public IOtherNameAdd AppendOtherNameAddRq() => Append("OtherNameAdd");
        public ICustomerMod AppendCustomerModRq() => Append("CustomerMod");
        public IVendorMod AppendVendorModRq() => Append("VendorMod");
        public IEmployeeMod AppendEmployeeModRq() => Append("EmployeeMod");
        public IOtherNameMod AppendOtherNameModRq() => Append("OtherNameMod");
        public IListDel AppendListDelRq() => Append("ListDel");
        public IInvoiceQuery AppendInvoiceQueryRq() => Append("InvoiceQuery");
        public ISalesReceiptQuery AppendSalesReceiptQueryRq() => Append("SalesReceiptQuery");
        public IEstimateQuery AppendEstimateQueryRq() => Append("EstimateQuery");
        public ISalesOrderQuery AppendSalesOrderQueryRq() => Append("SalesOrderQuery");
        public ICreditMemoQuery AppendCreditMemoQueryRq() => Append("CreditMemoQuery");
        public IBillQuery AppendBillQueryRq() => Append("BillQuery");
        public IInvoiceMod AppendInvoiceModRq() => Append("InvoiceMod");
        public ISalesReceiptMod AppendSalesReceiptModRq() => Append("SalesReceiptMod");
        public IEstimateMod AppendEstimateModRq() => Append("EstimateMod");
        public ISalesOrderMod AppendSalesOrderModRq() => Append("SalesOrderMod");
        public ICreditMemoMod AppendCreditMemoModRq() => Append("CreditMemoMod");
    }

    /// <summary>
    /// One qbXML element seen through the QBFC interfaces, on the request side or the response
    /// side. On a request every member exists, and an element is only made when a value is set
    /// under it. On a returned record a member is null when the element is absent. The OR and
    /// filter levels of a query lead back to the request itself, as they do in qbXML.
    /// </summary>
    internal class Node : IQBBase, IRequest, IAddress, IQBBaseRef, IHostRet,
        ICustomerQuery, IVendorQuery, IEmployeeQuery, IOtherNameQuery, IORCustomerListQuery, IORVendorListQuery, IORListQuery,
        IListFilter, IORNameFilter, INameRangeFilter, ICustomerRet, IVendorRet, IEmployeeRet, IOtherNameRet,
        ICustomerAdd, IVendorAdd, IEmployeeAdd, IOtherNameAdd, ICustomerMod, IVendorMod, IEmployeeMod, IOtherNameMod, IListDel,
        IORTxnQuery, IInvoiceQuery, ISalesReceiptQuery, IEstimateQuery, ISalesOrderQuery, ICreditMemoQuery, IBillQuery,
        IInvoiceRet, ISalesReceiptRet, IEstimateRet, ISalesOrderRet, ICreditMemoRet, IBillRet,
        IInvoiceMod, ISalesReceiptMod, IEstimateMod, ISalesOrderMod, ICreditMemoMod
    {
        private XmlElement element;
        private readonly Node parent;
        private readonly string name;
        private readonly bool request;

        internal Node(XmlElement element, bool request)
        {
            this.element = element;
            this.request = request;
        }

        private Node(Node parent, string name)
        {
            this.parent = parent;
            this.name = name;
            request = true;
        }

        public int RequestID { get; internal set; }

        /// <summary>
        /// The element, made under the parent on first use when it is part of a request.
        /// </summary>
        internal XmlElement Element
        {
            get
            {
                if (element == null)
                {
                    element = parent.Element[name] ?? (XmlElement)parent.Element.AppendChild(parent.Element.OwnerDocument.CreateElement(name));
                }
                return element;
            }
        }

        private Value V(string child) => request || element[child] != null ? new Value(this, child) : null;
        private Node N(string child) => request ? new Node(this, child) : element[child] == null ? null : new Node(element[child], false);

        public IQBStringType ListID => V("ListID");
        public IQBStringType TxnID => V("TxnID");
        public IQBStringType EditSequence => V("EditSequence");
        public IQBStringType Name => V("Name");
        public IQBStringType CompanyName => V("CompanyName");
        public IQBStringType FirstName => V("FirstName");
        public IQBStringType MiddleName => V("MiddleName");
        public IQBStringType LastName => V("LastName");
        public IQBStringType Contact => V("Contact");
        public IQBStringType Addr1 => V("Addr1");
        public IQBStringType Addr2 => V("Addr2");
        public IQBStringType Addr3 => V("Addr3");
        public IQBStringType Addr4 => V("Addr4");
        public IQBStringType City => V("City");
        public IQBStringType State => V("State");
        public IQBStringType PostalCode => V("PostalCode");
        public IQBStringType ProductName => V("ProductName");
        public IQBStringType MajorVersion => V("MajorVersion");
        public IQBStringType MinorVersion => V("MinorVersion");
        public IQBStringType Country => V("Country");
        public IAddress BillAddress => N("BillAddress");
        public IAddress ShipAddress => N("ShipAddress");
        public IAddress VendorAddress => N("VendorAddress");
        public IAddress EmployeeAddress => N("EmployeeAddress");
        public IAddress OtherNameAddress => N("OtherNameAddress");
        public IQBBaseRef CustomerRef => N("CustomerRef");
        public IQBBaseRef VendorRef => N("VendorRef");

        /// <summary>
        /// In this stub, metaData, iterator and iteratorID become child elements holding the enum
        /// name, such as itStart. QBFC writes them as attributes of the request, with qbXML values
        /// such as Start.
        /// </summary>
        public IQBENmetaDataType metaData => V("metaData");
        public IQBENiteratorType iterator => V("iterator");
        public IQBUUIDType iteratorID => V("iteratorID");
        public IBSTRList IncludeRetElementList => new ValueList(this, "IncludeRetElement");
        public IGUIDList OwnerIDList => new ValueList(this, "OwnerID");
        public IBSTRList ListIDList => new ValueList(this, "ListID");
        public IBSTRList TxnIDList => new ValueList(this, "TxnID");
        public IORCustomerListQuery ORCustomerListQuery => this;
        public IORVendorListQuery ORVendorListQuery => this;
        public IORListQuery ORListQuery => this;
        public IListFilter CustomerListFilter => this;
        public IListFilter VendorListFilter => this;
        public IListFilter ListFilter => this;
        public IQBIntType MaxReturned => V("MaxReturned");
        public IQBENActiveStatusType ActiveStatus => V("ActiveStatus");
        public IQBDateTimeType FromModifiedDate => V("FromModifiedDate");
        public IQBDateTimeType ToModifiedDate => V("ToModifiedDate");
        public IORNameFilter ORNameFilter => this;
        public INameRangeFilter NameRangeFilter => this;
        public IQBStringType FromName => V("FromName");
        public IQBENListDelTypeType ListDelType => V("ListDelType");
        public IORTxnQuery ORInvoiceQuery => this;
        public IORTxnQuery ORTxnQuery => this;
        public IORTxnQuery ORTxnNoAccountQuery => this;
        public IORTxnQuery ORBillQuery => this;
    }

    /// <summary>
    /// One value: the text of the child element of that name.
    /// </summary>
    internal class Value : IQBStringType, IQBIntType, IQBDateTimeType, IQBUUIDType, IQBENmetaDataType,
        IQBENiteratorType, IQBENActiveStatusType, IQBENListDelTypeType
    {
        // QuickBooks' longest allowed text per field.
        private static readonly Dictionary<string, int> MaxLength = new Dictionary<string, int>
        {
            { "Name", 41 }, { "CompanyName", 41 }, { "Contact", 41 }, { "FirstName", 25 }, { "MiddleName", 5 }, { "LastName", 25 },
            { "Addr1", 41 }, { "Addr2", 41 }, { "Addr3", 41 }, { "Addr4", 41 }, { "City", 31 }, { "State", 21 }, { "PostalCode", 13 }
        };
        private readonly Node node;
        private readonly string name;

        internal Value(Node node, string name)
        {
            this.node = node;
            this.name = name;
        }

        public string GetValue() => node.Element[name].InnerText;

        /// <summary>
        /// null is taken as "": on a Mod it clears the field, on an Add it leaves the field out.
        /// </summary>
        public void SetValue(string value)
        {
            int max;
            if (value != null && MaxLength.TryGetValue(name, out max) && value.Length > max)
            {
                throw new COMException("The string \"" + value + "\" is longer than " + max + " characters, the maximum for " + name + ".",
                    unchecked((int)0x80040304));
            }
            CompanyFile.Set(node.Element, name, value ?? "");
        }

        public void SetValue(int value) => SetValue(value.ToString());
        public void SetValue(DateTime value, bool asDateOnly) =>
            SetValue((value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value).ToString(asDateOnly ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
        public void SetValue(ENmetaData value) => SetValue(value.ToString());
        public void SetValue(ENiterator value) => SetValue(value.ToString());
        public void SetValue(ENListDelType value) => SetValue(value.ToString());
    }

    /// <summary>
    /// A repeated element of a request, such as ListID in a ListIDList.
    /// </summary>
    internal class ValueList : IBSTRList, IGUIDList
    {
        private readonly Node node;
        private readonly string name;

        internal ValueList(Node node, string name)
        {
            this.node = node;
            this.name = name;
        }

        public void Add(string value) => node.Element.AppendChild(node.Element.OwnerDocument.CreateElement(name)).InnerText = value;
    }

    /// <summary>
    /// The answer to a message set, a qbXML document of its own, so it stays readable after the
    /// request set is cleared or reused.
    /// </summary>
    internal class MsgSetResponse : IMsgSetResponse, IResponseList
    {
        private readonly XmlDocument doc;
        private readonly List<Response> responses;

        internal MsgSetResponse(XmlDocument doc)
        {
            this.doc = doc;
            responses = doc.DocumentElement.FirstChild.ChildNodes.Cast<XmlElement>().Select(rs => new Response(rs)).ToList();
        }

        public IResponseList ResponseList => this;
        public int Count => responses.Count;
        public IResponse GetAt(int index) => responses[index];
        public string ToXMLString() => doc.OuterXml;
    }

    /// <summary>
    /// One *Rs element. A name or transaction query gives a list of records as Detail, an Add, a
    /// Mod or the host query the single record; without records Detail is null.
    /// </summary>
    internal class Response : IResponse
    {
        private readonly XmlElement rs;

        internal Response(XmlElement rs)
        {
            this.rs = rs;
            List<Node> rets = rs.ChildNodes.Cast<XmlElement>().Select(ret => new Node(ret, false)).ToList();
            if (rets.Count > 0)
            {
                Detail = rs.Name.EndsWith("QueryRs") && rs.Name != "HostQueryRs" ? new RetList(rets) : (IQBBase)rets[0];
            }
        }

        public int StatusCode => int.Parse(rs.GetAttribute("statusCode"));
        public string StatusSeverity => rs.GetAttribute("statusSeverity");
        public string StatusMessage => rs.GetAttribute("statusMessage");
        public IQBBase Detail { get; }
        public int retCount => rs.HasAttribute("retCount") ? int.Parse(rs.GetAttribute("retCount")) : 0;
        public string iteratorID => rs.HasAttribute("iteratorID") ? rs.GetAttribute("iteratorID") : null;
    }

    internal class RetList : ICustomerRetList, IVendorRetList, IEmployeeRetList, IOtherNameRetList, IInvoiceRetList,
        ISalesReceiptRetList, IEstimateRetList, ISalesOrderRetList, ICreditMemoRetList, IBillRetList
    {
        private readonly List<Node> rets;

        internal RetList(List<Node> rets)
        {
            this.rets = rets;
        }

        public int Count => rets.Count;
        ICustomerRet ICustomerRetList.GetAt(int index) => rets[index];
        IVendorRet IVendorRetList.GetAt(int index) => rets[index];
        IEmployeeRet IEmployeeRetList.GetAt(int index) => rets[index];
        IOtherNameRet IOtherNameRetList.GetAt(int index) => rets[index];
        IInvoiceRet IInvoiceRetList.GetAt(int index) => rets[index];
        ISalesReceiptRet ISalesReceiptRetList.GetAt(int index) => rets[index];
        IEstimateRet IEstimateRetList.GetAt(int index) => rets[index];
        ISalesOrderRet ISalesOrderRetList.GetAt(int index) => rets[index];
        ICreditMemoRet ICreditMemoRetList.GetAt(int index) => rets[index];
        IBillRet IBillRetList.GetAt(int index) => rets[index];
    }
}
