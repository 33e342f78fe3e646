using System.Windows.Forms;

namespace TalmeRia.Validation
{
	/// <summary>
	/// delegates
	/// </summary>
	public delegate bool RequestValidation();

	/// <summary>
	/// central point for external validation to occur unannounced
	/// </summary>
	public class Validator
	{
		#region Event Declarations
		/// <summary>
		/// generates a request for validation
		/// </summary>
		public static RequestValidation evtRequestValidation;
		#endregion
		public Validator()
		{
				
		}
		#region Queries
		/// <summary>
		/// request silent validation of the current state of the Admin
		/// </summary>
		/// <remarks>
		/// <para>
		/// validation only occurs when the threadmessaging protocol is initialized
		/// the protocol is initialized only after DAQI has done its initialization process
		/// successfully
		/// </para>
		/// </remarks>
		public static bool RequestValidation()
		{
			// With no handler subscribed this throws NullReferenceException; with several, only
			// the last handler's result is returned.
			return evtRequestValidation();
		}
		#endregion
	}
}
