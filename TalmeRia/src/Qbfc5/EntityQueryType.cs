namespace TalmeRia.Qbfc5
{
    /// <summary>
    /// The QuickBooks name list an EntityQuery or ListFilter works on.
    /// </summary>
    public enum EntityQueryType
    {
        Customer,
        Employee,
        Vendor,
        Other
    }
}
