namespace TalmeRia.Integration
{
	/// <summary>
	/// Transaction types as QuickBooks names them in TxnEventType, and the settings names of the
	/// lists a transaction's address belongs to. Strings, because they are switch labels on the
	/// event's type text.
	/// </summary>
	public static class QBTableType
	{
		public const string Invoice = "Invoice";
		public const string SalesReceipt = "SalesReceipt";
		public const string Estimate = "Estimate";
		public const string SalesOrder = "SalesOrder";
		public const string CreditMemo = "CreditMemo";
		public const string Bill = "Bill";
		public const string CustomerBilling = "Customer Billing";
		public const string CustomerShipping = "Customer Shipping";
		public const string Vendor = "Vendor";
	}
}
