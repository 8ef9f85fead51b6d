/*
 * Failure reply for SetCharacterName, where MissedName is 0 and AlreadySet is 1, each with a
 * shared preset instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class SetCharacterNameFail : Message
	{
        public override int Id { get { return 570548077; } }


        public override string Name { get { return "SetCharacterNameFail"; } }
        

		/// <summary>
		/// Keep this order, because wire values follow position.
		/// </summary>
		public enum FailedReason
		{
			MissedName,
			AlreadySet
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


        #region Default instance


        /// <summary>
        /// Reason is 0 here, so its content is identical to MissedName.
        /// </summary>
        public static readonly SetCharacterNameFail Default = new SetCharacterNameFail();


        public static readonly SetCharacterNameFail MissedName = new SetCharacterNameFail { Reason = FailedReason.MissedName };


        public static readonly SetCharacterNameFail AlreadySet = new SetCharacterNameFail { Reason = FailedReason.AlreadySet };


        #endregion
    }
}
