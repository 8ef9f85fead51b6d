namespace Motor.Protocol.Messages
{
	public partial class EvolveTutorialUnitFail
	{
		public enum FailedReason
		{
			UnitNotFound = 0
		}
	}
}
