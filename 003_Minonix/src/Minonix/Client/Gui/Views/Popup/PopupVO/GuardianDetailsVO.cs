/*
 * Value object bundling a game unit with attack and health values, an upgrade-permission flag and
 * a hide callback, alongside the IValueObject members.
 */
using System;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class GuardianDetailsVO : IValueObject
    {
        public GameUnit GameUnit;
        public int Atk;
        public int Hp;
        public Action OnHideAction;
        public bool IsCanUpgrade;

        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
