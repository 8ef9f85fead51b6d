/*
 * Names three vertical spell animation levels with fixed values 0 to 2.
 */
using Minonix.Client.Battle.Effects.Domain;

namespace Minonix.Client.Battle.Effects.Animation
{
    public enum SpellAnimationHeight
    {
        Top = 0,
        Middle = 1,
        Bottom = 2,
    }
}
