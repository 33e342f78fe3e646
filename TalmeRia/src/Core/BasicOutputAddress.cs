using System;

namespace TalmeRia.Core
{
	/// <summary>
	/// A record as corrected by the service, with the address that was submitted in Inputs.
	/// </summary>
	public class BasicOutputAddress : BasicAddress
	{
		private DateTime modified;

		public BasicOutputAddress()
		{
			Inputs = new BasicAddress();
			ZipClassType = "";
		}

		/// <summary>
		/// Copies the fields of source; Inputs gets a copy of them as well.
		/// </summary>
		public BasicOutputAddress(BasicAddress source)
			: this()
		{
			foreach (System.Reflection.PropertyInfo property in typeof(BasicAddress).GetProperties())
			{
				object value = property.GetValue(source, null);
				property.SetValue(Inputs, value, null);
				property.SetValue(this, value, null);
			}
		}

		/// <summary>
		/// Settable only for the XML serialization of conflict reports.
		/// </summary>
		public BasicAddress Inputs { get; set; }

		/// <summary>
		/// The flag describes the submitted name, so it is kept on Inputs.
		/// </summary>
		public override bool NameInputParsedInd
		{
			get { return Inputs.NameInputParsedInd; }
			set { Inputs.NameInputParsedInd = value; }
		}

		/// <summary>
		/// The USPS DPV confirmation indicator (Y, S, D or N).
		/// </summary>
		public char DpvConfInd { get; set; }

		/// <summary>
		/// Y (confirmed), S and D (primary number confirmed) count as confirmed; N and none do not.
		/// </summary>
		public bool IsDpvConfirmed
		{
			get { return DpvConfInd == 'Y' || DpvConfInd == 'S' || DpvConfInd == 'D'; }
		}

		public string DpvFootnote1 { get; set; }
		public string DpvFootnote2 { get; set; }
		public string DpvFootnote3 { get; set; }

		/// <summary>
		/// "U" marks a unique ZIP code.
		/// </summary>
		public string ZipClassType { get; set; }

		/// <summary>
		/// "OVERRIDE" or "OVERRIDE_USER_FORCED" lets QBImporter write the record over a changed
		/// QuickBooks record.
		/// </summary>
		public string TempDevField { get; set; }

		public bool IsBlank
		{
			get
			{
				return DeliveryLine1 == Utils.StringEmptyOrNull && DeliveryLine2 == Utils.StringEmptyOrNull
					&& City == Utils.StringEmptyOrNull && State == Utils.StringEmptyOrNull && ZipCode == Utils.StringEmptyOrNull;
			}
		}

		/// <summary>
		/// The time the service last changed the record, in UTC.
		/// </summary>
		public DateTime Modified
		{
			get { return modified; }
			set { modified = value; }
		}

		/// <summary>
		/// Modified given in local time.
		/// </summary>
		public DateTime ModifiedLocal
		{
			set { modified = value.ToUniversalTime(); }
		}
	}
}
