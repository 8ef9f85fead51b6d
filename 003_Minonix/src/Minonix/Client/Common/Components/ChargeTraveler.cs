using System;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Common.Components
{
    /// <summary>
    /// A charge of one colour that flies from the matched stones to its target, calls back on
    /// arrival and removes itself.
    /// </summary>
    public class ChargeTraveler : MonoBehaviour
    {
        [SerializeField]
        private float _flyTime = 0.5f;

        public ColorType Color { get; private set; }

        public void Init(ColorType color, Vector3 toPosition, Action onArrived)
        {
            Color = color;
            Go.to(transform, _flyTime, new GoTweenConfig().position(toPosition))
                .setOnCompleteHandler(tween =>
                {
                    if (onArrived != null) onArrived();
                    Destroy(gameObject);
                });
        }
    }
}
