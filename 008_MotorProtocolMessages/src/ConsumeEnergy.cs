/*
 * Request carrying one ObjectId, RequestId, under tag 1, plus the constant Id and Name that every
 * message here overrides.
 */
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class ConsumeEnergy : Message
{
  public override int Id
  {
    get { return 1507500195; }
  }

  public override string Name
  {
    get { return "ConsumeEnergy"; }
  }

  #region Fields

  [ProtoMember(1)]
  public ObjectId RequestId {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly ConsumeEnergy Default = new ConsumeEnergy ();

  #endregion Static Fields
}
}
