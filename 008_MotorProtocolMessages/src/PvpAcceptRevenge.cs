/*
 * Request with no fields, so its type, fixed by the constant Id and Name, is its whole content.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpAcceptRevenge : Message
{
  public override int Id
  {
    get { return 498945439; }
  }

  public override string Name
  {
    get { return "PvpAcceptRevenge"; }
  }

  #region Static Fields
  public static readonly PvpAcceptRevenge Default = new PvpAcceptRevenge ();

  #endregion Static Fields
}
}
