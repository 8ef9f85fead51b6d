/*
 * Failure reply for SelectChampion with three reasons, valued 0 to 2 in order, each with a shared
 * preset instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class SelectChampionFail : Message
	{
        public override int Id { get { return 990262911; } }


        public override string Name { get { return "SelectChampionFail"; } }


		/// <summary>
		/// Values are positional, and ChampionSlotNotFound is 1, so inserting a member above it
		/// would shift what peers read.
		/// </summary>
		public enum FailedReason
		{
			ChampionNotFound,
			ChampionSlotNotFound,
			NotEnoughMoney,
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// Reason defaults to 0, which is ChampionNotFound.
        /// </summary>
        public static readonly SelectChampionFail Default = new SelectChampionFail();


        public static readonly SelectChampionFail ChampionNotFound = new SelectChampionFail { Reason = FailedReason.ChampionNotFound };


        public static readonly SelectChampionFail ChampionSlotNotFound = new SelectChampionFail { Reason = FailedReason.ChampionSlotNotFound };


        public static readonly SelectChampionFail NotEnoughMoney = new SelectChampionFail { Reason = FailedReason.NotEnoughMoney };


		#endregion
	}
}
