/*
 * Request with no serialized fields, so receivers can tell it apart only by the constant Id and
 * Name it overrides from Message.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class CollectFbConnectReward : Message
{
  public override int Id
  {
    get { return 1205441566; }
  }

  public override string Name
  {
    get { return "CollectFbConnectReward"; }
  }

  #region Static Fields
  public static readonly CollectFbConnectReward Default = new CollectFbConnectReward ();

  #endregion Static Fields
}
}
