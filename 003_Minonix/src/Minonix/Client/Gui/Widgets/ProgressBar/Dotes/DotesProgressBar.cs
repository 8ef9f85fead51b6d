/*
 * Shows integer progress as a fixed set of dots. SetProgress turns every dot off, then activates
 * the first `progress` dots, optionally animated. A progress above the dot count lights all dots,
 * and zero or a negative value lights none. Init takes a count but does nothing with it.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.ProgressBar.Dotes
{
    public class DotesProgressBar : MonoBehaviour
    {
        [SerializeField]
        private ProgressDote[] _dotes;

        private void Awake()
        {
            DeactvateAll();
        }

        public void Init(int totalCount)
        {
        }

        public void SetProgress(int progress, bool withAnim = false)
        {
            DeactvateAll();

            for (var i = 0; i < _dotes.Length; i++)
            {
                if (i < progress)
                {
                    _dotes[i].SetActive(true, withAnim);
                }
            }
        }

        private void DeactvateAll()
        {
            for (var i = 0; i < _dotes.Length; i++)
            {
                _dotes[i].SetActive(false);
            }
        }
    }
}
