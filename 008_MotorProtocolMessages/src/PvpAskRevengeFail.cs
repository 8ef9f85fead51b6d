using ProtoBuf;

namespace Motor.Protocol.Messages
{
/// <summary>
/// Fail reply to PvpAskRevenge.
/// </summary>
[ProtoContract]
public class PvpAskRevengeFail : Message
{
  public override int Id
  {
    get { return 208770161; }
  }

  public override string Name
  {
    get { return "PvpAskRevengeFail"; }
  }

  /// <summary>
  /// Values run from MissedRoom (0) to AlreadyInPvpSearch (4). Clients depend on this order, so add
  /// new reasons only at the end.
  /// </summary>
  public enum FailedReason
	{
		/// <summary>
		/// Room not exists
		/// </summary>
		MissedRoom,
		/// <summary>
		/// Invoked when revenge was already requested
		/// </summary>
		RevengeRequested,
		/// <summary>
		/// Specific timeout for revenge expired
		/// </summary>
		RevengeTimedout,
		/// <summary>
		/// Player is already in pvp
		/// </summary>
		AlreadyInPvp,
		/// <summary>
		/// Player is already in pvp search
		/// </summary>
		AlreadyInPvpSearch
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	/// <summary>
	/// Default decodes as MissedRoom, because the unset Reason is 0.
	/// </summary>
	public static readonly PvpAskRevengeFail Default = new PvpAskRevengeFail ();
	/// <summary>
	/// Shared read-only replies; do not mutate them.
	/// </summary>
	public static readonly PvpAskRevengeFail MissedRoom = new PvpAskRevengeFail () { Reason = FailedReason.MissedRoom };
	public static readonly PvpAskRevengeFail RevengeRequested = new PvpAskRevengeFail () { Reason = FailedReason.RevengeRequested };
	public static readonly PvpAskRevengeFail RevengeTimedout = new PvpAskRevengeFail () { Reason = FailedReason.RevengeTimedout };
	public static readonly PvpAskRevengeFail AlreadyInPvp = new PvpAskRevengeFail () { Reason = FailedReason.AlreadyInPvp };
	public static readonly PvpAskRevengeFail AlreadyInPvpSearch = new PvpAskRevengeFail () { Reason = FailedReason.AlreadyInPvpSearch };
}
}
