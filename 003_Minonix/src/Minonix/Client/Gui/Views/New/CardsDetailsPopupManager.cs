/*
 * Single scene-wide access point to the four card-detail popups assigned in the inspector, exposed
 * through the static Instance. Awake claims Instance for the first object. Any later instance logs
 * an error and removes itself.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    internal class CardsDetailsPopupManager : MonoBehaviour
    {
        [SerializeField]
        private ChampionCardDetailsPopup _championCardDetailsPopup;
        [SerializeField]
        private GuardianCardDetailsPopup _guardianCardDetailsPopup;
        [SerializeField]
        private SpellCardDetailsPopup _spellCardDetailsPopup;
        [SerializeField]
        private ArtifactsCardDetailsPopup _artifactsCardDetailsPopup;

        public static CardsDetailsPopupManager Instance { get; private set; }

        public ChampionCardDetailsPopup ChampionCardDetailsPopup { get { return _championCardDetailsPopup; } }
        public GuardianCardDetailsPopup GuardianChampionCardDetailsPopup { get { return _guardianCardDetailsPopup; } }
        public SpellCardDetailsPopup SpellCardDetailsPopup { get { return _spellCardDetailsPopup; } }
        public ArtifactsCardDetailsPopup ArtifactsCardDetailsPopup { get { return _artifactsCardDetailsPopup; } }

        private void Awake()
        {
            if (Instance != null)
            {
                Debug.LogError(string.Format("Instance of {0} already exists.", GetType().Name));
                // Destroy(this) removes only this component; its GameObject stays.
                Destroy(this);
                return;
            }

            Instance = this;
        }
    }
}
