/*
 * Builds the data for the artifact request list from the player's units and spells. Each unit or
 * spell whose current evolve lists artifacts adds itself under each of those artifacts, keyed by
 * artifact id. An artifact needed by several elements therefore appears once, with all of those
 * elements listed under it. Artifacts whose base settings require zero votes are left out. The
 * result is sorted for display, and each artifact's element list is trimmed.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Gui.Views.Elements.Domain;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;
using Motor.Model;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class ArtifactRequestDataMapper
	{
		public AvailableArtifactData GetAvailableArtifactData(UserInfo userInfo, ISettings settings)
		{
			AvailableArtifactData data = new AvailableArtifactData();
			// Keyed by artifact id: the first element that needs an artifact creates its entry,
			// and later elements append to that entry.
			Dictionary<int, AvailableArtifactItemInfo> artifactMap = new Dictionary<int, AvailableArtifactItemInfo>();

			foreach (KeyValuePair<Motor.Shared.ObjectId, GameUnit> pair in userInfo.Units)
			{
				Evolve evolve = pair.Value.CurrentEvolve;

				if (evolve == null)
				{
					continue;
				}
				
				List<EvolveArtifact> evolveArtifacts = evolve.Artifacts;
				if (evolveArtifacts == null)
				{
					continue;
				}
				
				foreach (EvolveArtifact evolveArtifact in evolveArtifacts)
				{
					AvailableArtifactItemInfo availableArtifactItemInfo;
					if (!artifactMap.TryGetValue(evolveArtifact.ArtifactId, out availableArtifactItemInfo))
					{
						// Looked up only the first time an id is seen. A zero-vote artifact is
						// never stored, so it is looked up and skipped again for each further
						// element that lists it.
						Artifact artifact = settings.BaseArtifacts[evolveArtifact.ArtifactId];
						if (artifact.RequiredVotes == 0)
						{
							continue;
						}

						availableArtifactItemInfo = new AvailableArtifactItemInfo
						{
							Artifact = artifact
						};
						artifactMap[evolveArtifact.ArtifactId] = availableArtifactItemInfo;
					}

					// Units are wrapped as GuardianData and spells below as SpellData, which lets
					// the element cell pick the matching icon.
					availableArtifactItemInfo.EvolvedElements.Add(new EvolvedItemInfo
					{
						ElementData = new GuardianData(pair.Value)
					});
				}
			}
			
			// Same grouping as the unit loop and into the same map, so an artifact shared by a
			// unit and a spell lists both.
			foreach (KeyValuePair<Motor.Shared.ObjectId, GameSpell> pair in userInfo.Spells)
			{
				SpellEvolve evolve = pair.Value.CurrentEvolve;

				if (evolve == null)
				{
					continue;
				}
				
				List<EvolveArtifact> evolveArtifacts = evolve.Artifacts;
				if (evolveArtifacts == null)
				{
					continue;
				}
				
				foreach (EvolveArtifact evolveArtifact in evolveArtifacts)
				{
					AvailableArtifactItemInfo availableArtifactItemInfo;
					if (!artifactMap.TryGetValue(evolveArtifact.ArtifactId, out availableArtifactItemInfo))
					{
						Artifact artifact = settings.BaseArtifacts[evolveArtifact.ArtifactId];
						if (artifact.RequiredVotes == 0)
						{
							continue;
						}

						availableArtifactItemInfo = new AvailableArtifactItemInfo
						{
							Artifact = artifact
						};
						artifactMap[evolveArtifact.ArtifactId] = availableArtifactItemInfo;
					}

					availableArtifactItemInfo.EvolvedElements.Add(new EvolvedItemInfo
					{
						ElementData = new SpellData(pair.Value)
					});
				}
			}
			
			data.Artifacts = artifactMap.Values.ToList();
			
			// Orders by Rarity descending, then by RequiredVotes descending. For example, rarity 3
			// comes before rarity 1, and at equal rarity 20 votes comes before 10. List.Sort is
			// not stable, so entries equal on both keys have no fixed order.
			data.Artifacts.Sort(
				(AvailableArtifactItemInfo first, AvailableArtifactItemInfo second) =>
				{
					int rarityComparison = second.Artifact.Rarity.CompareTo(first.Artifact.Rarity);
					if (rarityComparison == 0)
					{
						rarityComparison = second.Artifact.RequiredVotes.CompareTo(first.Artifact.RequiredVotes);
					}
					return rarityComparison;
				});
			
			foreach(AvailableArtifactItemInfo itemInfo in data.Artifacts)
			{
				// Highest rarity first, so the cap below keeps the rarest elements.
				itemInfo.EvolvedElements
					.Sort((EvolvedItemInfo first, EvolvedItemInfo second) => second.ElementData.Rarity.CompareTo(first.ElementData.Rarity));

				// Keeps at most nine elements per artifact: with 12, RemoveRange(9, 3) drops the
				// last three.
				if (itemInfo.EvolvedElements.Count > 9)
				{
					itemInfo.EvolvedElements.RemoveRange(9, itemInfo.EvolvedElements.Count - 9);
				}
			}

			return data;
		}
	}
}
