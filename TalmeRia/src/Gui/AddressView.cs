/*
 * Shows the fields of a BasicAddress in ten labels, one label per field. Each string property
 * reads and writes the Text of its own label. Setting Address stores the object, with null
 * replaced by a new BasicAddress, and binds every property to the matching BasicAddress member, so
 * the labels follow that object through Windows Forms data binding. The bindings name these
 * properties as strings, so renaming a property makes its DataBindings.Add call fail.
 */
using System.ComponentModel;
using System.Windows.Forms;

using TalmeRia.Core;

namespace TalmeRia.Gui
{
	[DefaultBindingPropertyAttribute()]	
	public partial class AddressView : System.Windows.Forms.UserControl
	{
		/// <summary>
		///  contains the address of the address view
		/// </summary>
		private BasicAddress address;

		public AddressView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Public Properties
		public string UnparsedName
		{
			get{return this.lblUnparsedName.Text;}
			set{this.lblUnparsedName.Text = value;}
		}
		public string FirstName
		{
			get{return this.lblFirstName.Text;}
			set{this.lblFirstName.Text = value;}
		}
		public string MiddleInitial
		{
			get{return this.lblMiddleInitial.Text;}
			set{this.lblMiddleInitial.Text = value;}
		}
		public string LastName
		{
			get{return this.lblLastName.Text;}
			set{this.lblLastName.Text = value;}
		}
		public string FirmOrRecipient
		{
			get{return this.lblFirmOrRecipient.Text;}
			set{this.lblFirmOrRecipient.Text = value;}
		}
		public string DeliveryLine1
		{
			get{return this.lblDeliveryLine1.Text;}
			set{this.lblDeliveryLine1.Text = value;}
		}
		public string DeliveryLine2
		{
			get{return this.lblDeliveryLine2.Text;}
			set{this.lblDeliveryLine2.Text = value;}
		}
		public string City
		{
			get{return this.lblCity.Text;}
            set
            {
                // The label is assigned only when the text differs, so setting the same value
                // again leaves the label untouched.
                if (this.lblCity.Text != value)
                    this.lblCity.Text = value;

            }
		}
		public string State
		{
			get{return this.lblState.Text;}
			set{this.lblState.Text = value;}
		}
		public string Zip
		{
			get{return this.lblZip.Text;}
			set{this.lblZip.Text = value;}
		}
		/// <summary>
		/// Hidden from the property grid and from designer serialization, so the designer writes no
		/// code for this object and it has to be set in code.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),ReadOnlyAttribute(true)]
		public BasicAddress Address
		{
			get {return this.address;}
			set 
			{
				// if new address then create a new one instead
				if(value == null) 
				{ 
					// A null value becomes an empty BasicAddress, so the bindings below always
					// have a data source.
					address = new BasicAddress();
				}
				else 
				{ 
					address = value; 
				}

				// bind the form to the object
				this.DataBindings.Clear();
				this.DataBindings.Add("UnparsedName", address, "UnparsedName");
				// Several names differ between the two sides: FirstName binds to First,
				// MiddleInitial to Middle, LastName to Last, FirmOrRecipient to RecipientOrFirm
				// and Zip to ZipCode.
				this.DataBindings.Add("FirstName", address, "First");
				this.DataBindings.Add("MiddleInitial", address, "Middle");
				this.DataBindings.Add("LastName", address, "Last");
				this.DataBindings.Add("FirmOrRecipient", address, "RecipientOrFirm");
				this.DataBindings.Add("DeliveryLine1", address, "DeliveryLine1");
				this.DataBindings.Add("DeliveryLine2", address, "DeliveryLine2");
				this.DataBindings.Add("City",address,"City");
				this.DataBindings.Add("State",address,"State");
				this.DataBindings.Add("Zip", address, "ZipCode");
			}
		}
		#endregion

	}
}
