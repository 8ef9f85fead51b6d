/*
 * Holds a level info, experience points and a read-only float progress value.
 */
using System;

namespace Minonix.Client.Common.Models.Progress
{
    public interface IUserProgress
    {
        LevelInfo LevelInfo { get; set; }
        int Xp { get; set; }
        float Progress { get; }
    }
}
