using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Battle
{
    /// <summary>
    /// One charge sphere per hand slot, placed under the slot's card.
    /// </summary>
    public class ChargeSpherePanel : MonoBehaviour
    {
        [SerializeField]
        private ChargeSphere _spherePrefab;

        private ChargeSphere[] _spheres = new ChargeSphere[0];

        public void Init(int count)
        {
            _spheres = new ChargeSphere[count];
            for (int i = 0; i < count; i++)
            {
                _spheres[i] = Instantiate(_spherePrefab);
                _spheres[i].transform.SetParent(transform, false);
                _spheres[i].gameObject.SetActive(false);
            }
        }

        public void SetPosition(int index, Vector3 localPosition)
        {
            _spheres[index].transform.localPosition = localPosition;
        }

        public void SetValue(int index, int value, bool delayed)
        {
            _spheres[index].SetValue(value, delayed);
        }

        public void Show(int index, int value, ColorType color)
        {
            _spheres[index].gameObject.SetActive(true);
            _spheres[index].SetColor(color.ToString().ToLower()[0]);
            _spheres[index].SetValue(value, false);
        }

        public void Hide(int index)
        {
            _spheres[index].gameObject.SetActive(false);
        }

        public ChargeSphere GetSphere(int index)
        {
            return _spheres[index];
        }

        public Vector3 GetSpherePos(int index)
        {
            return _spheres[index].transform.position;
        }
    }
}
