/*
 * Builds the scripted starting cards for the first two tutorial missions by picking units and
 * spells with specific base ids out of the player champion's deck. GetPlayerCards checks tutorial
 * progress in order. It builds the first set if the first mission's tutorial is incomplete, builds
 * the second set if only the second's is incomplete, and otherwise returns null. Each builder
 * resolves deck ids through the user's unit and spell collections and skips empty ids. It then
 * places the chosen cards at fixed indexes in the arrays handed to PlayerCards, so deck order does
 * not decide where a card ends up.
 */
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Statistics.Signals;
using Motor.Shared;

namespace Minonix.Client.Battle.Players.Factory.Cards
{
    public class TutorialCampaignCardsFactory : CampaignCardsFactory
    {
        public TutorialCampaignCardsFactory(IApp app, SendStatisticEventSignal sendStatisticEventSignal) : base(app, sendStatisticEventSignal)
        {
        }

        /// <summary>
        /// The first-mission check runs before the second, so a user who has finished neither
        /// tutorial gets the first-mission set.
        /// </summary>
        protected override PlayerCards GetPlayerCards()
        {
            if (!App.UserInfo.IsTutorialComplete(TutorialGroup.StartFirstMission))
            {
                return PrepareCardsForFirstTutorial();
            }

            if (!App.UserInfo.IsTutorialComplete(TutorialGroup.StartSecondMission))
            {
                return PrepareCardsForSecondTutorial();
            }

            return null;
        }

        /// <summary>
        /// Slots come from the base id, not from deck position. For example, a deck listing a 233
        /// unit and then a 322 unit still yields units[0] = the 322 unit and units[1] = the 233
        /// unit. A later unit with the same base id overwrites an earlier one.
        /// </summary>
        private PlayerCards PrepareCardsForSecondTutorial()
        {
            GameChampion champion = App.PlayerChampion;

            GameUnit[] units = new GameUnit[champion.UserChampion.Deck.Units.Count];
            GameSpell[] spells = new GameSpell[champion.UserChampion.Deck.Spells.Count];

            GameUnit[] passives = null;
            GameUnit[] runes = new GameUnit[2];

            passives = new GameUnit[1];

            for (int index = 0; index < units.Length; index++)
            {
                ObjectId id = champion.UserChampion.Deck.Units[index];
                GameUnit unit = id == ObjectId.Empty ? null : App.UserInfo.Units[id];
                if (unit == null)
                {
                    continue;
                }

                if (unit.BaseId == 115)
                {
                    passives[0] = unit;
                }

                if (unit.BaseId == 233)
                {
                    units[1] = unit;
                }

                if (unit.BaseId == 322)
                {
                    units[0] = unit;
                }

                // The rune goes to slot 1 and slot 0 is set to null, the same two-slot pattern the
                // first-mission builder uses for its last argument.
                if (unit.BaseId == 227)
                {
                    runes[0] = null;
                    runes[1] = unit;
                }
            }

            GameSpell[] tutorialSpells = null;

            tutorialSpells = new GameSpell[1];

            for (int index = 0; index < spells.Length; index++)
            {
                ObjectId id = champion.UserChampion.Deck.Spells[index];
                GameSpell spell = id == ObjectId.Empty ? null : App.UserInfo.Spells[id];
                if (spell == null)
                {
                    continue;
                }

                // Only the first spell with base id 47 is kept; the break stops the scan, so later
                // copies are ignored.
                if (spell.BaseId == 47)
                {
                    tutorialSpells[0] = spell;
                    break;
                }
            }

            // The arguments go in this order: the deck-sized units and spells arrays, the one-slot
            // passives, the one-slot tutorialSpells, and the two-slot runes.
            return new PlayerCards(champion, units, spells, passives, tutorialSpells, runes);
        }

// этот причудливый способ передачи юнитов пришлось сделать чтобы не делать
// сложных проверок в юнит контроллере и фабрике
        private PlayerCards PrepareCardsForFirstTutorial()
        {
            // Units with base id 227 or 233 fill "all" in deck order through passivesIndex. For
            // example, a deck listing 233 and then 227 gives all[0] = the 233 unit and all[1] =
            // the 227 unit.
            GameChampion champion = App.PlayerChampion;
            GameUnit[] units = new GameUnit[champion.UserChampion.Deck.Units.Count];
            GameUnit[] all = null;
            GameUnit[] passives = new GameUnit[2];


            int allIndex = 0;

            all = new GameUnit[2];
            int passivesIndex = 0;
            for (int index = 0; index < units.Length; index++)
            {
                ObjectId id = champion.UserChampion.Deck.Units[index];
                GameUnit unit = id == ObjectId.Empty ? null : App.UserInfo.Units[id];
                if (unit == null)
                {
                    continue;
                }

                if (unit.BaseId == 227 || unit.BaseId == 233)
                {
                    all[passivesIndex] = unit;
                    passivesIndex++;
                }

                // A 115 unit always lands in passives[1], with passives[0] kept null.
                if (unit.BaseId == 115)
                {
                    passives[0] = null;
                    passives[1] = unit;
                }
            }

            // Here "all" goes in the fourth argument and the two-slot passives array goes in the
            // last. Both spell arguments are null, and units is passed at its deck size.
            return new PlayerCards(champion, units, null, all, null, passives);
        }
    }
}
