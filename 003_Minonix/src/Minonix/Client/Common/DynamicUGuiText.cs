/*
 * Connects the shared dynamic-text base to a uGUI Text on the same game object, which
 * RequireComponent guarantees. Text set through SetText and the Color property both go straight to
 * that component.
 */
using UnityEngine;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Simple wrapper of <see cref="BaseDynamicText"/> for uGUI text.
    /// </summary>
    [AddComponentMenu("Minonix/Common/Dynamic uGui Text")]   
    [RequireComponent(typeof(UnityEngine.UI.Text))]
    public class DynamicUGuiText : BaseDynamicText
    {
        private UnityEngine.UI.Text _textMesh;

        public UnityEngine.UI.Text TextMesh
        {
            get
            {
                // Looked up on first access and cached for later calls.
                return _textMesh ?? (_textMesh = GetComponent<UnityEngine.UI.Text>());
            }
        }

        public override Color Color
        {
            get
            {
                return TextMesh.color;
            }
            set
            {
                TextMesh.color = value;
            }
        }

        protected override void SetText(string text)
        {
            TextMesh.text = text;
        }
    }
}
