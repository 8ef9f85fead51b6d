/*
 * Fills a champion card, passing 0 as Init's second argument, then overrides its HP and deck-size
 * display with the given stats.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.New;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.SelectChampion
{
	public class ActiveChampionItemView : MonoBehaviour
	{
        [SerializeField]
        [UsedImplicitly]
        private ChampionCardView _cardView;

	    public void Init(GameChampion champion, int healthStat, string deckStat)
	    {
		    _cardView.Init(champion, 0);
			_cardView.SetCurrentHp(healthStat);
			_cardView.SetDeckSize(deckStat);
		}
	}
}
