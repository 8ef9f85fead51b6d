/*
 * Popup view for daily rewards. Initialize dispatches OnInitSignal so the mediator fills the day
 * slots and the animation type, then asks DailyRewardFactory for the reward animation prefab if
 * none is loaded. A collect click plays the animation from _animationStartPosition when both a
 * type and an instance exist; otherwise it goes straight to completion. Completion destroys the
 * animation object and dispatches CollectButtonClickSignal for the mediator.
 */
namespace Minonix.Client.Gui.Views.DailyReward
{
  using Animation;
  using JetBrains.Annotations;
  using Motor.Model;
  using strange.extensions.signal.impl;
  using UnityEngine;
  using UnityEngine.UI;

  internal class DailyRewardPopupView : BasePopup
  {
    private readonly global::Scripts.Factory.DailyRewardFactory _dailyRewardFactory;
    
    [SerializeField]
    private DailyRewardItem[] _items;
    
    [SerializeField]
    private Text _currentDayText;
    
    [SerializeField]
    private Text _dayTotalCountText;
    
    [SerializeField]
    private tk2dUIItem _collectButton;
    
    [SerializeField]
    private Transform _animationStartPosition;

    private RewardAnimation _rewardAnimation;
    /// <summary>
    /// A value of -1 means no reward animation is played.
    /// </summary>
    private int _rewardAnimationType = -1;

    internal Signal CollectButtonClickSignal = new Signal();

    internal Signal OnInitSignal = new Signal();

    public DailyRewardPopupView()
    {
      _dailyRewardFactory = new global::Scripts.Factory.DailyRewardFactory();
    }

    public override void Initialize()
    {
      base.Initialize();
      OnInitSignal.Dispatch();
      
      if (_rewardAnimation == null)
      {
        // If the factory yields no prefab, the type is forced to -1 so that collecting skips the
        // animation.
        _dailyRewardFactory.GetRewardAnimation(obj =>
        {
          if (obj != null)
          {
            _rewardAnimation = Instantiate(obj).GetComponent<RewardAnimation>();
          }
          else
          {
            _rewardAnimationType = -1;
          }
        });
      }
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      _collectButton.OnClick += CollectButtonClickHandler;
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      _collectButton.OnClick -= CollectButtonClickHandler;
    }

    protected override void OnDestroy()
    {
      _dailyRewardFactory.Dispose();
      base.OnDestroy();
    }

    /// <summary>
    /// The day argument is an index into _items, 0 to 2 from the mediator. A null reward hides that
    /// slot.
    /// </summary>
    internal void InitDayReward(int day, Motor.Model.DailyRewardItem reward)
    {
      if (reward != null)
      {
        _items[day].gameObject.SetActive(true);
        _items[day].SetRewards(reward);
      }
      else
      {
        _items[day].gameObject.SetActive(false);
      }
    }
    
    internal void InitCurrentDay(int currentDay, int countDays, int rewardAnimationType)
    {
      _currentDayText.text = " " + currentDay;
      _dayTotalCountText.text = "/" + countDays;
      _rewardAnimationType = rewardAnimationType;
    }

    private void CollectButtonClickHandler()
    {
      // Unsubscribing first means further clicks are ignored while the animation plays. OnEnable
      // subscribes again the next time the popup is shown.
      _collectButton.OnClick -= CollectButtonClickHandler;
      if (_rewardAnimationType == -1 || _rewardAnimation == null)
      {
        OnAnimationComplete();
      }
      else
      {
        // When the type is set but the animation has not loaded yet, collecting skips the
        // animation.
        if (_rewardAnimation != null)
        {
          var rewardAnimationTransform = _rewardAnimation.transform;
          // Only x and y follow the start marker, so the animation keeps its own z depth.
          rewardAnimationTransform.position = 
            new Vector3(_animationStartPosition.position.x, _animationStartPosition.position.y,
              rewardAnimationTransform.position.z);
          _rewardAnimation.PlayAnimation(_rewardAnimationType, OnAnimationComplete);
        }
      }
    }

    private void OnAnimationComplete()
    {
      if (_rewardAnimation != null)
      {
        // The animation object is destroyed after each collect, so _rewardAnimation compares equal
        // to null and the next Initialize loads a new one.
        Destroy(_rewardAnimation.gameObject);
      }
      CollectButtonClickSignal.Dispatch();
    }
  }
}
