/*
 * Request naming an EffectType, a unit index, a cell index and a success flag under tags 1 to 4.
 */
using Motor.Shared;
using Motor.Shared.Enums;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpTargetEffect : Message
{
  public override int Id
  {
    get { return 1671642328; }
  }

  public override string Name
  {
    get { return "PvpTargetEffect"; }
  }

  #region Fields

  [ProtoMember(1)]
  public EffectType EffectType {get;set;}
  [ProtoMember(2)]
  public int UnitIndex {get;set;}
  [ProtoMember(3)]
  public int CellIndex {get;set;}
  /// <summary>
  /// Default leaves both indexes at 0 and Succeed false, and its EffectType holds the enum value 0.
  /// </summary>
  [ProtoMember(4)]
  public bool Succeed {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly PvpTargetEffect Default = new PvpTargetEffect ();

  #endregion Static Fields
}
}
