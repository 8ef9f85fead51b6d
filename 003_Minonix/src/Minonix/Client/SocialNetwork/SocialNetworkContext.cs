/*
 * Wires the social network module into the StrangeIoC MVCS framework. Each SocialEvent is mapped
 * to the command it triggers, and the social API and friend manager are bound as singletons.
 */
using Minonix.Client.SocialNetwork.Commands;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Facebook;
using Minonix.Client.SocialNetwork.Interfaces;
using Minonix.Client.SocialNetwork.Managers;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;

namespace Minonix.Client.SocialNetwork
{
	public class SocialNetworkContext : MVCSContext
	{
		public SocialNetworkContext (MonoBehaviour view) : base(view)
		{
		}

		/// <summary>
		/// Launch does nothing, so the first work starts when SocialBootstrap dispatches
		/// SocialEvent.INIT.
		/// </summary>
		public override void Launch ()
		{
		}

		override protected void mapBindings()
		{
			base.mapBindings();
			crossContextBridge.Bind<ISocialServiceApi>();
			crossContextBridge.Bind<IFriendManager>();
			commandBinder.Bind(SocialEvent.INIT).To<SocialInitCommand>();
			commandBinder.Bind(SocialEvent.LOGIN).To<SocialLoginCommand>();
			commandBinder.Bind(SocialEvent.GET_USER_AND_FRIENDS).To<SocialGetCurrentUserAndFriendsCommand>();
			commandBinder.Bind(SocialEvent.LOGOUT).To<SocialLogoutCommand>();
			commandBinder.Bind(SocialEvent.SEND_REQUEST).To<SocialInviteFriendsCommand>();
			commandBinder.Bind (SocialEvent.GET_USERS).To<SocialGetUsersCommand>();

			// With CrossContext these single FacebookSocialApi and FriendsManager instances can
			// also be injected in other contexts, not only in this one.
			injectionBinder.Bind<ISocialServiceApi>().To<FacebookSocialApi>().ToSingleton().CrossContext();
			injectionBinder.Bind<IFriendManager>().To<FriendsManager>().ToSingleton().CrossContext();
		}
	}
}
