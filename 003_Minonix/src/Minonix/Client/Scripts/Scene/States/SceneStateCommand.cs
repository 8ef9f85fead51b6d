/*
 * Commands for scene states, numbered explicitly from None at 0 to LoadRevengeFailed at 18, so
 * each value stays fixed if members are reordered.
 */
namespace Minonix.Client.Scripts.Scene.States
{
	public enum SceneStateCommand
	{
		None = 0,
		Start = 1,
		InitCompleted = 2,
		LoginFailed = 3,
		LoginCompleted = 4,
		ConnectCompleted = 5,
		ConnectFailed = 6,
		DesignLoadingCompleted = 7,
		DesignLoadingFailed = 8,
		AssetBundleLoadingCompleted = 9,
		UnloadUnusedAssetsCompleted = 10,
		ShowCompleted = 11,
		HideCompleted = 12,
		LoadSceneCompleted = 13,
		WaitCompleted = 14,
		WaitForAnotherStateMachineCompleted = 15,
		WaitForProgressBarToFillCompleted = 16,
		Completed = 17,
		LoadRevengeFailed = 18
	}
}
