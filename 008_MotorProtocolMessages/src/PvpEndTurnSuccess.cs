/*
 * Empty success message; it conveys only its type, given by the constant Id and Name overriding
 * Message.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpEndTurnSuccess : Message
{
  public override int Id
  {
    get { return 1411718621; }
  }

  public override string Name
  {
    get { return "PvpEndTurnSuccess"; }
  }

  #region Static Fields
  public static readonly PvpEndTurnSuccess Default = new PvpEndTurnSuccess ();

  #endregion Static Fields
}
}
