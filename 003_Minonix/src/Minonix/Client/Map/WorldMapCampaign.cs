using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Map
{
    /// <summary>
    /// One page of the world map: a campaign's quest islands in the campaign's quest order.
    /// </summary>
    public class WorldMapCampaign : MonoBehaviour
    {
        [SerializeField]
        private WorldMapQuest[] _quests;

        public Campaign Campaign { get; private set; }

        public WorldMapQuest[] Quests
        {
            get { return _quests; }
        }

        /// <summary>
        /// Only the quests the player has opened can be selected.
        /// </summary>
        public void Init(Campaign campaign, System.Collections.Generic.List<int> openedQuests)
        {
            Campaign = campaign;
            for (int i = 0; i < _quests.Length && i < campaign.Quests.Count; i++)
            {
                _quests[i].Init(campaign.Quests[i], openedQuests.Contains(campaign.Quests[i].Id));
            }
        }

        public WorldMapQuest GetQuest(int index)
        {
            return _quests[index];
        }
    }
}
