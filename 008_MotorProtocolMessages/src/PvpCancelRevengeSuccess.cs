/*
 * Empty success message; all it conveys is its type, given by the constant Id and Name overriding
 * Message.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpCancelRevengeSuccess : Message
{
  public override int Id
  {
    get { return 914416337; }
  }

  public override string Name
  {
    get { return "PvpCancelRevengeSuccess"; }
  }

  #region Static Fields
  public static readonly PvpCancelRevengeSuccess Default = new PvpCancelRevengeSuccess ();

  #endregion Static Fields
}
}
