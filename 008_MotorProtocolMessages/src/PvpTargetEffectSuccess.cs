/*
 * Empty success message; its constant Id and Name are all that distinguish it from other messages.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpTargetEffectSuccess : Message
{
  public override int Id
  {
    get { return 702607498; }
  }

  public override string Name
  {
    get { return "PvpTargetEffectSuccess"; }
  }

  #region Static Fields
  public static readonly PvpTargetEffectSuccess Default = new PvpTargetEffectSuccess ();

  #endregion Static Fields
}
}
