namespace TalmeRia.AddressLists
{
    /// <summary>
    /// The QuickBooks address lists the program synchronizes. AnyCustomer stands for both customer
    /// addresses; it has an exporter but no importer.
    /// </summary>
    public enum QBListType
    {
        AnyCustomer,
        CustomerBilling,
        CustomerShipping,
        Vendor,
        Employee,
        OtherName
    }
}
