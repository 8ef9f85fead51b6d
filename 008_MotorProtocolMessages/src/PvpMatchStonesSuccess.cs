/*
 * Empty success message; its constant Id and Name are all that distinguish it from other messages.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpMatchStonesSuccess : Message
{
  public override int Id
  {
    get { return 807308388; }
  }

  public override string Name
  {
    get { return "PvpMatchStonesSuccess"; }
  }

  #region Static Fields
  public static readonly PvpMatchStonesSuccess Default = new PvpMatchStonesSuccess ();

  #endregion Static Fields
}
}
