/*
 * Shows or hides the reward button's parent container according to whether a reward is available.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Scripts.Map.LeftBar
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public sealed class LeftBarView : strange.extensions.mediation.impl.View
	{
		[SerializeField]
		[UsedImplicitly]
		private GameObject _rewardButton;

		public void Apply(bool rewardAvailable)
		{
			_rewardButton.transform.parent.gameObject.SetActive(rewardAvailable);
		}
	}
}
