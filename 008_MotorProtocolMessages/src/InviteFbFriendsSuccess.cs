/*
 * Empty success message identified solely by its constant Id and Name, with one shared Default
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class InviteFbFriendsSuccess : Message
{
  public override int Id
  {
    get { return 220976769; }
  }

  public override string Name
  {
    get { return "InviteFbFriendsSuccess"; }
  }

  #region Static Fields
  public static readonly InviteFbFriendsSuccess Default = new InviteFbFriendsSuccess ();

  #endregion Static Fields
}
}
