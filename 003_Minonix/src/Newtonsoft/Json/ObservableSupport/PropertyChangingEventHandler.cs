/*
 * Handler signature for property-changing events: a sender plus event arguments.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
