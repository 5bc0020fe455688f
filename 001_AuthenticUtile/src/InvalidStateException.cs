/*
 * Exception with only a parameterless constructor and one taking a message.
 */
using System;

namespace Authentic.Utile
{
    public class InvalidStateException : Exception
    {
        public InvalidStateException() : base() { }
        public InvalidStateException(string message) : base(message) { }
    }
}
