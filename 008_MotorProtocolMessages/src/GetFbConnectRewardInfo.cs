/*
 * Request with no payload; its type, fixed by the constant Id and Name that override Message, is
 * its whole content.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GetFbConnectRewardInfo : Message
{
  public override int Id
  {
    get { return 688037445; }
  }

  public override string Name
  {
    get { return "GetFbConnectRewardInfo"; }
  }

  #region Static Fields
  public static readonly GetFbConnectRewardInfo Default = new GetFbConnectRewardInfo ();

  #endregion Static Fields
}
}
