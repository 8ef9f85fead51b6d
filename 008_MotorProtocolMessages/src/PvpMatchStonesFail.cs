/*
 * Failure message with a four-way reason code under tag 1 and one prebuilt shared instance per
 * reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpMatchStonesFail : Message
{
  public override int Id
  {
    get { return 898098147; }
  }

  public override string Name
  {
    get { return "PvpMatchStonesFail"; }
  }

  /// <summary>
  /// The implicit values are NotInPvp 0, NotReady 1, NotYourTurn 2 and PveBattle 3, the same as in
  /// the other PvP failure enums.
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
	public static readonly PvpMatchStonesFail Default = new PvpMatchStonesFail ();
	public static readonly PvpMatchStonesFail NotInPvp = new PvpMatchStonesFail () { Reason = FailedReason.NotInPvp };
	public static readonly PvpMatchStonesFail NotReady = new PvpMatchStonesFail () { Reason = FailedReason.NotReady };
	public static readonly PvpMatchStonesFail NotYourTurn = new PvpMatchStonesFail () { Reason = FailedReason.NotYourTurn };
	public static readonly PvpMatchStonesFail PveBattle = new PvpMatchStonesFail () { Reason = FailedReason.PveBattle };
}
}
