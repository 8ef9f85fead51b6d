/*
 * Draws an item from an obelisk on the server and applies the outcome to the local player. A
 * granted unit or spell is built through the game factory and added to user info; a draw that
 * gives dust instead is credited to the wallet. Both DrawObelisk overloads share GetResult and
 * differ only in the type of id sent. On failure complete receives null. GetObelisks returns
 * App.Obelisks unchanged.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using JetBrains.Annotations;
using System;

namespace Minonix.Client.Scripts.Core.Services
{
    /// <summary>
    /// Guardian and Spell are set only when the draw granted a unit or a spell. Dust holds the dust
    /// given in place of the missing parts.
    /// </summary>
    public class ObeliskDrawResult
    {
        public GameSpell Spell { get; set; }
        public GameUnit Guardian { get; set; }
        public Artifact Artifact { get; set; }
        public int Dust { get; set; }
    }

    public class ObeliskProxy : IObeliskProxy
    {
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        public IEnumerable<Obelisk> GetObelisks()
        {
            return App.Obelisks;
        }

        public void DrawObelisk(int obeliskId, Action<ObeliskDrawResult> complete)
        {
            NetworkManager.Instance.GetObeliskItem(obeliskId,
                                                   succeed =>
                                                   {
                                                       complete(GetResult(succeed));
                                                   },
                                                   failed =>
                                                   {
                                                       LogService.Log(this, LogType.Network, "Draw obelisk failed: {0}", failed.Reason);
                                                       complete(null);
                                                   });
        }
        
          public void DrawObelisk(ObjectId obeliskId, Action<ObeliskDrawResult> complete)
        {
          
            NetworkManager.Instance.GetObeliskItem(obeliskId,
                                                   succeed =>
                                                   {
                                                       complete(GetResult(succeed));
                                                   },
                                                   failed =>
                                                   {
                                                       LogService.Log(this, LogType.Network, "Draw obelisk failed: {0}", failed.Reason);
                                                       complete(null);
                                                   });
        }

        /// <summary>
        /// The unit part and the spell part are handled independently. A present item is created,
        /// added to user info and placed in the result. A part whose item is missing contributes
        /// its Dust instead. Example: a granted unit plus a spell part with 30 dust gives a set
        /// Guardian, a null Spell, Dust 30, and 30 dust credited.
        /// </summary>
        private ObeliskDrawResult GetResult(DrawObeliskSuccess success)
        {
            int                  lostDust = 0;
            ObeliskDrawResult result   = new ObeliskDrawResult();
            if (success.Unit != null)
            {
                if (success.Unit.Unit != null)
                {
                    GameUnit gameUnit = App.GameFactory.CreateGameUnit(success.Unit.Unit, null);
                    App.UserInfo.AddUnit(gameUnit);
                    result.Guardian = gameUnit;
                }
                else
                {
                    lostDust += success.Unit.Dust;
                }
            }
            if (success.Spell != null)
            {
                if (success.Spell.Spell != null)
                {
                    GameSpell gameSpell = App.GameFactory.CreateGameSpell(success.Spell.Spell);
                    App.UserInfo.AddSpell(gameSpell);
                    result.Spell = gameSpell;
                }
                else
                {
                    lostDust += success.Spell.Dust;
                }
            }
            // The wallet is credited once with the summed dust, and only when that sum is
            // positive.
            if (lostDust > 0)
            {
                App.UserInfo.Wallet.AddCurrency(CurrencyType.Dust, lostDust);
            }
            result.Dust = lostDust;
            return result;

        }
    }
}
