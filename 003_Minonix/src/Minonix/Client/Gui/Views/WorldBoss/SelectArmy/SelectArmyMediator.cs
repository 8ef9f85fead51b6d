/*
 * Connects the army selection view to the world boss flow. The view's back and start signals
 * become OpenBossStartViewSignal and AttackBossSignal, the latter carrying the current
 * SelectArmyData, and ArmyUnlockedSignal rebuilds the screen. Listeners are added in OnRegister
 * and removed in OnRemove, so they last only while the view is mediated.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using strange.extensions.mediation.impl;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public sealed class SelectArmyMediator : Mediator
	{
		[Inject, UsedImplicitly]
		public SelectArmyView View { get; private set; }

		[Inject, UsedImplicitly]
		public OpenBossStartViewSignal OpenBossStartViewSignal { get; private set; }

		[Inject, UsedImplicitly]
		public AttackBossSignal AttackBossSignal { get; private set; }

		[Inject, UsedImplicitly]
		public ArmyUnlockedSignal ArmyUnlockedSignal { get; private set; }

		[Inject, UsedImplicitly]
		public IApp App { get; private set; }

		public override void OnRegister()
		{
			base.OnRegister();
			View.BackSignal.AddListener(OnBack);
			View.StartSignal.AddListener(OnStart);
			ArmyUnlockedSignal.AddListener(OnArmyUnlocked);
		}

		public override void OnRemove()
		{
			View.BackSignal.RemoveListener(OnBack);
			View.StartSignal.RemoveListener(OnStart);
			ArmyUnlockedSignal.RemoveListener(OnArmyUnlocked);
			base.OnRemove();
		}

		private void OnBack()
		{
			OpenBossStartViewSignal.Dispatch();
		}

		private void OnStart(SelectArmyData data)
		{
			AttackBossSignal.Dispatch(data);
		}

		private void OnArmyUnlocked()
		{
			// Builds fresh data from the current user and world boss info, so availability and
			// selection reflect the unlocked state, and replaces the model the view held.
			var dataMapper = new SelectArmyDataMapper(App.UserInfo, App.WorldBossInfo);
			var data = dataMapper.GetData();
			View.ApplyModel(data);
		}
	}
}
