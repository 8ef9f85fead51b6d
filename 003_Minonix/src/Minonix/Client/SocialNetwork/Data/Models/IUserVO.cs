/*
 * User record with settable string Id, Name and PhotoUrl.
 */
namespace Minonix.Client.SocialNetwork.Data.Models
{
	#region Imports

	using UnityEngine;

	#endregion

	public interface IUserVO
	{
		string Id
		{
			get;
			set;
		}

		string Name
		{
			get;
			set;
		}

		string PhotoUrl
		{
			get;
			set;
		}
	}
}
