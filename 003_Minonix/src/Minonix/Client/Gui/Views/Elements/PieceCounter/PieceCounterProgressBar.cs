/*
 * Circular bar for the piece counter that always forwards to the two-argument SetProgress
 * overload, with 0 as the second argument.
 */
using Minonix.Client.Gui.Widgets.ProgressBar;

namespace Minonix.Client.Gui.Views.Elements.PieceCounter
{
    public class PieceCounterProgressBar : CircleProgressBar<PieceCounterProgressItem>
    {
        #region Public Methods

        public override void SetProgress(float value)
        {
            SetProgress(value, 0);
        }

        #endregion
    }
}
