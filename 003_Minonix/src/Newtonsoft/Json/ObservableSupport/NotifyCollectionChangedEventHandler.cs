/*
 * Handler signature for collection-changed events: a sender plus event arguments.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
