/*
 * Small static icon for a champion or a guardian. Every Init overload asks a champion factory,
 * created on first use, for the icon by numeric id and applies it through SetImage. The overloads
 * differ only in the name key they set.
 */
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using Scripts.Factory;
using SmartLocalization.Editor;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Minonix.Client.Core;

namespace Minonix.Client.Gui.Views.Champions
{
	public sealed class SmallChampionIconView : View
	{
		private ChampionFactory _championFactory;
		private int _championId;

		[SerializeField, UsedImplicitly]
		private Renderer _image;

		[SerializeField, UsedImplicitly]
		private LocalizedText _championName;

		[SerializeField, UsedImplicitly]
		private Text _deckSizeText;

		[SerializeField, UsedImplicitly]
		private Text _healthText;

		[SerializeField, UsedImplicitly]
		private GameObject _frontPanel;

		private ChampionFactory ChampionFactory
		{
			get { return _championFactory ?? (_championFactory = new ChampionFactory()); }
		}

		public void Init(ChampionGameItem champion)
		{
			var baseChampion = App.Instance.Settings.BaseChampions[champion.Id];
			Init(baseChampion.Identifier);
		}

		public void Init(int championIdentifier)
		{
			_championId = championIdentifier;
			_championName.UpdateValue(string.Format("champion_{0}_name", _championId));
			ChampionFactory.GetChampionIconAsynk(_championId.ToString(), SetImage);
		}

		/// <summary>
		/// The numeric id chooses the icon, while fullId only drives the name: "3-7" gives
		/// guardian_3_7_name, and any other shape leaves the name unchanged.
		/// </summary>
		public void Init(int championIdentifier, string fullId)
		{
			_championId = championIdentifier;

			var args = fullId.Split('-');
			if (args.Length == 2)
			{
				_championName.UpdateValue(string.Format("guardian_{0}_{1}_name", args[0], args[1]));
			}

			ChampionFactory.GetChampionIconAsynk(_championId.ToString(), SetImage);
		}

		public void SetHealth(string health)
		{
			_healthText.text = health;
		}

		public void SetDeckSize(string deckSize)
		{
			_deckSizeText.text = deckSize;
		}

		/// <summary>
		/// Toggles the health and deck-size texts along with the panel, whereas BigChampionIconView
		/// toggles only its panel.
		/// </summary>
		public void SetEnableFrontPanel(bool enable)
		{
			_frontPanel.SetActive(enable);
			_healthText.gameObject.SetActive(enable);
			_deckSizeText.gameObject.SetActive(enable);
		}

		private void SetImage(Texture2D texture)
		{
			_image.material.mainTexture = texture;
		}
	}
}
