/*
 * Kinds of collection change: add, remove, replace, move and reset, numbered 0 to 4.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }
}
