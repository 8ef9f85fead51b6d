namespace Motor.Model.Bot
{
    /// <summary>
    /// Chance weight of one emotion; a Custom emotion shows the text found by LocalizationId.
    /// </summary>
    public class EmotionWeight
    {
        public EmotionType Emotion { get; set; }
        public int Weight { get; set; }
        public string Custom { get; set; }
        public string LocalizationId { get; set; }
    }
}
