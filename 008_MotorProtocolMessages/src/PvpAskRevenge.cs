/*
 * Request with no serialized fields, identified only by the constant Id and Name that override
 * those of Message.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpAskRevenge : Message
{
  public override int Id
  {
    get { return 1265672923; }
  }

  public override string Name
  {
    get { return "PvpAskRevenge"; }
  }

  #region Static Fields
  public static readonly PvpAskRevenge Default = new PvpAskRevenge ();

  #endregion Static Fields
}
}
