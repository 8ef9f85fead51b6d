using UnityEngine;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Logs the cloud build manifest shipped in Resources, if the build has one.
    /// </summary>
    public class PrintUnityCloudBuildManifestCommand : ConsoleCommand
    {
        public PrintUnityCloudBuildManifestCommand() : base("PrintUnityCloudBuildManifest")
        {
        }

        public override void Execute()
        {
            var manifest = Resources.Load<TextAsset>("UnityCloudBuildManifest.json");
            Debug.Log(manifest != null ? manifest.text : "No cloud build manifest");
        }
    }
}
