/*
 * Turns Unity mouse callbacks on a collider into four events, telling a short click from a long
 * press by timing the press. A release within HoldTime of the press raises ClickEvent. Holding the
 * button longer while over the object raises MouseOverEvent every frame. Hovering with the button
 * up raises MouseExtiEvent. While Interacteble is false, every callback returns at once.
 */
namespace Minonix.Client.Battle.Unit
{
    using System;
    using UnityEngine;

    public class UnitButton : MonoBehaviour
    {
        private const float HoldTime = 1f;

        private float _holdStartTime;
        private bool _interacteble;

        public event Action ClickEvent;

        public event Action MouseDownEvent;

        public event Action MouseOverEvent;

        public event Action MouseExtiEvent;

        public bool Interacteble
        {
            get { return this._interacteble; }
            set
            {
                if (!value)
                {
                    // Moving the start time to the lowest float makes any later interval huge.
                    // After re-enabling, a release therefore counts as a click only if a fresh
                    // press was recorded first.
                    this._holdStartTime = float.MinValue;
                }

                this._interacteble = value;
            }
        }

        private void OnMouseDown()
        {
            if (!this.Interacteble)
            {
                return;
            }

            this._holdStartTime = Time.realtimeSinceStartup;

            if (this.MouseDownEvent != null)
            {
                this.MouseDownEvent();
            }
        }

        private void OnMouseUpAsButton()
        {
            if (!this.Interacteble)
            {
                return;
            }

            // Example: a press at 10.0 and a release at 10.6 gives 0.6, which is a click. A
            // release at 11.2 gives 1.2, which is treated as a hold and dropped.
            var interval = Time.realtimeSinceStartup - this._holdStartTime;

            if (interval > HoldTime)
            {
                return;
            }

            if (this.ClickEvent != null)
            {
                this.ClickEvent();
            }
        }

        private void OnMouseOver()
        {
            if (!this.Interacteble)
            {
                return;
            }

            var interval = Time.realtimeSinceStartup - this._holdStartTime;

            // This is the long-press case: it fires only once the held left button has passed
            // HoldTime.
            if ((Input.GetMouseButton(0) && interval > HoldTime))
            {
                if (this.MouseOverEvent != null)
                {
                    this.MouseOverEvent();
                }
            }
            else if (!Input.GetMouseButton(0))
            {
                // Hovering with the button up is routed to the exit handler, so listeners get an
                // exit for every frame the pointer rests there.
                this.OnMouseExit();
            }
        }

        private void OnMouseExit()
        {
            if (!this.Interacteble)
            {
                return;
            }

            if (this.MouseExtiEvent != null)
            {
                this.MouseExtiEvent();
            }
        }
    }
}
