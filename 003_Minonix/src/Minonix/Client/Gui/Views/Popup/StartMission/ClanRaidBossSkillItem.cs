/*
 * Displays boss skills in a pooled scroll list. Each ClanRaidBossSkillItemData fills one
 * ClanRaidBossSkillItem with the skill's localized name, a background toggled by EvenCount and the
 * skill icon.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Model;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class ClanRaidBossSkillItem : BaseScrollViewPoolItem<ClanRaidBossSkillItemData>
    {
        [SerializeField] private tk2dSprite _skillSprite;
        [SerializeField] private LocalizedText _skillDesc;
        [SerializeField] private GameObject _bg;

        public override void Initialize(ClanRaidBossSkillItemData valueObject)
        {
            _skillDesc.UpdateValue(string.Format("skill_{0}_name", valueObject.Skill.Id));
            _bg.SetActive(valueObject.EvenCount);
            // With no IconId the sprite keeps its current image. If SetSprite fails, the error is
            // logged and the row still shows its name and background.
            if (valueObject.Skill.IconId != null)
            {
                try
                {
                    _skillSprite.SetSprite(valueObject.Skill.IconId);
                }
                catch (Exception)
                {
                    Debug.LogError("Not find image for Boss Skill IconId " + valueObject.Skill.IconId);
                }
            }
        }
    }

    /// <summary>
    /// A non-generic subclass, so the list can be added as a Unity component.
    /// </summary>
    public class ClanRaidBossSkillsList : BaseScrollViewWithPool<ClanRaidBossSkillItem, ClanRaidBossSkillItemData>
    {
    }

    public class ClanRaidBossSkillItemData
    {
        public Skill Skill { get; set; }
        /// <summary>
        /// When true, the row's background is shown.
        /// </summary>
        public bool EvenCount { get; set; }
    }
}
