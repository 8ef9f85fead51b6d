using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Widgets.tk2d
{
    /// <summary>
    /// Progress bar with its value written next to it as a percentage.
    /// </summary>
    public class ProgressBarWithCounter : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIProgressBar _progressBar;

        [SerializeField]
        private Text _counter;

        public void SetValue(float value)
        {
            _progressBar.Value = value;
        }

        public void SetCount(int count)
        {
            _counter.text = count + "%";
        }
    }
}
