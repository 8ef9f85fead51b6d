/*
 * Progress item that keeps small non-zero values visible. Any value above 0 but under 0.17 is
 * raised to 0.17, and values above 1 are capped at 1, before the base item draws them.
 */
using System;
using Minonix.Client.Gui.Widgets.ProgressBar;

namespace Minonix.Client.Gui.Views.Elements.PieceCounter
{
    public class PieceCounterProgressItem : CircleProgressBarItem
    {
        #region Private Members

        /// <summary>
        /// Lowest fraction drawn for any non-zero progress, so that a tiny amount still shows a
        /// visible arc.
        /// </summary>
        private const float MinViewValue = 0.17f;
        private const float MaxViewValue = 1f;

        #endregion

        #region Overrides

        internal override void SetProgress(float value, bool withAnim, Action onAnimationEndAction = null)
        {
            // Worked values: 0 stays 0, 0.05 becomes 0.17, 0.5 is unchanged, and 1.3 becomes 1.
            // Negative values are also below 0.17 and not 0, so they are raised to 0.17 as well.
            if (value != 0 && value < MinViewValue)
            {
                value = MinViewValue;
            }
            else if (value != 1 && value > MaxViewValue)
            {
                value = MaxViewValue;
            }
            base.SetProgress(value, withAnim, onAnimationEndAction);
        }

        #endregion
    }
}
