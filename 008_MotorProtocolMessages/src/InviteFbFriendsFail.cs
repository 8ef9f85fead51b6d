/*
 * Failure message without a reason field; only its constant Id and Name tell a receiver which
 * outcome occurred.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class InviteFbFriendsFail : Message
{
  public override int Id
  {
    get { return 1123495672; }
  }

  public override string Name
  {
    get { return "InviteFbFriendsFail"; }
  }

  #region Static Fields
  public static readonly InviteFbFriendsFail Default = new InviteFbFriendsFail ();

  #endregion Static Fields
}
}
