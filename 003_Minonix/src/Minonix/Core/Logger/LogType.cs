/*
 * Log categories, where None is -1 and the rest count up from 0, Debug through Audio.
 */
namespace Minonix.Core.Logger
{
	public enum LogType
	{
		None = -1,
		Debug,
		Network,
		Ui,
		Loading,
		Game,
		Core,
		Serialization,
		Store,
		Tutorial,
		Statistics,
		Data,
		Notification,
		Authentication,
		Skill,
		Effect,
		Targets,
		Localization,
		PvP,
		StoneBoard,
		Emotions,
		BattleLog,
		Clans,
		Chat,
		Audio
	}
}
