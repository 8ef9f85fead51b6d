/*
 * Find-it page for a PvP league chest. It loads a chest prefab for Model.Id through
 * PvpLeagueChestFactory, instantiates the prefab under _chestTransform and, after one second,
 * plays its "chest_start" animation; the main text and the PvP button work as on the plain PvP
 * page. Loading is asynchronous, so the loaded prefab and its league id are kept in fields. If the
 * page is inactive when loading completes, OnEnable creates the instance later. A chest already
 * shown for a different league is destroyed and reloaded, while one for the same league is kept.
 */
using System.Collections;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using SmartLocalization;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New.FindIt.FindInPvpChest
{
    public sealed class FindInPvpChestView
        : FindInView<FindElementInPvpChest>
    {
        [UsedImplicitly]
        [SerializeField]
        private Transform _chestTransform;
        
        [UsedImplicitly]
        [SerializeField]
        private Text _mainText;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _pvpButton;
        
        /// <summary>
        /// _chestGameObject and _leagueId hold the last loaded prefab and its league until an
        /// instance is made; _pvpChestView is the live instance and is null when none exists.
        /// </summary>
        private PvpLeagueChestFactory _leagueChestFactory;
        private PvpChestView _pvpChestView;
        private GameObject _chestGameObject;
        private int _leagueId;
        
        public Signal GoToPvpSignal { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            GoToPvpSignal = new Signal();
            _leagueChestFactory = new PvpLeagueChestFactory();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Model.Id is used as the league id for the chest.
            LoadPvpChest(Model.Id);

            string leagueName = string.Format("{0}{1}", "PvpLeagueName_", Model.League.Identifier);

            string missionBarrierName = LanguageManager.Instance.GetTextValue(Model.LocalizedKey);
            string leagueNameValue = LanguageManager.Instance.GetTextValue(leagueName);

            if (string.IsNullOrEmpty(leagueNameValue) || string.IsNullOrEmpty(missionBarrierName))
                return;

            _mainText.text = string.Format(
                LanguageManager.Instance.GetTextValue("FindChampionInPvpText"), LanguageManager.Instance.GetTextValue(leagueName));
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            _pvpButton.OnClick += OnPvp;
            // This handles a load that finished while the page was inactive: the prefab is present
            // but no instance has been made yet.
            if (_pvpChestView == null && _chestGameObject != null)
                InitializeChest(_chestGameObject, _leagueId);
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _pvpButton.OnClick -= OnPvp;
        }

        private void OnPvp()
        {
            GoToPvpSignal.Dispatch();
        }
        
         /// <summary>
         /// With no live instance it requests the prefab. The callback stores the prefab and
         /// instantiates it only if the page is active in the hierarchy; otherwise OnEnable
         /// finishes the job later.
         /// </summary>
         private void LoadPvpChest(int leagueId)
        {
            if (_pvpChestView == null)
            {
                _leagueChestFactory.GetPvpLeagueChest(leagueId, obj =>
                {
                    _chestGameObject = obj;
                    _leagueId = leagueId;
                    if (gameObject.activeInHierarchy)
                        InitializeChest(_chestGameObject, _leagueId);
                }
                );
            }
            else if (_pvpChestView.LeagueId != leagueId)
            {
                // Destroy gets the chest's GameObject, so the whole old chest is removed.
                Destroy(_pvpChestView.gameObject);
                _pvpChestView = null;
                // With the instance cleared, the recursive call takes the first branch and loads
                // the new league's chest.
                LoadPvpChest(leagueId);
            }
        }

        private void InitializeChest(GameObject chestGameObject, int leagueId)
        {
            // The live view is the PvpChestView component on the fresh copy of the prefab.
            _pvpChestView = Instantiate(chestGameObject).GetComponent<PvpChestView>();
            
            _pvpChestView.transform.position = Vector3.zero;
            // The copy starts at the world origin with no parent. With worldPositionStays false
            // the zero local position is kept, so the chest sits at _chestTransform's origin.
            _pvpChestView.transform.SetParent(_chestTransform, false);
            // The stored LeagueId lets a later LoadPvpChest decide whether this chest can be
            // reused.
            _pvpChestView.LeagueId = leagueId;
            
            // A coroutine cannot be started on an inactive object, so the animation is only
            // scheduled while the page is active.
            if (gameObject.activeInHierarchy)
                StartCoroutine(WaitForAnimation());
        }

        private IEnumerator WaitForAnimation()
        {
            // Waits one second before playing the "chest_start" state on the chest's animator.
            yield return new WaitForSeconds(1f);
            _pvpChestView.Animator.Play("chest_start");
        }
    }
}
