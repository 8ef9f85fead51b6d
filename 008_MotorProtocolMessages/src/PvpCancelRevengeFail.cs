/*
 * Failure message whose reason enum has one member, MissedRoom, carried under tag 1.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpCancelRevengeFail : Message
{
  public override int Id
  {
    get { return 1187630672; }
  }

  public override string Name
  {
    get { return "PvpCancelRevengeFail"; }
  }

  public enum FailedReason
	{
		/// <summary>
		/// Room not exists
		/// </summary>
		MissedRoom
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	/// <summary>
	/// MissedRoom has value 0, so Default, with Reason unset, carries the same reason as the
	/// MissedRoom instance.
	/// </summary>
	public static readonly PvpCancelRevengeFail Default = new PvpCancelRevengeFail ();
	public static readonly PvpCancelRevengeFail MissedRoom = new PvpCancelRevengeFail () { Reason = FailedReason.MissedRoom };
}
}
