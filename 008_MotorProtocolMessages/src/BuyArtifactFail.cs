/*
 * Failure reply for BuyArtifact carrying a FailedReason, with one shared preset message per
 * reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyArtifactFail : Message
	{
        public override int Id { get { return 109770736; } }


        public override string Name { get { return "BuyArtifactFail"; } }


		/// <summary>
		/// Values number from 0 in declaration order and go on the wire as those integers, so new
		/// reasons belong at the end.
		/// </summary>
		public enum FailedReason
		{
			ArtifactNotFound,
			NotEnoughGems
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        public static readonly BuyArtifactFail Default = new BuyArtifactFail();


        public static readonly BuyArtifactFail ArtifactNotFound = new BuyArtifactFail { Reason = FailedReason.ArtifactNotFound };


        public static readonly BuyArtifactFail NotEnoughGems = new BuyArtifactFail { Reason = FailedReason.NotEnoughGems };


		#endregion
	}
}
