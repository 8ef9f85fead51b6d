using System;
using System.Collections.Generic;
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
/// <summary>
/// Success reply to PvpFinishBattle, carrying updated PvP state, rewards and the revenge window.
/// </summary>
[ProtoContract]
public class PvpFinishBattleSuccess : Message
{
  public override int Id
  {
    get { return 1574815176; }
  }

  public override string Name
  {
    get { return "PvpFinishBattleSuccess"; }
  }

  #region Fields

  /// <summary>
  /// Reference-typed members left null are not written, so receivers must handle a null Pvp,
  /// ChestReward or reward.
  /// </summary>
  [ProtoMember(1)]
  public PvpInfo Pvp {get;set;}
  #region Pvp Chest Reward
  [ProtoMember(2)]
  public PvpChestRewardInfo ChestReward {get;set;}
  #endregion
  #region Rewards RPC
  /// <summary>
  ///Gives information and a reward for the current league that user becomes after pvp
  /// </summary>
  [ProtoMember(3)]
  public UserReward LeagueReward {get;set;}
  /// <summary>
  /// Gives information and a reward for making progress in a current league (e.g seen next online user) 
  /// </summary>
  [ProtoMember(4)]
  public UserReward LeagueProgressReward {get;set;}
  #endregion
  /// <summary>
  /// TimeSpan uses protobuf-net's own encoding and is not a plain int. Changing its type breaks
  /// older peers.
  /// </summary>
  [ProtoMember(5)]
  public TimeSpan RevengeAvailabilityTime {get;set;}
  #region Rewards
  /// <summary>
  /// If the list is null or has no entries, nothing is written, and the receiver may get null
  /// rather than an empty list.
  /// </summary>
  [ProtoMember(6)]
  public List<LevelupRewardInfo> LevelupRewards {get;set;}
  #endregion

  #endregion Fields

  #region Static Fields
  /// <summary>
  /// In Default every reference field is null and RevengeAvailabilityTime is zero.
  /// </summary>
  public static readonly PvpFinishBattleSuccess Default = new PvpFinishBattleSuccess ();

  #endregion Static Fields
}
}
