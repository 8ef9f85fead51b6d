/*
 * Request with no serialized fields; only its constant Id and Name, overridden from Message,
 * distinguish it from other messages.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class CollectFbFriendsInviteReward : Message
{
  public override int Id
  {
    get { return 1068982869; }
  }

  public override string Name
  {
    get { return "CollectFbFriendsInviteReward"; }
  }

  #region Static Fields
  public static readonly CollectFbFriendsInviteReward Default = new CollectFbFriendsInviteReward ();

  #endregion Static Fields
}
}
