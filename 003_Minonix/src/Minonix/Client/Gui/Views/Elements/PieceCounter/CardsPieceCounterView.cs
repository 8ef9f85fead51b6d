/*
 * Shows collection progress as a percentage: a circular bar plus "current / 100" texts. Both
 * methods convert a 0–100 integer into a 0–1 bar fraction. They differ in how the text is written,
 * or whether it is shown at all.
 */
using Minonix.Client.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Elements.PieceCounter
{
    public class CardsPieceCounterView : MonoBehaviour
    {
        [SerializeField]
        private PieceCounterProgressBar _pieceCounterProgressBar;
        [SerializeField]
        private DynamicUGuiText _currentPercent;
        [SerializeField]
        private Text _totalPercent;
        [SerializeField]
        private GameObject _textsGameObject;

        #region Public Methods

        /// <summary>
        /// With withText false the text object is hidden and the labels are left unchanged. The bar
        /// is always updated.
        /// </summary>
        public void SetPercent(int percent, bool withText = true)
        {
            _textsGameObject.SetActive(withText);
            // Integer percent is mapped to a fraction; for example 45 becomes 0.45.
            _pieceCounterProgressBar.SetProgress(percent / 100f);
            if (withText)
            {                
                _currentPercent.Value = percent;
                _totalPercent.text = "100";
            }
        }

        /// <summary>
        /// Always shows the texts. animateText chooses between setting the DynamicUGuiText Value
        /// and writing the final number straight into its TextMesh.
        /// </summary>
        public void SetPercentWithText(int percent, bool animateText)
        {
            _textsGameObject.SetActive(true);
            _pieceCounterProgressBar.SetProgress(percent / 100f);
            if (animateText)
            {
                _currentPercent.Value = percent;
            }
            else
            {
                _currentPercent.TextMesh.text = percent.ToString();
            }

            _totalPercent.text = "100";
        }

        #endregion
    }
}
