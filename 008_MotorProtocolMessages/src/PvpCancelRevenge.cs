/*
 * Request with no serialized fields, identified only by the constant Id and Name overriding those
 * of Message.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpCancelRevenge : Message
{
  public override int Id
  {
    get { return 1646708510; }
  }

  public override string Name
  {
    get { return "PvpCancelRevenge"; }
  }

  #region Static Fields
  public static readonly PvpCancelRevenge Default = new PvpCancelRevenge ();

  #endregion Static Fields
}
}
