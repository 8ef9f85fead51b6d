/*
 * Large animated portrait for a champion or a guardian. A numeric id sets a champion name key and
 * loads an animation through the champion factory. A dash-separated string id sets a guardian name
 * key and loads an animation through the unit factory. Both paths end in SetAnimation, which plays
 * the idle clip. Both factories are created on first use.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using Scripts.Factory;
using SmartLocalization.Editor;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Champions
{
	public sealed class BigChampionIconView: View
	{
		private const string IdleAnimation = "idle";

		private ChampionFactory _championFactory;
		private UnitFactory _unitFactory;

		private int _championId;
		private float _waitTime;

		[SerializeField,UsedImplicitly]
		private LocalizedText _championName;

		[SerializeField,UsedImplicitly]
		private DBPlayer _dragonBoneUnit;

		[SerializeField,UsedImplicitly]
		private Transform _frontPanel;

		[SerializeField, UsedImplicitly]
		private Text _healthText;

		[SerializeField, UsedImplicitly]
		private Text _deckSizeText;

		public DBPlayer DragonBoneUnit
		{
			get { return _dragonBoneUnit; }
		}

		private ChampionFactory ChampionFactory
		{
			get { return _championFactory ?? (_championFactory = new ChampionFactory()); }
		}

		private UnitFactory UnitFactory
		{
			get { return _unitFactory ?? (_unitFactory = new UnitFactory()); }
		}

		public void Init(ChampionGameItem champion)
		{
			var baseChampion = App.Instance.Settings.BaseChampions[champion.Id];
			Init(baseChampion);
		}

		public void Init(Champion champion)
		{
			Init(champion.Identifier);
		}

		public void Init(int identifier)
		{
			_championId = identifier;
			ChampionFactory.GetChampionAnimationAsynk(_championId.ToString(), SetAnimation);
			_championName.UpdateValue(string.Format("champion_{0}_name", _championId));
		}

		public void Init(string fullId)
		{
			// Only a two-part id such as "3-7" sets a name, giving guardian_3_7_name; any other
			// shape keeps the previous name but still loads the animation.
			var args = fullId.Split('-');
			if (args.Length == 2)
			{
				_championName.UpdateValue(string.Format("guardian_{0}_{1}_name", args[0], args[1]));
			}

			UnitFactory.GetUnitAnimation(fullId, SetAnimation);
		}

		public void SetHealth(string health)
		{
			_healthText.text = health;
		}

		public void SetDeckSize(string deckSize)
		{
			_deckSizeText.text = deckSize;
		}

		public void SetEnableFrontPanel(bool enable)
		{
			_frontPanel.gameObject.SetActive(enable);
		}

		private void SetAnimation(DBAsset championAnimation)
		{
			if (championAnimation == null)
			{
				// A null asset leaves the current animation in place. The logged id is
				// _championId, which only the numeric Init sets.
				LogService.Log(this, Minonix.Core.Logger.LogType.Data, "Can't find unit animation {0}", _championId);
				return;
			}
			
			// The shader is refreshed before the asset is assigned, and playback then starts on
			// the idle clip.
			championAnimation.RefreshShader();
			_dragonBoneUnit.Asset = championAnimation;
			_dragonBoneUnit.Play(IdleAnimation);

		}
	}
}
