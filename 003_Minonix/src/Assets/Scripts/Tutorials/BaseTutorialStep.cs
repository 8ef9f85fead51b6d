/*
 * Base for a single tutorial step. A subclass implements Run and reports that it has finished
 * through RaiseCompletedEvent. The tutorial background and dialogue player are static, so all
 * steps share one of each. Each is instantiated from its prefab the first time a step asks for it.
 */
using Minonix.Client.Common;
using Minonix.Client.Dialogues;
using Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
    public abstract class BaseTutorialStep : View, ITutorialStep
    {
        private static TutorialBackground _tutorialBackground;
        private static DialoguePlayer _dialoguePlayer;
        
        public string TutorialId { get; set; }

        public event TutorialStepHandler Completed;

        protected TutorialBackground TutorialBackground
        {
            get
            {
                // Unity's equality check treats a destroyed object as null, so a background that
                // was destroyed is created again here.
                if (_tutorialBackground == null)
                {
                    _tutorialBackground = Instantiate(HeroesAssetManager.Instance.GetAsset<TutorialBackground>("Tutorial/TutorialBackground.prefab"));
                }

                return _tutorialBackground;
            }
        }

        protected DialoguePlayer DialoguePlayer
        {
            get
            {
                if (_dialoguePlayer == null)
                {
                    _dialoguePlayer =
                        Instantiate(HeroesAssetManager.Instance.GetAsset<DialoguePlayer>("Tutorial/DialoguePlayer.prefab"));
                }

                return _dialoguePlayer;
            }
        }

        public abstract void Run(System.Action action = null);

        /// <summary>
        /// With no subscribers this does nothing. Pass false to report that the step ended without
        /// completing.
        /// </summary>
        public void RaiseCompletedEvent(bool completed = true)
        {
            if (Completed != null)
            {
                Completed( new TutorialStepArgs {Item = this, Completed = completed});
            }
        }
    }
}
