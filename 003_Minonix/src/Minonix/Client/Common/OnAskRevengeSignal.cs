using System;
using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched when an opponent asks for a revenge: the time left to answer and the opponent's name.
    /// </summary>
    public sealed class OnAskRevengeSignal : Signal<TimeSpan, string> { }
}
