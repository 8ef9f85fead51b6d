/*
 * A stone's visual, initialized with color and type, exposing its Unity object and a debug text.
 */
using Minonix.Client.Common;

namespace Minonix.Client.Battle.StoneBoard
{
    public interface IStoneView : IView
    {
        StoneColor Color { get; }

        void Init(StoneColor color, StoneType type);

        void SetDebugText(string text);

        UnityEngine.GameObject gameObject { get; }
    }
}
