using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d
{
    /// <summary>
    /// Progress bar split into steps: it fills to the current step, with one delimiter shown
    /// between each two steps.
    /// </summary>
    public class HeroesProgressBarWithDelimetr : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIProgressBar _progressBar;

        [SerializeField]
        private GameObject[] _delimiters;

        public void Init(int currentStep, int totalSteps)
        {
            _progressBar.Value = totalSteps > 0 ? (float)currentStep / totalSteps : 0;
            for (int i = 0; i < _delimiters.Length; i++)
            {
                _delimiters[i].SetActive(i < totalSteps - 1);
            }
        }
    }
}
