/*
 * Map scene context that adds nothing to SceneContext and inherits its handler slot.
 */
namespace Minonix.Client.Scene
{
    public sealed class MapSceneContext : SceneContext { }
}
