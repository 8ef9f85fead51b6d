using System;
using System.Collections.Generic;
using UnityEngine;

namespace Minonix.Client.Dialogues
{
    /// <summary>
    /// A tutorial dialogue asset (Resources/Dialogues/...): its presentation mode and its frames in
    /// order, each a line of one character.
    /// </summary>
    public class Dialogue : ScriptableObject
    {
        [Serializable]
        public class Frame
        {
            public Character Character;
            public NpcExpression Expression;
            public bool IsLeftSide;
            /// <summary>
            /// Localization key of the line.
            /// </summary>
            public string Speech;
        }

        public DialogueMode Mode;

        public List<Frame> Frames = new List<Frame>();
    }
}
