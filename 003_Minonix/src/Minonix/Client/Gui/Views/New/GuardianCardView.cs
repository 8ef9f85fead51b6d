/*
 * Card widget for a guardian in scroll views. Init fills the name, stats, mana cost, level,
 * faction and rarity sprites from a GameUnit, and UpdateImage loads the unit icon asynchronously
 * through a UnitFactory, dispatching LoadAssetsSignal once the texture is applied. Other members
 * toggle the used, locked and new overlays, and SetUsed can tween the used state with Go tweens.
 * The factory is disposed when the object is destroyed. Init and the sprite setters check most
 * parts for null, but SetAtk, SetHp, SetUsed, SetLocked, SetNew, SetNewLabel, IsUsed and IsNew use
 * their objects directly, so those must be assigned in the inspector.
 */
using System;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Shared.Enums;
using Scripts.Factory;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;


namespace Minonix.Client.Gui.Views.New
{
    public class GuardianCardView : BaseScrollViewItem
    {
        /// <summary>
        /// Inspector-filled references to the card's parts. The parts that Init, SetColorSettings
        /// and SetRaritySettings check for null may be left empty.
        /// </summary>
        [Serializable]
        protected class Settings
        {
            public Text Name;
            public Renderer Image;
            public tk2dBaseSprite FactionSprite;
            public tk2dBaseSprite CardLeft;
            public tk2dBaseSprite CardRight;
            public tk2dBaseSprite OrnamentLeft;
            public tk2dBaseSprite OrnamentRight;
            public tk2dBaseSprite DamageIcon;
            public tk2dBaseSprite HealthIcon;
            public tk2dBaseSprite RarityLevel;
            public Text Attack;
            public Text Hp;
            public Text ManaCost;
            public FactionImageEntry[] FactionImages;
            public Text Level;
            public GameObject Used;
            public GameObject Locked;
            public GameObject New;
            public GameObject NewNotification;
            public tk2dBaseSprite LockSprite;
        }

        /// <summary>
        /// Maps a faction colour to the mana sprite name that SetColorSettings uses for the faction
        /// sprite.
        /// </summary>
        [Serializable]
        protected class FactionImageEntry
        {
            public ColorType Faction;
            public string ManaSpriteName;
        }

        /// <summary>
        /// Holds every visual reference the card uses, so the card's look depends entirely on what
        /// is assigned here in the inspector.
        /// </summary>
        [SerializeField]
        protected Settings _guardianCardSettings;

        private readonly UnitFactory _unitFactory;
        private GlowAnimation _glow;
        private PointerAnimation _pointerAnimation;

        /// <summary>
        /// _lockSpriteColor keeps the lock sprite's last read colour so its RGB is preserved while
        /// the alpha changes. _usedScale caches the Used overlay's original scale on the first
        /// SetUsed call, because hiding with animation shrinks the overlay to 0.1.
        /// </summary>
        private Color _lockSpriteColor;
        private Vector3? _usedScale;

        /// <summary>
        /// One factory is created per card and disposed in OnDestroy.
        /// </summary>
        public GuardianCardView()
        {
            _unitFactory = new UnitFactory();
        }

        public GameUnit Guardian { get; private set; }

        /// <summary>
        /// Dispatched each time an icon texture has been applied to the card image.
        /// </summary>
        public readonly Signal LoadAssetsSignal = new Signal();

        [Header("Tutorial Markers")]
        public Transform HealthMarker;
        public Transform DamageMarker;
        public Transform ChargeMarker;
        public Transform CardLeftMarker;

