/*
 * Generic pair holding a base definition and the user's instance of it.
 */
namespace Minonix.Client.Common.Models
{
	public abstract class GameItem<TBase, TUser>
	{
		protected GameItem()
		{
		}

		public TBase Base { get; set;}
		public TUser User { get; set;}
	}
}
