/*
 * Applies a champion upgrade result to the user's state. It keeps the raw response in App,
 * replaces the stored champion with one built from it, and reports the new level to statistics. It
 * also updates max energy, units and spells when the response carries them.
 */
using Minonix.Client.Core;
using Minonix.Client.Common.Models;
using Minonix.Client.Statistics;
using Minonix.Network.Responses;

namespace Network.Handlers
{
    public class ChampionUpgradeHandler : Minonix.Client.Network.BaseHandler<ChampionUpgradeResponse>
    {
        protected override void Process(ChampionUpgradeResponse message)
        {
            App.ChampionUpgradeResponse = message;
            GameChampion gameChampion = GameChampion.Create(message.Champion);
            App.UserInfo.Champions[gameChampion.User.Id] = gameChampion;
            HopStatistics.Instance.TrackChampionLevel(message.Champion.Level.CurrentLevel);

            if (message.EnergySlots != null)
            {
                // Extra energy slots are added to the current maximum: a maximum of 5 plus 2 slots
                // gives 7.
                App.UserInfo.MaxEnergy.Change(App.UserInfo.MaxEnergy.Value + message.EnergySlots.Value);
            }

            if (message.Units != null)
            {
                App.UserInfo.UpdateUnits(message.Units);
            }
            
            if (message.Spells != null)
            {
                App.UserInfo.UpdateSpells(message.Spells);
            }
        }
    }
}
