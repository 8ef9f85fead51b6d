/*
 * A signal with no parameters; dispatching it runs whatever commands are bound to it.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Notifications.Commands
{
	public sealed class SendNotificationSignal : Signal
	{
	}
}
