/*
 * Empty success message; its constant Id and Name are all that distinguish it, and Default is one
 * shared instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GiveEnergySuccess : Message
{
  public override int Id
  {
    get { return 1794435195; }
  }

  public override string Name
  {
    get { return "GiveEnergySuccess"; }
  }

  #region Static Fields
  public static readonly GiveEnergySuccess Default = new GiveEnergySuccess ();

  #endregion Static Fields
}
}
