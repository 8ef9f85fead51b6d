/*
 * Success message with gem and dust counts under tags 1 and 2 and a UserUnit under tag 3; here
 * Gems has the lower tag, the reverse of CollectFbConnectRewardSuccess.
 */
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GetFbConnectRewardInfoSuccess : Message
{
  public override int Id
  {
    get { return 140698337; }
  }

  public override string Name
  {
    get { return "GetFbConnectRewardInfoSuccess"; }
  }

  #region Fields

  [ProtoMember(1)]
  public int Gems {get;set;}
  [ProtoMember(2)]
  public int Dust {get;set;}
  [ProtoMember(3)]
  public UserUnit Unit {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly GetFbConnectRewardInfoSuccess Default = new GetFbConnectRewardInfoSuccess ();

  #endregion Static Fields
}
}
