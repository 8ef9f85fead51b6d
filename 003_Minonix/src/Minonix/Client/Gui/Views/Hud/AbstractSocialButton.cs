/*
 * Base for social network buttons on the HUD. It stores which network the button is for, and
 * declares login and logout hooks for subclasses to implement. It provides Show and Hide, which
 * animate the scale of the button's parent panel over a fixed duration with a Go tween.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Hud
{
    public abstract class AbstractSocialButton : tk2dUIItem
    {
        [SerializeField]
        protected SocialNetworkButtonType SocialNetworkButtonType;

        #region Private Members

        /// <summary>
        /// Duration in seconds for both the show and the hide animation.
        /// </summary>
        private const float ShowTime = 0.5f;

        #endregion
        
        /// <summary>
        /// Callback slot for a click on a given network. It is not invoked in this class.
        /// </summary>
        public Action<SocialNetworkButtonType> OnClickSocialButton { get; set; }


        #region Public Methods

        public abstract void OnLogout();
        public abstract void OnLoginSuccess();

        #endregion

        #region Protected

        /// <summary>
        /// Activates the parent panel, sets its scale to zero, and tweens it up to full size. Any
        /// running tween on the panel is killed first, so a hide that is still in progress cannot
        /// shrink it again.
        /// </summary>
        protected void Show()
        {
            transform.parent.gameObject.SetActive(true);

            var buttonPanel = transform.parent;
            buttonPanel.localScale = Vector3.zero;
            Go.killAllTweensWithTarget(buttonPanel);
            Go.to(buttonPanel, ShowTime,
                  new GoTweenConfig().scale(Vector3.one, false).setEaseType(GoEaseType.Linear));
        }

        /// <summary>
        /// The panel is activated first so that the tween runs from full scale, and it is
        /// deactivated only when the shrink completes. A later Show kills this tween, so its
        /// completion callback never runs.
        /// </summary>
        protected void Hide()
        {
            transform.parent.gameObject.SetActive(true);
            var buttonPanel = transform.parent;
            buttonPanel.localScale = Vector3.one;
            Go.killAllTweensWithTarget(buttonPanel);
            Go.to(buttonPanel, ShowTime, new GoTweenConfig()
                                             .scale(Vector3.zero, false)
                                             .setEaseType(GoEaseType.Linear)
                                             .onComplete((e) => transform.parent.gameObject.SetActive(false)));
        }

        #endregion
    }
}