        public void Init(GameUnit guardian)
        {
            // Passing the same unit again, including null twice, returns early and does not reload
            // the icon. Passing null stores it as Guardian but leaves the displayed values as they
            // were.
            if (Guardian == guardian)
                return;

            Guardian = guardian;

            if (Guardian == null)
                return;

            UpdateImage(guardian);

            SetColorSettings(guardian.Color);
            SetRaritySettings(guardian.RarityType);

            if (_guardianCardSettings.Attack != null)
            {
                _guardianCardSettings.Attack.text = guardian.Atk.ToString();
            }

            if (_guardianCardSettings.Hp != null)
            {
                _guardianCardSettings.Hp.text = guardian.Hp.ToString();
            }

            // The mana cost shows the current evolve's resurrection cost and is skipped when the
            // unit has no current evolve.
            if (_guardianCardSettings.ManaCost != null && guardian.CurrentEvolve != null)
            {
                _guardianCardSettings.ManaCost.text = guardian.CurrentEvolve.RessurectionCost.ToString();
            }

            if (_guardianCardSettings.Level != null)
            {
                _guardianCardSettings.Level.text = Guardian.Level.ToString();
            }

            if (_guardianCardSettings.Name != null)
            {
                var localized = _guardianCardSettings.Name.GetComponent<LocalizedText>();
                if (localized != null)
                {
                    // The name key combines identifier and evolve index, e.g. identifier 12 at
                    // evolve index 2 gives "guardian_12_2_name"; the name is updated only when the
                    // Name text has a LocalizedText component.
                    localized.UpdateValue("guardian_" + guardian.Identifier + "_" + guardian.EvolveIndex + "_name");
                }
            }
        }

        /// <summary>
        /// This also stores the unit as Guardian, so calling it directly changes the card's unit
        /// without refreshing the stats. A null unit returns before any load starts.
        /// </summary>
        public void UpdateImage(GameUnit guardian)
        {
            Guardian = guardian;
            if (guardian == null)
                return;

            if (_guardianCardSettings.Image != null && guardian.CurrentEvolve != null)
            {
                // The icon is requested by identifier, evolve index and evolve identifier; the
                // texture is set on the Image renderer's material when the callback runs.
                _unitFactory.GetUnitIconAsynk(guardian.Identifier.ToString(), guardian.EvolveIndex.ToString(),
                    guardian.CurrentEvolve.Identifier,
                    texture =>
                    {
                        _guardianCardSettings.Image.material.mainTexture = texture;
                        if (LoadAssetsSignal != null)
                            LoadAssetsSignal.Dispatch();
                    });
            }
        }

        private void OnDestroy()
        {
            _unitFactory.Dispose();
        }

        /// <summary>
        /// The faction sprite is "new_" followed by the matching entry's ManaSpriteName. Both
        /// ornaments use the lowercase first letter of the colour's enum name, so a name starting
        /// with B gives "guard_ornament_b".
        /// </summary>
        private void SetColorSettings(ColorType type)
        {
            FactionImageEntry imageEntry = Array.Find(_guardianCardSettings.FactionImages, entry => entry.Faction == type);
            char firstLetter = type.ToString().ToLower()[0];

            if (_guardianCardSettings.FactionSprite != null)
                _guardianCardSettings.FactionSprite.SetSprite(string.Format("new_{0}", imageEntry.ManaSpriteName));
            if (_guardianCardSettings.OrnamentLeft != null)
                _guardianCardSettings.OrnamentLeft.SetSprite(string.Format("guard_ornament_{0}", firstLetter));
            if (_guardianCardSettings.OrnamentRight != null)
                _guardianCardSettings.OrnamentRight.SetSprite(string.Format("guard_ornament_{0}", firstLetter));
        }

        public void SetAtk(int atk)
        {
            _guardianCardSettings.Attack.text = atk.ToString();
        }

        public void SetHp(int hp)
        {
            _guardianCardSettings.Hp.text = hp.ToString();
        }

        /// <summary>
        /// Marking a card as used makes it non-draggable. The Locked overlay is always hidden here,
        /// and marking used also hides New and restores the Used overlay's original scale, so an
        /// earlier animated hide does not leave it at 0.1.
        /// </summary>
        public void SetUsed(bool flag, bool animate = false)
        {
            IsDraggable = !flag;

            if (_usedScale == null)
                _usedScale = _guardianCardSettings.Used.transform.localScale;

            _guardianCardSettings.Locked.SetActive(false);
            _guardianCardSettings.Used.SetActive(flag);

            if (flag)
            {
                _guardianCardSettings.New.SetActive(false);
                _guardianCardSettings.Used.transform.localScale = _usedScale.Value;
            }

            if (_guardianCardSettings.LockSprite != null)
            {
                // The lock sprite keeps its RGB; its alpha becomes 0.66 when used and 0 otherwise.
                _lockSpriteColor = _guardianCardSettings.LockSprite.color;
                _guardianCardSettings.LockSprite.color = flag
                    ? new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0.66f)
                    : new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f);
            }

