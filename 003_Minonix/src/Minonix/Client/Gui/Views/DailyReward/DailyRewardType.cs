/*
 * Lists the three positions a daily reward can take: left, center or right.
 */
namespace Minonix.Client.Gui.Views.DailyReward
{
    public enum DailyRewardType
    {
        Left,
        Center,
        Right,
    }
}
