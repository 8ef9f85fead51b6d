/*
 * Fills a spell card view from a GameCard: the name in capitals, the mana cost, the description, a
 * rank text that is always "1", an icon, and a background sprite picked by mana color. The icon is
 * read from a loaded asset bundle. When it is not there, a bundle-loading action is queued and the
 * icon is assigned once the queue finishes.
 */
using System;
using Minonix.Client.Battle.Models;
using Minonix.Client.Common;
using Minonix.Client.Gui.Core.Views;
using Minonix.Client.Utils.ActionQueue;
using Minonix.Common.Types;
using HeroesOfPuzzleStone;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views
{
    public class SpellCardView : ScrollViewItemBase<GameCard>
    {
        [SerializeField]
        protected Settings _spellCardViewSettings;

        public override void Init(GameCard item, ScrollViewItemMode mode = ScrollViewItemMode.Clickable)
        {
            base.Init(item, mode);
            _spellCardViewSettings.Rank.text = "1";
            _spellCardViewSettings.Cost.text = item.Spell.Base.ManaCost.ToString();
            _spellCardViewSettings.Description.text = item.Spell.Base.Description;
            _spellCardViewSettings.Name.text = item.Spell.Base.Name.ToUpper();

            // The spell identifier is passed as both of the first two arguments, with "icon" as
            // the third.
            Texture2D image = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<Texture2D>(item.Spell.Base.Identifier, item.Spell.Base.Identifier, "icon");
            if (image != null)
            {
                _spellCardViewSettings.SpellImage.material.mainTexture = image;
            }
            else
            {
                // The load action is attached as a component to the LoadNextScene instance's game
                // object, not to this card.
                MonoBehaviour loadNextScene = LoadNextScene.Instance;
                ActionQueue queue = new ActionQueue();

                var action = loadNextScene.gameObject.AddComponent<Actions.LoadCustomAssetBundlesAction>();
                action.ForLoad.Add(item.Spell.Base.Identifier);

                queue.Add(action);

                // The completion callback repeats the same lookup after loading and assigns
                // whatever texture it returns.
                queue.Start(() => _spellCardViewSettings.SpellImage.material.mainTexture = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<Texture2D>(item.Spell.Base.Identifier, item.Spell.Base.Identifier, "icon"));

            }

            _spellCardViewSettings.CardBackground.sprite = _spellCardViewSettings.SpellCardBacks.GetSprite(item.Spell.Base.ManaColor);
        }

        [Serializable]
        protected class Settings
        {
            public Image                     CardBackground;
            public Text                      Name;
            public SpellCardBacks            SpellCardBacks;
            public Image                     SpellImage;
            public Text                      Rank;
            public Text                      Cost;
            public Text                      Description;
        }

        [Serializable]
        protected class SpellCardBacks
        {
            [SerializeField] private Sprite _red;
            [SerializeField] private Sprite _green;
            [SerializeField] private Sprite _blue;
            [SerializeField] private Sprite _yellow;

            /// <summary>
            /// Maps the four mana colors to their serialized sprites; any other ColorType returns
            /// null, leaving the card background without a sprite.
            /// </summary>
            public Sprite GetSprite(ColorType type)
            {

                Sprite result = null;
                switch (type)
                {
                    case ColorType.Green:
                        result = _green;
                        break;
                    case ColorType.Red:
                        result = _red;
                        break;
                    case ColorType.Yellow:
                        result = _yellow;
                        break;
                    case ColorType.Blue:
                        result = _blue;
                        break;
                }

                return result;
            }
        }
    }
}
