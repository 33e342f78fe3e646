using TalmeRia.Core;

namespace TalmeRia.Integration
{
	/// <summary>
	/// What QBImporter keeps for a mod request until its response arrives: the record as it was in
	/// QuickBooks, the corrected record and the reason for the update.
	/// </summary>
	internal class ModRqInfo
	{
		public readonly BasicAddress QbAddress;
		public readonly BasicOutputAddress DsAddress;
		public readonly string Reason;

		public ModRqInfo(BasicAddress qbAddress, BasicOutputAddress dsAddress, string reason)
		{
			QbAddress = qbAddress;
			DsAddress = dsAddress;
			Reason = reason;
		}
	}
}
