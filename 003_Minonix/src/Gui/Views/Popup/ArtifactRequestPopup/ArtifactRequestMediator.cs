/*
 * Handles the request button of the artifact request popup and sends one artifact request to the
 * server at a time. On either reply it resets its state and closes all views. On success it also
 * stamps the clan's last request time and reports a statistics event.
 */
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Network;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class ArtifactRequestMediator : Mediator
	{
		/// <summary>
		/// Id of the request in flight, or -1 when none; repeated clicks are ignored until a reply
		/// arrives.
		/// </summary>
		private int _artifactId;

		[Inject, UsedImplicitly]
		public ArtifactRequestView View { get; private set; }
		
		[Inject, UsedImplicitly]
		public IViewManager ViewManager { get; private set; }
		
		[Inject, UsedImplicitly]
		public Minonix.Client.Core.IApp App { get; private set; }

		[Inject, UsedImplicitly]
		public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }
		
		public override void OnRegister()
		{
			base.OnRegister();
			View.RequestSignal.AddListener(OnRequestArtifact);
		}
		
		public override void OnRemove()
		{
			View.RequestSignal.RemoveListener(OnRequestArtifact);
			base.OnRemove();
		}
		
		[UsedImplicitly]
		private void Awake()
		{
			// Needed because the field's default of 0 would otherwise make the guard reject the
			// first request.
			_artifactId = -1;
		}
		
		private void OnRequestArtifact(int artifactId)
		{
			if (_artifactId != -1)
			{
				return;
			}

			_artifactId = artifactId;
			
			NetworkManager.Instance.AskArtifact(artifactId, OnRequestArtifactSuccess, OnRequestArtifactFail);
		}

		private void OnRequestArtifactSuccess(AskClanArtifactSuccess request)
		{
			LogService.Log(this, LogType.Clans, "Ask artifact success");

			if (App.ClanInfo != null)
			{
				App.ClanInfo.LastArtifactRequestTime = App.CurrentTime;
			}

			// Sent before the reset below, since it reads _artifactId.
			SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickAskArtifact, _artifactId);

			_artifactId = -1;

			ViewManager.CloseAllViews(true);
		}

		private void OnRequestArtifactFail(AskClanArtifactFail request)
		{
			LogService.Log(this, LogType.Clans, "Ask artifact faile: {0}", request.Reason);
			
			_artifactId = -1;
			
			ViewManager.CloseAllViews(true);
		}
	}
}
