/*
 * A tk2dUIItem button that slides in and out with Go tweens and shows either a cost beside a
 * currency icon or a localized Continue label. Show tweens the transform to a target local
 * position, then re-enables the collider, refreshes the cost text and raises OnShowBtnAction. Hide
 * disables the collider, tweens to a fixed lowered offset and raises OnHideActionBtn. Each first
 * kills existing tweens on the transform so only one slide runs.
 */
using SmartLocalization;
using SmartLocalization.Editor;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens
{
    public class UpgradeEvolveButton : tk2dUIItem
    {
        [SerializeField]
        private Text _costText;

        [SerializeField]
        protected LocalizedText LocalizedText;

        [SerializeField]
        public GameObject CurrencyImg;

        [SerializeField]
        protected tk2dSlicedSprite BtnBg;

        protected int _blueBgId = 16;
        protected int _greenBgId = 72;

        [SerializeField]
        protected GameObject LabelGameObject;

        [SerializeField]
        protected GameObject LightPointerGameObject;

        [SerializeField]
        protected LocalizedText LabelLocalizedText;

        [SerializeField]
        protected Transform _transform;

        private float _moveBtnStep = -5f;

        [SerializeField]
        private float _moveBtnTime;

        [SerializeField]
        protected UpgradeEvolveLevelLabel _upgradeEvolveLevelLabel;

        private int _cost;

        private Collider _collider;

        protected bool _isHide;

        public Action OnShowBtnAction { get; set; }

        public Action OnHideActionBtn { get; set; }

        /// <summary>
        /// The collider may be absent, so Show and Hide check it for null before toggling it.
        /// </summary>
        private void Awake()
        {
            _collider = GetComponent<Collider>();
        }

        public GameObject LightPointer
        {
            get { return LightPointerGameObject; }
        }

        /// <summary>
        /// Resets the button so that when it is enabled again it starts with cost zero and the
        /// currency icon visible, and stops any slide still running on the transform.
        /// </summary>
        protected virtual void OnDisable()
        {
            _cost = 0;

            LabelGameObject.gameObject.SetActive(false);

            if (LightPointerGameObject != null)
            {
                LightPointerGameObject.gameObject.SetActive(false);
            }

            CurrencyImg.gameObject.SetActive(true);

            Go.killAllTweensWithTarget(_transform);
        }

        /// <summary>
        /// The target local position is (0, yIndex, zIndex); the collider is enabled only when the
        /// tween completes, so the button cannot be pressed while it is still sliding in.
        /// </summary>
        public void Show(float zIndex = 0, float yIndex = 0)
        {
            _isHide = false;

            Go.killAllTweensWithTarget(_transform);

            Go.to(_transform, _moveBtnTime, new GoTweenConfig()
                .localPosition(new Vector3(0f, yIndex, zIndex), false)
                .setEaseType(GoEaseType.BackInOut)
                .onComplete(t =>
                {
                    if (_collider != null)
                    {
                        _collider.enabled = true;
                    }

                    // Reapplies the cost, since the label may still hold other text.
                    CheckCost();

                    if (OnShowBtnAction != null)
                    {
                        OnShowBtnAction();
                    }
                }));
        }

        public void Hide()
        {
            // Repeated Hide calls do nothing until Show clears the flag.
            if (_isHide)
            {
                return;
            }

            _isHide = true;

            // The collider is disabled before the tween starts so that clicks stop at once.
            if (_collider != null)
            {
                _collider.enabled = false;
            }

            Go.killAllTweensWithTarget(_transform);

            Go.to(_transform, _moveBtnTime, new GoTweenConfig()
                .localPosition(new Vector3(0f, _moveBtnStep, 0f), false)
                .setEaseType(GoEaseType.BackInOut)
                .onComplete(t =>
                {
                    if (OnHideActionBtn != null)
                    {
                        OnHideActionBtn();
                    }
                }));
        }

        /// <summary>
        /// When flag is true, the icon is hidden and the text shows Continue; when it is false, the
        /// icon and the cost number come back.
        /// </summary>
        public virtual void MakeConfirmBtn(bool flag)
        {
            if (flag)
            {
                CurrencyImg.gameObject.SetActive(false);
                
                LocalizedText.UpdateValue(LocalizedTextKey.Continue);
            }
            else
            {
                CurrencyImg.gameObject.SetActive(true);
                
                LocalizedText.TextObject.text = _cost.ToString();
            }
        }

        public int Cost
        {
            get { return _cost; }
            // Writes the value to both text targets; for example, Cost = 150 makes each show
            // "150".
            set
            {
                _cost = value;

                _costText.text = _cost.ToString();

                LocalizedText.TextObject.text = _cost.ToString();
            }
        }

        public UpgradeEvolveLevelLabel UpgradeEvolveLevelLabel
        {
            get { return _upgradeEvolveLevelLabel; }
        }

        private void OnEnable()
        {
            CheckCost();
        }

        /// <summary>
        /// The text is written only while the icon is active and the cost is nonzero, so Continue
        /// text after MakeConfirmBtn(true), or a cost reset to zero by OnDisable, is left as it is.
        /// </summary>
        private void CheckCost()
        {
            if (CurrencyImg.gameObject.activeInHierarchy && _cost != 0)
            {
                LocalizedText.TextObject.text = _cost.ToString();
            }
        }
    }
}
