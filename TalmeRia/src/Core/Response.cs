using Interop.QBFC6;

namespace TalmeRia.Core {
	/// <summary>
	/// Called by RequestManager with the response to a ticket's requests and the ticket's data
	/// items.
	/// </summary>
	public delegate void Response(IMsgSetResponse response, object[] data);
}
