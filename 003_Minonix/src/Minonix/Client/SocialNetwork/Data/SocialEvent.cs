/*
 * Social-network events that pair request names like LOGIN with outcome names like LOGIN_SUCCESS,
 * valued from zero in order.
 */
namespace Minonix.Client.SocialNetwork.Data
{
	#region Imports


	#endregion

	public enum SocialEvent
	{
		INIT,
		LOGIN,
		LOGIN_SUCCESS,
		LOGIN_CANCEL,
		LOGIN_ERROR,
		LOGOUT,
		LOGOUT_SUCCESS,
		GET_USER_AND_FRIENDS,
		ON_GET_USER_AND_FRIENDS,
		SEND_REQUEST,
		REQUEST_SUCCESS,
		REQUEST_CANCEL,
		REQUEST_ERROR,
		GET_USERS,
		ON_GET_USERS
	}
}
