/*
 * One day slot in the daily reward popup, showing the amount of a single currency.
 */
namespace Minonix.Client.Gui.Views.DailyReward
{
  using Minonix.Utils.Logger;
  using JetBrains.Annotations;
  using Motor.Model;
  using UnityEngine;
  using UnityEngine.UI;

  public class DailyRewardItem : MonoBehaviour
  {
    [SerializeField]
    private tk2dSprite _rewardImage;
    
    [SerializeField]
    private Text _rewardText;
    
    [SerializeField]
    private GameObject _dustImage;

    public void SetRewards(Motor.Model.DailyRewardItem reward)
    {
      // Only one currency is shown, chosen in the order gems, dust, coins. For example, Gems 0,
      // Dust 20, Coins 100 shows "+20" with the dust image.
      if (reward.Gems != 0)
      {
        SwitchRewardImage(false);
        _rewardText.text = "+" + reward.Gems;
        _rewardImage.SetSprite("icon_gems3");
      }
      else if (reward.Dust != 0)
      {
        SwitchRewardImage(true);
        _rewardText.text = "+" + reward.Dust;
      }
      else if (reward.Coins != 0)
      {
        SwitchRewardImage(false);
        _rewardText.text = "+" + reward.Coins;
        _rewardImage.SetSprite("icon_coins3");
      }
      else
      {
        // When every amount is zero, the text and images keep their previous state and only a log
        // entry is written.
        LogService.Log(this, Minonix.Core.Logger.LogType.None,
          "All rewards for day {0}, is empty ", reward.Day);
      }
    }

    private void SwitchRewardImage(bool isDust)
    {
      // The dust image is a separate object, so exactly one of the sprite and the dust image is
      // visible at a time.
      _rewardImage.gameObject.SetActive(!isDust);
      _dustImage.SetActive(isDust);
    }
  }
}
