/*
 * Mediator for the daily reward popup. When the view signals init, it picks the reward table for
 * the player's level and fills the three slots with the previous, current and next day. It also
 * passes the day counter and the animation type to the view. When the collect signal arrives, it
 * credits today's reward to the wallet and closes the popup, and OnRegister and OnRemove add and
 * remove both signal listeners.
 */
namespace Minonix.Client.Gui.Views.DailyReward
{
  using System;
  using System.Collections.Generic;
  using Animation;
  using Common.Models;
  using Minonix.Client.Core;
  using JetBrains.Annotations;
  using Motor.Model;
  using strange.extensions.mediation.impl;
  using Debug = UnityEngine.Debug;

  internal class DailyRewardPopupMediator : Mediator
  {
    private Motor.Model.DailyRewardItem _currentReward;
    private List<Motor.Model.DailyRewardItem> _rewards;

    [Inject]
    public DailyRewardPopupView View { get; set; }

    [Inject]
    public IApp App { get; set; }
    
    [Inject]
    public ISettings Settings { get; set; }

    public override void OnRegister()
    {
      base.OnRegister();
      View.OnInitSignal.AddListener(OnInit);
      View.CollectButtonClickSignal.AddListener(CollectReward);
    }

    private void OnInit()
    {
      // Without a pending daily reward, no slot is filled and _rewards and _currentReward stay
      // unset.
      if (App.UserInfo.UserDailyReward == null) { return; }
      var currentDay = App.UserInfo.UserDailyReward.CurrentDay;
      _rewards = GetDailyRewardForLevel(App.UserInfo.Progress.LevelInfo.Level);
      _currentReward = GetDailyReward(currentDay);
      // Slots 0, 1 and 2 hold the previous, current and next day. On day 1 of 7, day 0 yields
      // null, so the first slot is hidden.
      View.InitDayReward(0, GetDailyReward(currentDay - 1));
      View.InitDayReward(1, _currentReward);
      View.InitDayReward(2, GetDailyReward(currentDay + 1));
      View.InitCurrentDay(currentDay, _rewards.Count, CurrentRewardAnimationType);
    }

    private Motor.Model.DailyRewardItem GetDailyReward(int day)
    {
      // Days outside 1 to Count return null so the edge slots are hidden. A day inside that range
      // with no matching entry throws, so the table must hold an entry for every day up to its
      // count.
      if (day <= 0 || day > _rewards.Count)
      {
        return null;
      }
      for (var i = 0; i < _rewards.Count; i++)
      {
        if (_rewards[i].Day == day)
        {
          return _rewards[i];
        }
      }
      
      throw new Exception(" No rewards for day " + day);
    } 

    private List<Motor.Model.DailyRewardItem> GetDailyRewardForLevel(int level)
    {
      var dailyRewards = Settings.DailyRewards;
      for (var i = 0; i < dailyRewards.Count; i++)
      {
        // Both level bounds are inclusive and the first matching range wins. A level that no range
        // covers throws.
        if (dailyRewards[i].FromLevel <= level 
            && dailyRewards[i].ToLevel >= level)
        {
          return dailyRewards[i].RewardItems;
        }
      }
      
      throw new Exception(" No rewards for level " + level);
    }

    private int CurrentRewardAnimationType
    {
      get
      {
        // The larger of gems and coins picks the animation. Equal amounts, such as a dust-only
        // reward with 0 of both, give -1, which the view treats as no animation.
        if (_currentReward.Gems > _currentReward.Coins)
        {
          return RewardAnimation.GemType;
        }

        if (_currentReward.Gems < _currentReward.Coins)
        {
          return RewardAnimation.CoinType;
        }

        return -1;
      }
    }

    public override void OnRemove()
    {
      View.OnInitSignal.RemoveListener(OnInit);
      View.CollectButtonClickSignal.RemoveListener(CollectReward);
      base.OnRemove();
    }
    
    private void CollectReward()
    {
      if (App.UserInfo.UserDailyReward != null)
      {
        App.UserInfo.Wallet.AddCurrency(CurrencyType.Coins, _currentReward.Coins);
        App.UserInfo.Wallet.AddCurrency(CurrencyType.Gems, _currentReward.Gems);
        App.UserInfo.Wallet.AddCurrency(CurrencyType.Dust, _currentReward.Dust);
        // Clearing the pending reward means a repeat collect adds nothing and only closes the
        // popup.
        App.UserInfo.UserDailyReward = null;
      }

      View.Close();
    }
  }
}
