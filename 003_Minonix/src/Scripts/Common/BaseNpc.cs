using System;
using Minonix.Client.Dialogues;
using UnityEngine;

namespace Scripts.Common
{
    /// <summary>
    /// A dialogue character: remembers the side it entered from and whether it is shown, mirrors
    /// its art to face the other speaker and shows an expression over the base art.
    /// </summary>
    public abstract class BaseNpc : View
    {
        /// <summary>
        /// The side the art faces as drawn; SetSide mirrors it when the NPC enters from the other.
        /// </summary>
        [SerializeField]
        protected bool _isLeftSideArt;

        [SerializeField]
        protected tk2dSprite _expressionSprite;

        protected bool _isLeftSide;
        protected bool _isVisible;

        public bool IsVisible
        {
            get { return _isVisible; }
        }

        public bool IsLeftSide
        {
            get { return _isLeftSide; }
        }

        public virtual void Show(bool isLeftSide, Action<BaseNpc> onComplete = null)
        {
            _isLeftSide = isLeftSide;
            _isVisible = true;
            SetSide(isLeftSide);
        }

        public abstract void Hide(Action<BaseNpc> onComplete = null);

        /// <summary>
        /// Shows the expression sprite named after the expression.
        /// </summary>
        public virtual void SetExpression(NpcExpression expression)
        {
            if (_expressionSprite == null)
            {
                return;
            }

            _expressionSprite.gameObject.SetActive(true);
            _expressionSprite.SetSprite(expression.ToString());
        }

        public abstract void SetSpeech(string speech);

        protected abstract void SetSide(bool isLeft);
    }
}
