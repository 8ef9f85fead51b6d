/*
 * Creates clan badges and their views. The constructor loads lists of available shield and icon
 * file names from text assets, plus a BadgeView prefab. Badges are built either at random from
 * those lists and the color palette, or from the numeric ids in a clan's logo. Each GetBadgeView
 * call instantiates a new copy of the prefab and initializes it with a badge.
 */
using System.Collections.Generic;
using Motor.Protocol.Statistics;
using UnityEngine;
using System.IO;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.ClanBadges
{
	public class BadgeFactory : IBadgeFactory
	{
        private const string ShieldsFolderPath = "ClanBadges/Shields/";
        private const string IconsFolderPath = "ClanBadges/Icons/";
        private const string FilelistName = "filelist.txt";

        private readonly List<string> _shieldFiles;
        private readonly List<string> _iconFiles;

        private readonly BadgeView _badgeViewPrefab;

        public BadgeFactory()
        {
            // Both lists are filled here and never changed afterwards, so GetRandomBadge draws
            // from the names loaded at construction.
            ReadFilelist(Path.Combine(ShieldsFolderPath, FilelistName), out _shieldFiles);
            ReadFilelist(Path.Combine(IconsFolderPath, FilelistName), out _iconFiles);

            _badgeViewPrefab = Common.HeroesAssetManager.Instance.GetAsset<BadgeView>("ClanBadges/BadgeView.prefab");
        }

        public Badge GetRandomBadge()
        {
            // The integer Random.Range excludes its upper bound, so each index is within the list.
            var index = Random.Range(0, _shieldFiles.Count);
            var shield = _shieldFiles[index];
            index = Random.Range(0, _iconFiles.Count);
            var icon = _iconFiles[index];
            index = Random.Range(0, Badge.IconColors.Length);
            var color = Badge.IconColors[index];
            var newBadge = new Badge(shield, icon, color);
            return newBadge;
        }

        /// <summary>
        /// A missing clan or logo is logged as a warning and yields null. Out-of-range color ids
        /// fall back to the first palette color, and ids are formatted as two-digit file names.
        /// </summary>
        public Badge GetBadge(ClanInfo clanInfo)
        {
            if (clanInfo == null)
            {
                Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Clans, "clanInfo == null");
                return null;
            }
            if (clanInfo.Logo == null)
            {
                Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Clans, "clanInfo.Logo is null");
                return null;
            }
            var color = clanInfo.Logo.Color >= 0 && clanInfo.Logo.Color < Badge.IconColors.Length
                ? Badge.IconColors[clanInfo.Logo.Color]
                : Badge.IconColors[0];

            return new Badge(
                string.Format("shield_{0:D2}.png", clanInfo.Logo.Shield),
                string.Format("icon_{0:D2}.png", clanInfo.Logo.Icon),
                color);
        }

        /// <summary>
        /// Returns a new instance on every call, so the caller owns it and is responsible for
        /// destroying it.
        /// </summary>
        public BadgeView GetBadgeView(Badge badge)
        {
            var badgeViewCopy = GetBadgeView();
            badgeViewCopy.Init(badge);
            return badgeViewCopy;
        }

        public BadgeView GetBadgeView(ClanLogoInfo clanLogoInfo)
        {
            var color = clanLogoInfo.Color >= 0 && clanLogoInfo.Color < Badge.IconColors.Length
                ? Badge.IconColors[clanLogoInfo.Color]
                : Badge.IconColors[0];

            var badgeViewCopy = GetBadgeView();
            badgeViewCopy.Init(new Badge(
                string.Format("shield_{0:D2}.png", clanLogoInfo.Shield),
                string.Format("icon_{0:D2}.png", clanLogoInfo.Icon),
                color));
            return badgeViewCopy;
        }

        /// <summary>
        /// Every line of the text asset becomes one entry, blank lines included, in file order.
        /// </summary>
        private void ReadFilelist(string filelistPath, out List<string> files)
        {
            files = new List<string>();
		    var assetTxt = Common.HeroesAssetManager.Instance.GetAsset<TextAsset>(filelistPath);
            using (var sr = new StringReader(assetTxt.text))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    files.Add(line);
                }
            }
        }

        private BadgeView GetBadgeView()
        {
            var result = Object.Instantiate(_badgeViewPrefab);
            return result;
        }
    }
}
