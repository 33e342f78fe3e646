/*
 * Labels the kinds of attached document with long codes; None is zero.
 */
namespace TalmeRia.Integration
{
	public enum AttachDocumentType : long
	{
		None = 0,
		Text = 700,
		Image = 701,
		File = 702,
		Report = 703,
		ImportExportDef = 704,
		CascadingStyleSheet = 705,
		PurchaseOrder = 706
	}
}
