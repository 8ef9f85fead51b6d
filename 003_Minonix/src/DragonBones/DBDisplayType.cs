/*
 * Names two display kinds, Image and Armature, pinned to values zero and one.
 */
namespace DragonBones
{
	public enum DBDisplayType
	{
		Image = 0,
		Armature = 1
	}
}
