/*
 * Holds a settable skill info string.
 */
namespace Minonix.Client.Battle.Unit
{
    public interface ISkillInfo
    {
        string SkillInfo { get; set; }
    }
}
