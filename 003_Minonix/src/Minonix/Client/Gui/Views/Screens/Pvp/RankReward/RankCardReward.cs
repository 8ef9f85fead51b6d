/*
 * Renders one slot of the rank reward list, either as an instantiated card or as an icon with a
 * number. Card overloads for guardians, spells and champions show the card only when dust is zero;
 * a non-zero dust shows the dust icon and amount instead. Artifacts always get a card carrying
 * their count, and gems, dust and coins always use the icon and text. Every Init first destroys
 * the card it created before, so a reused slot holds at most one card. CreateItemInstace picks the
 * prefab from the generic type and places the card where _rewardGameObject sits.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using UnityEngine;
using UnityEngine.UI;
using Artifact = Motor.Model.Artifact;
using GameArtifact = Minonix.Client.Common.Models.GameArtifact;
using GameChampion = Minonix.Client.Common.Models.GameChampion;
using GameSpell = Minonix.Client.Common.Models.GameSpell;
using GameUnit = Minonix.Client.Common.Models.GameUnit;

namespace Minonix.Client.Gui.Views.Screens.Pvp.RankReward
{
    public class RankCardReward : BaseScrollViewItem
    {
        [SerializeField]
        private GuardianCardView _guardianCardPrefab;

        [SerializeField]
        private SpellCardView _spellCardPrefab;

        [SerializeField]
        private ArtifactCardView _artifactCardPrefab;

        [SerializeField]
        private ChampionRewardCardView _championCardViewPrefab;

        [SerializeField]
        private Text _rewardText;

        [SerializeField]
        private GameObject _rewardGameObject;

        [SerializeField]
        private tk2dSprite _rewardImage;

        private GameObject _currentItem;
        /// <summary>
        /// Captured from the prefab when a card is created, or set to one for champions;
        /// SetDefaultScale restores it.
        /// </summary>
        private Vector3 _defaultScale;

        /// <summary>
        /// Sprite ids passed to SetSprite for the gems, dust and coins icons.
        /// </summary>
        private int _gemsRewardSpriteId = 50;
        private int _dustRewardSpriteId = 49;
        private int _coinsRewardSpriteId = 51;

        /// <summary>
        /// Scales the whole slot; RankRewardsList sets it to one when the slot is added.
        /// </summary>
        public Vector3 CardScale
        {
            set { transform.localScale = value; }
        }

        /// <summary>
        /// With dust 20 the slot shows "20" beside the dust icon and no card; with dust 0 the
        /// guardian card is created and the icon is hidden.
        /// </summary>
        public void Init(GameUnit unit, int dust)
        {
            CheckPrev();

            if (dust != 0)
            {
                _rewardImage.SetSprite(_dustRewardSpriteId);
                _rewardText.text = dust.ToString();
                _rewardGameObject.SetActive(true);
            }
            else
            {
                var view = CreateItemInstace<GuardianCardView>();
                view.Init(unit);
                _rewardGameObject.SetActive(false);
            }
        }

        public void Init(GameSpell spell, int dust)
        {
            CheckPrev();

            if (dust != 0)
            {
                _rewardImage.SetSprite(_dustRewardSpriteId);
                _rewardText.text = dust.ToString();
                _rewardGameObject.SetActive(true);
            }
            else
            {
                var view = CreateItemInstace<SpellCardView>();
                view.Init(spell);
                _rewardGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The artifact has no dust branch: a GameArtifact is built from the model's fields with
        /// the given count, and the card is always shown.
        /// </summary>
        public void Init(Artifact artifact, int count)
        {
            CheckPrev();
            _rewardGameObject.SetActive(false);
            var view = CreateItemInstace<ArtifactCardView>();
            var gameArtifact = new GameArtifact
            {
                Id = artifact.Id,
                Identifier = artifact.Identifier,
                Rarity = artifact.Rarity,
                BuyPriceInGems = artifact.BuyPriceInGems,
                Count = count
            };

            view.Init(gameArtifact, true);
        }

        public void Init(GameChampion champion, int dust)
        {
            CheckPrev();

            if (dust != 0)
            {
                _rewardImage.SetSprite(_dustRewardSpriteId);
                _rewardText.text = dust.ToString();
                _rewardGameObject.SetActive(true);
            }
            else
            {
                var view = CreateItemInstace<ChampionRewardCardView>();
                view.Init(champion);
                // The champion card overrides the prefab scale captured in CreateItemInstace, so
                // SetDefaultScale restores it to one.
                _defaultScale = Vector3.one;
                _rewardGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows one reward item of the design model: its card, or its amount of gems, dust or coins.
        /// </summary>
        public void Init(GameItem item, IApp app)
        {
            // The first matching type wins. Units, spells and champions are passed dust 0, so they
            // always show a card, and an unmatched item type leaves the slot unchanged.
            if (item is UnitGameItem) Init(app.GameFactory.CreateGameUnit((UnitGameItem)item), 0);
            else if (item is SpellGameItem) Init(app.GameFactory.CreateGameSpell((SpellGameItem)item), 0);
            else if (item is ChampionGameItem) Init(app.GameFactory.CreateGameChampion(((ChampionGameItem)item).Id), 0);
            else if (item is ArtifactGameItem) Init(app.Settings.BaseArtifacts[((ArtifactGameItem)item).Id], ((ArtifactGameItem)item).Amount);
            else if (item is GemsGameItem) InitGems(((GemsGameItem)item).Amount);
            else if (item is DustGameItem) InitDust(((DustGameItem)item).Amount);
            else if (item is CoinsGameItem) InitCoins(((CoinsGameItem)item).Amount);
        }

        /// <summary>
        /// The currency inits destroy any previous card and show the icon and amount; zero is shown
        /// as "0".
        /// </summary>
        public void InitGems(int gemsCount)
        {
            CheckPrev();
            _rewardText.text = gemsCount.ToString();
            _rewardGameObject.SetActive(true);
            _rewardImage.SetSprite(_gemsRewardSpriteId);
        }

        public void InitDust(int dustCount)
        {
            CheckPrev();
            _rewardText.text = dustCount.ToString();
            _rewardGameObject.SetActive(true);
            _rewardImage.SetSprite(_dustRewardSpriteId);
        }

        public void InitCoins(int coinsCount)
        {
            CheckPrev();
            _rewardText.text = coinsCount.ToString();
            _rewardGameObject.SetActive(true);
            _rewardImage.SetSprite(_coinsRewardSpriteId);
        }

        public void SetDefaultScale()
        {
            if (_currentItem != null)
            {
                _currentItem.transform.localScale = _defaultScale;
            }
        }

        /// <summary>
        /// Unity's overloaded equality makes the destroyed card compare equal to null once
        /// destruction completes.
        /// </summary>
        private void CheckPrev()
        {
            if (_currentItem != null)
            {
                Destroy(_currentItem);
            }
        }

        /// <summary>
        /// The prefab is chosen by comparing T with the four card types; any other T logs an error
        /// and returns null. The prefab scale is captured before parenting. The card's local
        /// position and rotation are copied from _rewardGameObject, so it sits where the currency
        /// icon would.
        /// </summary>
        private T CreateItemInstace<T>() where T : BaseScrollViewItem
        {
            T instance = null;

            if (typeof (T) == typeof (GuardianCardView))
            {
                instance = Instantiate(_guardianCardPrefab) as T;
            }
            else if (typeof (T) == typeof (SpellCardView))
            {
                instance = Instantiate(_spellCardPrefab) as T;
            }
            else if (typeof (T) == typeof (ArtifactCardView))
            {
                instance = Instantiate(_artifactCardPrefab) as T;
            }
            else if (typeof (T) == typeof (ChampionRewardCardView))
            {
                instance = Instantiate(_championCardViewPrefab) as T;
            }

            if (instance != null)
            {
                _defaultScale = instance.transform.localScale;
                instance.transform.parent = transform;
                instance.transform.localPosition = _rewardGameObject.transform.localPosition;
                instance.transform.rotation = _rewardGameObject.transform.rotation;
                _currentItem = instance.gameObject;
            }
            else
            {
                Debug.LogError("Invalid type.");
            }

            return instance;
        }
    }
}
