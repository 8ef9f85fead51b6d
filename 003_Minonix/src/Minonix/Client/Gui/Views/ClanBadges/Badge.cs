/*
 * A Badge holds shield and icon image file names and an icon color from the fixed IconColors
 * palette. BadgeExtensions converts a Badge to and from ClanLogoInfo, whose fields are numeric
 * ids. File names are built as "shield_NN.png" and "icon_NN.png" and parsed back to their numbers,
 * and the color maps to its palette index.
 */
using System;
using Motor.Protocol.Statistics;
using UnityEngine;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.ClanBadges
{
    public class Badge
    {
        public Badge(string shield, string icon, Color iconColor)
        {
            Shield = shield;
            Icon = icon;
            IconColor = iconColor;
        }

        public string Shield { get; set; }
        public string Icon { get; set; }
        public Color IconColor { get; set; }

        /// <summary>
        /// Palette order defines the color ids stored in ClanLogoInfo.Color, so reordering it
        /// changes the colors shown for existing logos.
        /// </summary>
        public static readonly Color[] IconColors =
        {
            new Color32(255, 255, 255,255),   // white	
	        new Color32(255, 153, 255,255),   // pink	
	        new Color32(49,	224, 255,255),   // blue
	        new Color32(121, 255, 220,255),   // cyan
	        new Color32(097, 245, 097,255),   // green
	        new Color32(255, 255, 033,255),   // yellow
	        new Color32(255, 172, 084,255),   // orange
	        new Color32(255, 052, 051,255),   // red
        };
    }

    public static class BadgeExtensions
    {
        private static readonly System.Text.RegularExpressions.Regex ImageFilenameRegex;
        static BadgeExtensions()
        {
            // Captures the two digits between an underscore and the following dot, so
            // "icon_05.png" yields group "05".
            ImageFilenameRegex = new System.Text.RegularExpressions.Regex(@"^*_(\d\d)\..*$");
        }

        public static ClanLogoInfo GetClanLogoInfo(this Badge badge)
        {
            return new ClanLogoInfo
            {
                Shield = badge.Shield.GetImageId(),
                Icon = badge.Icon.GetImageId(),
                Color = badge.IconColor.GetColorId()
            };
        }

        public static Badge GetBadge(this ClanLogoInfo clanLogo)
        {
            if (clanLogo == null)
            {
                Minonix.Utils.Logger.LogService.Error(typeof (BadgeExtensions), Minonix.Core.Logger.LogType.Clans,
                    "clanLogo is null");
                return null;
            }
            // A color id outside the palette falls back to the first entry instead of failing.
            var color = clanLogo.Color >= 0 && clanLogo.Color < Badge.IconColors.Length
                ? Badge.IconColors[clanLogo.Color]
                : Badge.IconColors[0];

            // Ids are zero-padded to two digits: Shield 7 gives "shield_07.png", which GetImageId
            // parses back to 7.
            return new Badge(
                string.Format("shield_{0:D2}.png", clanLogo.Shield),
                string.Format("icon_{0:D2}.png", clanLogo.Icon),
                color);
        }

        /// <summary>
        /// Returns the number parsed from the captured digits. A name that does not match is logged
        /// and yields -1.
        /// </summary>
        private static int GetImageId(this string filename)
        {
            var match = ImageFilenameRegex.Match(filename);
            if (!match.Success)
            {
                Minonix.Utils.Logger.LogService.Error(typeof (BadgeExtensions), Minonix.Core.Logger.LogType.Clans,
                    "incorrect image filename: '{0}'", filename);
                return -1;
            }

            int id;
            return int.TryParse(match.Groups[1].Value, out id) ? id : -1;
        }

        /// <summary>
        /// Returns the palette index of a color equal to an entry, for example one taken from
        /// IconColors. Any other color gives -1.
        /// </summary>
        private static int GetColorId(this Color color)
        {
            return Array.IndexOf(Badge.IconColors, color);
        }
    }
}
