/*
 * Shows or hides a lock overlay on a deck slot. SetLock toggles the lock object and sets the lock
 * sprite's alpha to 0.5 when locked or 0 when unlocked, keeping its RGB. With animate set, Go
 * tweens run for 0.4 s: locking plays in from a scale of 0.1 and zero alpha, and unlocking tweens
 * toward the same small scale and zero alpha.
 */
namespace Minonix.Client.Gui.Views.Screens
{
    using UnityEngine;

    public class DeckSlotLocker : MonoBehaviour
    {
        [SerializeField]
        private GameObject _lock;

        [SerializeField]
        private tk2dBaseSprite _lockSprite;

        /// <summary>
        /// Read again from the sprite on each call; only its RGB values are reused, and the alpha
        /// is always replaced.
        /// </summary>
        private Color _lockSpriteColor;
        public void SetLock(bool flag, bool animate = false)
        {
            _lock.SetActive(flag);
            _lockSpriteColor = _lockSprite.color;
            _lockSprite.color = flag ? new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0.5f) : new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0);

            if (animate)
            {
                if (flag)
                {
                    // Go.from starts at the given values and moves to the state set just above, so
                    // the lock grows in and fades in toward alpha 0.5.
                    Go.from(_lock.transform, 0.4f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f), true).setEaseType(GoEaseType.BackInOut));
                    Go.from(_lockSprite, 0.4f, new GoTweenConfig().colorProp("color", new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0), false).setEaseType(GoEaseType.Linear));
                }
                else
                {
                    // Go.to moves from the current state toward the small scale and zero alpha.
                    Go.to(_lock.transform, 0.4f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f), true).setEaseType(GoEaseType.BackInOut));
                    Go.to(_lockSprite, 0.4f, new GoTweenConfig().colorProp("color", new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0), false).setEaseType(GoEaseType.Linear));
                }
            }
        }
    }
}
