/*
 * Card view for one spell in a scroll list. Init fills it either from a GameSpell or from a single
 * evolve stage given with an evolve number and faction. The icon texture loads asynchronously
 * through the spell factory and raises LoadAssetsSignal once applied. Rarity picks the frame
 * sprites, faction picks the mana and ornament sprites, and name and description are set through
 * localization keys. SetUsed, SetLocked, SetNew and SetNewLabel toggle overlays, and SetUsed can
 * tween the used marker and lock sprite. The factory made in the constructor is disposed in
 * OnDestroy.
 */
using System;
using Minonix.Client.Battle;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Client;
using Motor.Model;
using Motor.Shared;
using Motor.Shared.Enums;
using Scripts.Factory;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public class SpellCardView : BaseScrollViewItem
    {
        /// <summary>
        /// Created per instance in the constructor and disposed in OnDestroy; both Init overloads
        /// load icons through it.
        /// </summary>
        private readonly SpellFactory _spellFactory;

        [Header("Tutorial Markers")]
        public Transform ChargeMarker;
        public Transform CardRightMarker;

        /// <summary>
        /// Inspector references. Used, Locked, New and NewNotification are used without null
        /// checks, and FactionImages is searched by every Init, so those must be assigned; the
        /// other widgets are null-checked and may stay empty.
        /// </summary>
        [Serializable]
        protected class Settings
        {
            public SmartLocalization.Editor.LocalizedText   Name;
            public Renderer                                 Image;
            public Text                                     ManaCost;
            public SmartLocalization.Editor.LocalizedText   Description;
            public tk2dBaseSprite                           FactionImage;
            public tk2dBaseSprite                           CardLeft;
            public tk2dBaseSprite                           CardRight;
            public tk2dBaseSprite                           OrnamentLeft;
            public tk2dBaseSprite                           OrnamentRight;

            public FactionImageEntry[]                      FactionImages;

            public GameObject                               Used;
            public GameObject                               Locked;
            public GameObject                               New;
            public GameObject                               NewNotification;
            public tk2dBaseSprite                           LockSprite;
        }

        /// <summary>
        /// Maps a faction color to sprite names. InitCardSettings prefixes the mana name with new_
        /// and uses the ornament name unchanged on both sides.
        /// </summary>
        [Serializable]
        protected class FactionImageEntry
        {
            public ColorType Faction;
            public string ManaSpriteName;
            public string OrnamentSpriteName;
        }

        [SerializeField]
        protected Settings _spellCardSettings;

        public GameSpell Spell { get; private set; }

        private GlowAnimation _glow;
        private PointerAnimation _pointerAnimation;

        public SpellCardView()
        {
            _spellFactory = new SpellFactory();
        }

        public void Init(GameSpell spell)
        {
            // Passing the value Spell already holds returns without reloading. Passing null stores
            // it but leaves the widgets showing the previous spell.
            if(Spell == spell)
            {
                return;
            }

            Spell = spell;

            if(Spell == null)
            {
                return;
            }

            if(_spellCardSettings.Image != null && spell.FullIdentifier != null)
            {
                // The texture arrives later through the callback, and LoadAssetsSignal fires only
                // after it is applied. Nothing fires when the image renderer or identifier is
                // missing.
                _spellFactory.GetSpellIconAsynk(spell.FullIdentifier, (texture) =>
                {
                    _spellCardSettings.Image.material.mainTexture = texture;
                    LoadAssetsSignal?.Dispatch();
                });
            }

            InitCardRaritySettings(Spell.RarityType);
            InitCardSettings(spell.CurrentEvolve, spell.ManaColor);

            if(_spellCardSettings.Name != null)
            {
                // The key is built from the identifier, so identifier X gives spell_X_name.
                _spellCardSettings.Name.UpdateValue("spell_" + spell.Identifier + "_name");
            }

            if(_spellCardSettings.Description != null)
            {
                _spellCardSettings.Description.UpdateValue(spell.GetCurrentEvolveDesc());
            }
        }

        /// <summary>
        /// Shows one evolve stage without a GameSpell. Spell is left unchanged, and there is no
        /// repeat check, so each call reloads the icon.
        /// </summary>
        public void Init(SpellEvolve spellEvolve, int curEvolve, ColorType colorType)
        {
            if(spellEvolve == null)
                return;

            if(_spellCardSettings.Image != null && spellEvolve.Identifier != null)
            {
                _spellFactory.GetSpellIconAsynk(spellEvolve.Identifier, (texture) =>
                {
                    _spellCardSettings.Image.material.mainTexture = texture;
                    LoadAssetsSignal?.Dispatch();
                });
            }

            // The rarity type is looked up in the app settings from the evolve's rarity, while the
            // other overload reads it from the spell.
            InitCardRaritySettings(App.Instance.Settings.GetRarityType(spellEvolve.Rarity));
            InitCardSettings(spellEvolve, colorType);

            if(_spellCardSettings.Name != null)
            {
                _spellCardSettings.Name.UpdateValue("spell_" + spellEvolve.Identifier + "_name");
            }

            // The description key includes the evolve number, so identifier X at evolve 2 gives
            // spell_X_2_desc.
            var descText = "spell_" + spellEvolve.Identifier + "_" + curEvolve + "_desc";

            if(_spellCardSettings.Description != null)
            {
                _spellCardSettings.Description.UpdateValue(descText);
            }
        }
        /// <summary>
        /// Lock sprite color read just before each alpha change, so both the direct set and the
        /// tweens keep its RGB.
        /// </summary>
        Color _lockSpriteColor;
        /// <summary>
        /// The used marker's scale from the first SetUsed call. It is restored before each appear,
        /// so an interrupted scale tween cannot leave the marker shrunk.
        /// </summary>
        private Vector3? _usedScale;

        public void SetUsed(bool flag, bool animate = false)
        {
            // Used cards cannot be dragged, and clearing the flag makes them draggable again.
            IsDraggable = !flag;

            if(_usedScale == null)
            {
                _usedScale = _spellCardSettings.Used.transform.localScale;
            }

            // SetUsed always hides the locked overlay, and marking a card used also hides its new
            // marker.
            _spellCardSettings.Locked.SetActive(false);
            _spellCardSettings.Used.SetActive(flag);

            if(flag)
            {
                _spellCardSettings.New.SetActive(false);
                // Running tweens on the marker are killed and its scale reset, so the from-tween
                // below ends at the original scale.
                Go.killAllTweensWithTarget(_spellCardSettings.Used.transform);
                _spellCardSettings.Used.transform.localScale = _usedScale.Value;
            }

            if(_spellCardSettings.LockSprite != null)
            {
                _lockSpriteColor = _spellCardSettings.LockSprite.color;
                // Used sets the lock sprite alpha to 0.5, and unused sets it to 0.
                _spellCardSettings.LockSprite.color = flag
                    ? new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0.5f)
                    : new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f);
            }

            if(animate)
            {
                if(flag)
                {
                    // Appearing: Go.from tweens run from the given scale, and from alpha 0, back
                    // to the values just set, over 0.4 seconds.
                    Go.from(_spellCardSettings.Used.transform, 0.4f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f), true)
                        .setEaseType(GoEaseType.BackInOut));

                    if(_spellCardSettings.LockSprite != null)
                    {
                        Go.from(_spellCardSettings.LockSprite, 0.4f, new GoTweenConfig().colorProp("color", new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f),
                            false)
                                .setEaseType(GoEaseType.Linear));
                    }
                }
                else
                {
                    // Disappearing: Go.to tweens move the marker scale toward the given vector and
                    // the lock sprite alpha to 0 over 0.4 seconds.
                    Go.to(_spellCardSettings.Used.transform, 0.4f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f), true)
                        .setEaseType(GoEaseType.BackInOut));

                    if(_spellCardSettings.LockSprite != null)
                    {
                        Go.to(_spellCardSettings.LockSprite, 0.4f, new GoTweenConfig().colorProp("color", new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f),
                            false)
                                .setEaseType(GoEaseType.Linear));
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the locked overlay and sets the lock sprite alpha to 0.5 or 0, with no
        /// animation and no change to draggability or the used marker.
        /// </summary>
        public void SetLocked(bool locked)
        {
            _spellCardSettings.Locked.SetActive(locked);

            if(_spellCardSettings.LockSprite != null)
            {
                _lockSpriteColor = _spellCardSettings.LockSprite.color;
                _spellCardSettings.LockSprite.color = locked
                    ? new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0.5f)
                    : new Color(_lockSpriteColor.r, _lockSpriteColor.g, _lockSpriteColor.b, 0f);
            }

        }

        public void SetNew(bool flag)
        {
            _spellCardSettings.New.SetActive(flag);
        }

        public void SetNewLabel(bool flag)
        {
            _spellCardSettings.NewNotification.SetActive(flag);
        }

        public GlowAnimation Glow { get { return _glow; } set { _glow = value; } }

        public PointerAnimation PointerAnimation { get { return _pointerAnimation; } set { _pointerAnimation = value; } }

        /// <summary>
        /// Reflects the used marker set by SetUsed, not the Locked overlay set by SetLocked.
        /// </summary>
        public bool IsLock { get { return _spellCardSettings.Used.activeSelf; } }

        public bool IsNew { get { return _spellCardSettings.New.activeSelf; } }

        /// <summary>
        /// Dispatched each time either Init overload has applied an icon texture.
        /// </summary>
        public readonly Signal LoadAssetsSignal = new Signal();

        /// <summary>
        /// Both frame halves get the same sprite, spell_ plus the rarity type.
        /// </summary>
        private void InitCardRaritySettings(string spellRarityType)
        {
            if(_spellCardSettings.CardLeft != null)
            {
                _spellCardSettings.CardLeft.SetSprite("spell_" + spellRarityType);
            }

            if(_spellCardSettings.CardRight != null)
            {
                _spellCardSettings.CardRight.SetSprite("spell_" + spellRarityType);
            }
        }

        private void InitCardSettings(SpellEvolve spellEvolve, ColorType colorType)
        {
            if(_spellCardSettings.ManaCost != null)
            {
                _spellCardSettings.ManaCost.text = spellEvolve.ManaCost.ToString();
            }

            // Array.Find returns null when no entry matches colorType, and the sprite setters
            // below read its fields. FactionImages therefore needs an entry for every faction
            // shown whenever any of those widgets is assigned.
            var factionImages = Array.Find(_spellCardSettings.FactionImages, entry => entry.Faction == colorType);

            if(_spellCardSettings.FactionImage != null)
            {
                _spellCardSettings.FactionImage.SetSprite("new_" + factionImages.ManaSpriteName);
            }

            if(_spellCardSettings.OrnamentLeft != null)
            {
                _spellCardSettings.OrnamentLeft.SetSprite(factionImages.OrnamentSpriteName);
            }

            if(_spellCardSettings.OrnamentRight != null)
            {
                _spellCardSettings.OrnamentRight.SetSprite(factionImages.OrnamentSpriteName);
            }
        }

        private void OnDestroy()
        {
            _spellFactory.Dispose();
        }
    }
}
