/*
 * Request carrying a source and a destination position, each as a nested Point sub-message, under
 * tags 1 and 2.
 */
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpMatchStones : Message
{
  public override int Id
  {
    get { return 1023956876; }
  }

  public override string Name
  {
    get { return "PvpMatchStones"; }
  }

  #region Fields

  [ProtoMember(1)]
  public Point PositionSrc {get;set;}
  [ProtoMember(2)]
  public Point PositionDst {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly PvpMatchStones Default = new PvpMatchStones ();

  #endregion Static Fields

  /// <summary>
  /// Nested contract serialized as its own sub-message, with X under tag 1 and Y under tag 2;
  /// Default leaves both positions null.
  /// </summary>
  [ProtoContract]
  public class Point
  {
    [ProtoMember(1)]
    public int X {get;set;}
    [ProtoMember(2)]
    public int Y {get;set;}
  }
}
}
