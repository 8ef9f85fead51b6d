/*
 * Request with no fields; its constant Id and Name alone identify it as a Message subtype.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpEndTurn : Message
{
  public override int Id
  {
    get { return 190768986; }
  }

  public override string Name
  {
    get { return "PvpEndTurn"; }
  }

  #region Static Fields
  public static readonly PvpEndTurn Default = new PvpEndTurn ();

  #endregion Static Fields
}
}
