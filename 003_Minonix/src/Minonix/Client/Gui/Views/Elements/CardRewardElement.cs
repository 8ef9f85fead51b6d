/*
 * One reward slot in a reward scroll list. An Init overload places a scaled card instance
 * (guardian, spell, artifact or champion) under this object. Alternatively, InitGems, InitDust or
 * InitCoins set a currency amount and sprite, and AddLockView can add a fragment counter. Show
 * runs Animate: the card back turns edge-on, then either the new-card effect or the currency
 * amount is revealed, the counter moves to its new value, and OnClick is called. OnDisable resets
 * the effects and the card back so the slot can be shown again.
 */
namespace Minonix.Client.Gui.Views.Elements
{
  using System.Collections;
  using Minonix.Client.Common.Models;
  using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
  using Minonix.Client.Gui.Views.New;
  using JetBrains.Annotations;
  using UnityEngine;
  using UnityEngine.UI;

  public class CardRewardElement : BaseScrollViewItem
  {
    private Motor.Model.Artifact _artifactModel;

    [SerializeField]
    [UsedImplicitly]
    private GuardianCardView _guardianCardPrefab;

    [SerializeField]
    [UsedImplicitly]
    private SpellCardView _spellCardPrefab;

    [SerializeField]
    [UsedImplicitly]
    private ArtifactCardView _artifactCardPrefab;
    
    [SerializeField]
    [UsedImplicitly]
    private ChampionRewardCardView _championCardViewPrefab;

    [SerializeField]
    [UsedImplicitly]
    private Text _rewardText;

    [SerializeField]
    [UsedImplicitly]
    private GameObject _showNewAnimation;

    [SerializeField]
    [UsedImplicitly]
    private GameObject _showDustAnimation;

    [Header("Card Back")]
    [SerializeField]
    [UsedImplicitly]
    private Transform _cardBackTransform;

    [SerializeField]
    [UsedImplicitly]
    private tk2dSprite _rewardImage;

    [SerializeField]
    [UsedImplicitly]
    private LockedCardReward _lockedCardReward;

    private int _dustValue;
    private int _gemsValue;

    /// <summary>
    /// Default scale for card instances; CreateItemInstace uses 1.03 instead for champion cards.
    /// </summary>
    private readonly Vector3 _cardScale = new Vector3(0.64f, 0.64f, 0.64f);
    private GameObject _card;
    
    /// <summary>
    /// Delay between the card back starting to turn and the reveal. SetSettings can replace it
    /// together with ShowBackTime and _animationWaitTime.
    /// </summary>
    private float _waitBackAnimation = 0.1f;
    private float _animationWaitTime = 0.3f;

    private int _newFragmentsCount;
    
    /// <summary>
    /// tk2d sprite ids for _rewardImage, one per currency.
    /// </summary>
    private int _gemsRewardSpriteId = 50;
    private int _dustRewardSpriteId = 49;
    private int _coinsRewardSpriteId = 51;
    
    private LockedCardReward _lockedCardRewardView;

    public CardRewardElement()
    {
      ShowBackTime = 0.2f;
    }

    public float ShowBackTime { get; set; }

    internal bool IsCardForDust
    {
      // Any nonzero dust counts, and an artifact reward always counts even with zero dust.
      get { return _dustValue != 0 || _artifactModel != null; }
    }

    internal GameUnit GameUnit { get; set; }
    internal GameSpell GameSpell { get; set; }
    internal GameChampion GameChampion { get; set; }

    public void Show()
    {
      StartCoroutine(Animate());
    }

    public void ShowTutorial(int step)
    {
      // Step 0 only turns the card back, and step 1 shows the dust amount and hides the card. Any
      // other step does nothing.
      if (step == 0)
      {
        AnimateFirst();
      }

      if (step == 1)
      {
        StartCoroutine(AnimateSecond());
      }
    }

    public void SetSettings(float showBackTime, float firstWaitTime, float animationWaitTime)
    {
      ShowBackTime = showBackTime;
      _waitBackAnimation = firstWaitTime;
      _animationWaitTime = animationWaitTime;
    }
    
    public void Init(GameUnit unit, int dust)
    {
      GameUnit = unit;
      _dustValue = dust;
      // A nonzero dust amount swaps the reward image to the dust sprite. The card is still
      // created, and the reveal hides it later.
      if (_dustValue != 0)
      {
        _rewardImage.SetSprite(_dustRewardSpriteId);
      }

      var view = CreateItemInstace<GuardianCardView>();
      view.Init(GameUnit);
      _card = view.gameObject;
    }

    public void Init(GameSpell spell, int dust)
    {
      GameSpell = spell;
      _dustValue = dust;
      if (_dustValue != 0)
      {
        _rewardImage.SetSprite(_dustRewardSpriteId);
      }

      var view = CreateItemInstace<SpellCardView>();
      view.Init(GameSpell);
      _card = view.gameObject;
    }

    public void Init(Motor.Model.Artifact artifact, int count)
    {
      _artifactModel = artifact;

      var view = CreateItemInstace<ArtifactCardView>();
      // The artifact view takes a GameArtifact assembled from the model together with the granted
      // count.
      var gameArtifact = new GameArtifact()
      {
        Id = artifact.Id,
        Identifier = artifact.Identifier,
        Rarity = artifact.Rarity,
        BuyPriceInGems = artifact.BuyPriceInGems,
        Count = count
      };

      view.Init(gameArtifact, true);
      _card = view.gameObject;
    }
    
