/*
 * Failure message carrying a one-member reason enum under tag 1, with prebuilt instances.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GetFacebookInvitesFail : Message
{
  public override int Id
  {
    get { return 16178859; }
  }

  public override string Name
  {
    get { return "GetFacebookInvitesFail"; }
  }

  public enum FailedReason
	{
		RewardAlreadyCollected
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	/// <summary>
	/// RewardAlreadyCollected is the only member and has value 0, so Default and the
	/// RewardAlreadyCollected instance carry the same reason.
	/// </summary>
	public static readonly GetFacebookInvitesFail Default = new GetFacebookInvitesFail ();
	public static readonly GetFacebookInvitesFail RewardAlreadyCollected = new GetFacebookInvitesFail () { Reason = FailedReason.RewardAlreadyCollected };
}
}
