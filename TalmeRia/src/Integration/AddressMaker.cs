/*
 * Converts customer, vendor, employee and other-name records from QBFC query responses into
 * BasicAddress objects, and writes edited BasicAddress values back as modify requests. The
 * Make*Addresses methods cast the response detail to a list type, call the matching single-record
 * Make*Address for each entry, and collect the results. Each single-record maker passes the
 * address lines to AddressParser (employee fields are copied one by one instead), stamps ListID,
 * Name and EditSequence onto the result, then calls SetMapping to apply user-defined XPath
 * mappings read from the raw response. The Append*Update methods go the other way: they send
 * ForeignId and Userdata2 back as ListID and EditSequence, so those two fields must still hold the
 * values a maker stored. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using TalmeRia.Core;
using TalmeRia.Settings;
using Interop.QBFC6;
using TalmeRia.Xml.XPath;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share nothing except the arguments passed
    /// in.
    /// </summary>
    class AddressMaker
    {
        /// <summary>
        /// Returns null when detail is not an ICustomerRetList, otherwise an array that may be
        /// empty. For each non-null customer the billing address is added before the shipping one,
        /// so with Both and three customers, two of them with a ShipAddress, the array holds up to
        /// five entries. Null results from the single-record maker are dropped here.
        /// </summary>
        public static BasicAddress[] MakeCustomerAddresses(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings, CustomerType customerType)
        {
            ICustomerRetList customerRetList = detail as ICustomerRetList;
            if (customerRetList == null)
            {
                return null;
            }
            // The capacity is one per customer, and with Both the list can grow past it.
            List<BasicAddress> basicAddresses = new List<BasicAddress>(customerRetList.Count);
            // Billing and Shipping each turn on one flag, and Both turns on the two flags below.
            // Any other value leaves both off, so the loop adds nothing and an empty array comes
            // back.
            bool makeBilling = (customerType == CustomerType.Billing);
            bool makeShipping = (customerType == CustomerType.Shipping);
            if (customerType == CustomerType.Both)
            {
                makeBilling = true;
                makeShipping = true;
            }
            for (int i = 0; i < customerRetList.Count; i++)
            {
                if (customerRetList.GetAt(i) != null)
                {
                    // There is no BillAddress check here. MakeCustomerAddress returns null when
                    // that block is missing, and the null test below skips the result.
                    if (makeBilling)
                    {
                        BasicAddress address = MakeCustomerAddress(customerRetList.GetAt(i), responseXml, userMappings, CustomerType.Billing);
                        if (address != null)
                        {
                            basicAddresses.Add(address);
                        }
                    }
                    if (makeShipping)
                    {
                        // Checked before the call, although MakeCustomerAddress would also return
                        // null without a ShipAddress.
                        if (customerRetList.GetAt(i).ShipAddress != null)
                        {
                            BasicAddress address = MakeCustomerAddress(customerRetList.GetAt(i), responseXml, userMappings, CustomerType.Shipping);
                            if (address != null)
                            {
                                basicAddresses.Add(address);
                            }
                        }
                    }
                }
            }
            return basicAddresses.ToArray();
        }

        /// <summary>
        /// Builds one address of the requested kind. Returns null when detail is not an
        /// ICustomerRet, when customerType is neither Billing nor Shipping (Both included), when
        /// the chosen address block is absent, or when the parser gives null. ListID, Name and
        /// EditSequence are read without a null check, so the record must carry them.
        /// </summary>
        public static BasicAddress MakeCustomerAddress(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings, CustomerType customerType)
        {
            ICustomerRet customerRet = detail as ICustomerRet;
            if (customerRet == null)
            {
                return null;
            }
            string foreignId = customerRet.ListID.GetValue();
            string contact = null;
            string company = null;
            if (customerRet.Contact != null)
            {
                contact = customerRet.Contact.GetValue();
            }
            if (customerRet.CompanyName != null)
            {
                company = customerRet.CompanyName.GetValue();
            }
            // Name parts default to empty strings, while contact and company stay null when
            // missing. AddressParser.Parse receives them in this form.
            string firstName = string.Empty;
            string middleName = string.Empty;
            string lastName = string.Empty;
            string fullName = customerRet.Name.GetValue();
            BasicAddress billing = null;
            BasicAddress shipping = null;

            if (customerType == CustomerType.Billing)
            {
                if (customerRet.BillAddress != null)
                {
                    // Seven slots in a fixed order: Addr1 to Addr4, then City, State and
                    // PostalCode. A missing element leaves null in its slot, so positions never
                    // shift. For example, a record with only Addr1 and City gives a value at index
                    // 0, nulls at 1 to 3, and the city at index 4.
                    string[] billingLines = new string[]{
                        (customerRet.BillAddress.Addr1 == null) ? null : customerRet.BillAddress.Addr1.GetValue(),
                        (customerRet.BillAddress.Addr2 == null) ? null : customerRet.BillAddress.Addr2.GetValue(),
                        (customerRet.BillAddress.Addr3 == null) ? null : customerRet.BillAddress.Addr3.GetValue(),
                        (customerRet.BillAddress.Addr4 == null) ? null : customerRet.BillAddress.Addr4.GetValue(),
                        (customerRet.BillAddress.City == null) ? null : customerRet.BillAddress.City.GetValue(),
                        (customerRet.BillAddress.State == null) ? null : customerRet.BillAddress.State.GetValue(),
                        (customerRet.BillAddress.PostalCode == null) ? null : customerRet.BillAddress.PostalCode.GetValue(),
                    };
                    if (customerRet.FirstName != null) { firstName = customerRet.FirstName.GetValue(); }
                    if (customerRet.MiddleName != null) { middleName = customerRet.MiddleName.GetValue(); }
                    if (customerRet.LastName != null) { lastName = customerRet.LastName.GetValue(); }
                    AddressParser parser = new AddressParser();
                    // When the parser returns null, nothing is stamped and null is returned.
                    billing = parser.Parse(billingLines, company, contact, firstName, middleName, lastName, fullName, foreignId);
                    if (billing != null)
                    {
                        // ForeignId is set again from ListID after parsing, replacing whatever the
                        // parser put there. It must be set before SetMapping, which binds it to
                        // the $id variable of each mapping query.
                        billing.ForeignId = foreignId;
                        billing.Userdata = customerRet.Name.GetValue();
                        // EditSequence is kept in Userdata2, and the Append*Update methods send it
                        // back as the EditSequence of the modify request.
                        billing.Userdata2 = customerRet.EditSequence.GetValue();
                        // Enum.GetName yields the member name, so Userdata8 reads "Billing" here
                        // and "Shipping" in the other branch.
                        billing.Userdata8 = Enum.GetName(typeof(CustomerType), CustomerType.Billing);
                        // Mappings run last, so a mapped RemoteField can overwrite any field
                        // stamped above, ForeignId and Userdata2 included.
                        SetMapping(billing, responseXml, userMappings);
                    }
                    return billing;
                }
            }
            else if (customerType == CustomerType.Shipping)
            {
                if (customerRet.ShipAddress != null)
                {
                    // Same seven-slot layout as the billing branch, read from ShipAddress.
                    string[] shippingLines = new string[]{
                        (customerRet.ShipAddress.Addr1 == null) ? null : customerRet.ShipAddress.Addr1.GetValue(),
                        (customerRet.ShipAddress.Addr2 == null) ? null : customerRet.ShipAddress.Addr2.GetValue(),
                        (customerRet.ShipAddress.Addr3 == null) ? null : customerRet.ShipAddress.Addr3.GetValue(),
                        (customerRet.ShipAddress.Addr4 == null) ? null : customerRet.ShipAddress.Addr4.GetValue(),
                        (customerRet.ShipAddress.City == null) ? null : customerRet.ShipAddress.City.GetValue(),
                        (customerRet.ShipAddress.State == null) ? null : customerRet.ShipAddress.State.GetValue(),
                        (customerRet.ShipAddress.PostalCode == null) ? null : customerRet.ShipAddress.PostalCode.GetValue(),
                    };
                    if (customerRet.FirstName != null) { firstName = customerRet.FirstName.GetValue(); }
                    if (customerRet.MiddleName != null) { middleName = customerRet.MiddleName.GetValue(); }
                    if (customerRet.LastName != null) { lastName = customerRet.LastName.GetValue(); }
                    AddressParser parser = new AddressParser();
                    shipping = parser.Parse(shippingLines, company, contact, firstName, middleName, lastName, fullName, foreignId);
                    if (shipping != null)
                    {
                        shipping.ForeignId = foreignId;
                        shipping.Userdata = customerRet.Name.GetValue();
                        shipping.Userdata2 = customerRet.EditSequence.GetValue();
                        shipping.Userdata8 = Enum.GetName(typeof(CustomerType), CustomerType.Shipping);
                        SetMapping(shipping, responseXml, userMappings);
                    }
                    return shipping;
                }
            }
            // Reached for Both or any other type, and when the selected address block is null.
            return null;
        }

        /// <summary>
        /// Returns null when detail is not an IVendorRetList. Unlike the customer list, each
        /// non-null vendor adds one entry even when MakeVendorAddress returns null. The array can
        /// therefore hold nulls, and its length equals the number of non-null vendors.
        /// </summary>
        public static BasicAddress[] MakeVendorAddresses(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings)
        {
            IVendorRetList vendorRetList = detail as IVendorRetList;
            if (vendorRetList == null)
            {
                return null;
            }
            List<BasicAddress> basicAddresses = new List<BasicAddress>(vendorRetList.Count);
            for (int i = 0; i < vendorRetList.Count; i++)
            {
                if ((i < vendorRetList.Count) && (vendorRetList.GetAt(i) != null))
                {
                    BasicAddress address = MakeVendorAddress(vendorRetList.GetAt(i), responseXml, userMappings);
                    basicAddresses.Add(address);
                }
            }
            return basicAddresses.ToArray();
        }

        /// <summary>
        /// Same flow as the customer maker, but with a single address, VendorAddress, and no
        /// Userdata8. Returns null for a non-IVendorRet, a missing VendorAddress, or a null parser
        /// result.
        /// </summary>
        public static BasicAddress MakeVendorAddress(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings)
        {
            IVendorRet vendorRet = detail as IVendorRet;
            if (vendorRet == null)
            {
                return null;
            }
            string foreignId = vendorRet.ListID.GetValue();
            string contact = null;
            string company = null;
            // Unlike first, middle and last name, which start as empty strings, fullName is always
            // taken from Name below.
            string fullName = null;
            if (vendorRet.Contact != null)
            {
                contact = vendorRet.Contact.GetValue();
            }
            if (vendorRet.CompanyName != null)
            {
                company = vendorRet.CompanyName.GetValue();
            }
            fullName = vendorRet.Name.GetValue();
            string firstName = string.Empty;
            string middleName = string.Empty;
            string lastName = string.Empty;
            BasicAddress vendor = null;
            if (vendorRet.VendorAddress != null)
            {
                // Addr1 to Addr4, then City, State and PostalCode, with null in any missing slot.
                string[] vendorLines = new string[]{
                    (vendorRet.VendorAddress.Addr1 == null) ? null : vendorRet.VendorAddress.Addr1.GetValue(),
                    (vendorRet.VendorAddress.Addr2 == null) ? null : vendorRet.VendorAddress.Addr2.GetValue(),
                    (vendorRet.VendorAddress.Addr3 == null) ? null : vendorRet.VendorAddress.Addr3.GetValue(),
                    (vendorRet.VendorAddress.Addr4 == null) ? null : vendorRet.VendorAddress.Addr4.GetValue(),
                    (vendorRet.VendorAddress.City == null) ? null : vendorRet.VendorAddress.City.GetValue(),
                    (vendorRet.VendorAddress.State == null) ? null : vendorRet.VendorAddress.State.GetValue(),
                    (vendorRet.VendorAddress.PostalCode == null) ? null : vendorRet.VendorAddress.PostalCode.GetValue(),
                };
                if (vendorRet.FirstName != null) { firstName = vendorRet.FirstName.GetValue(); }
                if (vendorRet.MiddleName != null) { middleName = vendorRet.MiddleName.GetValue(); }
                if (vendorRet.LastName != null) { lastName = vendorRet.LastName.GetValue(); }
                AddressParser parser = new AddressParser();
                vendor = parser.Parse(vendorLines, company, contact, firstName, middleName, lastName, fullName, foreignId);
                if (vendor != null)
                {
                    // ForeignId is stamped before SetMapping for the same reason as in the
                    // customer maker: the mapping query's $id comes from it.
                    vendor.ForeignId = foreignId;
                    vendor.Userdata = vendorRet.Name.GetValue();
                    vendor.Userdata2 = vendorRet.EditSequence.GetValue();
                    SetMapping(vendor, responseXml, userMappings);
                }
            }
            return vendor;
        }

        /// <summary>
        /// Returns null when detail is not an IEmployeeRetList. Each non-null employee adds one
        /// entry, and that entry is null when the employee has no EmployeeAddress, so the array can
        /// hold nulls.
        /// </summary>
        public static BasicAddress[] MakeEmployeeAddresses(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings)
        {
            IEmployeeRetList employeeRetList = detail as IEmployeeRetList;
            if (employeeRetList == null)
            {
                return null;
            }
            List<BasicAddress> basicAddresses = new List<BasicAddress>(employeeRetList.Count);
            for (int i = 0; i < employeeRetList.Count; i++)
            {
                if (employeeRetList.GetAt(i) != null)
                {
                    BasicAddress employee = null;
                    string fullName = employeeRetList.GetAt(i).Name.GetValue();
                    string foreignId = employeeRetList.GetAt(i).ListID.GetValue();
                    if (employeeRetList.GetAt(i).EmployeeAddress != null)
                    {
                        employee = MakeEmployeeAddress(employeeRetList.GetAt(i), responseXml, userMappings);
                    }
                    basicAddresses.Add(employee);
                }
            }
            return basicAddresses.ToArray();
        }

        /// <summary>
        /// Copies fields directly instead of using AddressParser. Only Addr1 and Addr2 are read,
        /// into DeliveryLine1 and DeliveryLine2; Addr3 and Addr4 are not read. Returns null for a
        /// non-IEmployeeRet or a missing EmployeeAddress.
        /// </summary>
        public static BasicAddress MakeEmployeeAddress(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings)
        {
            IEmployeeRet employeeRet = detail as IEmployeeRet;
            if (employeeRet == null)
            {
                return null;
            }
            BasicAddress employee = null;
            string fullName = employeeRet.Name.GetValue();
            string foreignId = employeeRet.ListID.GetValue();
            if (employeeRet.EmployeeAddress != null)
            {
                employee = new BasicAddress();
                // Each field is null when its element is absent, because the else branches assign
                // null explicitly.
                if (employeeRet.EmployeeAddress.Addr1 != null) { employee.DeliveryLine1 = employeeRet.EmployeeAddress.Addr1.GetValue(); } else { employee.DeliveryLine1 = null; }
                if (employeeRet.EmployeeAddress.Addr2 != null) { employee.DeliveryLine2 = employeeRet.EmployeeAddress.Addr2.GetValue(); } else { employee.DeliveryLine2 = null; }
                if (employeeRet.EmployeeAddress.City != null) { employee.City = employeeRet.EmployeeAddress.City.GetValue(); } else { employee.City = null; }
                if (employeeRet.EmployeeAddress.State != null) { employee.State = employeeRet.EmployeeAddress.State.GetValue(); } else { employee.State = null; }
                if (employeeRet.EmployeeAddress.PostalCode != null) { employee.ZipCode = employeeRet.EmployeeAddress.PostalCode.GetValue(); } else { employee.ZipCode = null; }
                // Name parts are set only when present. Otherwise they keep whatever a new
                // BasicAddress starts with.
                if (employeeRet.FirstName != null) { employee.First = employeeRet.FirstName.GetValue(); }
                if (employeeRet.MiddleName != null) { employee.Middle = employeeRet.MiddleName.GetValue(); }
                if (employeeRet.LastName != null) { employee.Last = employeeRet.LastName.GetValue(); }
                // Null parts concatenate as empty text. City "Austin", State "TX" and ZipCode
                // "78701" give "Austin TX 78701", and a null State gives "Austin  78701" with two
                // spaces.
                employee.Lastline = employee.City + " " + employee.State + " " + employee.ZipCode;
                employee.ForeignId = foreignId;
                // Userdata gets Name, the same value the parser-based makers store.
                employee.Userdata = fullName;
                employee.Userdata2 = employeeRet.EditSequence.GetValue();
                // Runs only when an address was built. A missing EmployeeAddress skips the
                // mappings and returns null.
                SetMapping(employee, responseXml, userMappings);
            }
            return employee;
        }

        /// <summary>
        /// Returns null when detail is not an IOtherNameRetList. Each non-null entry adds one
        /// element, and that element may be null.
        /// </summary>
        public static BasicAddress[] MakeOtherNameAddresses(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings)
        {
            IOtherNameRetList otherNameRetList = detail as IOtherNameRetList;
            if (otherNameRetList == null)
            {
                return null;
            }
            List<BasicAddress> basicAddresses = new List<BasicAddress>(otherNameRetList.Count);
            for (int i = 0; i < otherNameRetList.Count; i++)
            {
                if (otherNameRetList.GetAt(i) != null)
                {
                    BasicAddress otherName = MakeOtherNameAddress(otherNameRetList.GetAt(i), responseXml, userMappings);
                    basicAddresses.Add(otherName);
                }
            }
            return basicAddresses.ToArray();
        }

        /// <summary>
        /// Same parser flow as the vendor maker, reading OtherNameAddress. Returns null for a
        /// non-IOtherNameRet, a missing address block, or a null parser result.
        /// </summary>
        public static BasicAddress MakeOtherNameAddress(IQBBase detail, XPathNavigator responseXml, List<UserMapping> userMappings)
        {
            IOtherNameRet otherNameRet = detail as IOtherNameRet;
            if (otherNameRet == null)
            {
                return null;
            }
            BasicAddress otherName = null;
            string fullName = otherNameRet.Name.GetValue();
            string foreignId = otherNameRet.ListID.GetValue();
            string contact = null;
            string company = null;
            if (otherNameRet.Contact != null)
            {
                contact = otherNameRet.Contact.GetValue();
            }
            if (otherNameRet.CompanyName != null)
            {
                company = otherNameRet.CompanyName.GetValue();
            }
            string firstName = string.Empty;
            string middleName = string.Empty;
            string lastName = string.Empty;
            if (otherNameRet.OtherNameAddress != null)
            {
                // Slots are Addr1 to Addr4, then City, State and PostalCode; missing ones are
                // null.
                string[] otherNameLines = new string[]{
                    (otherNameRet.OtherNameAddress.Addr1 == null) ? null : otherNameRet.OtherNameAddress.Addr1.GetValue(),
                    (otherNameRet.OtherNameAddress.Addr2 == null) ? null : otherNameRet.OtherNameAddress.Addr2.GetValue(),
                    (otherNameRet.OtherNameAddress.Addr3 == null) ? null : otherNameRet.OtherNameAddress.Addr3.GetValue(),
                    (otherNameRet.OtherNameAddress.Addr4 == null) ? null : otherNameRet.OtherNameAddress.Addr4.GetValue(),
                    (otherNameRet.OtherNameAddress.City == null) ? null : otherNameRet.OtherNameAddress.City.GetValue(),
                    (otherNameRet.OtherNameAddress.State == null) ? null : otherNameRet.OtherNameAddress.State.GetValue(),
                    (otherNameRet.OtherNameAddress.PostalCode == null) ? null : otherNameRet.OtherNameAddress.PostalCode.GetValue(),
                };
                if (otherNameRet.FirstName != null) { firstName = otherNameRet.FirstName.GetValue(); }
                if (otherNameRet.MiddleName != null) { middleName = otherNameRet.MiddleName.GetValue(); }
                if (otherNameRet.LastName != null) { lastName = otherNameRet.LastName.GetValue(); }
                AddressParser parser = new AddressParser();
                otherName = parser.Parse(otherNameLines, company, contact, firstName, middleName, lastName, fullName, foreignId);
                if (otherName != null)
                {
                    // As in the other makers, ForeignId, Userdata and Userdata2 are stamped before
                    // SetMapping so the query can find the record by $id.
                    otherName.ForeignId = foreignId;
                    otherName.Userdata = otherNameRet.Name.GetValue();
                    otherName.Userdata2 = otherNameRet.EditSequence.GetValue();
                    SetMapping(otherName, responseXml, userMappings);
                }
            }
            return otherName;
        }

        /// <summary>
        /// Appends one CustomerMod to the request, or nothing when address is null. Addr1 to Addr4
        /// are filled in order from a list: the name, then the firm, then DeliveryLine1, then
        /// DeliveryLine2. Example: UnparsedName "Jane Doe", firm "Acme", lines "12 Main St"
        /// and "Apt 4" give "Jane Doe", "Acme", "12 Main St", "Apt 4". With no name and no firm,
        /// Addr1 is "12 Main St", Addr2 is "Apt 4", and Addr3 and Addr4 are "".
        /// </summary>
        public static void AppendCustomerUpdate(BasicAddress address, IMsgSetRequest request, CustomerType customerType)
        {
            if (address == null)
            {
                return;
            }
            // ListID and EditSequence come from ForeignId and Userdata2, the fields
            // MakeCustomerAddress filled from ListID and EditSequence.
            ICustomerMod customerMod = request.AppendCustomerModRq();
            customerMod.ListID.SetValue(address.ForeignId);
            customerMod.EditSequence.SetValue(address.Userdata2);
            string addr1 = "", addr2 = "", addr3 = "", addr4 = "";
            List<string> values = new List<string>(4);
            string fullname = null;
            // UnparsedName is the starting name. It is replaced below when the parsed parts give a
            // usable result.
            if (address.UnparsedName != Utils.StringEmptyOrNull)
            {
                fullname = address.UnparsedName;
            }
            // When NameInputParsedInd is set, First, Middle and Last are joined with single
            // spaces. With "Jane", "Q" and "Doe" the steps are "Jane ", then "Jane Q ", then "Jane
            // Q Doe". Without a middle name they are "Jane ", then "Jane Doe". A result that
            // differs from Utils.StringEmptyOrNull replaces UnparsedName; otherwise UnparsedName
            // stays.
            if (address.NameInputParsedInd)
            {
                string parsedName = "";
                if (address.First != Utils.StringEmptyOrNull)
                {
                    parsedName += address.First + " ";
                }
                if (address.Middle != Utils.StringEmptyOrNull)
                {
                    parsedName += address.Middle;
                    parsedName = parsedName.Trim() + " ";
                }
                if (address.Last != Utils.StringEmptyOrNull)
                {
                    parsedName += address.Last;
                    parsedName = parsedName.Trim();
                }
                if (parsedName != Utils.StringEmptyOrNull)
                {
                    fullname = parsedName.Trim();
                }
            }
            if (fullname != Utils.StringEmptyOrNull)
            {
                values.Add(fullname);
            }
            // The firm is skipped when it equals the name ignoring case, so firm "ACME" with name
            // "Acme" yields one line. When fullname is null, Equals returns false and the firm is
            // added.
            if (address.RecipientOrFirm != Utils.StringEmptyOrNull)
            {
                if (!(address.RecipientOrFirm.Equals(fullname, StringComparison.OrdinalIgnoreCase)))
                {
                    values.Add(address.RecipientOrFirm);
                }
            }
            // Deliveryline 1 and 2
            values.Add(address.DeliveryLine1);
            // DeliveryLine2 becomes empty text when null, while DeliveryLine1 is added as it is,
            // so one of addr1 to addr4 can carry a null from DeliveryLine1. Both adds run
            // unconditionally, so values always holds two to four items.
            values.Add((address.DeliveryLine2 ?? ""));
            // With two to four items, the first two checks always pass, and addr3 and addr4 stay
            // "" when there are fewer items. Name, firm and two lines give four items; name and
            // two lines give three, leaving addr4 as "".
            if (values.Count >= 1)
            {
                addr1 = values[0];
            }
            if (values.Count >= 2)
            {
                addr2 = values[1];
            }
            if (values.Count >= 3)
            {
                addr3 = values[2];
            }
            if (values.Count >= 4)
            {
                addr4 = values[3];
            }
            // Every SetValue call sits inside the try, so a failure is tagged with the address
            // text before it is rethrown.
            try
            {
                // Billing and Both take this branch, so the next branch is reached only for
                // Shipping.
                if (customerType == CustomerType.Billing || customerType == CustomerType.Both)
                {
                    customerMod.BillAddress.Addr1.SetValue(addr1);
                    customerMod.BillAddress.Addr2.SetValue(addr2);
                    customerMod.BillAddress.Addr3.SetValue(addr3);
                    customerMod.BillAddress.Addr4.SetValue(addr4);
                    // City, State and ZipCode are passed through unchanged, while Addr1 to Addr4
                    // come from the list built above.
                    customerMod.BillAddress.City.SetValue(address.City);
                    customerMod.BillAddress.State.SetValue(address.State);
                    customerMod.BillAddress.PostalCode.SetValue(address.ZipCode);
                }
                else if (customerType == CustomerType.Shipping || customerType == CustomerType.Both)
                {
                    customerMod.ShipAddress.Addr1.SetValue(addr1);
                    customerMod.ShipAddress.Addr2.SetValue(addr2);
                    customerMod.ShipAddress.Addr3.SetValue(addr3);
                    customerMod.ShipAddress.Addr4.SetValue(addr4);
                    customerMod.ShipAddress.City.SetValue(address.City);
                    customerMod.ShipAddress.State.SetValue(address.State);
                    customerMod.ShipAddress.PostalCode.SetValue(address.ZipCode);
                }
            }
            catch (Exception ex)
            {
                // Only the whole address, as ToString renders it, is recorded, not the field that
                // failed. The bare throw rethrows the original exception with its stack trace.
                if (ex.Data != null)
                {
                    ex.Data.Add("Address", address == null ? "null" : address.ToString());
                }
                throw;
            }
        }

        /// <summary>
        /// Writes the employee lines directly. DeliveryLine1 and DeliveryLine2 become Addr1 and
        /// Addr2 with no name or firm lines, matching the two lines MakeEmployeeAddress read.
        /// ListID and EditSequence come from ForeignId and Userdata2.
        /// </summary>
        public static void AppendEmployeeUpdate(BasicAddress address, IMsgSetRequest request)
        {
            if (address == null)
            {
                return;
            }
            IEmployeeMod employeeMod = request.AppendEmployeeModRq();
            employeeMod.ListID.SetValue(address.ForeignId);
            employeeMod.EditSequence.SetValue(address.Userdata2);
            try
            {
                // Unlike the other updates, the delivery lines are not coalesced, so a null
                // DeliveryLine2 is passed to SetValue as it is.
                employeeMod.EmployeeAddress.Addr1.SetValue(address.DeliveryLine1);
                employeeMod.EmployeeAddress.Addr2.SetValue(address.DeliveryLine2);
                employeeMod.EmployeeAddress.City.SetValue(address.City);
                employeeMod.EmployeeAddress.State.SetValue(address.State);
                employeeMod.EmployeeAddress.PostalCode.SetValue(address.ZipCode);
            }
            catch (Exception ex)
            {
                if (ex.Data != null)
                {
                    ex.Data.Add("Address", address == null ? "null" : address.ToString());
                }
                throw;
            }
        }

        /// <summary>
        /// Builds Addr1 to Addr4 by the same rules as AppendCustomerUpdate and writes them to
        /// VendorAddress: the name, then the firm unless it repeats the name, then the two delivery
        /// lines.
        /// </summary>
        public static void AppendVendorUpdate(BasicAddress address, IMsgSetRequest request)
        {
            if (address == null)
            {
                return;
            }
            IVendorMod vendorMod = request.AppendVendorModRq();
            vendorMod.ListID.SetValue(address.ForeignId);
            vendorMod.EditSequence.SetValue(address.Userdata2);
            string addr1 = "", addr2 = "", addr3 = "", addr4 = "";
            List<string> values = new List<string>(4);
            string fullname = null;
            if (address.UnparsedName != Utils.StringEmptyOrNull)
            {
                fullname = address.UnparsedName;
            }
            // Last name only, "Doe": parsedName goes from "" to "Doe", and that replaces
            // UnparsedName.
            if (address.NameInputParsedInd)
            {
                string parsedName = "";
                if (address.First != Utils.StringEmptyOrNull)
                {
                    parsedName += address.First + " ";
                }
                if (address.Middle != Utils.StringEmptyOrNull)
                {
                    parsedName += address.Middle;
                    parsedName = parsedName.Trim() + " ";
                }
                if (address.Last != Utils.StringEmptyOrNull)
                {
                    parsedName += address.Last;
                    parsedName = parsedName.Trim();
                }
                if (parsedName != Utils.StringEmptyOrNull)
                {
                    fullname = parsedName.Trim();
                }
            }
            if (fullname != Utils.StringEmptyOrNull)
            {
                values.Add(fullname);
            }
            if (address.RecipientOrFirm != Utils.StringEmptyOrNull)
            {
                if (!(address.RecipientOrFirm.Equals(fullname, StringComparison.OrdinalIgnoreCase)))
                {
                    values.Add(address.RecipientOrFirm);
                }
            }
            // Deliveryline 1 and 2
            values.Add(address.DeliveryLine1);
            values.Add((address.DeliveryLine2 ?? ""));
            // Name "Jane Doe" with no firm and lines "12 Main St" and "Apt 4" gives three items,
            // so Addr4 is "".
            if (values.Count >= 1)
            {
                addr1 = values[0];
            }
            if (values.Count >= 2)
            {
                addr2 = values[1];
            }
            if (values.Count >= 3)
            {
                addr3 = values[2];
            }
            if (values.Count >= 4)
            {
                addr4 = values[3];
            }
            try
            {
                vendorMod.VendorAddress.Addr1.SetValue(addr1);
                vendorMod.VendorAddress.Addr2.SetValue(addr2);
                vendorMod.VendorAddress.Addr3.SetValue(addr3);
                vendorMod.VendorAddress.Addr4.SetValue(addr4);
                vendorMod.VendorAddress.City.SetValue(address.City);
                vendorMod.VendorAddress.State.SetValue(address.State);
                vendorMod.VendorAddress.PostalCode.SetValue(address.ZipCode);
            }
            catch (Exception ex)
            {
                // Tags the exception with the address text and rethrows it unchanged, as in the
                // customer update.
                if (ex.Data != null)
                {
                    ex.Data.Add("Address", address == null ? "null" : address.ToString());
                }
                throw;
            }
        }

        /// <summary>
        /// Same line-building rules as the vendor update, written to OtherNameAddress.
        /// </summary>
        public static void AppendOtherNameUpdate(BasicAddress address, IMsgSetRequest request)
        {
            if (address == null)
            {
                return;
            }
            IOtherNameMod otherNameMod = request.AppendOtherNameModRq();
            otherNameMod.ListID.SetValue(address.ForeignId);
            otherNameMod.EditSequence.SetValue(address.Userdata2);
            string addr1 = "", addr2 = "", addr3 = "", addr4 = "";
            List<string> values = new List<string>(4);
            // Line 1
            string fullname = null;
            if (address.UnparsedName != Utils.StringEmptyOrNull)
            {
                fullname = address.UnparsedName;
            }
            if (address.NameInputParsedInd)
            {
                string parsedName = "";
                if (address.First != Utils.StringEmptyOrNull)
                {
                    parsedName += address.First + " ";
                }
                if (address.Middle != Utils.StringEmptyOrNull)
                {
                    parsedName += address.Middle;
                    parsedName = parsedName.Trim() + " ";
                }
                if (address.Last != Utils.StringEmptyOrNull)
                {
                    parsedName += address.Last;
                    parsedName = parsedName.Trim();
                }
                if (parsedName != Utils.StringEmptyOrNull)
                {
                    fullname = parsedName.Trim();
                }
            }
            if (fullname != Utils.StringEmptyOrNull)
            {
                values.Add(fullname);
            }
            if (address.RecipientOrFirm != Utils.StringEmptyOrNull)
            {
                if (!(address.RecipientOrFirm.Equals(fullname, StringComparison.OrdinalIgnoreCase)))
                {
                    values.Add(address.RecipientOrFirm);
                }
            }
            // Deliveryline 1 and 2
            values.Add(address.DeliveryLine1);
            values.Add((address.DeliveryLine2 ?? ""));
            // With no name, firm "Acme", and lines "12 Main St" and null, the items are "Acme",
            // "12 Main St" and "", so Addr4 stays "".
            if (values.Count >= 1)
            {
                addr1 = values[0];
            }
            if (values.Count >= 2)
            {
                addr2 = values[1];
            }
            if (values.Count >= 3)
            {
                addr3 = values[2];
            }
            if (values.Count >= 4)
            {
                addr4 = values[3];
            }
            try
            {
                otherNameMod.OtherNameAddress.Addr1.SetValue(addr1);
                otherNameMod.OtherNameAddress.Addr2.SetValue(addr2);
                otherNameMod.OtherNameAddress.Addr3.SetValue(addr3);
                otherNameMod.OtherNameAddress.Addr4.SetValue(addr4);
                otherNameMod.OtherNameAddress.City.SetValue(address.City);
                otherNameMod.OtherNameAddress.State.SetValue(address.State);
                otherNameMod.OtherNameAddress.PostalCode.SetValue(address.ZipCode);
            }
            catch (Exception ex)
            {
                if (ex.Data != null)
                {
                    ex.Data.Add("Address", address == null ? "null" : address.ToString());
                }
                throw;
            }
        }

        /// <summary>
        /// Applies each usable mapping in list order. It evaluates LocalQuery against the whole
        /// response with $id bound to address.ForeignId, then writes the selected node's text into
        /// the BasicAddress property named by RemoteField. A later mapping for the same property
        /// overwrites an earlier one. userMappings must not be null, because foreach reads it
        /// directly.
        /// </summary>
        public static void SetMapping(BasicAddress address, XPathNavigator responseXml, List<UserMapping> userMappings)
        {
            foreach (UserMapping userMapping in userMappings)
            {
                // Entries that are null, or whose LocalField, LocalQuery or RemoteField is null,
                // are skipped without any error.
                if (userMapping != null && userMapping.LocalField != null && userMapping.LocalQuery != null && userMapping.RemoteField != null)
                {
                    // The null check sits inside the loop, so a null address throws only when at
                    // least one usable mapping exists. With none, the method returns quietly.
                    if (address == null)
	                {
		                throw new ArgumentNullException("address");
	                }
                    // A fresh context for each mapping carries only the id variable. The query can
                    // refer to it as $id to pick this record's node out of the response.
                    DynamicContext ctx = new DynamicContext();
                    ctx.SetVariable("id", address.ForeignId);
                    XPathExpression compiled = Settings.Expressions.GetCompiledExpression(userMapping.LocalQuery);
                    try
                    {
                        // The context must be set before SelectSingleNode; otherwise a query that
                        // uses $id fails with an XPathException, which the first catch turns into
                        // a mapping error.
                        compiled.SetContext(ctx);
                        // SelectSingleNode returns the first match in document order, or null when
                        // nothing matches.
                        XPathNavigator customNode = responseXml.SelectSingleNode(compiled);
                        if (customNode != null && customNode.Value != null)
                        {
                            // Sets the property named by RemoteField by reflection. The name match
                            // is case-sensitive because IgnoreCase is not passed, and the value is
                            // always a string. Value is the node's text, so an element with
                            // children yields the text of its descendants, and "A & B" arrives as
                            // "A & B". When the query matches nothing, the property keeps the
                            // value the parser gave it.
                            address.GetType().InvokeMember(userMapping.RemoteField, System.Reflection.BindingFlags.SetProperty, null, address, new object[] { customNode.Value });
                        }
                    }
                    catch (System.Xml.XPath.XPathException ex)
                    {
                        // XPath syntax or evaluation errors land here, and the message repeats the
                        // query text so the mapping can be found.
                        throw new TalmeRiaException("Invalid custom mapping '" + userMapping.LocalField + "' to '" + userMapping.RemoteField + "'.  There may be a problem with query('" + userMapping.LocalQuery + "')", ex);
                    }
                    catch (System.MissingMemberException ex)
                    {
                        // InvokeMember raises a MissingMemberException subtype when RemoteField
                        // names no property it can set.
                        throw new TalmeRiaException("Invalid custom mapping '" + userMapping.LocalField + "' to '" + userMapping.RemoteField + "'.  '" + userMapping.RemoteField + "' does not exist.", ex);
                    }
                    catch (System.Reflection.AmbiguousMatchException ex)
                    {
                        throw new TalmeRiaException("Invalid custom mapping '" + userMapping.LocalField + "' to '" + userMapping.RemoteField + "'.  '" + userMapping.RemoteField + "' is ambiguous.", ex);
                    }
                    catch (System.Reflection.TargetException ex)
                    {
                        // This is the only case that also attaches the address text to Data before
                        // throwing.
                        TalmeRiaException talmeRiaException = new TalmeRiaException("Invalid custom mapping '" + userMapping.LocalField + "' to '" + userMapping.RemoteField + "'.", ex);
                        talmeRiaException.Data.Add("AddressMaker.SetMapping.Address: ", address.ToString());
                        throw talmeRiaException;
                    }
                }
            }
        }
    }
}
