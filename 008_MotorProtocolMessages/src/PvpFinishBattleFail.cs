/*
 * Failure message with a two-member reason, NotInPvp or NotReady, under tag 1 and a shared
 * instance for each.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpFinishBattleFail : Message
{
  public override int Id
  {
    get { return 611605564; }
  }

  public override string Name
  {
    get { return "PvpFinishBattleFail"; }
  }

  /// <summary>
  /// These members have the same names and the same values 0 and 1 as the first two members of the
  /// other PvP failure enums.
  /// </summary>
  public enum FailedReason
	{
		NotInPvp,
		NotReady,
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	public static readonly PvpFinishBattleFail Default = new PvpFinishBattleFail ();
	public static readonly PvpFinishBattleFail NotInPvp = new PvpFinishBattleFail () { Reason = FailedReason.NotInPvp };
	public static readonly PvpFinishBattleFail NotReady = new PvpFinishBattleFail () { Reason = FailedReason.NotReady };
}
}
