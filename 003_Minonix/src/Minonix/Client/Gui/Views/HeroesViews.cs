
/*
 * Holds one string constant for each screen, popup and notification view, so that callers share
 * one spelling for every view. Because these are const, their values are copied into calling code
 * when it compiles. Changing a value therefore reaches other assemblies only once they are
 * rebuilt. The constant names follow two naming styles, upper case with underscores and Pascal
 * case, but both kinds are plain strings and behave the same. Several values also differ from
 * their constant names, so search for the value as well as the name when tracing where a view is
 * used.
 */
namespace Minonix.Client.Gui.Views
{
    public static class HeroesViews
    {
        /// <summary>
        /// These first two are the only views here whose string values do not end in Popup.
        /// </summary>
        public const string REWARD_NOTIFICATION = "RewardNotification";
        public const string TUTORIAL_SCREEN = "TutorialScreen";

        /// <summary>
        /// Connection and session popups: a rejected connection, a goodbye message, a data-consent
        /// popup and a new-version notice.
        /// </summary>
        public const string ConnectionRejectedPopup = "ConnectionRejectedPopup";
        public const string ByePopup = "ByePopup";
        /// <summary>
        /// The value is "GDRPPopup", spelled exactly as written here, and any view registered under
        /// this key must use the same spelling.
        /// </summary>
        public const string GDRP_POPUP = "GDRPPopup";
        public const string NEW_VERSION_POPUP = "NewVersionPopup";

        /// <summary>
        /// The name drops the Popup suffix, but the value "DailyRewardPopup" keeps it.
        /// </summary>
        public const string DAILY_REWARD = "DailyRewardPopup";

        /// <summary>
        /// These two resource popups are separate keys with separate values, so each needs its own
        /// view.
        /// </summary>
        public const string NOT_ENOUGH_RESOURCES = "NotEnoughResourcesPopup";
        public const string OUT_OF_RESOURCES = "OutOfResourcesPopup";

        public const string NO_CONNECTION_POPUP = "NoConnectionPopup";

        public const string InfoPopup = "InfoPopup";
        public const string ClanRequestInfoPopup = "ClanRequestInfoPopup";

        /// <summary>
        /// The value ends in Popup although the constant name does not.
        /// </summary>
        public const string COLLECT_REWARD = "CollectRewardPopup";

        public const string QUIT_GAME = "QuitGamePopup";
        /// <summary>
        /// This value is "PauseWindow", not a name ending in Popup, so lookups must use that exact
        /// string.
        /// </summary>
        public const string PAUSE_BATTLE = "PauseWindow";

        public const string QUIT_BATTLE = "QuitBattlePopup";

        /// <summary>
        /// Card detail popups, one key per card kind, plus the locked variants below and the
        /// Obelisk detail views that follow.
        /// </summary>
        public const string CHAMPION_CARD_DETAILS = "ChampionCardDetailsPopup";
        public const string GUARDIAN_CARD_DETAILS = "GuardianCardDetailsPopup";
        public const string SPELL_CARD_DETAILS = "SpellCardDetailsPopup";
        public const string ARTIFACT_CARD_DETAILS = "ArtifactCardDetailsPopup";
        /// <summary>
        /// This deck variant has a key separate from ARTIFACT_CARD_DETAILS, so the two can resolve
        /// to different views.
        /// </summary>
        public const string ArtifactDeckCardDetailsPopup = "ArtifactDeckCardDetailsPopup";

        public const string LockedGuardianCardDetailsPopup = "LockedGuardianCardDetailsPopup";
        public const string LockedSpellCardDetailsPopup = "LockedSpellCardDetailsPopup";

        public const string ObeliskGuardianDetails = "ObeliskGuardianDetails";
        public const string ObeliskSpellDetails = "ObeliskSpellDetails";
        public const string ObeliskArtifactDetails = "ObeliskArtifactDetails";

        public const string START_MISSION = "StartMissionPopup";

