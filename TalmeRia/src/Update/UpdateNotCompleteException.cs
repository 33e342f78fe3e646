/*
 * An UpdateException subtype, built with no arguments or with a message.
 */
namespace TalmeRia.Update
{
	public class UpdateNotCompleteException : UpdateException
	{
		public UpdateNotCompleteException() : base() { }
		public UpdateNotCompleteException(string s) : base(s) { }
	}
}
