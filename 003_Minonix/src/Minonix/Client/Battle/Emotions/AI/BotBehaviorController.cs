/*
 * Turns battle triggers into bot emotions. Each configured emotion builds up a score from matching
 * triggers. When the score reaches its threshold, a weighted die picks one of that emotion's
 * variants, and the Invoker raises it through EmotionTriggered after a random wait. After firing,
 * the emotion is muted for a number of turns kept in _delays, which the battle's turn-complete
 * event counts down. Dispose unhooks that event and stops pending invocations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model.Bot;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;
using Random = UnityEngine.Random;

namespace Minonix.Client.Battle.Emotions.AI
{
    public class BotBehaviorController : IDisposable
    {
        private readonly BotBehavior _behavior;
        private readonly BattleGame _battleGame;

        /// <summary>
        /// Keyed by emotion index in _behavior.Emotions. A score never drops below zero and goes
        /// back to zero when its emotion fires.
        /// </summary>
        private readonly Dictionary<int, int> _emotionScores;
        /// <summary>
        /// One die per emotion, built from its EmotionWeights in list order, so the value the die
        /// rolls is used as an index back into EmotionWeights.
        /// </summary>
        private readonly Dictionary<int, LoadedDie> _emotionDies;
        /// <summary>
        /// Remaining cooldown in turns per emotion index; while it is positive, HandleTrigger skips
        /// that emotion entirely.
        /// </summary>
        private readonly int[] _delays;
        private readonly Invoker _invoker;

        /// <summary>
        /// Filled with the behavior id, the emotion name and the localization id to build the text
        /// key of a custom emotion.
        /// </summary>
        private const string CustomKeyPattern = "botbehavior_{0}_emotion_{1}_{2}";

        /// <summary>
        /// Bounds in seconds for the random wait the Invoker puts before each queued emotion.
        /// </summary>
        private const float MinDelay = 1.5f;
        private const float MaxDelay = 3f;

        public BotBehaviorController(BotBehavior behavior)
        {
            _behavior = behavior;
            _battleGame = BattleGame.Instance;
            // Subscribed here and removed in Dispose.
            _battleGame.OnTurnCompelte += OnTurnComplete;

            _emotionScores = new Dictionary<int, int>(_behavior.Emotions.Count);
            _emotionDies = new Dictionary<int, LoadedDie>(_behavior.Emotions.Count);
            _delays = new int[_behavior.Emotions.Count];

            for (var index = 0; index < _behavior.Emotions.Count; index++)
            {
                _emotionScores.Add(index, 0);

                var weights = _behavior.Emotions[index].EmotionWeights.Select(weight => weight.Weight);
                // The int overload of Random.Range excludes max, so the die is given values from 0
                // to max - 1.
                var die = new LoadedDie(weights, max => Random.Range(0, max));
                _emotionDies.Add(index, die);
            }

            _invoker = new Invoker(MinDelay, MaxDelay);
        }

        public event Action<EmotionType, string> EmotionTriggered;

        public void Dispose()
        {
            if (_battleGame != null)
            {
                _battleGame.OnTurnCompelte -= OnTurnComplete;
            }

            if (_invoker != null)
            {
                _invoker.Dispose();
            }
        }

        /// <summary>
        /// For each emotion not on cooldown, adds the score of every entry whose trigger matches.
        /// The cooldown is checked once per emotion, so further matching entries in the same call
        /// still add to a score that has just been reset.
        /// </summary>
        public void HandleTrigger(Trigger trigger)
        {
            for (var i = 0; i < _behavior.Emotions.Count; i++)
            {
                var delay = _delays[i];
                if (delay > 0)
                {
                    continue;
                }

                var triggerScores = _behavior.Emotions[i].Scores;
                for (var j = 0; j < triggerScores.Count; j++)
                {
                    if (triggerScores[j].Trigger == trigger)
                    {
                        AddScore(i, triggerScores[j].Score);
                    }
                }
            }
        }

        /// <summary>
        /// Example: with MaxTriggerScore 10 and a current score of 7, adding 5 gives 12, which
        /// fires, starts the delay and stores 0. Adding -9 instead gives -2, which is clamped and
        /// stored as 0.
        /// </summary>
        private void AddScore(int emotionIndex, int score)
        {
            var botEmotion = _behavior.Emotions[emotionIndex];
            var currentScore = _emotionScores[emotionIndex];

            LogService.Log(this, LogType.Emotions, "SCORE: {0} ({1}): {2} + {3} = {4}", botEmotion.Name, emotionIndex, currentScore, score, currentScore + score);

            currentScore += score;
            // Negative trigger scores can lower the total but never below zero.
            if (currentScore < 0)
            {
                currentScore = 0;
            }

            if (currentScore >= botEmotion.MaxTriggerScore)
            {
                LogService.Log(this, LogType.Emotions, "EMOTION SCORE ACCUMULATED: {0} ({1}), {2} >= {3}", botEmotion.Name, emotionIndex, currentScore, botEmotion.MaxTriggerScore);

                // Starts the cooldown; OnTurnComplete lowers it by one per completed turn.
                _delays[emotionIndex] = botEmotion.Delay;
                LogService.Log(this, LogType.Emotions, "SET EMOTION DELAY: {0}", botEmotion.Delay);

                var die = _emotionDies[emotionIndex];
                var index = die.NextValue();
                var emoWeigth = botEmotion.EmotionWeights[index];

                currentScore = 0;

                LogService.Log(this, LogType.Emotions, "ENQUEUING EMOTION: {0} {1}", emoWeigth.Emotion, emoWeigth.Custom);

                // Only custom emotions carry a text key; every other type passes null.
                var customKey = emoWeigth.Emotion == EmotionType.Custom
                        ? string.Format(CustomKeyPattern, _behavior.Id, botEmotion.Name, emoWeigth.LocalizationId)
                        : null;
                // The chosen variant and key are captured now. The handler is read only when the
                // action runs, so subscribers added in between still receive it.
                _invoker.Enqueue(() =>
                {
                    if (EmotionTriggered != null)
                    {
                        EmotionTriggered(emoWeigth.Emotion, customKey);
                    }
                });
            }

            _emotionScores[emotionIndex] = currentScore;
        }

        /// <summary>
        /// Runs on every completed turn, whatever the side or round, and counts each positive delay
        /// down by one, stopping at zero.
        /// </summary>
        private void OnTurnComplete(bool isLeftSide, int round)
        {
            for (var i = 0; i < _delays.Length; i++)
            {
                if (_delays[i] > 0)
                {
                    _delays[i]--;
                }
            }

            LogService.Log(this, LogType.Emotions, "delays: {0}", string.Join(",", _delays.Select(e => e.ToString()).ToArray()));
        }
    }
}
