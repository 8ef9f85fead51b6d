/*
 * Holds the Inspector-assigned anchor transforms for a targets display: one container each for the
 * acting champion, guardian or spell card, one for the arrow, and an array of slots for target
 * cards. It exposes them only through read-only getters.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Targets
{
    public class TargetsLayout : MonoBehaviour
    {
        [Header("Acting Card")]
        [SerializeField, UsedImplicitly]
        private Transform _championCardContainer;

        [SerializeField, UsedImplicitly]
        private Transform _guardianCardContainer;

        [SerializeField, UsedImplicitly]
        private Transform _spellCardContainer;

        [Space]
        [SerializeField, UsedImplicitly]
        private Transform _arrowContainer;

        [Space]
        [SerializeField, UsedImplicitly]
        private Transform[] _targetsContainers;

        public Transform ChampionCardContainer
        {
            get { return _championCardContainer; }
        }

        public Transform GuardianCardContainer
        {
            get { return _guardianCardContainer; }
        }

        public Transform SpellCardContainer
        {
            get { return _spellCardContainer; }
        }

        public Transform ArrowContainer
        {
            get { return _arrowContainer; }
        }

        /// <summary>
        /// The array itself is returned rather than a copy, so callers can change its entries.
        /// </summary>
        public Transform[] TargetsContainers
        {
            get { return _targetsContainers; }
        }
    }
}
