/*
 * Holds string constants for addressing asset bundles and the assets inside them. These include
 * lowercase bundle names such as "ui" and "audio", prefab and image paths inside bundles, folder
 * prefixes ending in a slash, and short name prefixes ending in an underscore. Platform is the
 * only member that can change at runtime.
 */
using Minonix.Client.Common;

namespace Minonix.Client.Statics
{
    public static class AssetBundlesStatics
    {
        public const string DefaultResources = "defaultresources";
        public const string UiAssetBundle = "ui";
        public const string Resurrection = "resurrection";
        public const string TutorialBid = "tutorial";
        public const string WorldmapBid = "worldmap";
        /// <summary>
        /// Despite the Bid suffix it shares with bundle names, this value is a prefab path.
        /// </summary>
        public const string WmunlockanimationBid = "WorldMap/wmunlockanimation.prefab";
        public const string CampaignCommonResourcesBid = "common";
        public const string PvpLeagueChestPath = "LeaguesContent/";
        public const string PvpLeagueChest = "PvpLeagueChest";
        public const string PromoPath = "Promo/";
        public const string BossFight = "BossFight";
        public const string ClanBadges = "ClanBadges";
        public const string Audio = "audio";

        public const string JourneyComplete = "DefaultResources/journey_complete.png";
        public const string DailyRewardAnimation = "DefaultResources/RewardAnimation/Coins.prefab";

        public const string PvpChest = "PvpChest.prefab";
        public const string TutAidBackground = "Tutorial/TutorialBackground.prefab";
        public const string TutAidDialogplayer = "Tutorial/DialoguePlayer.prefab";
        public const string TutAidTransparent = "Tutorial/TransparentElement.prefab";
        public const string TutAiFinger = "Tutorial/AiFinger/AiFinger.prefab";
        public const string TutAidPointer = "Tutorial/PointerArrow.prefab";
        public const string TutAidBigGlow = "Tutorial/BigGlow.prefab";
        public const string TutAidSmallGlow = "Tutorial/SmallGlow.prefab";

        /// <summary>
        /// Each of these six prefixes is two letters followed by an underscore.
        /// </summary>
        public const string ChampionIconPrefix = "ci_";
        public const string ChampionAnimationPrefix = "ca_";
        public const string UnitIconPrefix = "ui_";
        public const string UnitAnimationPrefix = "ua_";
        public const string SpellIconPrefix = "si_";
        public const string EffectAnimationPrefix = "ea_";

        /// <summary>
        /// Defaults to "sd/". Any code can replace it through the Platform setter, and because the
        /// field is static, every later reader sees the new value.
        /// </summary>
        private static string _platform = "sd/";

        public static string Platform
        {
            get { return _platform; }
            set { _platform = value; }
        }
    }
}
