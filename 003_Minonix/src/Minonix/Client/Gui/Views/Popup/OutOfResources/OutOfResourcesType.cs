/*
 * Names the resource the out-of-resources popup offers; Artifact and Artifacts are distinct
 * members.
 */
namespace Minonix.Client.Gui.Views.Popup.OutOfResources
{
    public enum OutOfResourcesType
    {
        Coins,
        Gems,
        Energy,
        Dust,
        Artifact,
        Artifacts
    }
}
