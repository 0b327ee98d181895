/*
 * Defines two exception types. CodedException builds its message from an error context, a format
 * string with arguments, a binding location or plain text, and can wrap an inner exception.
 * InternalException carries only a plain message.
 */
using System;

namespace Metadata
{
    public class CodedException : Exception
    {
        /// <summary>
        /// The message joins context.Source, a StringTable entry and context.GetDescription(), in
        /// that order.
        /// </summary>
        public CodedException(ErrorContext context, Exception innerException) : base(context.Source + StringTable.GetCode(4104) + context.GetDescription(), innerException)
        {
        }

        public CodedException() : base(StringTable.GetCode(189339))
        {
        }

        public CodedException(string message) : base(message)
        {
        }

        /// <summary>
        /// string.Format throws FormatException if the message has a placeholder index beyond the
        /// supplied args.
        /// </summary>
        public CodedException(string message, params object[] args) : base(string.Format(message, args))
        {
        }

        public CodedException(Exception innerException, string message, params object[] args) : base(string.Format(message, args), innerException)
        {
        }

        /// <summary>
        /// The message is the binding location's ToString() text.
        /// </summary>
        public CodedException(Exception innerException, BindingContext diagnosticLocation) : base(diagnosticLocation.ToString(), innerException)
        {
        }
    }

    internal class InternalException : Exception
    {
        public InternalException(string message) : base(message)
        {
        }
    }
}
