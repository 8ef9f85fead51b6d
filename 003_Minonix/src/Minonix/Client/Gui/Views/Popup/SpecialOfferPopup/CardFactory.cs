/*
 * Builds a card view for an offer item according to its runtime type: unit, spell or artifact.
 * Each branch loads its prefab through the asset manager, instantiates it, disables dragging and
 * attaches a card outline. It then builds a game model from the item's fields and initialises the
 * view with it. Null or unrecognised items are logged and yield null, so callers must handle a
 * missing card.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Popup.SpecialOfferPopup
{
	public class CardFactory
	{
		public CardFactory()
		{
		}

		/// <summary>
		/// Resolved on every access, so the factory keeps no asset manager of its own.
		/// </summary>
		private static IHeroesAssetManager AssetManager
		{
			get
			{
				return HeroesAssetManager.Instance;
			}
		}

		/// <summary>
		/// Returns null for a null item, a failed instantiation or an unknown subclass. An artifact
		/// absent from the settings still returns its instantiated view, just without Init.
		/// </summary>
		public BaseScrollViewItem CreateCard(CardGameItem item)
		{
			if (item == null)
			{
				LogService.Error(this, LogType.Data, "item == null");
				return null;
			}
			// The casts are tried in the order unit, spell, artifact, and the first match decides
			// the branch.
			UnitGameItem unitGameItem = item as UnitGameItem;
			if (unitGameItem != null)
			{
				GuardianCardView asset = CardFactory.AssetManager.GetAsset<GuardianCardView>("DefaultResources/Prefabs/UI/New/GuardianCardView.prefab");
				GuardianCardView guardianCardView = global::UnityEngine.Object.Instantiate<GuardianCardView>(asset);
				if (guardianCardView == null)
				{
					LogService.Error(this, LogType.Ui, "GuardianCardView not found");
					return null;
				}
				guardianCardView.IsDraggable = false;
				CardFactory.AddCardOutline(guardianCardView.transform);
				// A UserUnit is assembled from the offer item's stats because CreateGameUnit takes
				// a user model.
				UserUnit userModel = new UserUnit
				{
					BaseId = unitGameItem.Id,
					Evolve = unitGameItem.Evolve,
					Level = unitGameItem.Level,
					Atk = unitGameItem.Atk,
					Hp = unitGameItem.Hp,
					Rvv = unitGameItem.Rvv
				};
				GameUnit gameUnit = App.Instance.GameFactory.CreateGameUnit(userModel, null);
				guardianCardView.Init(gameUnit);
				return guardianCardView;
			}
			else
			{
				SpellGameItem spellGameItem = item as SpellGameItem;
				if (spellGameItem != null)
				{
					SpellCardView asset2 = CardFactory.AssetManager.GetAsset<SpellCardView>("DefaultResources/Prefabs/UI/New/SpellCardView.prefab");
					SpellCardView spellCardView = global::UnityEngine.Object.Instantiate<SpellCardView>(asset2);
					if (spellCardView == null)
					{
						LogService.Error(this, LogType.Ui, "SpellCardView not found");
						return null;
					}
					spellCardView.IsDraggable = false;
					CardFactory.AddCardOutline(spellCardView.transform);
					// Only the id and evolve level are carried over for a spell.
					UserSpell userModel2 = new UserSpell
					{
						BaseId = spellGameItem.Id,
						Evolve = spellGameItem.Evolve
					};
					GameSpell gameSpell = App.Instance.GameFactory.CreateGameSpell(userModel2);
					spellCardView.Init(gameSpell);
					return spellCardView;
				}
				else
				{
					ArtifactGameItem artifactGameItem = item as ArtifactGameItem;
					if (artifactGameItem != null)
					{
						ArtifactCardView asset3 = CardFactory.AssetManager.GetAsset<ArtifactCardView>("DefaultResources/Prefabs/UI/New/ArtifactCardView.prefab");
						ArtifactCardView artifactCardView = global::UnityEngine.Object.Instantiate<ArtifactCardView>(asset3);
						if (artifactCardView == null)
						{
							LogService.Error(this, LogType.Ui, "ArtifactCardView not found");
							return null;
						}
						artifactCardView.IsDraggable = false;
						CardFactory.AddCardOutline(artifactCardView.transform);
						Motor.Model.Artifact artifact;
						// Artifact base data comes from settings by id; the item itself supplies
						// only the id and the count.
						if (!App.Instance.Settings.BaseArtifacts.TryGetValue(artifactGameItem.Id, out artifact))
						{
							LogService.Error(this, LogType.Data, "artifact with id '{0}' not found", new object[]
							{
								artifactGameItem.Id
							});
							return artifactCardView;
						}
						GameArtifact artifactModel = new GameArtifact
						{
							Id = artifact.Id,
							Identifier = artifact.Identifier,
							Rarity = artifact.Rarity,
							BuyPriceInGems = artifact.BuyPriceInGems,
							Count = artifactGameItem.Amount
						};
						artifactCardView.Init(artifactModel, true);
						return artifactCardView;
					}
					else
					{
						LogService.Error(this, LogType.Data, "unknown CardGameItem subclass: {0}", new object[]
						{
							item.GetType()
						});
						return null;
					}
				}
			}
		}

		/// <summary>
		/// The outline is parented with its world position kept, then its local position is set to
		/// (0, 0, 0.5): the card's centre, half a unit along local z. A failed instantiation leaves
		/// the card without an outline but does not stop the card being built.
		/// </summary>
		private static void AddCardOutline(Transform cardTransform)
		{
			GameObject asset = CardFactory.AssetManager.GetAsset<GameObject>("DefaultResources/Prefabs/UI/CardOutline.prefab");
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(asset);
			if (gameObject != null)
			{
				gameObject.transform.SetParent(cardTransform, true);
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0.5f);
			}
		}

		private const string GuardianCardPrefabPath = "DefaultResources/Prefabs/UI/New/GuardianCardView.prefab";

		private const string SpellCardPrefabPath = "DefaultResources/Prefabs/UI/New/SpellCardView.prefab";

		private const string ArtifactCardPrefabPath = "DefaultResources/Prefabs/UI/New/ArtifactCardView.prefab";

		private const string CardOutlinePrefabPath = "DefaultResources/Prefabs/UI/CardOutline.prefab";
	}
}
