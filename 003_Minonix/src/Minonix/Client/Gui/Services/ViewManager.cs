/*
 * Scene singleton that sends popup requests to a ViewLayer chosen by view name. On awake,
 * RegisterLayers maps every known name to a UILayer. The first name on each layer creates a child
 * GameObject stretched by the tk2dUILayout, set to that Unity layer and wrapped in a new
 * ViewLayer. The Add and Set methods look up the layer for the name, let it do the work, then
 * raise OnAddView. As each layer's IViewManager, it owns the shared blackout background.
 * SetBlackOut tweens its alpha and toggles the camera controller, and SetBlackOutToTop changes its
 * z position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Map;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Services
{
    [RequireComponent(typeof(tk2dUILayout))]
    public class ViewManager : MonoSingleton<ViewManager>, IViewManager
    {
        /// <summary>
        /// Z positions the background takes for normal, top-placed and system views; the system
        /// value is the most negative of the three.
        /// </summary>
        protected const int TopBgIndex = -30;
        protected const int NormalBgIndex = -9;
        protected const int SystemBgIndex = -55;
        
        /// <summary>
        /// Raised after the layer has handled the request, with the name, value object and owning
        /// layer.
        /// </summary>
        public event Action<string, IValueObject, ViewLayer> OnAddView;

        [UsedImplicitly, SerializeField]
        private tk2dUIItem _background;
        [UsedImplicitly, SerializeField]
        private tk2dSlicedSprite _backgroundImage;

        
        public tk2dUIItem Background
        {
            get
            {
                return _background;
            }
        }
        
        
        private OrthoCameraController _orthoCameraController;

        public OrthoCameraController OrthoCameraController
        {
            get
            {
                // The camera controller is searched for on first access, and again on every access
                // while none is found.
                if (_orthoCameraController == null)
                {
                    _orthoCameraController = FindObjectOfType<OrthoCameraController>();
                }

                return _orthoCameraController;
            }
        }

        /// <summary>
        /// _keyedLayers records which layers exist, _layers maps each layer to its ViewLayer, and
        /// _views maps each view name to the ViewLayer it shares with other names on the same
        /// layer.
        /// </summary>
        private readonly List<UILayer> _keyedLayers = new List<UILayer>();
        private readonly Dictionary<UILayer, ViewLayer> _layers = new Dictionary<UILayer, ViewLayer>();
        private readonly Dictionary<string, ViewLayer> _views = new Dictionary<string, ViewLayer>();

        public void StartShowViews(UILayer layer)
        {
            // The indexer throws KeyNotFoundException for a layer that no registered view uses.
            var viewLayer = _layers[layer];
            viewLayer.StartShowViews();
        }

        public AbstractView AddView(string viewName, IValueObject viewVo)
        {
            // Names not listed in RegisterLayers throw KeyNotFoundException here, as they do in
            // the other name-based methods below.
            var viewLayer = _views[viewName];
            var view = viewLayer.AddView(viewName, viewVo);
            if (OnAddView != null)
            {
                OnAddView(viewName, viewVo, viewLayer);
            }

            return view;
        }

        public AbstractView AddViewToCurrent(string viewName, IValueObject viewVo)
        {
            var viewLayer = _views[viewName];
            var view = viewLayer.AddViewToCurrent(viewName, viewVo);
            if (OnAddView != null)
            {
                OnAddView(viewName, viewVo, viewLayer);
            }

            return view;
        }

        /// <summary>
        /// Queues the view without showing it, but still raises OnAddView.
        /// </summary>
        public AbstractView AddViewInQueque(string viewName, IValueObject viewVo)
        {
            var viewLayer = _views[viewName];
            var view = viewLayer.AddViewToQueque(viewName, viewVo);
            if (OnAddView != null)
            {
                OnAddView(viewName, viewVo, viewLayer);
            }

            return view;
        }
        
        public AbstractView SetView(string viewName, IValueObject viewVo)
        {
            var viewLayer = _views[viewName];
            var view = viewLayer.SetView(viewName, viewVo);
            if (OnAddView != null)
            {
                OnAddView(viewName, viewVo, viewLayer);
            }

            return view;
        }

        public void SetBlackOut(float value, float time)
        {
            // The background is activated for any nonzero alpha, or when it exists but is
            // inactive. The fade then runs, and a fade to 0 turns the background off again when it
            // completes. For example, SetBlackOut(0.6f, 0.3f) shows the background, fades it to
            // 0.6 alpha in 0.3 s and disables the camera controller. Only a value of 0 re-enables
            // the controller.
            if (value != 0f || (_background != null && !_background.isActiveAndEnabled))
            {
                _background.gameObject.SetActive(true);
            }

            FadeTo(value, time);

            if (OrthoCameraController != null)
            {
                OrthoCameraController.enabled = value == 0f;
            }
        }

        public void CloseAllViews(bool skipSystemViews = true)
        {
            foreach (var viewLayer in _layers)
            {
                viewLayer.Value.CloseAll(skipSystemViews);
            }
        }

        public void CloseAllViewsOnLayer(string viewName, bool skipSystemViews = true)
        {
            // Unlike the UILayer overload, an unknown name throws instead of returning quietly.
            var viewLayer = _views[viewName];
            viewLayer.CloseAll(skipSystemViews);
        }

        public void CloseAllViewsOnLayer(UILayer layer, bool skipSystemViews = true)
        {
            ViewLayer viewLayer;

            if (!_layers.TryGetValue(layer, out viewLayer))
            {
                return;
            }

            viewLayer.CloseAll(skipSystemViews);
        }

        public void ClearLayer(UILayer layer, bool skipSystemViews = true)
        {
            ViewLayer viewLayer;

            if (!_layers.TryGetValue(layer, out viewLayer))
            {
                return;
            }

            // Closing first takes the views out of the queue and fades the blackout; ClearLayer
            // then destroys their instances.
            viewLayer.CloseAll(skipSystemViews);
            viewLayer.ClearLayer(skipSystemViews);
        }

        public AbstractView GetView(string name)
        {
            ViewLayer layer;
            if (!_views.TryGetValue(name, out layer))
            {
                return null;
            }
            
            return layer.GetView(name);
        }

        public bool IsViewActiveAndEnabled(string name)
        {
            ViewLayer layer;

            if (!_views.TryGetValue(name, out layer))
            {
                return false;
            }

            var view = layer.GetView(name);

            // False when the name is unregistered, the view was never created, or it is inactive
            // or disabled.
            return view != null && layer.GetView(name).isActiveAndEnabled;
        }

        public void SetBlackOutToTop(bool flag, bool systemView = false)
        {
            // Only z changes. Passing false returns the background to the normal depth whatever
            // systemView is.
            if (flag)
            {
                var depth = systemView ? SystemBgIndex : TopBgIndex;
                _background.transform.position = new Vector3(_background.transform.position.x, _background.transform.position.y, depth);
            }
            else
            {
                _background.transform.position = new Vector3(_background.transform.position.x, _background.transform.position.y, NormalBgIndex);
            }
        }

        public int GetCountViews()
        {
            // Sums the queued views of every layer, including queued views not yet shown.
            var i = 0;
            foreach (var viewLayer in _layers)
            {
                i += viewLayer.Value.ViewsInQuequeCount;
            }
            return i;
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Registration happens on awake, so _views is filled before any view request.
            RegisterLayers();
        }

        private void RegisterViewToLayer(string viewName, UILayer layer)
        {
            if (!_keyedLayers.Contains(layer))
            {
                AddLayer(layer);
            }

            // Dictionary.Add throws ArgumentException if a name is registered twice.
            _views.Add(viewName, _layers[layer]);
        }

        private void AddLayer(UILayer layer)
        {
            // The object is named after the enum value. Its four snaps make it stretch with the
            // layout. Its GameObject.layer is the enum's integer, so each UILayer value used must
            // be a valid Unity layer from 0 to 31.
            var layerGameObject = new GameObject(layer.ToString());
            layerGameObject.transform.SetParent(transform);
            layerGameObject.transform.localPosition = Vector3.zero;

            var layout = gameObject.GetComponent<tk2dUILayout>();
            layout.layoutItems.Add(new tk2dUILayoutItem
            {
                gameObj = layerGameObject,
                snapBottom = true,
                snapLeft = true,
                snapRight = true,
                snapTop = true
            });
            layerGameObject.layer = (int)layer;

            var viewLayer = new ViewLayer(layerGameObject.transform, this);
            _layers.Add(layer, viewLayer);
            _keyedLayers.Add(layer);
        }

        private void FadeTo(float value, float time)
        {
            var color = new Color(0, 0, 0, value);
            
            // Any running fade on the image is stopped first so that two fades never compete. If
            // there is no Go instance, the method returns without a tween, so the alpha does not
            // change and a 0 fade leaves the background active.
            Go.killAllTweensWithTarget(_backgroundImage);
            
            if(Go.instance == null)
            {
                return;
            }
            
            Go.to(_backgroundImage, time, new GoTweenConfig().colorProp("color", color, false).setEaseType(GoEaseType.Linear).onComplete((tween) =>
            {
                if (value == 0)
                {
                    _background.gameObject.SetActive(false);
                }
            }));
        }
        
        private void RegisterLayers()
        {
            // Each name must match a prefab under UI/Popups or Resources/Prefabs/Popups, since
            // ViewLayer builds load paths from it. Most names share UI_LAYER_MODAL and therefore
            // one queue, so modal popups wait for each other.
            RegisterViewToLayer("RewardNotification", UILayer.UI_NOTIFICATION_LAYER);
            RegisterViewToLayer("ByePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("ConnectionRejectedPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("DailyRewardPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("NotEnoughResourcesPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("OutOfResourcesPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("InfoPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("ClanRequestInfoPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("NoConnectionPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("CollectRewardPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("QuitGamePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("QuitBattlePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("PauseWindow", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("NewVersionPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("GDRPPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("ChampionCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("GuardianCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("SpellCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("ArtifactCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("ArtifactDeckCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("LockedGuardianCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("LockedSpellCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            
            
            // Obelisk details get their own layer and queue, separate from the modal popups.
            RegisterViewToLayer("ObeliskGuardianDetails", UILayer.UI_LAYER_OBELISK);
            RegisterViewToLayer("ObeliskSpellDetails", UILayer.UI_LAYER_OBELISK);
            RegisterViewToLayer("ObeliskArtifactDetails", UILayer.UI_LAYER_OBELISK);
            
            RegisterViewToLayer("StartMissionPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("UiLoadingErrorPopup", UILayer.UI_LAYER_MODAL);
            // The loading error popup is the only name on UiLoadingLayer, unlike
            // UiLoadingErrorPopup, which is modal.
            RegisterViewToLayer("LoadingErrorPopup", UILayer.UiLoadingLayer);
            RegisterViewToLayer("InviteFriendsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("SocialLoginPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("NotEnoughEnergyPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("AskFriendsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("SendGiftPopup", UILayer.UI_LAYER_MODAL);

            RegisterViewToLayer("MailBoxPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("ColorDamagesPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("AskRevengePopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("AskNamePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("WinBattlePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("LooseBattlePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("LevelUpPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("RateUsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("BadRatingPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("PvpLeaguesInfoPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("PvpLeaguesChangePopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("EnterPromoCodePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("PurchaseCompletePopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("SpecialOfferPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("GuardianBattleCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("ChampionBattleCardDetailsPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("BuySlotPopup", UILayer.UI_LAYER_MODAL);
            
            RegisterViewToLayer("FacebookOverridePopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("FacebookAlertPopup", UILayer.UI_LAYER_MODAL);

            RegisterViewToLayer("IslandRewardPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("DefeatBossRewardPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("BossRewardsInfoPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("BossRewardsResultPopup", UILayer.UI_LAYER_MODAL);

            RegisterViewToLayer("BossWinPopup", UILayer.UI_LAYER_MODAL);

            RegisterViewToLayer("ConnectNativeAlertPopup", UILayer.UI_LAYER_MODAL);

            RegisterViewToLayer("ClanInfoPopup", UILayer.UI_LAYER_MODAL);

            RegisterViewToLayer("AvailableArtifactPopup", UILayer.UI_LAYER_MODAL);
            RegisterViewToLayer("ArtifactRequestPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("ClanMemberInfoPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("ClanDeepInfoPopup", UILayer.UI_LAYER_MODAL);

			RegisterViewToLayer("YesNoPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("DismissClanPopup", UILayer.UI_LAYER_MODAL);

			RegisterViewToLayer("ClanRaidsRulesPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("ClanBossWinPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("BossUnderAttackPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("DefeatClanBossRewardPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("ClanBossDamageInfoPopup", UILayer.UI_LAYER_MODAL);
			RegisterViewToLayer("ClanBossRewardInfoPopup", UILayer.UI_LAYER_MODAL);
			}
    }
}
