/*
 * Modes for the FPS counter: disabled, background, or normal operation.
 */
namespace CodeStage.AdvancedFPSCounter
{
	public enum AFPSCounterOperationMode : byte
	{
		Disabled,
		Background,
		Normal
	}
}
