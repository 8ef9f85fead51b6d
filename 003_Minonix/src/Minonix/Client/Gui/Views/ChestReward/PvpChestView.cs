/*
 * Exposes its serialized Animator and stores a LeagueId that other code sets and reads.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views.ChestReward
{
	public class PvpChestView : MonoBehaviour {
		[SerializeField, UsedImplicitly] private Animator _animator;

		public int LeagueId { get; set; }

		public Animator Animator
		{
			get { return _animator; }
		}
	}
}
