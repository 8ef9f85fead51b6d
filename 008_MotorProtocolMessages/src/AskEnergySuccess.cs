/*
 * Empty message whose meaning rests entirely on its type, fixed by the constant Id and Name, with
 * one shared Default instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class AskEnergySuccess : Message
{
  public override int Id
  {
    get { return 645783745; }
  }

  public override string Name
  {
    get { return "AskEnergySuccess"; }
  }

  #region Static Fields
  public static readonly AskEnergySuccess Default = new AskEnergySuccess ();

  #endregion Static Fields
}
}
