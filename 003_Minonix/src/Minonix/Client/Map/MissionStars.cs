/*
 * Lights a row of star sprites from a MissionStar flag value and swaps the row for a completion
 * check when every star is set. Init walks every enum value except None in the order
 * Enum.GetValues gives, and the i-th sprite shows whether that flag is set. So _starSprites needs
 * at least as many entries as there are non-None values. Init resets the stars and the check
 * first, so it can be called again.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Minonix.Client.Map
{
	public class MissionStars : MonoBehaviour
	{
		[SerializeField]
		private tk2dSprite[] _starSprites;

		[SerializeField]
		private GameObject _allCompleteCheck;

		private int _notActiveStarSpriteId = 55;

		private int _activeStarSpriteId = 56;

		public void Init(MissionStar stars)
		{
			_allCompleteCheck.SetActive(false);

			SetActiveStars(true);

			var i = 0;
			
			var missions = Enum.GetValues(typeof (MissionStar)).Cast<MissionStar> ();

			var isAllStarsOpened = true;

			foreach (var missionStar in missions)
			{
				if (missionStar == MissionStar.None)
				{
					continue;
				}

				// A flag counts as opened only when all of its bits are present in stars.
				var opened = (stars & missionStar) == missionStar;

				if (!opened)
				{
					isAllStarsOpened = false;
				}

				_starSprites[i].SetSprite(opened ? _activeStarSpriteId : _notActiveStarSpriteId);

				i++;
			}

			if (isAllStarsOpened)
			{
				SetActiveStars(false);
				
				_allCompleteCheck.SetActive(true);
			}
		}
		
		private void SetActiveStars(bool isEnable)
		{
			foreach (var star in _starSprites)
			{
				star.gameObject.SetActive(isEnable);
			}
		}
	}
}
