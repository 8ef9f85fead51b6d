using Xunit;
using UnityEngine.SceneManagement;

namespace Client.Tests
{
    [Collection("Started game")]
    public class BattleJobsTests
    {
        private readonly StartedGame _game;

        public BattleJobsTests(StartedGame game)
        {
            _game = game;
        }

    }
}
