/*
 * Failure message whose only serialized field is a reason code, with one prebuilt shared instance
 * per reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class CollectFbConnectRewardFail : Message
{
  public override int Id
  {
    get { return 602676516; }
  }

  public override string Name
  {
    get { return "CollectFbConnectRewardFail"; }
  }

  /// <summary>
  /// The members take the implicit values 0, 1 and 2 in declaration order, so inserting or
  /// reordering them changes the numbers carried in field 1.
  /// </summary>
  public enum FailedReason
	{
		FacebookNotConnected,
		FacebookConnectRewardNotFound,
		UserAlreadyCollectedReward
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	/// <summary>
	/// Reason is left at 0, so Default carries FacebookNotConnected, although it is a different
	/// object from the FacebookNotConnected field below.
	/// </summary>
	public static readonly CollectFbConnectRewardFail Default = new CollectFbConnectRewardFail ();
	public static readonly CollectFbConnectRewardFail FacebookNotConnected = new CollectFbConnectRewardFail () { Reason = FailedReason.FacebookNotConnected };
	public static readonly CollectFbConnectRewardFail FacebookConnectRewardNotFound = new CollectFbConnectRewardFail () { Reason = FailedReason.FacebookConnectRewardNotFound };
	public static readonly CollectFbConnectRewardFail UserAlreadyCollectedReward = new CollectFbConnectRewardFail () { Reason = FailedReason.UserAlreadyCollectedReward };
}
}
