/*
 * Map component that holds a background sprite renderer plus campaign and quest ids set from code,
 * with the ids hidden in the inspector.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
    public class Island : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer _background;

        public SpriteRenderer Background
        {
            get { return _background; }
            set { _background = value; }
        }

        [HideInInspector]
        public int CampaignId;

        [HideInInspector]
        public int QuestId;
    }
}
