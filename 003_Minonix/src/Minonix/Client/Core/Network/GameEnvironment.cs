/*
 * Four game environment values: Dsn, Dev, QA and Live.
 */
namespace Minonix.Client.Core.Network
{
	public enum GameEnvironment
	{
		Dsn,
		Dev,
		QA,
		Live
	}
}
