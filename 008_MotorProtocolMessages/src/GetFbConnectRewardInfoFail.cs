/*
 * Failure message whose reason enum has a single member, RewardNotFound, sent under tag 1.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GetFbConnectRewardInfoFail : Message
{
  public override int Id
  {
    get { return 1060385152; }
  }

  public override string Name
  {
    get { return "GetFbConnectRewardInfoFail"; }
  }

  public enum FailedReason
	{
		RewardNotFound
	}

	[ProtoMember(1)]
	public FailedReason Reason { get; set;}

	/// <summary>
	/// Reason defaults to 0, which is RewardNotFound, so Default carries the same reason as the
	/// field below.
	/// </summary>
	public static readonly GetFbConnectRewardInfoFail Default = new GetFbConnectRewardInfoFail ();
	public static readonly GetFbConnectRewardInfoFail RewardNotFound = new GetFbConnectRewardInfoFail () { Reason = FailedReason.RewardNotFound };
}
}
