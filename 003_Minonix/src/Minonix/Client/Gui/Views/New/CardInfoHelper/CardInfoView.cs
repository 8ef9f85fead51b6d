/*
 * Toggles an info panel from a button. Show and Hide swap which handler the info button calls and
 * whether clicking the panel itself hides it, and an Android back press also hides the panel. Init
 * marks one rarity row as current.
 */
namespace Minonix.Client.Gui.Views.New.CardInfoHelper
{
	using Widgets;
	using UnityEngine;

	public class CardInfoView : MonoBehaviour
	{
		[SerializeField] private tk2dUIItem _infoBtn;
		[SerializeField] private tk2dUIItem _infoObjBtn;
		[SerializeField] private GameObject _infoObj;

		[SerializeField] RarityItem[] _rarityItems;


		public void OnEnable()
		{
			_infoBtn.OnClick += Show;
			EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
		}

		public void OnDisable()
		{
			_infoBtn.OnClick -= Show;
			_infoBtn.OnClick -= Hide;
			_infoObjBtn.OnClick -= Hide;
			EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
		}

		public virtual void Init(int rarity)
		{
			// Converts a 1-based rarity to 0-based and clamps 0 and below to 0; for example, 3
			// becomes 2.
			rarity = rarity - 1 >= 0 ? rarity - 1 : 0;

			// Rows are filled in reverse, so index i lands on row Length-1-i; with 4 rows, index 0
			// goes to the last row.
			int k = _rarityItems.Length - 1;
			for (int i = 0; i < _rarityItems.Length; i++)
			{
				_rarityItems[k].Init(i, i == rarity);
				k--;
			}
		}

		public void Show()
		{
			_infoBtn.OnClick -= Show;
			_infoBtn.OnClick += Hide;
			_infoObjBtn.OnClick += Hide;

			_infoObj.gameObject.SetActive(true);
		}

		public void Hide()
		{
			_infoBtn.OnClick += Show;
			_infoBtn.OnClick -= Hide;
			_infoObjBtn.OnClick -= Hide;
			_infoObj.gameObject.SetActive(false);
		}




		protected virtual void EventControllerOnAndroidBackClick(bool flag)
		{
			// Unsubscribes itself, so a back press hides the panel at most once until OnEnable
			// subscribes again.
			EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
			Hide();
		}
	}
}
