/*
 * Links a character ObjectId to a Facebook user id string; New builds one from both values without
 * checking either.
 */
using Motor.Shared;

namespace Motor.Protocol.Statistics
{


	public class FacebookUser
	{


		public ObjectId CharacterId { get; set; }


		public string FacebookUserId { get; set; }


		public static FacebookUser New(ObjectId characterId, 
			string facebookUserId)
		{
			return new FacebookUser
			{
				CharacterId = characterId,
				FacebookUserId = facebookUserId
			};
		}
	}
}
