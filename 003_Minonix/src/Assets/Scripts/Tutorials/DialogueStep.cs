/*
 * A tutorial step that loads a dialogue asset from Resources by its configured id, plays it, and
 * raises completion when the dialogue player reports the end.
 */
namespace Assets.Scripts.Tutorials
{
    using Minonix.Client.Dialogues;
    using Minonix.Utils.Logger;
    using UnityEngine;

    internal class DialogueStep : BaseTutorialStep
    {
        [SerializeField]
        private string _dialogueId;

        [SerializeField]
        private DialoguePlayer.WindowNpcPosition _windowModePosition;

        [SerializeField]
        private float _windowModePositionShift;

        private const string DialoguePath = "Dialogues/";

        public override void Run(System.Action action = null)
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Ui, "DialogueStep.Run() " + this._dialogueId);

            // The id is appended to the folder prefix, so an id of "intro" loads from
            // "Dialogues/intro" under a Resources folder.
            var dialogPathFixed = DialoguePath + this._dialogueId;
            var dialogue = Resources.Load<Minonix.Client.Dialogues.Dialogue>(dialogPathFixed);
            // Only window-mode dialogues use the configured NPC position and shift, and it is set
            // before playback starts.
            if (dialogue.Mode == DialogueMode.Window)
            {
                DialoguePlayer.SetWindowModePosition(this._windowModePosition, this._windowModePositionShift, true);
            }
            
            // The handler is added before Play so an end raised during playback is still caught,
            // and it removes itself, so each Run raises completion once.
            DialoguePlayer.onEnd += this.DialogFinishHandler;
            DialoguePlayer.Play(dialogue, true, true);
        }

        private void DialogFinishHandler(DialoguePlayer player)
        {
            DialoguePlayer.onEnd -= this.DialogFinishHandler;
            this.RaiseCompletedEvent(true);
        }
    }
}
