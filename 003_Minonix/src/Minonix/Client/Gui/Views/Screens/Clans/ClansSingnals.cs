/*
 * Groups the Strange signal types for clan screens. Each nested class is a distinct type, so each
 * can be injected and dispatched separately. The type argument is the payload passed to listeners.
 */
using Motor.Shared;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ClansSingnals
    {
        public class OpenClansSignal : Signal
        {
        }

        public class OpenClansViewSignal : Signal<ClansScreenViewModel>
        {
        }

        public class OpenMyClanInfoViewSignal : Signal
        {
        }

        public class OpenClanSettingsViewSignal : Signal<ClanSettingsScreenModel>
        {
        }

        public class OpenBadgeViewSignal : Signal<ClanBadgeScreenModel>
        {
        }

        public class OnLeaveClanSignal : Signal
        {
        }

        public class OnKickClanMemberSignal : Signal<bool>
        {
        }

        public class OnPromoteClanMemberSignal : Signal
        {
        }

        public class OnRequestJoinClanSignal : Signal
        {
        }

        public class OnFailJoinClanSignal : Signal
        {
        }

        public class OnDisbandClanSignal : Signal
        {
        }

        public class InitializeClanSignal : Signal<ObjectId>
        {
        }
        
        /// <summary>
        /// The three boss signals carry an int that ClanRaidsContent receives as a boss id. Its
        /// shared handler ignores the id and refreshes the whole list.
        /// </summary>
        public class OpenClanBossClanSignal : Signal<int>
        {
        }

        public class StartClanBossClanSignal : Signal<int>
        {
        }

        public class FinishClanBossClanSignal : Signal<int>
        {
        }
        
        public class OpenDefeatClanBossRewardPopupSignal : Signal
        {
        }
    }
}
