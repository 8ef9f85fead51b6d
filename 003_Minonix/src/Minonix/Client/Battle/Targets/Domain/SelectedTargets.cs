/*
 * Immutable result of a target selection: whether it succeeded and the chosen units. The list
 * reference is stored as given.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Targets.Domain
{
    public class SelectedTargets
    {
        public readonly bool Succeed;
        public readonly List<IUnitController> Targets;

        public SelectedTargets(bool succeed, List<IUnitController> targets)
        {
            Succeed = succeed;
            Targets = targets;
        }
    }
}
