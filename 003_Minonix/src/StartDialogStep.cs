/*
 * Starts a dialogue with the background collider on and both the next-frame button and the
 * dialogue background disabled, then completes at once, so the next step runs while the dialogue
 * stays on screen.
 */
using System;
using Assets.Scripts.Tutorials;
using Minonix.Client.Dialogues;
using UnityEngine;
using DialoguePlayer = Minonix.Client.Dialogues.DialoguePlayer;

public class StartDialogStep : BaseTutorialStep
{
    /// <summary>
    /// Resources path of the dialogue; Resources.Load returns null if no Dialogue asset exists
    /// there.
    /// </summary>
    [SerializeField] private string DialoguePath = "Dialogues/01_Battle";

    public override void Run(Action action = null)
    {
        TutorialBackground.Collider.enabled = true;
        var dialog = Resources.Load<Dialogue>(DialoguePath);
        DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Middle, 0, false);
        DialoguePlayer.Play(dialog, false);
        DialoguePlayer.NextFrameButtonEnabled = false;
        DialoguePlayer.BackgroundEnabled = false;
        RaiseCompletedEvent();
    }
}
