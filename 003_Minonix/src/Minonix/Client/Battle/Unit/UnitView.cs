using System;
using System.Collections;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit.View;
using Minonix.Client.Common.Models;
using Minonix.Client.Sounds;
using UnityEngine;

namespace Minonix.Client.Battle.Unit
{
    /// <summary>
    /// What a unit shows: its DragonBones body with idle, attack, hit, cast and death clips, the
    /// attack, heal and damage numbers, and the frozen and highlight marks. The attack's hit lands
    /// on the clip's "damage" event; a clip that carries none raises it when it ends.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class UnitView : MonoBehaviour, IUnitView
    {
        private const string AttackAnim = "attack";
        private const string HitAnim = "hit";
        private const string DeathBeginAnim = "death_02";
        private const string DeathEndAnim = "death_03";
        private const string IdleAnim = "idle";
        private const string SpellCastAnim1 = "cast1";
        private const string SpellCastAnim2 = "cast2";
        private const string DamageEvent = "damage";
        private const float DefaultHeight = 3.5f;

        [SerializeField]
        private DBPlayer _dbUnit;

        [SerializeField]
        private DBPlayer _dbChargeEffect;

        [SerializeField]
        private DBPlayer _dbDeathEffect;

        [SerializeField]
        private tk2dTextMesh _attackText;

        [SerializeField]
        private tk2dTextMesh _healText;

        [SerializeField]
        private tk2dTextMesh _damageText;

        [SerializeField]
        private GameObject _highlight;

        [SerializeField]
        private GameObject _frozen;

        private IUnitModel _model;
        private AudioSource _audioSource;
        private AudioClip _attackAudio;
        private AudioClip _hitAudio;
        private AudioClip _deathAudio;
        private string _attackAnimation;
        private bool _waitDamageEvent;
        private bool _isFrozen;
        private bool _isDying;

        public event Action<string> DbPlayerAnimationEvent;

        public event Action OnClick;

        public event Action CommonInitEvent;

        public PlayerPvpStats PlayerPvpStats { get; set; }

        public TurnIdentifier TurnIdentifier { get; set; }

        public HealthBar HealthBar { get; set; }

        public bool Interacteble
        {
            set { Collider.enabled = value; }
        }

        public bool IsHighlighted
        {
            get { return _highlight.activeSelf; }
            set { _highlight.SetActive(value); }
        }

        public bool IsAttacking
        {
            get { return _attackAnimation != null && _dbUnit.IsAnimationPlaying(_attackAnimation); }
        }

        public float CharacterScale
        {
            get { return _dbUnit.transform.localScale.x; }
            set { _dbUnit.transform.localScale = Vector3.one * value; }
        }

        public float Height { get; private set; }

        public bool IsCommonInit { get; private set; }

        public Collider Collider { get; private set; }

        public void Init(IUnitModel model)
        {
            _model = model;
            _model.OnAttackAmountChanged += ModelOnAttackAmountChanged;
            _model.OnHealAmountChanged += ModelOnHealAmountChanged;
        }

        public void Init(DBAsset unitAnimation, GameUnit unit)
        {
            _attackAudio = SoundController.Instance.GetAudioClip(unit.AttackSoundId);
            _hitAudio = SoundController.Instance.GetAudioClip(unit.HitSoundId);
            _deathAudio = SoundController.Instance.GetAudioClip(AudioStatics.UnitDeath);
            CommonInit(unitAnimation);
        }

        public void Init(DBAsset unitAnimation, AudioClip hitAudio, AudioClip deathAudio)
        {
            _hitAudio = hitAudio;
            _deathAudio = deathAudio;
            CommonInit(unitAnimation);
        }

        public void ShowChargeEffect()
        {
            _dbChargeEffect.gameObject.SetActive(true);
            _dbChargeEffect.Play(DBAnimationType.OnceAndDisable);
        }

        /// <summary>
        /// The body plays its death clips and the death effect; the unit is destroyed when the
        /// effect and the death sound have ended.
        /// </summary>
        public void PlayDieAnimation()
        {
            if (_isDying)
                return;

            _isDying = true;
            HideText(_attackText);
            HideText(_healText);
            bool hasBeginAnim = Array.Exists(_dbUnit.Armature.AnimationNames, s => s == DeathBeginAnim);
            _dbUnit.Play(hasBeginAnim ? DeathBeginAnim : DeathEndAnim);
            _dbDeathEffect.gameObject.SetActive(true);
            _dbDeathEffect.Play(DBAnimationType.Once);
            PlayAudio(_deathAudio);
        }

        public void ShowHealAnimation(int oldHp)
        {
            ShowFlyingText(_healText, "+" + (_model.CurrentHp - oldHp));
        }

        public void ShowHealFromHealAmountAnimation()
        {
            ShowFlyingText(_healText, "+" + Mathf.RoundToInt(_model.HealAmount));
        }

        public void Refresh()
        {
            ModelOnAttackAmountChanged(_model.AttackAmount);
            ModelOnHealAmountChanged(_model.HealAmount);
        }

        public void PlaySpell()
        {
            // Range(1, 3) on integers gives 1 or 2, so each cast clip has an even chance.
            _dbUnit.Play(UnityEngine.Random.Range(1, 3) == 1 ? SpellCastAnim1 : SpellCastAnim2);
        }

        /// <summary>
        /// The unit stays hidden for the delay and then steps onto the field.
        /// </summary>
        public void OnStartBattle(float delay)
        {
            _dbUnit.gameObject.SetActive(false);
            StartCoroutine(Delayed(delay, () =>
            {
                _dbUnit.gameObject.SetActive(true);
                PlayIdle();
            }));
        }

        public void SetFrozen(bool isEnabled)
        {
            _isFrozen = isEnabled;
            _frozen.SetActive(isEnabled);
            if (isEnabled)
                _dbUnit.Stop();
        }

        public void PlayAttack()
        {
            PlayAnimationAttack(AttackAnim);
            PlayAudio(_attackAudio);
        }

        public void PlayAnimationAttack(string animationName)
        {
            _attackAnimation = animationName;
            _waitDamageEvent = true;
            _dbUnit.Play(animationName);
        }

        public void PlayHit()
        {
            if (_isDying)
                return;

            _dbUnit.Play(HitAnim);
            PlayAudio(_hitAudio);
        }

        /// <summary>
        /// Critical hits get "&amp;" and deflected ones "%" on the outer side of the number.
        /// </summary>
        public void ShowDamageAnimation(int amount, bool isCritical, bool isDeflected = false)
        {
            var mark = (isCritical ? "&" : string.Empty) + (isDeflected ? "%" : string.Empty);
            bool isLeft = _model.BattleFieldSide == BattleFieldSide.Left;
            ShowFlyingText(_damageText, isLeft ? amount + mark : mark + amount);
        }

        public void PlayAnimation(string animationName)
        {
            _dbUnit.Play(animationName);
        }

        private void CommonInit(DBAsset unitAnimation)
        {
            _dbUnit.Asset = unitAnimation;
            _dbUnit.AnimationEvent += DbUnitOnAnimationEvent;
            _dbDeathEffect.gameObject.SetActive(false);
            _frozen.SetActive(false);
            HideText(_attackText);
            HideText(_healText);
            HideText(_damageText);

            var bodyHeight = _dbUnit.Armature.GetBone("body_height");
            Height = bodyHeight != null ? bodyHeight.Position.y : DefaultHeight;

            PlayIdle();
            IsCommonInit = true;
            if (CommonInitEvent != null)
                CommonInitEvent();
        }

        private void PlayIdle()
        {
            if (!_isFrozen)
                _dbUnit.Play(IdleAnim);
        }

        private void PlayAudio(AudioClip clip)
        {
            if (_audioSource != null && clip != null)
                _audioSource.PlayOneShot(clip);
        }

        private void ModelOnAttackAmountChanged(double amount)
        {
            if (amount > 0)
                ShowText(_attackText, Mathf.RoundToInt((float)amount).ToString());
            else
                HideText(_attackText);
        }

        private void ModelOnHealAmountChanged(float amount)
        {
            if (amount > 0)
                ShowText(_healText, "+" + Mathf.RoundToInt(amount));
            else
                HideText(_healText);
        }

        private static void ShowText(tk2dTextMesh textMesh, string text)
        {
            textMesh.gameObject.SetActive(true);
            textMesh.text = text;
            textMesh.Commit();
        }

        private static void HideText(tk2dTextMesh textMesh)
        {
            textMesh.gameObject.SetActive(false);
        }

        /// <summary>
        /// The number rises by one unit over a second and is then hidden.
        /// </summary>
        private void ShowFlyingText(tk2dTextMesh textMesh, string text)
        {
            Go.killAllTweensWithTarget(textMesh.transform);
            ShowText(textMesh, text);
            var start = textMesh.transform.localPosition;
            Go.to(textMesh.transform, 1f, new GoTweenConfig()
                .localPosition(start + Vector3.up)
                .onComplete(tween =>
                {
                    textMesh.transform.localPosition = start;
                    HideText(textMesh);
                }));
        }

        private void DbUnitOnAnimationEvent(DBPlayer dbPlayer, string eventName)
        {
            if (eventName == DamageEvent)
                _waitDamageEvent = false;

            if (DbPlayerAnimationEvent != null)
                DbPlayerAnimationEvent(eventName);
        }

        private IEnumerator Delayed(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        private void Awake()
        {
            Collider = GetComponent<Collider>();
            _audioSource = GetComponent<AudioSource>();
            Height = DefaultHeight;
        }

        private void Update()
        {
            if (!IsCommonInit || _dbUnit.IsPlaying)
                return;

            if (_waitDamageEvent)
            {
                _waitDamageEvent = false;
                DbUnitOnAnimationEvent(_dbUnit, DamageEvent);
            }

            if (_isDying)
            {
                // The end clip stays on its last pose until the death effect has played out.
                if (!_dbDeathEffect.IsPlaying && (_audioSource == null || !_audioSource.isPlaying))
                    Destroy(gameObject);
                return;
            }

            PlayIdle();
        }

        private void OnMouseUpAsButton()
        {
            if (OnClick != null)
                OnClick();
        }
    }
}
