/*
 * Exception type that carries a message and, through its second constructor, the exception that
 * caused it.
 */
using System;

namespace Minonix.Network.Models
{
    public class MessageContextProviderException : Exception
    {

        public MessageContextProviderException(string message)
       : base(message)
        {
        }

        /// <summary>
        /// Passes the cause to the base class, where it is exposed as InnerException.
        /// </summary>
        public MessageContextProviderException(string message, Exception innerException)
       : base(message, innerException)
        {
        }
    }
}
