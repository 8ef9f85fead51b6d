// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// The Facebook connect reward: granted once to an account linked to a Facebook id (the link is made over HTTP, HttpFront.Connect).
using Motor.Protocol.Messages;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        private void RegisterConnectHandlers()
        {
            On<CollectFbConnectReward>((s, m) =>
            {
                var character = Me(s);
                var reward = State.Data.FbConnectReward;
                if (character.SocialId == null) return CollectFbConnectRewardFail.FacebookNotConnected;
                if (reward == null) return CollectFbConnectRewardFail.FacebookConnectRewardNotFound;
                if (character.Profile.FbConnectRewardCollected) return CollectFbConnectRewardFail.UserAlreadyCollectedReward;
                character.Profile.FbConnectRewardCollected = true;
                character.Profile.Gems += reward.Gems;
                character.Profile.Dust += reward.Dust;
                return new CollectFbConnectRewardSuccess
                {
                    Gems = reward.Gems, Dust = reward.Dust,
                    Unit = reward.Unit == null ? null : State.AddUnit(character, reward.Unit.BaseId, reward.Unit.Evolve, reward.Unit.Level)
                };
            });
        }
    }
}
