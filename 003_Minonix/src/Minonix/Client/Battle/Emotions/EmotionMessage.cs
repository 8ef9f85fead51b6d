
/*
 * Describes one emotion as either a localized text key or a sprite name; TextEmotion records which
 * constructor was used, and the unused field keeps its default.
 */
namespace Minonix.Client.Battle.Emotions
{
    public class EmotionMessage
    {
        public readonly Emotion Emotion;

        public readonly LocalizedTextKey LocalizedTextKey;

        public readonly string SpriteName;

        public readonly bool TextEmotion;

        public EmotionMessage(Emotion emotion, LocalizedTextKey localizedTextKey)
        {
            Emotion = emotion;
            LocalizedTextKey = localizedTextKey;
            TextEmotion = true;
        }

        public EmotionMessage(Emotion emotion, string spriteName)
        {
            Emotion = emotion;
            SpriteName = spriteName;
            TextEmotion = false;
        }
    }
}
