/*
 * Empty success message; it conveys only its type, given by the constant Id and Name that override
 * Message.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpAcceptRevengeSuccess : Message
{
  public override int Id
  {
    get { return 870446155; }
  }

  public override string Name
  {
    get { return "PvpAcceptRevengeSuccess"; }
  }

  #region Static Fields
  public static readonly PvpAcceptRevengeSuccess Default = new PvpAcceptRevengeSuccess ();

  #endregion Static Fields
}
}
