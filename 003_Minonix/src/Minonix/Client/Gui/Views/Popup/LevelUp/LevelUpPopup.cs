/*
 * Level-up popup that first shows stats as they were before the level-up. Init gets those old
 * values by subtracting the reward from the user's current totals. Once the opening animation
 * ends, it shows the gained amounts and a notice for a new card or slot, plays a stinger and
 * slides in the continue button. The popup can be closed only after that slide-in finishes,
 * because only then is the click handler attached.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models.Progress;
using Minonix.Client.Core;
using Minonix.Client.Scene;
using Minonix.Client.Sounds;
using Motor.Protocol.Messages;
using SmartLocalization.Editor;
using UnityEngine;
using LevelInfo = Minonix.Client.Common.Models.Progress.LevelInfo;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.LevelUp {
    public class LevelUpPopup : HeroesPopup<LevelUpVo> {
        [SerializeField]
        private Text _level;

        [SerializeField]
        private GameObject _newSlotNotificationGameObject;

        [SerializeField]
        private LocalizedText _newSlotNotificationText;

        [SerializeField]
        private Text _hpValue;

        [SerializeField]
        private Text _energyValue;

        [SerializeField]
        private DynamicUGuiText _hpAmount;

        [SerializeField]
        private DynamicUGuiText _energyAmount;

        [SerializeField]
        private DynamicUGuiText _coinsAmount;

        [SerializeField]
        private DynamicUGuiText _gemsAmount;

        [SerializeField]
        private tk2dUIItem _continueButton;

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        protected override void Start() {
            base.Start();

            // Screens narrower than Settings.MinAspect scale the popup up by the ratio; with
            // MinAspect 1.5 and a camera aspect of 1.2 the scale grows by 1.25, and at or above
            // MinAspect it stays. The camera is whichever one FindObjectOfType returns.
            Camera activeCamera = FindObjectOfType<Camera>();
            float scaleFactor = Settings.MinAspect > activeCamera.aspect ? Settings.MinAspect / activeCamera.aspect : 1;
            transform.localScale *= scaleFactor;
        }

        protected override void Init() {
            IUserProgress userProgress = App.UserInfo.Progress;
            LevelInfo levelInfo = userProgress.LevelInfo;
            _level.text = levelInfo.Level.ToString();

            // Current HP already includes the reward, so HP 120 with a 20 HP gain shows 100 here,
            // and the +20 appears later through _hpAmount.
            if (Data.LevelupRewardInfo.AdditionalStats != null) {
                _hpValue.text = (App.UserInfo.StatsInfo.Hp - Data.LevelupRewardInfo.AdditionalStats.HP).ToString();
            }
            else {
                _hpValue.text = App.UserInfo.StatsInfo.Hp.ToString();
            }

            // Energy likewise shows the current maximum minus the newly gained energy slots.
            _energyValue.text = (App.UserInfo.MaxEnergy.Value - Data.LevelupRewardInfo.EnergySlots).ToString();
        }

        protected override void OnAnimationComplete() {
            base.OnAnimationComplete();

            CheckNewCardOrSlot();

            if (Data.LevelupRewardInfo.AdditionalStats != null) {
                _hpAmount.Value = Data.LevelupRewardInfo.AdditionalStats.HP;
            }
            else {
                _hpAmount.TextMesh.text = string.Empty;
            }

            _energyAmount.Value = Data.LevelupRewardInfo.EnergySlots;
            _coinsAmount.Value = Data.LevelupRewardInfo.Coins;
            _gemsAmount.Value = Data.LevelupRewardInfo.Gems;

            ShowContinueButton();

            SoundController.Instance.PlayMusic(AudioStatics.WinStinger, false);
        }

        protected override void OnDisable() {
            base.OnDisable();

            _continueButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Deck slots take precedence: if the unit and spell deck sizes sum to non-zero, the card
        /// notice shows even when champion slots were also unlocked. The champion notice needs a
        /// non-empty slot list; otherwise the notice is hidden.
        /// </summary>
        private void CheckNewCardOrSlot() {
            if (Data.LevelupRewardInfo.UnitsDeckSize + Data.LevelupRewardInfo.SpellsDeckSize != 0) {
                _newSlotNotificationGameObject.SetActive(true);
                _newSlotNotificationText.UpdateValue(LocalizedTextKey.LevelUpCardUnlocked);
            }
            else if (Data.LevelupRewardInfo.ChampionSlots != null && Data.LevelupRewardInfo.ChampionSlots.Count > 0) {
                _newSlotNotificationGameObject.SetActive(true);
                _newSlotNotificationText.UpdateValue(LocalizedTextKey.LevelUpChampionSlotUnlocked);
            }
            else {
                _newSlotNotificationGameObject.SetActive(false);
            }
        }

        private void ShowContinueButton() {
            _continueButton.gameObject.SetActive(true);

            // The button tweens up from 5 units below its place, given as a relative position;
            // subscribing only on completion keeps clicks from closing the popup mid-animation.
            Go.@from(_continueButton.transform, 0.5f, new GoTweenConfig().position(Vector3.down*5, true)
                .setEaseType(GoEaseType.BackOut).onComplete(tween => {
                    _continueButton.OnClick += ContinueButtonClickHandler;
                }));
        }

        /// <summary>
        /// The handler removes itself before Close so a second click cannot close the popup twice.
        /// </summary>
        private void ContinueButtonClickHandler() {
            _continueButton.OnClick -= ContinueButtonClickHandler;
            Close();
        }
    }
}
