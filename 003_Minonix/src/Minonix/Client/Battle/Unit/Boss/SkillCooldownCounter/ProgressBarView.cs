/*
 * Animates a tk2d progress bar toward a value between 0 and 1. Init snaps the bar to the value and
 * builds one paused, reusable tween. Each later Progress assignment clamps the target, retargets
 * that tween and replays it over 0.2 seconds.
 */
namespace Minonix.Client.Battle.Unit.Boss.SkillCooldownCounter
{
    using DG.Tweening;
    using JetBrains.Annotations;
    using UnityEngine;

    public class ProgressBarView : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private tk2dUIProgressBar _progressBar;

        private float _progress;
        private Tweener _tweener;

        public float Progress
        {
            get { return this._progress; }
            set
            {
                this._progress = Mathf.Clamp(value, 0f, 1f);
                // Passing true re-reads the start from the bar's current value, so a new target
                // set mid-animation continues from where the bar is.
                this._tweener.ChangeEndValue(this._progress, true);
                this._tweener.Play();
            }
        }

        public void Init(float progress)
        {
            this._progress = Mathf.Clamp(progress, 0f, 1f);
            this._progressBar.Value = this._progress;
            if (this._tweener == null)
            {
                // The tween is built only on the first Init. Auto-kill is off so the tween
                // survives completing and can be replayed.
                this._tweener = DOTween.To(() => this._progressBar.Value, v => this._progressBar.Value = v, this._progress, 0.2f).SetAutoKill(false).Pause();
            }
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            // Because auto-kill is off, the tween does not end on its own and has to be killed
            // here.
            if (this._tweener != null)
            {
                this._tweener.Kill();
            }
        }
    }
}
