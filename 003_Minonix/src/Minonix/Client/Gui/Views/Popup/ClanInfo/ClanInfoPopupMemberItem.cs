/*
 * Member row used inside the clan info popup; it adds no behaviour of its own and passes the model
 * straight to ClanMemberItem.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.Screens.Clans.ClanInfo;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.ClanInfo
{
    public class ClanInfoPopupMemberItem : ClanMemberItem
    {
        public override void Initialize(ClanMemberModel valueObject)
        {
            base.Initialize(valueObject);
        }
    }
}
