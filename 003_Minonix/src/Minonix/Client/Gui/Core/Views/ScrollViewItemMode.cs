namespace Minonix.Client.Gui.Core.Views
{
    /// <summary>
    /// Chooses whether items react to taps or to selection.
    /// </summary>
    public enum ScrollViewItemMode
    {
        Clickable,//возможность тапнуть
        Checkable,//возможность выбрать
    } 
}
