/*
 * Tags a class or struct with a single integer network event id, which the read-only Event
 * property returns.
 */
namespace Indigo.Network.Shared
{
    using System;

    /// <summary>
    /// Inherited = false keeps subclasses from carrying the parent's tag, and AllowMultiple = false
    /// permits one id per type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
    public sealed class NetworkEventAttribute : Attribute
    {
        public NetworkEventAttribute(int @event)
        {
            Event = @event;
        }

        /// <summary>
        /// Event id.
        /// </summary>
        public int Event { get; private set; }
    }
}
