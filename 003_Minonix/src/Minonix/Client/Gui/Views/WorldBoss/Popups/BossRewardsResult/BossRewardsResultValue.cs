/*
 * Display values for one breakdown row. Damage is the percent of total, Percent fills the bar, and
 * only one of GameUnit or GameSpell is set.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult
{
    using Client.Common.Models;

    public class BossRewardsResultValue
    {
        public int Position { get; set; }

        public float Damage { get; set; }

        public float Percent { get; set; }

        public GameUnit GameUnit { get; set; }

        public GameSpell GameSpell { get; set; }
    }
}
