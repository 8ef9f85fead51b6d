/*
 * Creates the item container and the champion, guardian and spell views used by the select-army
 * screen.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
    public interface ISelectArmyFactory
    {
        SelectItemContainer GetItemContainer();
        SelectChampionView GetChampionView();
        SelectGuardianView GetGuardianView();
        SelectSpellView GetSpellView();
    }
}
