/*
 * Routes each played card to a handler picked by the card's battlefield side and card type. It
 * also re-raises the handlers' resolving, resolved and notification events as its own. The
 * constructor builds the handlers through InitializeCardHandler. A Pvp battle gets network-backed
 * handlers, with reconnect unit handlers on both sides while the field is reconnecting. Any other
 * battle type gets local player, AI and spell handlers. Left holds the player's handlers and Right
 * the opponent's, and ResolveCard and CanUseCard both need a handler registered for the card's
 * side/type pair.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Card.Handler;
using Minonix.Client.Battle.Card.Handler.Spell;
using Minonix.Client.Battle.Card.Handler.Unit;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Type;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Views.ToastNotifications;
using Minonix.Client.Network;

namespace Minonix.Client.Battle.Card
{
    public class CardManager : IDisposable
    {
        /// <summary>
        /// These events are raised whenever any registered handler raises its own event of the same
        /// name, so listeners attach here instead of to each handler.
        /// </summary>
        public event Action<BaseCard> CardResolvingEvent;
        public event Action<BaseCard> CardResolvedEvent;
        public event Action<ToastNotificationType> NotificationEvent;

        private readonly IBattleField _battleField;
        private readonly IEffectManager _effectManager;
        private readonly BaseBattleSettings _battleSettings;
        /// <summary>
        /// The outer key is the side (Left for the player, Right for the opponent) and the inner
        /// key is the card type. Only InitializeCardHandler fills this table.
        /// </summary>
        private readonly Dictionary<BattleFieldSide, Dictionary<GameCardType, CardHandler>> _cardHandlers;

        public IEffectManager EffectManager
        {
            get { return _effectManager; }
        }

        public CardManager(IBattleField battleField, IEffectManager effectManager, BaseBattleSettings baseBattleSettings)
        {
            _battleField = battleField;
            _effectManager = effectManager;
            _battleSettings = baseBattleSettings;
        
            _cardHandlers = new Dictionary<BattleFieldSide, Dictionary<GameCardType, CardHandler>>();

            InitializeCardHandler();
        }

        /// <summary>
        /// Rebuilds the handler table. On a second call it first disposes and unsubscribes the
        /// existing handlers, so the dropped handlers stop forwarding events to this manager.
        /// </summary>
        public void InitializeCardHandler()
        {
            if (_cardHandlers.Count > 0)
            {
                Dispose();
                _cardHandlers.Clear();
            }

            var cardPlayerCardHandlers = new Dictionary<GameCardType, CardHandler>();
            var cardOpponentCardHandlers = new Dictionary<GameCardType, CardHandler>();

            if (_battleSettings.BattleType == BattleType.Pvp)
            {
                // Pvp handlers share the battle manager owned by the NetworkManager singleton.
                var networkManager = MonoSingleton<NetworkManager>.Instance;
                var battleManager = networkManager.BattleManager;

                // While reconnecting, both sides use the same reconnect unit handler type instead
                // of the player/opponent split. Spell handlers are the network ones either way.
                if (_battleField.Reconnect)
                {
                    cardPlayerCardHandlers.Add(GameCardType.Unit, new ReconnectUnitCardHandler(_battleField, battleManager));
                    cardOpponentCardHandlers.Add(GameCardType.Unit, new ReconnectUnitCardHandler(_battleField, battleManager));
                }
                else
                {
                    cardPlayerCardHandlers.Add(GameCardType.Unit, new NetworkPlayerUnitCardHandler(_battleField, battleManager));
                    cardOpponentCardHandlers.Add(GameCardType.Unit, new NetworkOpponentUnitCardHandler(_battleField, battleManager));
                }

                cardPlayerCardHandlers.Add(GameCardType.Spell, new NetworkPlayerSpellCardHandler(_battleField, _effectManager, battleManager));
                cardOpponentCardHandlers.Add(GameCardType.Spell, new NetworkOpponentSpellCardHandler(_battleField, _effectManager, battleManager));
            }
            else
            {
                // Outside Pvp the opponent's units go to the AI handler, and each side gets its
                // own SpellCardHandler instance.
                cardPlayerCardHandlers.Add(GameCardType.Unit, new PlayerUnitCardHandler(_battleField));
                cardPlayerCardHandlers.Add(GameCardType.Spell, new SpellCardHandler(_battleField, _effectManager));

                cardOpponentCardHandlers.Add(GameCardType.Unit, new AiUnitCardHandler(_battleField));
                cardOpponentCardHandlers.Add(GameCardType.Spell, new SpellCardHandler(_battleField, _effectManager));


            }
            _cardHandlers.Add(BattleFieldSide.Left, cardPlayerCardHandlers);
            _cardHandlers.Add(BattleFieldSide.Right, cardOpponentCardHandlers);

            // Forwards every handler's three events through this manager's private relays.
            foreach (var cardHandler in _cardHandlers.Values)
            {
                foreach (var handler in cardHandler)
                {
                    handler.Value.NotificationEvent += OnNotification;
                    handler.Value.CardResolvingEvent += OnCardResolvingEvent;
                    handler.Value.CardResolvedEvent += OnCardResolvedEvent;
                }
            }
        }

        /// <summary>
        /// Unsubscribes and disposes every handler but leaves the table filled.
        /// InitializeCardHandler clears it right after calling this.
        /// </summary>
        public void Dispose()
        {
            foreach (var cardHandler in _cardHandlers.Values)
            {
                foreach (var handler in cardHandler)
                {
                    handler.Value.NotificationEvent -= OnNotification;
                    handler.Value.CardResolvingEvent -= OnCardResolvingEvent;
                    handler.Value.CardResolvedEvent -= OnCardResolvedEvent;
                    handler.Value.Dispose();
                }
            }
		}

        public void ResolveCard(BaseCard card)
        {
            var side = card.Player.BattleFieldSide;
            var type = card.GameCard.Type;

            // For a side or type with no registered handler, the Dictionary indexer throws
            // KeyNotFoundException.
            _cardHandlers[side][type].ApplyCard(card);
        }

        public bool CanUseCard(BaseCard card)
        {
            var side = card.Player.BattleFieldSide;
            var type = card.GameCard.Type;

            // Passing withNotify false keeps the handler from raising NotificationEvent, so this
            // check shows no toast.
            return _cardHandlers[side][type].CanUseCard(card, withNotify: false);
        }

        /// <summary>
        /// The three relays raise this manager's event only when it has subscribers.
        /// </summary>
        private void OnCardResolvingEvent(BaseCard card)
        {
            if (CardResolvingEvent != null)
                CardResolvingEvent(card);
        }

        private void OnCardResolvedEvent(BaseCard baseCard)
        {
            if (CardResolvedEvent != null)
                CardResolvedEvent(baseCard);
        }

        private void OnNotification(ToastNotificationType toastNotificationType)
        {
            if (NotificationEvent != null)
                NotificationEvent(toastNotificationType);
        }
    }
}
