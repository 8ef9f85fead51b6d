/*
 * One row in the rarity list, set up by CardInfoView.Init with a 0-based index.
 */
namespace Minonix.Client.Gui.Views.New.CardInfoHelper
{
	using SmartLocalization.Editor;
	using UnityEngine;
	using UnityEngine.UI;

	public class RarityItem : MonoBehaviour
	{
		[SerializeField] private tk2dSprite _rarityImg;
		[SerializeField] private LocalizedText _leagueName;
		[SerializeField] private GameObject _arrow;

		[SerializeField] private Color _currentRarityColor;
		[SerializeField] private Color _otherRarityColor;

		public void Init(int index, bool isCurrent)
		{
			// The sprite name and the localization key are both built from the index, so index 2
			// uses "ev_2" and "PvpLeagueName_2".
			_rarityImg.SetSprite("ev_" + index);
			_leagueName.UpdateValue("PvpLeagueName_" + index);
			_arrow.SetActive(isCurrent);

			if (isCurrent)
			{
				// The current row gets its own color and a 1.1 scale. Other rows are set back to
				// their color and unit scale, so a reused row does not keep the highlight.
				_leagueName.TextObject.color = _currentRarityColor;
				_rarityImg.scale = new Vector3(1.1f, 1.1f, 1.1f);
			}
			else
			{
				_leagueName.TextObject.color = _otherRarityColor;
				_rarityImg.scale = Vector3.one;
			}
		}

	}
}
