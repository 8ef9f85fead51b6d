using Minonix.Client.Core.Singleton;
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// Starts the scene's tutorial service once it has queued its tutorials, and lets tutorials
    /// and screens hand over to the next one or ask for a specific group.
    /// </summary>
    public class TutorialServiceStarter : MonoSingleton<TutorialServiceStarter>
    {
        [SerializeField]
        private TutorialService _tutorialService;

        public TutorialGroup CurrentSpecificTutorialGroup
        {
            get { return _tutorialService.CurrentSpecificTutorialGroup; }
        }

        private void OnEnable()
        {
            // Subscribed before any Start runs, so the service's OnCanStart is not missed.
            if (_tutorialService != null)
            {
                _tutorialService.OnCanStart += RunNextTutorial;
            }
        }

        private void OnDisable()
        {
            if (_tutorialService != null)
            {
                _tutorialService.OnCanStart -= RunNextTutorial;
            }
        }

        public void RunNextTutorial()
        {
            _tutorialService.RunTutorial();
        }

        public void RunSpecificTutorial(TutorialGroup tutorialGroup)
        {
            _tutorialService.RunTutorial(tutorialGroup);
        }
    }
}
