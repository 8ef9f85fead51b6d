/*
 * Shows the result of a clan name check in the create-clan form: a localized message plus a
 * warning icon. SetStatus maps each name check status to a message, with the minimum title length
 * as its argument where a key uses one. SetAlreadyInUseStatus reports a name that is already taken
 * and always shows the icon.
 */
using System;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Model.Extensions;
using Motor.Protocol.Statistics;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ClanNameCheckStatusView : MonoBehaviour
    {
        private const string EmptyStatusKey = "window_clans_createTab_clanNameInput_checkStatus_empty";
        private const string InvalidLengthStatusKey = "window_clans_createTab_clanNameInput_checkStatus_invalidLength";
        private const string AlreadyInUseStatusKey = "window_clans_createTab_clanNameInput_checkStatus_alreadyInUse";

        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _text;
        
        [SerializeField]
        [UsedImplicitly]
        private tk2dBaseSprite _negativeStatusIcon;

        public void SetStatus(NamingExtensions.NameCheckStatus status)
        {
            // Every status but None and Ok shows the warning icon.
            _negativeStatusIcon.gameObject.SetActive( status != NamingExtensions.NameCheckStatus.None && status != NamingExtensions.NameCheckStatus.Ok);
            
            switch (status)
            {
                // None and Ok both clear the text.
                case NamingExtensions.NameCheckStatus.None:
                    _text.SetText(string.Empty);
                    break;
                
                case NamingExtensions.NameCheckStatus.Empty:
                    // The empty-name message gets TitleMinLength as its argument.
                    _text.UpdateValue(EmptyStatusKey, App.Instance.Settings.ClanSettings.TitleMinLength);
                    break;
                
                // Both length failures share one message, and it is given TitleMinLength.
                case NamingExtensions.NameCheckStatus.MaxLength:
                case NamingExtensions.NameCheckStatus.MinLength:
                    _text.UpdateValue(InvalidLengthStatusKey,  App.Instance.Settings.ClanSettings.TitleMinLength);
                    break;

                case NamingExtensions.NameCheckStatus.Ok:
                    _text.SetText(string.Empty);
                    break;
                    
                // Any status value not listed above throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

        /// <summary>
        /// Used apart from SetStatus; it forces the icon on whatever status was shown before.
        /// </summary>
        public void SetAlreadyInUseStatus()
        {
            _negativeStatusIcon.gameObject.SetActive(true);
            _text.UpdateValue(AlreadyInUseStatusKey);
        }
    }
}
