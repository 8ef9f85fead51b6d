/*
 * Names the starting values recorded for card animation: card positions and the starting scale.
 */
namespace Minonix.Client.Gui.Views.Screens
{
    public enum StartValueType
    {
        CardBgStartPos,
        RightCardStartPos,
        LeftCardStartPos,
        CardScaleStart
    }
}
