/*
 * Unity component for one sphere on the field: it carries its color Id, type, blow rules and grid
 * position, and drives its own visuals. Awake records the starting scale and builds FullId.
 * Setting IsIgnored or Deactivate switches the collider so the sphere stops receiving input.
 * TweenBlow plays the removal animation on the sprite and raises OnMove, and OnDestroy stops the
 * sprite's tweens so none keep running on destroyed objects.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.SphereField
{
    using SphereType = Models.SphereType;
    using SphereRules = Models.SphereRules;
    using GridPosition = Models.GridPosition;

    [RequireComponent(typeof (Collider))]
    [AddComponentMenu("Minonix/Battle/SphereField/Sphere")]
    public class Sphere : MonoBehaviour
    {
        /// <summary>
        /// Backing flag shared by IsIgnored and Deactivate.
        /// </summary>
        bool _ignored;

        [SerializeField]
        private tk2dSprite _sprite;

        [SerializeField]
        private ParticleSystem _blowParticles;

        [SerializeField]
        private ParticleSystem _idleParticles;

        [Space(10)]
        [SerializeField]
        private int _id;

        [SerializeField]
        private SphereType _type;

        [SerializeField]
        private SphereRules _rules;

        public GridPosition GridPosition { get; set; }

        public bool InCombo { get; set; }

        public bool IsBlowed { get; set; }

        /// <summary>
        /// Every type other than Simple and Heal counts as a bomb.
        /// </summary>
        public bool IsBomb { get { return _type != SphereType.Simple && _type != SphereType.Heal; } }

        public bool IsIgnored
        {
            get
            {
                return _ignored;
            }
            set
            {
                _ignored = value;
                GetComponent<Collider>().enabled = !_ignored;
                var c = _sprite.color;
                // Ignored spheres are drawn at 10% opacity; clearing the flag restores full
                // opacity.
                c.a = _ignored ? .1f : 1;
                _sprite.color = c;
            }
        }

        public bool IsVisible { get; set; }

        public Vector3 OriginalScale { get; private set; }

        public int Id { get { return _id; } }

        public string FullId { get; private set; }

        public int Index { get; set; }

        public SphereType Type { get { return _type; } }

        public SphereRules Rules { get { return _rules; } }

        public Vector2[] DragRestriction { get; set; }

        public event Action OnMove;

        private void Awake()
        {
            // Captured before any tween changes the scale; the field's swap and select tweens
            // scale relative to this value.
            OriginalScale = transform.localScale;
            _blowParticles.gameObject.SetActive(false);
            // Type times ten plus Id, padded to two digits: Type 2 with Id 3 gives "23", Type 0
            // with Id 4 gives "04".
            FullId = (((int) Type)*10 + Id).ToString("00");
        }

        private void OnDestroy()
        {
            Go.killAllTweensWithTarget(_sprite.transform);
            Go.killAllTweensWithTarget(_sprite);
        }

        public void TweenBlow(float time, GoEaseType easeType = GoEaseType.Linear)
        {
            if (_idleParticles != null)
            {
                _idleParticles.gameObject.SetActive(false);
            }

            // Only the sprite's transform is shrunk and faded, so the sphere's own transform keeps
            // its scale.
            Go.to(_sprite.transform, time, new GoTweenConfig().scale(0).setEaseType(easeType));
            Go.to(_sprite, time,
                new GoTweenConfig().colorProp("color", new Color(1, 1, 1, 0)).setEaseType(easeType));
            _blowParticles.gameObject.SetActive(true);
            _blowParticles.Play();

            if (OnMove != null)
            {
                OnMove();
            }
        }

		/// <summary>
		/// Same effect on the flag and collider as IsIgnored, but leaves the sprite's alpha
		/// unchanged.
		/// </summary>
		public bool Deactivate
		{
			set
			{
				_ignored = value;
				GetComponent<Collider>().enabled = !_ignored;
			}
		}
    }
}
