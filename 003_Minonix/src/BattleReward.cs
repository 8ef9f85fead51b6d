/*
 * Carries the outcome of one battle for the client: the win flag, currency and item rewards,
 * champion XP, PvP rank data and clan-boss damage. Artifacts can arrive either as a ready list or
 * as an id-to-amount dictionary, and ArtifactsAddedResult presents both as one list.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Motor.Protocol.Messages;
using PvpInfo = Motor.Protocol.Messages.PvpInfo;

public class BattleReward
{
    public bool IsWon { get; set; }
    public int Coins { get; set; }
    public int Energy { get; set; }
    public int Dust { get; set; }
    public GameChampion Champion { get; set; }
    public int ChampionXP { get; set; }
    public int Gems { get; set; }
    public List<UnitAddedResult> NewUnits { get; set; }
    public List<SpellAddedResult> NewSpells { get; set; }
    public List<ChampionAddedResult> NewChampions { get; set; }
    public Dictionary<int, int> NewArtifactsDictionary { get; set; }
    public List<ArtifactAddedResult> NewArtifactsAddedResult { get; set; }
    public PvpInfo PvpInfo { get; set; }
    public int PvpRankDiff { get; set; }
    public bool RewardForPvp { get; set; }
    /// <summary>
    /// True when coins, dust, energy or gems is non-zero, or when the spell, unit or artifact
    /// collections are set. A non-null empty list still counts, and ChampionXP and NewChampions are
    /// not checked.
    /// </summary>
    public bool HasReward { get { return Coins != 0 || Dust != 0 || Energy != 0 || Gems != 0 || NewSpells != null || NewUnits != null || NewArtifactsDictionary != null || NewArtifactsAddedResult != null; } }
    public System.TimeSpan RevengeAvailabilityTime { get; set; }
    public bool IsSpecial { get; set; }
    public bool IsClanBoss { get; set; }
    public int TotalDamage { get; set; }
    public bool ManuallyStopped { get; set; }

    /// <summary>
    /// Returns NewArtifactsAddedResult when it is set; otherwise it converts the dictionary, so {7:
    /// 2} yields one entry with Id 7 and Amount 2. A new list is built on every read, and the
    /// result is null when both sources are null.
    /// </summary>
    public List<ArtifactAddedResult> ArtifactsAddedResult
    {
        get
        {
            var newArtifactsCollection = NewArtifactsAddedResult;
            if (newArtifactsCollection == null && NewArtifactsDictionary != null)
            {
                newArtifactsCollection = new List<ArtifactAddedResult>();
                foreach (var pair in NewArtifactsDictionary)
                {
                    newArtifactsCollection.Add(new ArtifactAddedResult() {Id = pair.Key, Amount = pair.Value});
                }
            }
            return newArtifactsCollection;
        }
    }
}
