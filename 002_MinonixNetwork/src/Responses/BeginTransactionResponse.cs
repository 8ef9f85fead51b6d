/*
 * Carries the InternalTransactionId that CompleteTransactionRequest later sends back.
 */
using System;

namespace Minonix.Network.Responses
{
    public class BeginTransactionResponse : ResponseBase
    {
        public override int Event
        {
			get { return Events.BeginTransaction; }
        }

        public String InternalTransactionId { get; set; } 
    }
}
