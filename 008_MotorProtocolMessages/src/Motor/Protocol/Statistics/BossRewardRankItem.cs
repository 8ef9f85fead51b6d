/*
 * Plain data pair of a league id and a minimum total damage.
 */
namespace Motor.Protocol.Statistics
{


	public class BossRewardRankItem
	{


		public int LeagueId { get; set; }


		public int MinTotalDamage { get; set; }
	}
}
