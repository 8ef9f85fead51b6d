using System;
using Scripts.Common;
using UnityEngine;

namespace Minonix.Client.Dialogues
{
    /// <summary>
    /// Plays a dialogue frame by frame: each frame shows its character (a comic NPC or a window NPC,
    /// after the dialogue's mode) on its side with its expression and line. The next-frame button
    /// advances; after the last frame the dialogue finishes (unless told not to) and onEnd is raised.
    /// </summary>
    public class DialoguePlayer : MonoBehaviour
    {
        public enum WindowNpcPosition
        {
            Top,
            Middle,
            Bottom
        }

        private const float MoveTime = 0.3f;

        /// <summary>
        /// NPCs indexed by Character (None has none).
        /// </summary>
        [SerializeField]
        private BaseNpc[] _comicsNpcs;
        [SerializeField]
        private BaseNpc[] _windowNpcs;

        [SerializeField]
        private GameObject _background;
        [SerializeField]
        private tk2dUIItem _nextFrameButton;
        [SerializeField]
        private Collider _dialogCollider;

        /// <summary>
        /// The window NPCs' holder and where it stands for each WindowNpcPosition.
        /// </summary>
        [SerializeField]
        private Transform _window;
        [SerializeField]
        private Transform[] _windowPositions;

        private Dialogue _dialogue;
        private int _frame;
        private bool _finishOnEnd;
        private BaseNpc _npc;

        public event Action<int> OnFrameChanged;
        public event Action<DialoguePlayer> onEnd;

        public bool BackgroundEnabled
        {
            set { _background.SetActive(value); }
        }

        public bool NextFrameButtonEnabled
        {
            set { _nextFrameButton.enabled = value; }
        }

        public bool SetDialogColliderEnabled
        {
            set { _dialogCollider.enabled = value; }
        }

        /// <summary>
        /// Starts the dialogue at its first frame with the background and the next-frame button on.
        /// </summary>
        public void Play(Dialogue dialogue, bool animate = true, bool finishOnEnd = true)
        {
            _dialogue = dialogue;
            _frame = -1;
            _finishOnEnd = finishOnEnd;
            gameObject.SetActive(true);
            BackgroundEnabled = true;
            NextFrameButtonEnabled = true;
            PlayNextFrame(animate);
        }

        public void PlayNextFrame()
        {
            PlayNextFrame(true);
        }

        /// <summary>
        /// Hides the NPC and the background and raises onEnd.
        /// </summary>
        public void FinishDialogue()
        {
            HideNpc(true, true);
            _dialogue = null;
            if (onEnd != null) onEnd(this);
        }

        /// <summary>
        /// Shows the current frame's NPC again; onShow gets true once it is in place.
        /// </summary>
        public void ShowNpc(bool animate = true, bool withBackground = false, Action<bool> onShow = null)
        {
            if (withBackground) BackgroundEnabled = true;
            if (_npc == null)
            {
                if (onShow != null) onShow(false);
                return;
            }
            _npc.Show(_npc.IsLeftSide, npc => { if (onShow != null) onShow(true); });
            if (!animate) CompleteMoves(_npc.transform);
        }

        public void HideNpc(bool animate = true, bool withBackground = false)
        {
            if (withBackground) BackgroundEnabled = false;
            if (_npc != null && _npc.IsVisible)
            {
                _npc.Hide(npc => { });
                if (!animate) CompleteMoves(_npc.transform);
            }
        }

        /// <summary>
        /// Moves the window NPCs to the given place, shifted up or down by shift.
        /// </summary>
        public void SetWindowModePosition(WindowNpcPosition position, float shift, bool animate = true, Action onComplete = null)
        {
            var target = _windowPositions[(int)position].localPosition + Vector3.up * shift;
            Go.killAllTweensWithTarget(_window);
            if (!animate)
            {
                _window.localPosition = target;
                if (onComplete != null) onComplete();
                return;
            }
            Go.to(_window, MoveTime, new GoTweenConfig()
                .localPosition(target)
                .onComplete(tween => { if (onComplete != null) onComplete(); }));
        }

        private void PlayNextFrame(bool animate)
        {
            if (_dialogue == null)
            {
                return;
            }
            _frame++;
            if (_frame >= _dialogue.Frames.Count)
            {
                if (_finishOnEnd) FinishDialogue();
                return;
            }

            var frame = _dialogue.Frames[_frame];
            var npc = (_dialogue.Mode == DialogueMode.Window ? _windowNpcs : _comicsNpcs)[(int)frame.Character];
            if (npc != _npc || !npc.IsVisible || npc.IsLeftSide != frame.IsLeftSide)
            {
                HideNpc(animate);
                _npc = npc;
                _npc.Show(frame.IsLeftSide);
                if (!animate) CompleteMoves(_npc.transform);
            }
            _npc.SetExpression(frame.Expression);
            _npc.SetSpeech(frame.Speech);
            if (OnFrameChanged != null) OnFrameChanged(_frame);
        }

        private static void CompleteMoves(Transform target)
        {
            foreach (var tween in Go.tweensWithTarget(target))
            {
                tween.complete();
            }
        }

        private void OnEnable()
        {
            _nextFrameButton.OnClick += PlayNextFrame;
        }

        private void OnDisable()
        {
            _nextFrameButton.OnClick -= PlayNextFrame;
        }
    }
}
