/*
 * Shows a match event in the battle log. With mana gained, the stones are tinted by the first
 * gained colour and shown with an arrow and up to four "+count" badges; with none, health stones
 * appear with no badges. Awake builds the four badge instances under the content and records two
 * stone-container positions. Init hides every badge, then reactivates and places one per colour
 * with a positive gain, and Hide hides them again.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.BattleLog.Events.Models;
using Minonix.Client.Battle.BattleLog.Events.Views.MatchViews;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    public class MatchEventView : BaseEventView<MatchEventModel>
    {
        [SerializeField, UsedImplicitly]
        private MatchCountView _matchCountViewPrefab;

        [SerializeField, UsedImplicitly]
        private Transform _stonesContainer;

        [SerializeField, UsedImplicitly]
        private tk2dSprite[] _stonesSprites;

        [SerializeField, UsedImplicitly]
        private GameObject _arrow;

        [SerializeField, UsedImplicitly]
        private Transform[] _matchCountPositions;

        /// <summary>
        /// Init indexes this by colour position, so four colours is the most it can show.
        /// </summary>
        private readonly MatchCountView[] _matchCountViews = new MatchCountView[4];

        private Vector3 _manaChangedStonesPosition;
        private Vector3 _healMatchStonesPosition;

        public override void Init(MatchEventModel eventModel)
        {
            base.Init(eventModel);

            SetActiveMatchCountViews(false);
            
            // Only colours with a positive gain count. Their order follows ManaInfo's enumeration,
            // which also decides the stone colour.
            List<KeyValuePair<ColorType, int>> manaInfo = eventModel.ManaInfo.Where(pair => pair.Value > 0).ToList();

            bool existMana = manaInfo.Count > 0;
            // This takes the lowercased first letter of the first colour, so a colour named Green
            // would give "gem_g". With no mana the stones use "gem_health".
            string stoneColor = existMana ? manaInfo[0].Key.ToString().Substring(0, 1).ToLower() : "health";
            _arrow.gameObject.SetActive(existMana);

            for (int i = 0; i < _stonesSprites.Length; i++)
            {
                _stonesSprites[i].SetSprite("gem_" + stoneColor);
            }

            // The heal layout is the mana layout with x set to 0, as computed in Awake.
            _stonesContainer.localPosition = existMana ? _manaChangedStonesPosition : _healMatchStonesPosition;

            if (!existMana)
            {
                return;
            }

            int manaInfoCount = manaInfo.Count;
            int firstMatchCountPosIndex = 0;

            // The start slot depends on the count: one colour uses slot 0, two use 1–2, three use
            // 3–5, and four use 6–9. _matchCountPositions therefore needs at least ten entries.
            if (manaInfoCount == 4)
            {
                firstMatchCountPosIndex = 6;
            }
            else if (manaInfoCount == 3)
            {
                firstMatchCountPosIndex = 3;
            }
            else if (manaInfoCount == 2)
            {
                firstMatchCountPosIndex = 1;
            }

            for (int i = 0; i < manaInfo.Count; i++)
            {
                string color = manaInfo[i].Key.ToString().ToLower()[0].ToString();

                MatchCountView matchView = _matchCountViews[i];

                matchView.gameObject.SetActive(true);
                matchView.transform.position = _matchCountPositions[firstMatchCountPosIndex + i].position;

                matchView.Init(color, manaInfo[i].Value.ToString());
            }
        }

        public override void Hide(bool force)
        {
            base.Hide(force);

            SetActiveMatchCountViews(false);
        }

        protected override void Awake()
        {
            base.Awake();

            // The badges are created once here and reused by every Init, so Init must not run
            // before Awake.
            for (int i = 0; i < _matchCountViews.Length; i++)
            {
                _matchCountViews[i] = Instantiate(_matchCountViewPrefab);
                _matchCountViews[i].transform.parent = Content.transform;
                _matchCountViews[i].gameObject.SetActive(false);
            }

            // The authored container position is kept as the mana layout, and the heal layout only
            // moves it to x 0.
            _manaChangedStonesPosition = _stonesContainer.transform.localPosition;

            _healMatchStonesPosition = _manaChangedStonesPosition;
            _healMatchStonesPosition.x = 0;
        }

        private void SetActiveMatchCountViews(bool active)
        {
            for (int i = 0; i < _matchCountViews.Length; i++)
            {
                _matchCountViews[i].gameObject.SetActive(active);
            }
        }
    }
}
