namespace Minonix.Client.Battle
{
	using Minonix.Client.Services;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// The class which used for rematch logick
	/// </summary>
	[AddComponentMenu("Minonix/Battle/RematchPanel")]
	public partial class RematchPanel : MonoBehaviour
	{
		#region Public

		[Header("UI References")]
		[SerializeField]
		private RectTransform rematchPanel;

		[SerializeField]
		private Text rematchState;
		#endregion

		#region Public Methods
		/// <summary>
		/// Callback to sent when the decline requested
		/// </summary>
		public System.Action OnDecline;

		/// <summary>
		/// Callback to sent when the accept requested
		/// </summary>
		public System.Action OnAccept;

		public void Accept()
		{
			// Both callbacks are optional; with no subscriber the button press does nothing.
			if (OnAccept != null)
				OnAccept.Invoke();
		}

		public void Decline()
		{
			if (OnDecline != null)
				OnDecline.Invoke();
		}

		public void Show()
		{
			gameObject.SetActive(true);
			// The request text is looked up by key and passed through StringHelper.ClearString
			// before display; the panel is activated first so the label is live when set.
			rematchState.text = StringHelper.ClearString(StringHelper.Get("REMATCH_REQUEST"));
		}

		public void Hide()
		{
			// Only deactivates when currently active, so calling Hide repeatedly is harmless.
			if (gameObject.activeSelf)
				gameObject.SetActive(false);
		}

		public void SetScore(string score)
		{
		}
		#endregion
	}
}
