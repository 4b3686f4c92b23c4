/*
 * Exception the handlers use for the failure of one license operation. It stays catchable as
 * InvalidOperationException, while the handlers' Execute methods catch this type alone to log its
 * message and return.
 */
using System;
using System.Runtime.Serialization;

namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    public class InvalidSingleOperationException : InvalidOperationException
    {
        public InvalidSingleOperationException()
        {
        }

        public InvalidSingleOperationException(string message) : base(message)
        {
        }

        public InvalidSingleOperationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidSingleOperationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