            if (animate)
            {
                if (flag)
                {
                    // Go.from tweens from the given value to the current one over 0.4 seconds, so
                    // the overlay grows from 0.1 to its stored scale and the lock sprite fades in
                    // from alpha 0 to 0.66.
                    Go.from(_guardianCardSettings.Used.transform, 0.4f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f)).setEaseType(GoEaseType.BackInOut));

                    if (_guardianCardSettings.LockSprite != null)
                        Go.from(_guardianCardSettings.LockSprite, 0.4f, new GoTweenConfig().colorProp("color", new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f)).setEaseType(GoEaseType.Linear));
                }
                else
                {
                    // Go.to shrinks the overlay to 0.1 over 0.4 seconds, which is why the next
                    // SetUsed(true) restores the scale from _usedScale.
                    Go.to(_guardianCardSettings.Used.transform, 0.4f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f)).setEaseType(GoEaseType.BackInOut));

                    if (_guardianCardSettings.LockSprite != null)
                        Go.to(_guardianCardSettings.LockSprite, 0.4f, new GoTweenConfig().colorProp("color", new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f)).setEaseType(GoEaseType.Linear));
                }
            }
        }

        /// <summary>
        /// Unlike SetUsed, this does not change draggability or the Used and New overlays. The lock
        /// sprite alpha becomes 0.66 when locked and 0 otherwise.
        /// </summary>
        public void SetLocked(bool locked)
        {
            _guardianCardSettings.Locked.SetActive(locked);

            if (_guardianCardSettings.LockSprite != null)
            {
                _lockSpriteColor = _guardianCardSettings.LockSprite.color;
                _guardianCardSettings.LockSprite.color = locked
                ? new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0.66f)
                : new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f);
            }
        }

        public void SetNew(bool flag)
        {
            _guardianCardSettings.New.SetActive(flag);
        }

        public void SetNewLabel(bool flag)
        {
            _guardianCardSettings.NewNotification.SetActive(flag);
        }

        /// <summary>
        /// These read the overlays' own active flags, so they reflect the last SetUsed or SetNew
        /// call, or the inspector state if neither has run.
        /// </summary>
        public bool IsUsed
        {
            get { return _guardianCardSettings.Used.activeSelf; }
        }

        public bool IsNew
        {
            get { return _guardianCardSettings.New.activeSelf; }
        }

        /// <summary>
        /// Wraps the current texts in rich-text colour tags named after the enum value, e.g. an
        /// Attack text of "5" becomes "&lt;color=NAME&gt;5&lt;/color&gt;". Each call wraps the
        /// texts again, including any tags already added.
        /// </summary>
        public void SetAtkHpColor(ColorType colorType)
        {
            _guardianCardSettings.Attack.text = "<color=" + colorType + ">" + _guardianCardSettings.Attack.text + "</color>";
            _guardianCardSettings.Hp.text = "<color=" + colorType + ">" + _guardianCardSettings.Hp.text + "</color>";
        }

        /// <summary>
        /// The rarity string is used as a sprite suffix: "ev_" plus the rarity for the rarity badge
        /// and "guard_" plus the rarity for both card edges. Parts left null are skipped.
        /// </summary>
        protected void SetRaritySettings(string rarityType)
        {
            if (_guardianCardSettings.RarityLevel != null)
            {
                _guardianCardSettings.RarityLevel.SetSprite(string.Format("ev_{0}", rarityType));
            }

            if (_guardianCardSettings.CardLeft != null)
            {
                _guardianCardSettings.CardLeft.SetSprite(string.Format("guard_{0}", rarityType));
            }

            if (_guardianCardSettings.CardRight != null)
            {
                _guardianCardSettings.CardRight.SetSprite(string.Format("guard_{0}", rarityType));
            }
        }

        /// <summary>
        /// Glow and PointerAnimation are holders set from outside; nothing in this class reads
        /// them.
        /// </summary>
        public GlowAnimation Glow
        {
            get { return _glow; }
            set { _glow = value; }
        }

        public PointerAnimation PointerAnimation
        {
            get { return _pointerAnimation; }
            set { _pointerAnimation = value; }
        }
    }
}
