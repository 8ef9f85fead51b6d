/*
 * Lets the local user pick a target through the base highlighting flow, then sends the choice to
 * the server before reporting it. The result reaches the callback only after the server answers:
 * the user's choice on success, or a failure with no unit otherwise.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public class NetworkPlayerTargetSelector : PlayerTargetSelector
    {
        private Effect _effect;
        private List<IUnitController> _targets;

        public NetworkPlayerTargetSelector(IBattleField battleField) 
			: base(battleField)
        {
        }


        protected override void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets)
        {
	        _effect = effect;
			// The effect and candidates are kept so the reply can be encoded later as an effect
			// type and a list index.
			_targets = targets;
			base.SelectTarget(effect, info, player, targets);
		}

        protected override void OnSelectUnit(bool succeed, IUnitController selectedUnit)
        {
             // A null or unlisted unit gives index -1, which is sent along with the succeed flag.
             int index = _targets.FindIndex(controller => controller == selectedUnit);
			MonoSingleton<NetworkManager>.Instance.BattleManager.TargetEffect(
				succeed, 
				_effect.EffectType,
				index,
				-1,
				success => base.OnSelectUnit(succeed, selectedUnit),
				failed =>
				{
					base.OnSelectUnit(false, null);
					LogService.Log(this, LogType.Game, "Failed send selected message {0}", failed.Reason);
				});
		}
	}
}
