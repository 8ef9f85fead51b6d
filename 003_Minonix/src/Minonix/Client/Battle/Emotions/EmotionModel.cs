/*
 * Holds emotion messages keyed by the integer value of their Emotion. The constructor fills it
 * with four sprite emotions and six text emotions. It also holds per-side emotion containers and a
 * flag for disabling emotions. A lookup by an unknown id returns null.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.Emotions
{
    public class EmotionModel : IEmotionModel
    {
        public const float MessageShowTime = 2.4f;

        private readonly Dictionary<int, EmotionMessage> _emotionMessages;

        public EmotionModel()
        {
            _emotionMessages = new Dictionary<int, EmotionMessage>();
            LoadCommunicationMessages();

            // Starts empty. The setter is private, so callers fill this dictionary rather than
            // replacing it.
            SideEmotionContainers = new Dictionary<BattleFieldSide, SideEmotionContainer>();
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by callers affect later lookups.
        /// </summary>
        public Dictionary<int, EmotionMessage> EmotionMessages
        {
            get { return _emotionMessages; }
        }

        public bool DisableEmotion { get; set; }

        public Dictionary<BattleFieldSide, SideEmotionContainer> SideEmotionContainers 
        { 
            get; 
            private set;
        }

        public void AddEmotionMessage(EmotionMessage emotionMessage)
        {
            // Dictionary.Add throws on a duplicate key, so each Emotion can be registered only
            // once.
            _emotionMessages.Add((int) emotionMessage.Emotion, emotionMessage);
        }

        public EmotionMessage GetEmotionMessage(int id)
        {
            EmotionMessage message = null;
            // On a miss, TryGetValue leaves message null, which is returned as-is.
            _emotionMessages.TryGetValue(id, out message);

            return message;
        }

        private void LoadCommunicationMessages()
        {
            AddEmotionMessage(new EmotionMessage(Emotion.Angry, "Angry"));
            AddEmotionMessage(new EmotionMessage(Emotion.GoodJob, "Smile_good_job_2"));
            AddEmotionMessage(new EmotionMessage(Emotion.Laugh, "laugh"));
            AddEmotionMessage(new EmotionMessage(Emotion.Sad, "Sad"));
            AddEmotionMessage(new EmotionMessage(Emotion.Greetings, LocalizedTextKey.EmoteGreetings));
            AddEmotionMessage(new EmotionMessage(Emotion.WellPlayed, LocalizedTextKey.EmoteWellPlayed));
            AddEmotionMessage(new EmotionMessage(Emotion.Wow, LocalizedTextKey.EmoteWow));
            AddEmotionMessage(new EmotionMessage(Emotion.Thanks, LocalizedTextKey.EmoteThanks));
            AddEmotionMessage(new EmotionMessage(Emotion.Oops, LocalizedTextKey.EmoteOops));
            AddEmotionMessage(new EmotionMessage(Emotion.GoodGame, LocalizedTextKey.EmoteGoodGame));
        }
    }
}
