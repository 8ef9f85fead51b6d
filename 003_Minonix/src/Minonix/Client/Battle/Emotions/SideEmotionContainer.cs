/*
 * Holds the Inspector-assigned objects for one side's emotion display: the root container, the
 * text bubble, and the sprite object with its optional animator. TimeActivation is written when an
 * emotion is shown and compared against real time to hide the container 2.4 seconds later.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Emotions
{
    [Serializable]
    public class SideEmotionContainer
    {
        [SerializeField] 
        private GameObject _container;
        
        [SerializeField]
        private EmotionBubble _textEmotionBubble;
        
        [SerializeField] 
        private GameObject _spriteEmotion;
        
        [SerializeField]
        private Animator _emotionAnimator;

        public GameObject Container
        {
            get { return _container; }
        }

        public EmotionBubble TextEmotionBubble
        {
            get { return _textEmotionBubble; }
        }

        public GameObject SpriteEmotion
        {
            get { return _spriteEmotion; }
        }

        public Animator EmotionAnimator
        {
            get { return _emotionAnimator; }
        }

        /// <summary>
        /// Value of Time.realtimeSinceStartup when this side last showed an emotion.
        /// </summary>
        public float TimeActivation { get; set; }
    }
}
