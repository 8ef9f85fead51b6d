/*
 * Opens the detail popup that matches the kind of card view clicked. The clicked item arrives as
 * BaseScrollView and is tested against guardian, spell, artifact, champion and champion reward
 * card views, in that order. The first match adds its popup to the current view with the card's
 * data and stops there. Both champion views open the same ChampionCardDetailsPopup, and an item of
 * any other type opens nothing.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using strange.extensions.signal.impl;
using UnityEngine;

using strange.extensions.command.impl;

using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class ShowCardDescriptionCommand : Command 
	{
        [Inject]
        public IViewManager ViewManager { get; set; }

        /// <summary>
        /// The clicked item; ShowCardDescriptionSignal carries a value of this type.
        /// </summary>
        [Inject]
        public BaseScrollViewItem BaseScrollView { get; set; }

        public override void Execute()
		{
			// Each as-cast yields null for a non-matching type, so control falls through the
			// checks in order.
			GuardianCardView guardianCardView = BaseScrollView as GuardianCardView;
			if (guardianCardView != null)
			{
                ViewManager.AddViewToCurrent("GuardianCardDetailsPopup", new GuardianDetailsData()
                    {
                        GameUnit = guardianCardView.Guardian
                    });
				return;
			}
			SpellCardView spellCardView = BaseScrollView as SpellCardView;
			if (spellCardView != null)
			{
                ViewManager.AddViewToCurrent("SpellCardDetailsPopup",new SpellDetailsVO()
                    {
                        GameSpell = spellCardView.Spell
                    });
				return;
			}
			ArtifactCardView artifactCardView = BaseScrollView as ArtifactCardView;
			if (artifactCardView != null)
			{
                ViewManager.AddViewToCurrent("ArtifactCardDetailsPopup", new ArtifactDetailsData()
                    {
                        ArtifactCard = artifactCardView.Artifact
                    });
				return;
			}
			ChampionCardView championCardView = BaseScrollView as ChampionCardView;
			if (championCardView != null)
			{
                ViewManager.AddViewToCurrent("ChampionCardDetailsPopup", new ChampionCardDetailsVO()
                    {
                        CardChampion = championCardView.Champion
                    });
				return;
			}
            // Last check in the chain, so no return is needed after it.
            ChampionRewardCardView championRewardCardView = BaseScrollView as ChampionRewardCardView;
            if (championRewardCardView != null)
            {
                ViewManager.AddViewToCurrent("ChampionCardDetailsPopup", new ChampionCardDetailsVO()
                    {
                        CardChampion = championRewardCardView.Champion
                    });
            }
		}
	}

    /// <summary>
    /// Signal whose single argument is the clicked scroll view item.
    /// </summary>
    public class ShowCardDescriptionSignal : Signal<BaseScrollViewItem> { }
}
