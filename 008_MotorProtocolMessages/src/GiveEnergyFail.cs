/*
 * Failure message with no reason field, so a receiver learns only that the request failed, not
 * why.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GiveEnergyFail : Message
{
  public override int Id
  {
    get { return 589796208; }
  }

  public override string Name
  {
    get { return "GiveEnergyFail"; }
  }

  #region Static Fields
  public static readonly GiveEnergyFail Default = new GiveEnergyFail ();

  #endregion Static Fields
}
}
