using ProtoBuf;

namespace Motor.Protocol.Messages
{
/// <summary>
/// Fail reply to PvpAcceptRevenge. Its reason list mirrors PvpAskRevengeFail member for member, but
/// it is a separate enum type.
/// </summary>
[ProtoContract]
public class PvpAcceptRevengeFail : Message
{
  public override int Id
  {
    get { return 1402230050; }
  }

  public override string Name
  {
    get { return "PvpAcceptRevengeFail"; }
  }

  /// <summary>
  /// Values run from 0 to 4 in declaration order, matching PvpAskRevengeFail numerically.
  /// </summary>
  public enum FailedReason
	{
		/// <summary>
		/// Room not exists
		/// </summary>
		MissedRoom,
		/// <summary>
		/// Revenge was not requested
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
	/// Default decodes as MissedRoom.
	/// </summary>
	public static readonly PvpAcceptRevengeFail Default = new PvpAcceptRevengeFail ();
	/// <summary>
	/// Shared static instances must stay unmodified.
	/// </summary>
	public static readonly PvpAcceptRevengeFail MissedRoom = new PvpAcceptRevengeFail () { Reason = FailedReason.MissedRoom };
	public static readonly PvpAcceptRevengeFail RevengeRequested = new PvpAcceptRevengeFail () { Reason = FailedReason.RevengeRequested };
	public static readonly PvpAcceptRevengeFail RevengeTimedout = new PvpAcceptRevengeFail () { Reason = FailedReason.RevengeTimedout };
	public static readonly PvpAcceptRevengeFail AlreadyInPvp = new PvpAcceptRevengeFail () { Reason = FailedReason.AlreadyInPvp };
	public static readonly PvpAcceptRevengeFail AlreadyInPvpSearch = new PvpAcceptRevengeFail () { Reason = FailedReason.AlreadyInPvpSearch };
}
}
