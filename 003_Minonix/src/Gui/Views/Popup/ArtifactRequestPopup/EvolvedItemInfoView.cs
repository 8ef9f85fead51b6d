/*
 * Pooled cell showing one element that uses an artifact. Awake builds a small guardian icon and a
 * small spell icon at the same spot, plus a PopupCardController. Initialize hides both icons and
 * shows the one matching the element's data type. It then passes the data to the controller for
 * its press-and-hold preview.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Gui.Views.Elements.Domain;
using Gui.Views.Elements.Guardians;
using Gui.Views.Elements.Spells;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;
using Scripts.Factory;
using UnityEngine;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class EvolvedItemInfoView : BaseScrollViewPoolItem<EvolvedItemInfo>
	{
		private UnitFactory _guardianFactory;
		private SpellFactory _spellFactory;
		
		private SmallGuardianIconView _guardianIconView;
		private SmallSpellIconView _spellIconView;
		
		private PopupCardController _popupCardController;

		public override void Initialize(EvolvedItemInfo itemInfo)
		{
			// Both are hidden first because a pooled cell may last have shown the other type; data
			// of neither type leaves both hidden.
			_guardianIconView.GameObject.SetActive(false);
			_spellIconView.GameObject.SetActive(false);

			if (itemInfo.ElementData is GuardianData)
			{
				_guardianIconView.GameObject.SetActive(true);
				_guardianIconView.ApplyModel(itemInfo.ElementData);
			}
			if (itemInfo.ElementData is SpellData)
			{
				_spellIconView.GameObject.SetActive(true);
				_spellIconView.ApplyModel(itemInfo.ElementData);
			}

			_popupCardController.ApplyModel(itemInfo.ElementData);
		}

		protected override void Awake()
		{
			base.Awake();

			_guardianFactory = new UnitFactory();

			_guardianIconView = _guardianFactory.GetSmallIconView();
			_guardianIconView.transform.parent = transform;
			_guardianIconView.transform.localPosition = new Vector3(1.7f ,-0.65f, 0f);
			_guardianIconView.transform.localScale = Vector3.one * 0.75f;
			_guardianIconView.GameObject.SetActive(false);

			_spellFactory = new SpellFactory();
			
			_spellIconView = _spellFactory.GetSmallIconView();
			_spellIconView.transform.parent = transform;
			_spellIconView.transform.localPosition = new Vector3(1.7f ,-0.65f, 0f);
			_spellIconView.transform.localScale = Vector3.one * 0.75f;
			_spellIconView.GameObject.SetActive(false);

			// Added at runtime; it shows a large preview of the element while this cell is held.
			_popupCardController = gameObject.AddComponent<PopupCardController>();
		}

		private void OnDestroy()
		{
			_guardianFactory.Dispose();
			_spellFactory.Dispose();
		}
	}
}
