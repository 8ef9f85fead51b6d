/*
 * A pooled particle explosion for one stone. Init tints the glow system by stone color, and Play
 * starts the main system and arms a check that Update runs every frame. Once the main system is no
 * longer alive, the stored callback is invoked once with this effect and then dropped. The
 * demolitionist uses that callback to return the effect to its pool.
 */
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard
{
    public class StoneExplosionEffect : MonoBehaviour, IStoneExplosionEffect
    {
        [SerializeField] private ParticleSystem _mainPs;
        [SerializeField] private ParticleSystem _glowPs;
        [Header("Glow colors")]
        [SerializeField] private Color _redGlowColor;
        [SerializeField] private Color _greenGlowColor;
        [SerializeField] private Color _blueGlowColor;
        [SerializeField] private Color _yellowGlowColor;
        [SerializeField] private Color _healGlowColor;

        private System.Action<IStoneExplosionEffect> _onCompleteCallback;
        private bool _waitForCompletion;

        private void Update()
        {
            // IsAlive stays true while the system still emits or has live particles, so the
            // callback waits for the whole burst. The flag is cleared first so the callback fires
            // only once.
            if (_waitForCompletion && !_mainPs.IsAlive())
            {
                _waitForCompletion = false;
                _onCompleteCallback.Invoke(this);
                _onCompleteCallback = null;
            }

            // debug
            if (Input.GetKeyDown(KeyCode.R))
                Init(StoneColor.Red);
            else if (Input.GetKeyDown(KeyCode.G))
                Init(StoneColor.Green);
            else if (Input.GetKeyDown(KeyCode.B))
                Init(StoneColor.Blue);
            else if (Input.GetKeyDown(KeyCode.Y))
                Init(StoneColor.Yellow);
            else if (Input.GetKeyDown(KeyCode.H))
                Init(StoneColor.Heal);
            else if (Input.GetKeyDown(KeyCode.P))
                Play(effect => Debug.Log("COMPLETED"));
        }

        public void Init(StoneColor color)
        {
            Color glowColor;

            switch (color)
            {
                case StoneColor.Heal:
                    glowColor = _healGlowColor;
                    break;
                case StoneColor.Yellow:
                    glowColor = _yellowGlowColor;
                    break;
                case StoneColor.Red:
                    glowColor = _redGlowColor;
                    break;
                case StoneColor.Green:
                    glowColor = _greenGlowColor;
                    break;
                case StoneColor.Blue:
                    glowColor = _blueGlowColor;
                    break;
                default:
                    // Colors without a glow entry are rejected.
                    throw new System.ArgumentOutOfRangeException("color", color, null);
            }

            // startColor applies to particles emitted after this call.
            _glowPs.startColor = glowColor;
        }

        public void Play(System.Action<IStoneExplosionEffect> onComplete)
        {
            _mainPs.Play();
            // Calling Play again before completion replaces the pending callback.
            _onCompleteCallback = onComplete;
            _waitForCompletion = true;
        }
    }
}
