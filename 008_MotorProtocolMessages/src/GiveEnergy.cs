/*
 * Request carrying one ObjectId, RequestId, under tag 1; it has the same shape as ConsumeEnergy
 * and differs from it only by Id and Name.
 */
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GiveEnergy : Message
{
  public override int Id
  {
    get { return 639654381; }
  }

  public override string Name
  {
    get { return "GiveEnergy"; }
  }

  #region Fields

  [ProtoMember(1)]
  public ObjectId RequestId {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly GiveEnergy Default = new GiveEnergy ();

  #endregion Static Fields
}
}
