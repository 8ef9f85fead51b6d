/*
 * A random source for battles that takes a seed through Initialize and then returns bounded
 * integers.
 */
namespace Minonix.Client.Core
{
    public interface IBattleRandom
    {
        void Initialize(int seed);
        int Next(int max);

        int Next(int min, int max);
    }
}
