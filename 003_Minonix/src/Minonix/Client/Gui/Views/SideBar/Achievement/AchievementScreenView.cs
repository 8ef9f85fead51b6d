/*
 * Sidebar page that hosts the achievement list. Awake passes the list the inherited collect
 * signal, so the signal is in place before OnEnable triggers the first fill.
 */
namespace Minonix.Client.Gui.Views.SideBar.Achievement
{
    using UnityEngine;

    public class AchievementScreenView : SidebarContentView
    {
        [SerializeField]
        private AchievementCollectionView _achievementCollectionView;

        protected override void Awake()
        {
            base.Awake();

            _achievementCollectionView.OnRewardCollectSiganl = CollectRewardSignal;
        }

        public override void UpdateContent()
        {
            _achievementCollectionView.Enable();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            SetTitle("achievements_title");
            _achievementCollectionView.gameObject.SetActive(true);
            _achievementCollectionView.Enable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Deactivating the list object also stops its running fill coroutine; the next
            // OnEnable rebuilds the list from scratch.
            _achievementCollectionView.gameObject.SetActive(false);
        }

        public override string GetTitle()
        {
            return "AchievementScreenView";
        }
    }
}
