/*
 * Exception type for errors raised by this library; its three constructors forward to Exception.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    public class AwesomeException : Exception
    {
        public AwesomeException()
        {
        }

        public AwesomeException(string message)
            : base(message)
        {
        }

        public AwesomeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
