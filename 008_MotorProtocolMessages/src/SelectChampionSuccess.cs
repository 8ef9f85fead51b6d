/*
 * Empty acknowledgement for SelectChampion, carrying only its constant Id and Name and a shared
 * Default.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class SelectChampionSuccess : Message
	{
        public override int Id { get { return 169943323; } }


        public override string Name { get { return "SelectChampionSuccess"; } }


		#region Default instance


        public static readonly SelectChampionSuccess Default = new SelectChampionSuccess();


        #endregion
    }
}
