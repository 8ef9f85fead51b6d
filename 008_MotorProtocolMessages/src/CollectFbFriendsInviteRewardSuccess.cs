/*
 * Success message reporting granted coins, dust and gems as ints under tags 1 to 3, and added
 * units, spells and artifacts as collections under tags 4 to 6.
 */
using System.Collections.Generic;
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class CollectFbFriendsInviteRewardSuccess : Message
{
  public override int Id
  {
    get { return 771305905; }
  }

  public override string Name
  {
    get { return "CollectFbFriendsInviteRewardSuccess"; }
  }

  #region Fields

  [ProtoMember(1)]
  public int Coins {get;set;}
  [ProtoMember(2)]
  public int Dust {get;set;}
  [ProtoMember(3)]
  public int Gems {get;set;}
  [ProtoMember(4)]
  public List<UnitAddedResult> Units {get;set;}
  [ProtoMember(5)]
  public List<SpellAddedResult> Spells {get;set;}
  /// <summary>
  /// Maps int to int; like the two lists above it is null until assigned, and Default leaves all
  /// three null.
  /// </summary>
  [ProtoMember(6)]
  public Dictionary<int,int> Artifacts {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly CollectFbFriendsInviteRewardSuccess Default = new CollectFbFriendsInviteRewardSuccess ();

  #endregion Static Fields
}
}
