/*
 * Base class for hints that drive a shared finger controller. Subclasses set up a finger behavior
 * in Show and stop it in Hide.
 */
using Minonix.Client.Hints.Finger;

namespace Minonix.Client.Hints
{
    public abstract class HintView
    {
        protected readonly IFingerController Finger;

        public abstract void Show();
        public abstract void Hide();

        protected HintView(IFingerController finger)
        {
            Finger = finger;
        }
    }
}
