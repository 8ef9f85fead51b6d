/*
 * Message with no serialized fields, so its type alone, given by the constant Id and Name, conveys
 * the outcome.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class AskEnergyFail : Message
{
  public override int Id
  {
    get { return 136520749; }
  }

  public override string Name
  {
    get { return "AskEnergyFail"; }
  }

  #region Static Fields
  public static readonly AskEnergyFail Default = new AskEnergyFail ();

  #endregion Static Fields
}
}
