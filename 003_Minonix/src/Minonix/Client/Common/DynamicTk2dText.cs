/*
 * Connects the shared dynamic-text base to a tk2d text mesh on the same game object, which
 * RequireComponent guarantees. Text set through SetText and the Color property both go straight to
 * that mesh.
 */
using SmartLocalization;
using UnityEngine;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Simple wrapper of <see cref="BaseDynamicText"/> for tk2d text mesh.
    /// </summary>
    [AddComponentMenu("Minonix/Common/Dynamic 2D Tookit Text")]
    [RequireComponent(typeof(tk2dTextMesh))]
    public class DynamicTk2dText : BaseDynamicText
    {
        private tk2dTextMesh _textMesh;

        public tk2dTextMesh TextMesh
        {
            get
            {
                // Looked up on first access and cached for later calls.
                return _textMesh ?? (_textMesh = GetComponent<tk2dTextMesh>());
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
