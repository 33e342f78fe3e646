using System.Text;
using System.Xml.Serialization;

namespace TalmeRia.Core
{
	/// <summary>
	/// One name-and-address record as it moves between QuickBooks, the CSV files and the service.
	/// The fields are properties because AddressMaker sets them by name and AddressView binds to
	/// them.
	/// </summary>
	[XmlInclude(typeof(BasicOutputAddress))]
	public class BasicAddress
	{
		public string DeliveryLine1 { get; set; }
		public string DeliveryLine2 { get; set; }
		public string Lastline { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string ZipCode { get; set; }
		public string RecipientOrFirm { get; set; }
		public string UnparsedName { get; set; }
		public string First { get; set; }
		public string Middle { get; set; }
		public string Last { get; set; }
		/// <summary>
		/// True when First, Middle and Last are to be used instead of UnparsedName.
		/// </summary>
		public virtual bool NameInputParsedInd { get; set; }
		/// <summary>
		/// The QuickBooks ListID; records created on TalmeRia carry an id without '-'.
		/// </summary>
		public string ForeignId { get; set; }
		public string Userdata { get; set; }
		public string Userdata2 { get; set; }
		public string Userdata3 { get; set; }
		public string Userdata4 { get; set; }
		public string Userdata5 { get; set; }
		public string Userdata6 { get; set; }
		public string Userdata7 { get; set; }
		public string Userdata8 { get; set; }
		public long? ListPk { get; set; }

		/// <summary>
		/// Compares the name and address fields; null and "" count as equal.
		/// </summary>
		public static bool AreEqual(BasicAddress a, BasicAddress b)
		{
			return Same(a.UnparsedName, b.UnparsedName) && Same(a.First, b.First) && Same(a.Middle, b.Middle)
				&& Same(a.Last, b.Last) && Same(a.RecipientOrFirm, b.RecipientOrFirm)
				&& Same(a.DeliveryLine1, b.DeliveryLine1) && Same(a.DeliveryLine2, b.DeliveryLine2)
				&& Same(a.City, b.City) && Same(a.State, b.State) && Same(a.ZipCode, b.ZipCode);
		}

		private static bool Same(string a, string b)
		{
			return (a ?? "") == (b ?? "");
		}

		/// <summary>
		/// Only fields common to both address types are written, so a BasicAddress and a
		/// BasicOutputAddress with the same name and address give the same text.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("Foreign Id: " + ForeignId);
			builder.AppendLine("Name: " + UnparsedName + " (" + First + " | " + Middle + " | " + Last + ")");
			builder.AppendLine("Firm: " + RecipientOrFirm);
			builder.AppendLine("Delivery Line 1: " + DeliveryLine1);
			builder.AppendLine("Delivery Line 2: " + DeliveryLine2);
			builder.AppendLine("Last Line: " + Lastline);
			return builder.ToString();
		}
	}
}
