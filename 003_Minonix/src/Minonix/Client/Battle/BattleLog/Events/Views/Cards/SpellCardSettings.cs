/*
 * Holds the Inspector-assigned references SpellCardView adds to the shared card settings: a
 * localized description text and a highlight sprite that SetDescriptionHighlight toggles.
 */
using System;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Cards
{
    [Serializable]
    public class SpellCardSettings
    {
        [SerializeField, UsedImplicitly]
        private LocalizedText _description;

        [SerializeField, UsedImplicitly]
        private tk2dBaseSprite _descriptionHighlight;

        public LocalizedText Description
        {
            get { return _description; }
        }

        public tk2dBaseSprite DescriptionHighlight
        {
            get { return _descriptionHighlight; }
        }
    }
}
