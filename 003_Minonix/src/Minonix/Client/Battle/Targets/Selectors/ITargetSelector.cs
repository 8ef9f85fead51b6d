/*
 * Reports whether it handles given target settings and adds matching units to a list the caller
 * supplies.
 */
using System.Collections.Generic;

using Battle.Targets.Domain;

using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Targets.Selectors
{
    public interface ITargetSelector
    {
        bool CouldSelect(TargetSettings settings);

        void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets);
    }
}
