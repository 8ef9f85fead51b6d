/*
 * Failure message with a four-way reason under tag 1 and one prebuilt shared instance per reason.
 * Its enum matches the ones in the end-turn, match-stones and target-effect failures in names and
 * order.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpCastEntityFail : Message
{
  public override int Id
  {
    get { return 911276736; }
  }

  public override string Name
  {
    get { return "PvpCastEntityFail"; }
  }

  /// <summary>
  /// The values are NotInPvp 0, NotReady 1, NotYourTurn 2 and PveBattle 3.
  /// </summary>
  public enum FailedReason
	{
		NotInPvp,
		NotReady,
		NotYourTurn,
		PveBattle
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	public static readonly PvpCastEntityFail Default = new PvpCastEntityFail ();
	public static readonly PvpCastEntityFail NotInPvp = new PvpCastEntityFail () { Reason = FailedReason.NotInPvp };
	public static readonly PvpCastEntityFail NotReady = new PvpCastEntityFail () { Reason = FailedReason.NotReady };
	public static readonly PvpCastEntityFail NotYourTurn = new PvpCastEntityFail () { Reason = FailedReason.NotYourTurn };
	public static readonly PvpCastEntityFail PveBattle = new PvpCastEntityFail () { Reason = FailedReason.PveBattle };
}
}
