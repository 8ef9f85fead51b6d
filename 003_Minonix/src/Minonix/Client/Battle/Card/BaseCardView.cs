using System;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Motor.Shared.Enums;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Minonix.Client.Battle.Card
{
    /// <summary>
    /// View of a card in hand: its art and texts, and the tweens the card states ask for. Each
    /// tween that takes a callback calls it when it ends.
    /// </summary>
    public abstract class BaseCardView : MonoBehaviour
    {
        private readonly CardViewSettings _settings = new CardViewSettings();

        [SerializeField]
        protected tk2dBaseSprite _cardLeft;
        [SerializeField]
        protected tk2dBaseSprite _cardRight;
        [SerializeField]
        private tk2dBaseSprite _ornamentLeft;
        [SerializeField]
        private tk2dBaseSprite _ornamentRight;
        [SerializeField]
        private tk2dBaseSprite _manaSprite;
        [SerializeField]
        private Text _manaCost;
        [SerializeField]
        private Text _name;
        [SerializeField]
        private Renderer _art;
        [SerializeField]
        private GameObject _front;
        [SerializeField]
        private GameObject _back;
        [SerializeField]
        private GameObject _chargedGlow;
        [SerializeField]
        private Animator _chargedAnimation;
        [SerializeField]
        private Transform _putInPoint;
        [SerializeField]
        private Vector3 _selectedPositionOffset = new Vector3(0, 3, -1);
        [SerializeField]
        private float _pullOffDistance = 1f;
        [SerializeField]
        private float _pullOffAngle = 45f;

        private BattleFieldSide _side;

        public event Action<float> UpdateEvent;

        public event Action MouseDownEvent;

        public event Action DiselectCardEvent;

        public Vector3 OriginPosition { get; set; }

        public Vector3 OriginScale { get; private set; }

        public Transform PutInPoint
        {
            get { return _putInPoint; }
        }

        public float PullOffDistance
        {
            get { return _pullOffDistance; }
        }

        public float PullOffAngle
        {
            get { return _pullOffAngle; }
        }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// The hand slot the card stands in when this is called is its origin.
        /// </summary>
        public virtual void Init(GameCard card, IPlayerController player)
        {
            _side = player.BattleFieldSide;
            OriginPosition = transform.localPosition;
            OriginScale = transform.localScale;
        }

        protected abstract void SetRaritySettings(string rarityType);

        protected void SetOrnamentSprite(string spriteName)
        {
            _ornamentLeft.SetSprite(spriteName);
            _ornamentRight.SetSprite(spriteName);
        }

        protected void SetManaSprite(char manaType)
        {
            _manaSprite.SetSprite("new_mana_" + manaType);
        }

        protected void SetName(string cardName)
        {
            _name.text = cardName;
        }

        public void SetArtSpriteTexture(Texture texture)
        {
            _art.material.mainTexture = texture;
        }

        public void ChangeManaCost(int manaCost)
        {
            _manaCost.text = manaCost.ToString();
        }

        public void Charged(bool charged, ColorType color)
        {
            _chargedGlow.SetActive(charged);
        }

        public void PlayChargedAnimation()
        {
            _chargedAnimation.SetTrigger("charged");
        }

        public void FrontSetActive(bool active)
        {
            _front.SetActive(active);
        }

        public void BackSetActive(bool active)
        {
            _back.SetActive(active);
        }

        public Vector3 GetSelectedStatePosition(float x)
        {
            return new Vector3(x, OriginPosition.y, OriginPosition.z) + _selectedPositionOffset;
        }

        /// <summary>
        /// The card flies in from its side of the table, turned and small, then settles in its
        /// slot.
        /// </summary>
        public void Appear(Action onComplete)
        {
            gameObject.SetActive(true);
            FrontSetActive(true);
            BackSetActive(false);
            transform.localPosition = OriginPosition + _settings.AppearPosOffset[_side];
            transform.localEulerAngles = _settings.AppearRotationOffset;
            transform.localScale = OriginScale * _settings.AppearStartScale;

            Go.to(transform, _settings.AppearStartTime, new GoTweenConfig()
                .localPosition(OriginPosition + _settings.AppearStartPos)
                .localRotation(Vector3.zero)
                .setEaseType(GoEaseType.QuadOut)
                .onComplete(tween => Go.to(transform, _settings.AppearEndTime, new GoTweenConfig()
                    .localPosition(OriginPosition)
                    .scale(OriginScale)
                    .setEaseType(GoEaseType.SineIn)
                    .onComplete(t => onComplete()))));
        }

        /// <summary>
        /// The card rises from below into its slot.
        /// </summary>
        public void Show(Action onComplete)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                transform.localPosition = OriginPosition + _settings.ShowPosOffset;
            }
            transform.localScale = OriginScale;
            transform.localEulerAngles = Vector3.zero;
            FrontSetActive(true);
            BackSetActive(false);

            Go.to(transform, Random.Range(_settings.ShowTimeMin, _settings.ShowTimeMax), new GoTweenConfig()
                .localPosition(OriginPosition)
                .setEaseType(GoEaseType.QuadOut)
                .onComplete(tween => onComplete()));
        }

        public void SlideDown()
        {
            Go.to(transform, Random.Range(_settings.SlideDownTimeMin, _settings.SlideDownTimeMax), new GoTweenConfig()
                .localPosition(OriginPosition + _settings.SlideDownPosOffset)
                .setEaseType(GoEaseType.QuadOut));
        }

        public void HideCard()
        {
            transform.localPosition = OriginPosition;
            gameObject.SetActive(false);
        }

        public void Selected(bool selected, Vector3 position, Action onComplete = null)
        {
            var config = selected
                ? new GoTweenConfig().localPosition(position).scale(_settings.ScaleSelected)
                : new GoTweenConfig().localPosition(OriginPosition).scale(OriginScale);
            Go.to(transform, _settings.ShowTimeMin, config.setEaseType(GoEaseType.QuadOut).onComplete(tween =>
            {
                if (!selected && DiselectCardEvent != null)
                {
                    DiselectCardEvent();
                }

                if (onComplete != null)
                {
                    onComplete();
                }
            }));
        }

        /// <summary>
        /// The card stays where it was played, in front of the board, while it resolves.
        /// </summary>
        public void OnResolve(Vector3 position)
        {
            Go.to(transform, _settings.ShowTimeMin, new GoTweenConfig()
                .position(position)
                .setEaseType(GoEaseType.QuadOut));
        }

        public void ReturnCardToHand(bool immediately, Action onComplete)
        {
            transform.localEulerAngles = Vector3.zero;
            FrontSetActive(true);
            BackSetActive(false);
            if (immediately)
            {
                transform.localPosition = OriginPosition;
                transform.localScale = OriginScale;
                onComplete();
                return;
            }

            Go.to(transform, _settings.ShowTimeMax, new GoTweenConfig()
                .localPosition(OriginPosition)
                .scale(OriginScale)
                .setEaseType(GoEaseType.QuadOut)
                .onComplete(tween => onComplete()));
        }

        /// <summary>
        /// The card shrinks into the champion who played it.
        /// </summary>
        public void Disappear(Vector3 target, Action onComplete)
        {
            Go.to(transform, _settings.AppearEndTime, new GoTweenConfig()
                .position(new Vector3(target.x, target.y, transform.position.z))
                .scale(0f)
                .setEaseType(GoEaseType.SineIn)
                .onComplete(tween => onComplete()));
        }

        private void Update()
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(Time.deltaTime);
            }
        }

        private void OnMouseDown()
        {
            if (IsEnabled && MouseDownEvent != null)
            {
                MouseDownEvent();
            }
        }
    }
}
