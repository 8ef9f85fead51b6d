/*
 * Success message carrying dust and gem amounts as ints under tags 1 and 2, and a UnitAddedResult
 * under tag 3.
 */
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class CollectFbConnectRewardSuccess : Message
{
  public override int Id
  {
    get { return 44390479; }
  }

  public override string Name
  {
    get { return "CollectFbConnectRewardSuccess"; }
  }

  #region Fields

  [ProtoMember(1)]
  public int Dust {get;set;}
  [ProtoMember(2)]
  public int Gems {get;set;}
  /// <summary>
  /// This property is reference-typed, so it stays null unless set; Default leaves it null and both
  /// ints at 0.
  /// </summary>
  [ProtoMember(3)]
  public UnitAddedResult Unit {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly CollectFbConnectRewardSuccess Default = new CollectFbConnectRewardSuccess ();

  #endregion Static Fields
}
}
