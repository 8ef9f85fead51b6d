/*
 * Reward list that initialises from its reward and card setting on the first Enable and only
 * refills on later ones.
 */
using Minonix.Client.Gui.Views.Rewards;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup
{
    public class BattleRewardList : RewardsList
    {
        public override void Enable()
        {
            if (!Inited)
            {
                Init(Reward, DustAndCoinsAsCards);
            }
            else
            {
                Fill();
            }
        }
    }
}
