/*
 * Application-level exception type with empty, message, and message-plus-inner-exception
 * constructors.
 */
using System;
namespace Charting
{
	internal class MapParseException : ApplicationException
	{
		public MapParseException()
		{
		}
		public MapParseException(string message) : base(message)
		{
		}
		public MapParseException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
