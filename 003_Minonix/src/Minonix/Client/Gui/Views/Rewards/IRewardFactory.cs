/*
 * Produces a reward view of any requested type, which must derive from Unity Component.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views.Rewards
{
    public interface IRewardFactory
    {
        T GetRewardView<T>() where T : Component;
    }
}
