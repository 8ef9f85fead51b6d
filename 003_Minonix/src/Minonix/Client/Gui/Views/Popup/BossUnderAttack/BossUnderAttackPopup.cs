/*
 * Fills the boss-under-attack popup's description with the attacking player's name and the boss
 * name. The name is taken from the social model's cache when present. Otherwise it is fetched from
 * the server and cached, falling back to the app's default name if the fetch fails. In the fetch
 * case the text is set only when a callback arrives.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Network;
using Minonix.Client.SmartLocalizationHelpers;
using Motor.Protocol.Statistics;
using Motor.Shared;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BossUnderAttack
{
    public class BossUnderAttackPopup : HeroesPopup<BossUnderAttackPopupVo>
    {
        [UnityEngine.SerializeField] private LocalizedText _descText;

        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        [Inject]
        public IServerStatistics ServerStatistics { get; set; }

        [Inject]
        public IApp App { get; set; }

        protected override void Init()
        {
            // A cache hit fills the text at once, without a server request.
            if (SocialNetworkModel.CharacterInfos.ContainsKey(Data.PlayerId))
            {
                var playerInfo = SocialNetworkModel.CharacterInfos[Data.PlayerId];

                _descText.UpdateValue(LocalizedTextKey.BossUnderAttackPopupDesc, playerInfo.Name, Data.BossName);
            }
            else
            {
                ServerStatistics.GetCharacterInfo(Data.PlayerId, 
                    characterInfo =>
                    {
                        // The fetched info is cached, so the next popup for this player skips the
                        // request.
                        SocialNetworkModel.AddCharacterInfo(Data.PlayerId, characterInfo);
                        _descText.UpdateValue(LocalizedTextKey.BossUnderAttackPopupDesc, characterInfo.Name, Data.BossName);
                    },
                    info =>
                    {
                        // On failure the default name is used, so the description is still filled
                        // in.
                        _descText.UpdateValue(LocalizedTextKey.BossUnderAttackPopupDesc, App.DefaultName, Data.BossName);
                    }
                    );
            }
        }
    }

    public class BossUnderAttackPopupVo : IValueObject
    {
        public string Name { get; set; }

        public bool IsDebug { get;set; }

        public ObjectId PlayerId { get; set; }

        public string BossName { get; set; }
    }
}
