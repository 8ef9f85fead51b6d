/*
 * Request tab content. Awake creates the artifact request status view from a prefab, parents it
 * here, registers it with the parent layout and hands it the loader. OnEnable works out how many
 * artifact votes remain today and passes that count to the status view.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.ClanBadges;
using Gui.Views.Screens.Clans.ClanInfo;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Domain;
using JetBrains.Annotations;
using UnityEngine;
using Scripts.Common;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanInfo
{
    public class ClanRequestsContent : View
    {
        [SerializeField]
        private GameObject _loaderGameObject;
        
        private ClanArtifactRequestStatusView _artifactRequestStatusView;

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            
            // The view is loaded by asset path and placed at a fixed local offset under this
            // transform.
            ClanArtifactRequestStatusView template = HeroesAssetManager.Instance.GetAsset<ClanArtifactRequestStatusView>("UI/View/Clans/ClanArtifactRequestStatusView.prefab");
            _artifactRequestStatusView = Instantiate(template);
            _artifactRequestStatusView.transform.parent = transform;
            _artifactRequestStatusView.transform.localPosition = new Vector3(7.3f, -9.25f, 0f);

            var localItemLayout = _artifactRequestStatusView.GetComponent<tk2dUILayout>();
            // The new view is added to the nearest parent tk2dUILayout, snapped on all four sides,
            // so it is resized along with that layout.
            var parentLayout = transform.GetComponentInParent<tk2dUILayout>();
            parentLayout.layoutItems.Add(new tk2dUILayoutItem
            {
                gameObj = _artifactRequestStatusView.gameObject,
                layout = localItemLayout,
                snapBottom = true,
                snapLeft = true,
                snapRight = true,
                snapTop = true,
            });

            _artifactRequestStatusView.Loader = _loaderGameObject;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            if (App.ClanInfo != null)
            {
                // Votes are stored per day: when the date of the last artifact request differs
                // from the current date, the stored votes are cleared before they are counted.
                if (App.ClanInfo.LastArtifactRequestTime.Date != App.CurrentTime.Date)
                {
                    App.ClanInfo.ArtifactVotes.Clear();
                }
            }

            // For example, a daily maximum of 3 with one stored vote gives 2. With no ClanInfo the
            // full maximum is shown.
            int votesLeft = App.Settings.ClanSettings.MaxArtifactVotesPerDay;
            
            if (App.ClanInfo != null)
            {
                votesLeft = votesLeft - App.ClanInfo.ArtifactVotes.Count;
            }

            _artifactRequestStatusView.ApplyModel(new ArtifactRequestStatusData
            {
                VotesLeft = votesLeft
            });
        }
    }
}
