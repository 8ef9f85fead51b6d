/*
 * Failure message carrying one reason code under tag 1, plus a prebuilt shared instance for each
 * reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class CollectFbFriendsInviteRewardFail : Message
{
  public override int Id
  {
    get { return 394651407; }
  }

  public override string Name
  {
    get { return "CollectFbFriendsInviteRewardFail"; }
  }

  /// <summary>
  /// The implicit values are RewardNotFound 0, UserAlreadyCollectedReward 1 and
  /// UserDoesNotHaveEnoughFriends 2, so the number sent in tag 1 depends on this order.
  /// </summary>
  public enum FailedReason
	{
		RewardNotFound,
		UserAlreadyCollectedReward,
		UserDoesNotHaveEnoughFriends
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	/// <summary>
	/// Reason is unset and therefore holds 0, so Default reads as RewardNotFound.
	/// </summary>
	public static readonly CollectFbFriendsInviteRewardFail Default = new CollectFbFriendsInviteRewardFail ();
	public static readonly CollectFbFriendsInviteRewardFail RewardNotFound = new CollectFbFriendsInviteRewardFail () { Reason = FailedReason.RewardNotFound };
	public static readonly CollectFbFriendsInviteRewardFail UserAlreadyCollectedReward = new CollectFbFriendsInviteRewardFail () { Reason = FailedReason.UserAlreadyCollectedReward };
	public static readonly CollectFbFriendsInviteRewardFail UserDoesNotHaveEnoughFriends = new CollectFbFriendsInviteRewardFail () { Reason = FailedReason.UserDoesNotHaveEnoughFriends };
}
}
