/*
 * Failure message with a four-way reason code under tag 1 and one prebuilt shared instance per
 * reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpTargetEffectFail : Message
{
  public override int Id
  {
    get { return 187380708; }
  }

  public override string Name
  {
    get { return "PvpTargetEffectFail"; }
  }

  /// <summary>
  /// The implicit values are NotInPvp 0, NotReady 1, NotYourTurn 2 and PveBattle 3, matching the
  /// other PvP failure enums.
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

	/// <summary>
	/// Reason is unset and so holds 0, NotInPvp, which gives Default the same content as the
	/// NotInPvp instance.
	/// </summary>
	public static readonly PvpTargetEffectFail Default = new PvpTargetEffectFail ();
	public static readonly PvpTargetEffectFail NotInPvp = new PvpTargetEffectFail () { Reason = FailedReason.NotInPvp };
	public static readonly PvpTargetEffectFail NotReady = new PvpTargetEffectFail () { Reason = FailedReason.NotReady };
	public static readonly PvpTargetEffectFail NotYourTurn = new PvpTargetEffectFail () { Reason = FailedReason.NotYourTurn };
	public static readonly PvpTargetEffectFail PveBattle = new PvpTargetEffectFail () { Reason = FailedReason.PveBattle };
}
}
