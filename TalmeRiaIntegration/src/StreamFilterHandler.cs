using System.IO;

namespace TalmeRia.Integration
{
	// A filter function that returns the filtered or transformed
	// Stream based on the given base Stream.
	public delegate Stream StreamFilterHandler(Stream baseStream);
}
