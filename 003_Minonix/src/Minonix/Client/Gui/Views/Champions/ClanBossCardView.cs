/*
 * Clan boss card that shows the attack value, clears the lock overlay and picks the skull, death,
 * edge and ornament sprites by boss identifier. It then loads the boss portrait asynchronously
 * into the image material. SetLocked shows the overlay again.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Scripts.Factory;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Champions
{
	public class ClanBossCardView : View
	{
		[SerializeField]
		private Renderer _image;

		[SerializeField]
		private tk2dBaseSprite _cardLeft;

		[SerializeField]
		private tk2dBaseSprite _cardRight;

		[SerializeField]
		private tk2dBaseSprite _ornamentLeft;

		[SerializeField]
		private tk2dBaseSprite _ornamentRight;

		[SerializeField]
		private Text _attack;

		[SerializeField]
		private GameObject _locked;

		[SerializeField]
		private tk2dBaseSprite _deathSprite;

		[SerializeField]
		private tk2dBaseSprite _skullSprite;

		public void Init(ClanGameChampion clanBoss)
		{
			//set colors and sprites according to their types
			_attack.text = clanBoss.Atk.ToString();
			// Init always clears the lock, so SetLocked has to be called after Init for the lock
			// to stay.
			_locked.SetActive(false);

			// Identifier 101 uses stone sprites with a yellow skull and yellow ornaments, 102 uses
			// wood with red, and every other identifier falls back to wood with yellow.
			if (clanBoss.Identifier == 101)
			{
				_deathSprite.SetSprite("boss_stone_skull");
				_skullSprite.SetSprite("skull_yellow");
				_cardLeft.SetSprite("boss_stone");
				_cardRight.SetSprite("boss_stone");
				_ornamentLeft.SetSprite("yellow");
				_ornamentRight.SetSprite("yellow");
			}
			else if (clanBoss.Identifier == 102)
			{
				_deathSprite.SetSprite("boss_wood_skull");
				_skullSprite.SetSprite("skull_red");
				_cardLeft.SetSprite("boss_wood");
				_cardRight.SetSprite("boss_wood");
				_ornamentLeft.SetSprite("red");
				_ornamentRight.SetSprite("red");
			}
			else
			{
				_deathSprite.SetSprite("boss_wood_skull");
				_skullSprite.SetSprite("skull_yellow");
				_cardLeft.SetSprite("boss_wood");
				_cardRight.SetSprite("boss_wood");
				_ornamentLeft.SetSprite("yellow");
				_ornamentRight.SetSprite("yellow");
			}

			// The icon is requested with the identifier as a string, so 101 becomes "101", and
			// SetImage puts the resulting texture on the material.
			ChampionFactory championFactory = new ChampionFactory();
			championFactory.GetChampionIconAsynk(clanBoss.Identifier.ToString(), SetImage);
		}

		public void SetLocked()
		{
			_locked.SetActive(true);
		}

		private void SetImage(Texture2D texture)
		{
			_image.material.mainTexture = texture;
		}
	}
}
