/*
 * Draws one reward flag on the start-mission popup from a MissionRewardInfoModel.
 * InitializeFlagInfo first picks how the reward is marked: an active star when it has dropped, an
 * inactive star for an artifact, otherwise a spawned piece counter showing fragments.
 * SelectColorsForDropChance then sets the flag sprite, the localized chance label and the label's
 * outline colour from the band the drop chance falls in.
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Views.Elements.PieceCounter;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class MissionRewardInfoFlag : MonoBehaviour
    {
        /// <summary>
        /// Outline colours assigned in the Inspector; each stays white until set.
        /// </summary>
        public Color VeryLowColor = Color.white;
        public Color LowColor = Color.white;
        public Color MediumColor = Color.white;
        public Color HighColor = Color.white;

        /// <summary>
        /// Sprite ids for the star marker, passed to tk2d SetSprite.
        /// </summary>
        private int _notActiveStarSpriteId = 16;
        private int _activeStarSpriteId = 7;
        private const int BlueSpriteId = 115;
        private const int GreenSpriteId = 121;
        private const int YellowSpriteId = 31;
        private const int OrangeSpriteId = 126;

        [SerializeField] private Text _chanceText;
        [SerializeField] private Outline _textOutline;

        [SerializeField] private tk2dSlicedSprite _sprite;
        [SerializeField] private tk2dSprite _starSprite;
        [SerializeField] private CardsPieceCounterView _cardsPieceCounterPrefab;
        [SerializeField] private Transform _pieceCounterPosition;

        public void InitializeFlagInfo(MissionRewardInfoModel missionRewardInfoModel)
        {
            // IsDropped is tested before IsArtifact, so a dropped artifact gets the active star.
            if (missionRewardInfoModel.IsDropped)
            {
                _starSprite.gameObject.SetActive(true);
                _starSprite.SetSprite(_activeStarSpriteId);
            }
            else if (missionRewardInfoModel.IsArtifact)
            {
                _starSprite.gameObject.SetActive(true);
                _starSprite.SetSprite(_notActiveStarSpriteId);
            }
            else
            {
                _starSprite.gameObject.SetActive(false);
                // Spawns a counter from the prefab under _pieceCounterPosition, at its local
                // origin and scaled to 1.1.
                CardsPieceCounterView cardsPieceCounter = Instantiate(_cardsPieceCounterPrefab);
                cardsPieceCounter.transform.parent = _pieceCounterPosition;
                cardsPieceCounter.transform.localPosition = Vector3.zero;
                cardsPieceCounter.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
                // A null fragment count is shown as 0.
                cardsPieceCounter.SetPercent(missionRewardInfoModel.Fragments ?? 0, false);
            }
            SelectColorsForDropChance(missionRewardInfoModel.DropChance);
        }

        /// <summary>
        /// Bands on the drop chance: 5 or less is very low, 6–15 low, 16–30 medium and anything
        /// above 30 high. For example, 12 gives the Yellow sprite and the low label. Zero and
        /// negative values fall into the first band.
        /// </summary>
        private void SelectColorsForDropChance(int dropChance)
        {
            if (dropChance <= 5)
            {
                _sprite.SetSprite(OrangeSpriteId);
                _chanceText.text = GetText(LocalizedTextKey.StartRewardVeryLow);
                _textOutline.effectColor = HighColor;
            }
            else if (dropChance >= 6 && dropChance <= 15)
            {
                _sprite.SetSprite(YellowSpriteId);
                _chanceText.text = GetText(LocalizedTextKey.StartRewardLow);
                _textOutline.effectColor = MediumColor;
            }
            else if (dropChance >= 16 && dropChance <= 30)
            {
                _sprite.SetSprite(GreenSpriteId);
                _chanceText.text = GetText(LocalizedTextKey.StartRewardMedium);
                _textOutline.effectColor = LowColor;
            }
            else
            {
                _sprite.SetSprite(BlueSpriteId);
                _chanceText.text = GetText(LocalizedTextKey.StartRewardHigh);
                _textOutline.effectColor = VeryLowColor;
            }
        }

        /// <summary>
        /// Looks up the key's name in the current language. If the result is null or empty it falls
        /// back to the key name itself, so a missing translation shows the raw key instead of a
        /// blank label.
        /// </summary>
        private string GetText(LocalizedTextKey key)
        {
            string result = LanguageManager.Instance.GetTextValue(key.ToString());
            return !string.IsNullOrEmpty(result) ? result : key.ToString();
        }
    }
}
