/*
 * Holds whether an accordion item is collapsed or expanded.
 */
namespace Minonix.Client.Gui.Widgets.Accordion
{
    public enum AccordionItemState
    {
        Collapsed,
        Expanded
    }
}
