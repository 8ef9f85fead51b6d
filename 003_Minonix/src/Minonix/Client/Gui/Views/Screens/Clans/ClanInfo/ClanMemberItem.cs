/*
 * Base row for a clan member list. Initialize stores the model and writes position, level, name
 * and PvP score, then picks a role label from Rights. Subclasses extend Initialize and use the two
 * protected sprite ids.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanInfo
{
    public abstract class ClanMemberItem : BaseScrollViewPoolItem<ClanMemberModel>
    {
        protected const int GreenSpriteId = 121;
        protected const int RedSpriteId = 1;

        [SerializeField]
        private UnityEngine.UI.Text _position;
        
        [SerializeField]
        private UnityEngine.UI.Text _level;
        
        [SerializeField]
        private UnityEngine.UI.Text _name;
        
        [SerializeField]
        private LocalizedText _member;
        
        [SerializeField]
        private UnityEngine.UI.Text _rank;

        /// <summary>
        /// Kept so click handlers can read the member behind a row; ClanInfoContent reads Rights
        /// and CharacterId from it.
        /// </summary>
        public ClanMemberModel ClanMemberModel { get; set; }

        public override void Initialize(ClanMemberModel valueObject)
        {
            ClanMemberModel = valueObject;
            
            _position.text = valueObject.Position.ToString();
            _level.text = valueObject.Level.ToString();
            // A null or empty name falls back to App.Instance.DefaultName.
            _name.text = string.IsNullOrEmpty(valueObject.Name) ? App.Instance.DefaultName: valueObject.Name;
            _rank.text = valueObject.PvpScore.ToString();

            // Leader gets the leader label and Officer gets the co-leader label. Every other
            // rights value shows the plain member label.
            if (valueObject.Rights == ClanRights.Leader)
            {
                _member.UpdateValue(LocalizedTextKey.ClanLeader);
            }
            else if (valueObject.Rights == ClanRights.Officer)
            {
                _member.UpdateValue(LocalizedTextKey.ClanCoLeader);
            }
            else
            {
                _member.UpdateValue(LocalizedTextKey.ClanMember);
            }
        }
    }
}
