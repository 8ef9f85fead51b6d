/*
 * Base for deck slot views: it toggles the rarity and level content together and fades a dark mask
 * over the image.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder
{
    using UnityEngine;
    using UnityEngine.UI;
    using Minonix.Client.Gui.Views.Elements;

    public class DeckSlotItem : MonoBehaviour
    {
        [SerializeField]
        protected RarityElement RarityElement;

        [SerializeField]
        protected Text Level;

        [SerializeField]
        protected GameObject LevelBg;

        [SerializeField]
        protected tk2dSlicedSprite ImgMaskSprite;

        public void SetActiveContentTo(bool flag)
        {
            // RarityElement is used without a null check, so it must be assigned; Level and
            // LevelBg may be left empty.
            RarityElement.SetActiveContentTo(flag);

            if (Level != null)
            {
                Level.gameObject.SetActive(flag);
            }

            if (LevelBg != null)
            {
                LevelBg.gameObject.SetActive(flag);
            }
        }

        public void MaskImage(bool show, bool anim = false)
        {
            // Both branches tween the mask colour over 0.2 seconds to absolute black, at alpha 0.5
            // to show it and alpha 0 to hide it.
            if (show)
            {
                Go.to(ImgMaskSprite, 0.2f, new GoTweenConfig().colorProp("color", new Color(0f, 0f, 0f, 0.5f), false));
            }
            else
            {
                Go.to(ImgMaskSprite, 0.2f, new GoTweenConfig().colorProp("color", new Color(0f, 0f, 0f, 0f), false));
            }
        }
    }
}