        /// <summary>
        /// UiLoadingErrorPopup and LoadingErrorPopup are distinct values and are not
        /// interchangeable.
        /// </summary>
        public const string UiLoadingErrorPopup = "UiLoadingErrorPopup";
        public const string LoadingErrorPopup = "LoadingErrorPopup";
        public const string InviteFriendsPopup = "InviteFriendsPopup";
        public const string SocialLoginPopup = "SocialLoginPopup";
        public const string NotEnoughEnergyPopup = "NotEnoughEnergyPopup";
        public const string AskFriendsPopup = "AskFriendsPopup";
        public const string SendGiftPopup = "SendGiftPopup";
        public const string MailBoxPopup = "MailBoxPopup";
        public const string ColorDamagesPopup = "ColorDamagesPopup";
        public const string AskRevengePopup = "AskRevengePopup";
        public const string AskNamePopup = "AskNamePopup";

        /// <summary>
        /// Battle result popups; the loss key is spelled "LooseBattlePopup", and matching is done
        /// on that exact string.
        /// </summary>
        public const string WinBattlePopup = "WinBattlePopup";
        public const string LooseBattlePopup = "LooseBattlePopup";

        public const string LevelUpPopup = "LevelUpPopup";

        public const string RateUsPopup = "RateUsPopup";
        public const string BadRatingPopup = "BadRatingPopup";

        public const string PvpLeaguesInfoPopup = "PvpLeaguesInfoPopup";
        public const string PvpLeaguesChangePopup = "PvpLeaguesChangePopup";
        public const string EnterPromoCodePopup = "EnterPromoCodePopup";
        public const string PurchaseCompletePopup = "PurchaseCompletePopup";
        public const string SpecialOfferPopup = "SpecialOfferPopup";
        /// <summary>
        /// These battle-time card detail keys are separate from the deck-builder card detail keys
        /// above.
        /// </summary>
        public const string GuardianBattleCardDetailsPopup = "GuardianBattleCardDetailsPopup";
        public const string ChampionBattleCardDetailsPopup = "ChampionBattleCardDetailsPopup";

        public const string BuySlotPopup = "BuySlotPopup";

        public const string FacebookOverridePopup = "FacebookOverridePopup";
        public const string FacebookAlertPopup = "FacebookAlertPopup";

        /// <summary>
        /// Reward popups for islands and bosses, including info and result views for boss rewards.
        /// </summary>
        public const string IslandRewardPopup = "IslandRewardPopup";
        public const string DefeatBossRewardPopup = "DefeatBossRewardPopup";
        public const string BossRewardsInfoPopup = "BossRewardsInfoPopup";
        public const string BossRewardsResultPopup = "BossRewardsResultPopup";
        public const string BossWinPopup = "BossWinPopup";

        public const string ConnectNativeAlertPopup = "ConnectNativeAlertPopup";

        /// <summary>
        /// Clan-related popups, from clan and member info through clan boss damage and reward
        /// screens.
        /// </summary>
        public const string ClanInfoPopup = "ClanInfoPopup";
        public const string AvailableArtifactPopup = "AvailableArtifactPopup";
        public const string ArtifactRequestPopup = "ArtifactRequestPopup";
        public const string ClanMemberInfoPopup = "ClanMemberInfoPopup";
        public const string ClanDeepInfoPopup = "ClanDeepInfoPopup";
        /// <summary>
        /// YesNoPopup is a general-purpose confirmation key; YesNoPopupType selects the clan action
        /// it confirms.
        /// </summary>
        public const string YesNoPopup = "YesNoPopup";
        public const string DismissClanPopup = "DismissClanPopup";
        public const string ClanRaidsRulesPopup = "ClanRaidsRulesPopup";
        public const string ClanBossWinPopup = "ClanBossWinPopup";
        public const string BossUnderAttackPopup = "BossUnderAttackPopup";
        public const string DefeatClanBossRewardPopup = "DefeatClanBossRewardPopup";
        public const string ClanBossDamageInfoPopup = "ClanBossDamageInfoPopup";
        public const string ClanBossRewardInfoPopup = "ClanBossRewardInfoPopup";
    }
}
