/*
 * Failure message carrying a reason code under tag 1, with a prebuilt instance for each of the
 * four reasons.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpEndTurnFail : Message
{
  public override int Id
  {
    get { return 1415892490; }
  }

  public override string Name
  {
    get { return "PvpEndTurnFail"; }
  }

  public enum FailedReason
	{
		NotInPvp,
		NotReady,
		NotYourTurn,
		PveBattle
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	/// <summary>
	/// Reason starts at 0, which is NotInPvp, so Default has the same content as the NotInPvp
	/// instance but is a separate object.
	/// </summary>
	public static readonly PvpEndTurnFail Default = new PvpEndTurnFail ();
	public static readonly PvpEndTurnFail NotInPvp = new PvpEndTurnFail () { Reason = FailedReason.NotInPvp };
	public static readonly PvpEndTurnFail NotReady = new PvpEndTurnFail () { Reason = FailedReason.NotReady };
	public static readonly PvpEndTurnFail NotYourTurn = new PvpEndTurnFail () { Reason = FailedReason.NotYourTurn };
	public static readonly PvpEndTurnFail PveBattle = new PvpEndTurnFail () { Reason = FailedReason.PveBattle };
}
}
