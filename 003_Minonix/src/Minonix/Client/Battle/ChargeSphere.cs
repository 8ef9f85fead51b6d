using UnityEngine;

namespace Minonix.Client.Battle
{
    /// <summary>
    /// Sphere under a hand card showing how much mana the card still needs. A new value can wait
    /// until UpdateSphere shows it, e.g. when a charge traveler arrives.
    /// </summary>
    public class ChargeSphere : MonoBehaviour
    {
        [SerializeField]
        private tk2dBaseSprite _sprite;

        [SerializeField]
        private tk2dTextMesh _text;

        public int Value { get; private set; }

        public void SetColor(char colorChar)
        {
            _sprite.SetSprite("new_mana_" + colorChar);
        }

        public void SetValue(int value, bool delayed)
        {
            Value = value;
            if (!delayed)
            {
                UpdateSphere();
            }
        }

        public void UpdateSphere()
        {
            _text.text = Value.ToString();
            _text.Commit();
        }
    }
}
