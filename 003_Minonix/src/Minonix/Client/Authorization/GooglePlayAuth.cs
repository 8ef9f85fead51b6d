/*
 * Google Play Games provider for Android. It activates the Play Games platform, then reads a
 * PlayerPrefs flag. While the flag is unset or 1, sign-in is interactive through Social.localUser;
 * after that, Play Games is asked for a silent sign-in. On success, either path requests a server
 * auth code and reports it with the user id. Failures and caught plugin exceptions go to the
 * failure callback. Exceptions are also dispatched as critical statistics errors through a signal
 * resolved from the GUI injection context.
 */
using System;
using Minonix.Client.Gui;
using Minonix.Client.Statistics.Signals;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Motor.Protocol.Authentication;
using UnityEngine;
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Authorization
{
	public sealed class GooglePlayAuth : IAuth
	{
        private readonly SendStatisticErrorSignal _statisticErrorSignal;

		public GooglePlayAuth()
		{
		    // Resolved in the constructor, so the GUI context must exist before ConnectService
		    // builds its providers in OnAwake.
		    _statisticErrorSignal = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<SendStatisticErrorSignal>();
		}

		public float Timeout
		{
			get { return 18.0f; }
		}

		public void Authenticate(Action<AuthenticationData> succeed, Action<string> failed)
		{
			try
			{
				PlayGamesPlatform.Activate();
			}
			catch (Exception e)
			{
                _statisticErrorSignal.Dispatch(StatisticsEventType.ErrorGooglePlayGamesPlugin, StatisticErrorLevel.Critical, "PlayGamesPlatform.Activate() " + e.Message);
				failed("GooglePlay activation failed: " + e.Message);
				return;
			}

            try
            {
                // The flag defaults to 1, so the first call takes the interactive path. The flag
                // is cleared and saved before that attempt, so later calls sign in silently even
                // if this attempt fails or the app quits.
                if (PlayerPrefs.GetInt("AllowNotSilentAuth", 1) == 1)
                {
                    PlayerPrefs.SetInt("AllowNotSilentAuth", 0);
                    PlayerPrefs.Save();
                    AuthenticateNotSilent(succeed, failed);
                }
                else
                {
                    // The true argument requests silent authentication, which shows no sign-in UI.
                    PlayGamesPlatform.Instance.Authenticate(success =>
                    {
                        if (success)
                            GetAuthInfo(aInfo =>
                            {
                                if (aInfo == null)
                                    failed("Authenticate by GooglePlay failed: token is null or empty.");
                                else
                                    succeed(aInfo);
                            });
                        else
                            failed("Authenticate by GooglePlay failed");
                    }, true);
                }
            }
            catch (Exception e)
            {
                _statisticErrorSignal.Dispatch(StatisticsEventType.ErrorGooglePlayGamesPlugin, StatisticErrorLevel.Critical, "PlayGamesPlatform.Instance.Authenticate() " + e.Message);
                failed("Authenticate by GooglePlay failed: " + e.Message);
            }
		}

	    private void AuthenticateNotSilent(Action<AuthenticationData> succeed, Action<string> failed)
	    {
	        // A user who is already signed in is reported as a failure here rather than reused.
	        if (Social.localUser.authenticated)
	        {
                _statisticErrorSignal.Dispatch(StatisticsEventType.ErrorGooglePlayGamesPlugin, StatisticErrorLevel.Critical, "AuthenticateNotSilent() User already authenticated ");
	            failed("User already authenticated");
	            return;
	        }
            try
            {
                Social.localUser.Authenticate(success =>
                {
                    var isAuth = Social.localUser.authenticated;
                    // Success is accepted only when the flag and the user's authenticated state
                    // agree. For example, success true with authenticated false becomes a failure,
                    // so the effective result is success AND authenticated.
                    if (isAuth != success)
                        success = false;

                    if (success)
                        GetAuthInfo(aInfo =>
                        {
                            if (aInfo == null)
                                failed("Authenticate by GooglePlay failed: token is null or empty.");
                            else
                                succeed(aInfo);
                        });
                    else
                        failed("Authenticate by GooglePlay failed");
                });
            }
            catch (Exception e)
            {
                _statisticErrorSignal.Dispatch(StatisticsEventType.ErrorGooglePlayGamesPlugin, StatisticErrorLevel.Critical, "Social.localUser.Authenticate " + e.Message);
                failed("Authenticate by GooglePlay failed: " + e.Message);
            }
	    }

		private void GetAuthInfo(Action<AuthenticationData> onComplete)
		{
			// Read before the asynchronous request, so the id reported is the one present when the
			// code was requested.
			var userId = Social.localUser.id;

			PlayGamesPlatform.Instance.GetServerAuthCode((status, code) =>
			{
				GooglePlayAuthenticationData data = null;
				// An empty code leaves data null, and both callers turn null into a failure.
				if (!String.IsNullOrEmpty(code))
				{
					data = new GooglePlayAuthenticationData
					{
						UserId = userId,
						Code = code
					};

				}

				if (onComplete != null)
					onComplete(data);
			});
		}
	}
}
