/*
 * Creates the tape view through its factory, forwards added log events to it, and relays its show
 * and hide notifications. A show is relayed only when both events have subscribers, and it is
 * relayed as a forced hide followed by the show. A plain hide from the tape is relayed as a
 * non-forced hide.
 */
using System;
using Minonix.Battle.BattleLog.Tape;
using Minonix.Client.Battle.BattleLog.Events.Models;

namespace Minonix.Client.Battle.BattleLog.Tape
{
	public class TapeController : IDisposable
	{
		public event Action<BaseEventModel>	ShowLogEvent;
		public event Action<bool>			HideLogEvent;

		private TapeView _tapeView;

		public TapeController()
		{
			TapeViewFactory viewFactory = new TapeViewFactory();

			_tapeView = viewFactory.CreateTapeView();
			_tapeView.Init(viewFactory);

			_tapeView.HideLogEvent += OnHideLogEvent;
			_tapeView.ShowLogEvent += OnShowLogEvent;
		}
		
		public void Dispose()
		{
			if (_tapeView != null)
			{
				_tapeView.HideLogEvent -= OnHideLogEvent;
				_tapeView.ShowLogEvent -= OnShowLogEvent;
			}
		}

		public void 			AddEvent(BaseEventModel eventModel)
		{
			_tapeView.AddLogEvent(eventModel);
		}

		private void			OnShowLogEvent(BaseEventModel baseEventModel)
		{
			if (ShowLogEvent != null && HideLogEvent != null)
			{
				HideLogEvent(true);
				ShowLogEvent(baseEventModel);
			}
		}

		private void			OnHideLogEvent()
		{
			if (HideLogEvent != null)
				HideLogEvent(false);
		}
	}
}