    public void Init(GameChampion champion, int dust)
    {
      GameChampion = champion;
      _dustValue = dust;
      if (_dustValue != 0)
      {
        _rewardImage.SetSprite(_dustRewardSpriteId);
      }

      var view = CreateItemInstace<ChampionRewardCardView>();
      view.Init(GameChampion);
      _card = view.gameObject;
    }

    public void InitGems(int gemsCount)
    {
      _gemsValue = gemsCount;
      _rewardImage.SetSprite(_gemsRewardSpriteId);
    }
    
    public void InitDust(int dustCount)
    {
      // Dust and coin amounts go into _gemsValue, the field Animate displays when _dustValue is
      // zero. Only the sprite tells the currencies apart.
      _gemsValue = dustCount;
      _rewardImage.SetSprite(_dustRewardSpriteId);
    }
    
    public void InitCoins(int coinsCount)
    {
      _gemsValue = coinsCount;
      _rewardImage.SetSprite(_coinsRewardSpriteId);
    }
    
    public void AddLockView(int oldFragmentsCount, int newFragmentsCount)
    {
      _newFragmentsCount = newFragmentsCount;
      // The counter is parented here at local z -0.5 and starts at the old fragment count. Animate
      // later moves it to newFragmentsCount.
      _lockedCardRewardView = Instantiate(_lockedCardReward) as LockedCardReward;
      _lockedCardRewardView.transform.parent = transform;
      _lockedCardRewardView.transform.localPosition = new Vector3(0f, 0f, -0.5f);
      _lockedCardRewardView.transform.localScale = Vector3.one;
      _lockedCardRewardView.InitPieceCounter(oldFragmentsCount);
    }
    
    private IEnumerator Animate()
    {
      // Turns the card back to 90 degrees around y over ShowBackTime, leaving it edge-on. The
      // coroutine continues without waiting for the tween to finish.
      Go.to(_cardBackTransform, ShowBackTime, new GoTweenConfig().localRotation(new Vector3(0f, 90f, 0f), false)
        .setEaseType(GoEaseType.Linear));
         
      yield return new WaitForSeconds(_waitBackAnimation);
      // With the defaults 0.2, 0.1 and 0.3, a dust reward with a lock view runs like this: reveal
      // at 0.1 s, card hidden at 0.25 s, counter updated at 0.55 s, OnClick at 0.85 s.
      if (_dustValue != 0 || _gemsValue != 0)
      {
        _showDustAnimation.SetActive(true);
        // Dust is shown when both dust and _gemsValue are set.
        _rewardText.text = _dustValue != 0 ? _dustValue.ToString() : _gemsValue.ToString();
        yield return new WaitForSeconds(_animationWaitTime / 2f);
        
        if (_card != null)
        {
          _card.SetActive(false);
        }
      }
      else
      {
        _showNewAnimation.SetActive(true);
      }

      if (_lockedCardRewardView != null)
      {
        yield return new WaitForSeconds(_animationWaitTime);
        _lockedCardRewardView.SetCounterTo(_newFragmentsCount);
      }
      
      yield return new WaitForSeconds(_animationWaitTime);
      OnClick();
    }

    private void AnimateFirst()
    {
      Go.to(_cardBackTransform, ShowBackTime, new GoTweenConfig().localRotation(new Vector3(0f, 90f, 0f), false)
        .setEaseType(GoEaseType.Linear));
    }
    
    private IEnumerator AnimateSecond()
    {
      _showDustAnimation.SetActive(true);
      _rewardText.text = _dustValue.ToString();
      yield return new WaitForSeconds(_animationWaitTime / 2f);
      // Unlike Animate, this has no null check, so a card-creating Init must have run before step
      // 1.
      _card.SetActive(false);
    }

    [UsedImplicitly]
    private void OnDisable()
    {
      _showNewAnimation.SetActive(false);
      _showDustAnimation.SetActive(false);
      if (_cardBackTransform != null)
      {
        // Resetting the rotation turns the slot face down again, ready for the next Show.
        _cardBackTransform.transform.localRotation = Quaternion.Euler(Vector3.zero);
      }
    }

    private T CreateItemInstace<T>() where T : BaseScrollViewItem
    {
      T instance = null;
      var scale = _cardScale;
      // The prefab is chosen by exact type match, so a subclass of these views falls through to
      // the error branch and null is returned.
      if (typeof(T) == typeof(GuardianCardView))
      {
        instance = Instantiate(_guardianCardPrefab) as T;
      }
      else if (typeof(T) == typeof(SpellCardView))
      {
        instance = Instantiate(_spellCardPrefab) as T;
      }
      else if (typeof(T) == typeof(ArtifactCardView))
      {
        instance = Instantiate(_artifactCardPrefab) as T;
      }
      else if (typeof(T) == typeof(ChampionRewardCardView))
      {
        instance = Instantiate(_championCardViewPrefab) as T;
        scale = Vector3.one * 1.03f;
      }

      if (instance != null)
      {
        instance.transform.parent = transform;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = scale;
      }
      else
      {
        Debug.LogError("Invalid type.");
      }

      return instance;
    }
  }
}
