/*
 * Subclass of SceneContext that adds no members and inherits its single-handler slot.
 */
namespace Minonix.Client.Scene.Context
{
    public sealed class BossFightContext : SceneContext { }
}
