/*
 * Request reporting a battle outcome: a Win, Loss or Draw result under tag 1, plus killed
 * guardians and enemy champion HP left as ints.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpFinishBattle : Message
{
  public override int Id
  {
    get { return 2033166026; }
  }

  public override string Name
  {
    get { return "PvpFinishBattle"; }
  }

  #region Fields

  /// <summary>
  /// Win is 0, so a message with Result unset, such as Default, reads as a win.
  /// </summary>
  public enum BattleResult
  {
    Win,
    Loss,
    Draw,
  }

  [ProtoMember(1)]
  public BattleResult Result { get; set;}

  [ProtoMember(2)]
  public int KilledGuardians {get;set;}
  [ProtoMember(3)]
  public int EnemyChampionHpLeft {get;set;}

  public static readonly PvpFinishBattle Default = new PvpFinishBattle ();
  #endregion Fields
}
}
