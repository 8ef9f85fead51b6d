#region using

using Minonix.Client.Gui.Services;
using UnityEngine;

#endregion

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanRaids
{
    /// <summary>
    /// The clan raids' rules, opened from the raids tab without data. Its list fills and sizes its
    /// one rules item each time it is shown; the popup's own close button closes it.
    /// </summary>
    public class ClanRaidsRulesPopup : HeroesPopup<IValueObject>
    {
        [SerializeField] 
        private ClanRaidsRulesList _clanRaidsRulesList;

        protected override void Init()
        {
        }
    }
}
