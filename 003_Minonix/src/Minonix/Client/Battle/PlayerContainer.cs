/*
 * Unity component that holds one player's battle scene references, each exposed through a
 * getter-only property: the spell and unit card view prefabs, three anchor transforms for placing
 * cards, the charge sphere panel and the mana pool. CreateCard instantiates a fresh copy of the
 * matching prefab and wraps it in a card model, so card views are built here and the caller takes
 * the returned card.
 */
using System;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Card.Spell;
using Minonix.Client.Battle.Card.Unit;
using Minonix.Client.Battle.Models;
using UnityEngine;

namespace Minonix.Client.Battle
{
    [AddComponentMenu("Minonix/Battle/Player")]
    public class PlayerContainer : MonoBehaviour
    {
        public event Action OnAddCard;

        /// <summary>
        /// The derived sizes follow from CardSize 0.5 and CardsCount 5: CardsWidth is 2.5,
        /// CardsHeightDiff is 0.05 and CardsDepthDiff is 2.0, so changing either base constant
        /// rescales all three.
        /// </summary>
        public const int CardsCount = 5;
        public const float CardSize = 0.5f;
        public const float CardsWidth = CardSize * CardsCount;
        public const float CardsHeightDiff = CardSize * 0.1f;
        public const float CardsDepthDiff = CardSize * 4;

        private Vector3[] _cardsPositions;
        private BaseCard[] _handCards;
        private int _totalDeckSize;

        [Space(10)]
        [SerializeField]
        private SpellCardView _spellCardPrefab;
        [SerializeField]
        private UnitCardView _unitCardPrefab;

        [Space(10)]
        [SerializeField]
        private Transform _cardsPosition;
        [SerializeField]
        private Transform _cardUpPosition;
        [SerializeField]
        private Transform _cardDownPosition;

        [SerializeField]
        private ChargeSpherePanel _chargeSpherePanel;
        [SerializeField]
        private ManaPool _manaPool;

        public ManaPool ManaPool
        {
            get { return _manaPool; }
        }
        
        private bool _isCardAdded;

        public bool IsCardAdded
        {
            get
            {
                return _isCardAdded;
            }
            set
            {
                _isCardAdded = value;
            }
        }

        public ChargeSpherePanel ChargeSpherePanel
        {
            get { return _chargeSpherePanel; }
        }

        public Transform CardsPosition
        {
            get { return _cardsPosition; }
        }
        public Transform CardUpPosition
        {
            get { return _cardUpPosition; }
        }
        public Transform CardDownPosition
        {
            get { return _cardDownPosition; }
        }

        /// <summary>
        /// Every call adds a new view object to the scene, and any type other than Spell yields a
        /// unit card.
        /// </summary>
        public BaseCard CreateCard(GameCardType type)
        {
            BaseCard card = null;
            if (type == GameCardType.Spell)
            {
                card = new SpellCard(Instantiate(_spellCardPrefab));
            }
            else
            {
                card = new UnitCard(Instantiate(_unitCardPrefab));
            }
            return card;
        }
    }
}
