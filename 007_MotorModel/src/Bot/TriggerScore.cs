namespace Motor.Model.Bot
{
    /// <summary>
    /// Score added to an emotion each time the trigger fires; may be negative.
    /// </summary>
    public class TriggerScore
    {
        public Trigger Trigger { get; set; }
        public int Score { get; set; }
    }
}
