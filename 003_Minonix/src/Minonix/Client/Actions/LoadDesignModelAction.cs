/*
 * Downloads a JSON design model, deserializes it with type names limited to an allowed set, and
 * copies its parts into App.Instance.Settings before completing the queued action. OnExecute
 * starts a DownloadFileClient and forwards its progress to the action. The success callback
 * deserializes the text and runs ProcessDesignModel. The failure callback logs the error and
 * offers OnExecute again through the loading error popup. The nested binder decides which $type
 * names in the JSON may become .NET types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Utils.ActionQueue;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Extensions.AssetBundles;
using Extensions.AssetBundlesApi.Loader.Data;
using HeroesOfPuzzleStone;
using Motor.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Statics;
using Minonix.Client.Common.Models;
using Motor.Model.Bot;
using System.Runtime.Serialization.Formatters;

namespace Minonix.Client.Actions
{
    public class LoadDesignModelAction : Minonix.Client.Utils.ActionQueue.Action
    {
        private readonly LoadFileConfig _fileConfig;

        private IHttpClient _client;

        public LoadDesignModelAction()
            : this(string.Empty, string.Empty, null, null)
        {
        }

        public LoadDesignModelAction(string url, string hash, Action<float> progressChanged, Action<object> completed)
            : base(progressChanged)
        {
            _fileConfig = new LoadFileConfig
            {
                Url = url,
                MemoryHash = hash,
                UnpackExtension = "json"
            };

            CompleteEvent += completed;
        }

        protected override void OnExecute()
        {
            // A retry from the error popup calls OnExecute again; detaching the previous client's
            // progress handler keeps its reports from reaching this action alongside the new
            // client's.
            if (_client != null)
            {
                _client.ProgressChangedEventHandler -= OnClientProgressChanged;
            }

            _client = new DownloadFileClient(_fileConfig, OnLoadSucceed, OnLoadFailed);
            _client.ProgressChangedEventHandler += OnClientProgressChanged;
            _client.Load();
        }

        /// <summary>
        /// Reports full progress on completion, so the progress ends at 1.0 even when the download
        /// reported less or the empty-text path skipped it.
        /// </summary>
        protected override void OnComplete()
        {
            OnProgressChanged(1.0f);
        }

        private void OnClientProgressChanged(IHttpClient client, float progress)
        {
            OnProgressChanged(progress);
        }

        private void OnLoadSucceed(IHttpClient client, DownloadFileInfo fileInfo)
        {
            // An empty download completes the action without touching Settings, so all previously
            // stored values stay in place.
            if (string.IsNullOrEmpty(fileInfo.Text))
            {
                Complete();
                return;
            }

            // TypeNameHandling.All lets $type entries in the JSON choose concrete types; the
            // binder below throws for any type outside its allowed set, which aborts
            // deserialization.
            var serviceModelSerializationSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
                Binder = new DesignModelSerializationBinder()
            };

            // A binder rejection or malformed JSON throws here, and the exception leaves this
            // callback before ProcessDesignModel and Complete run.
            var designModel = JsonConvert.DeserializeObject<DesignModel>(fileInfo.Text, serviceModelSerializationSettings);
            ProcessDesignModel(designModel, fileInfo.Hash);
        }

        private void ProcessDesignModel(DesignModel designModel, string hash)
        {
            App app = App.Instance;
            ISettings settings = app.Settings;
            // The hash comes from the downloaded file info, not from the constructor argument.
            settings.Hash = hash;
            settings.BaseWeightsSettings = designModel.BaseWeightsSettings;
            settings.FactorsSettings = designModel.FactorsSettings;
            settings.GameSettings = designModel.GameSettings;
            settings.ClanSettings = designModel.ClanSettings;
            settings.ClanBossSettings = designModel.ClanBossSettings;

            // A missing BossSettings is logged and leaves the previous Settings.BossSettings
            // unchanged; otherwise it is wrapped in the client-side BossSettings type.
            if (designModel.BossSettings == null)
            {
                LogService.Error(this, LogType.Loading, "UI design model load, Boss Settings is null");
            }
            else
            {
                settings.BossSettings = new Core.BossSettings.BossSettings(designModel.BossSettings);
            }
            settings.Languages = designModel.Languages;
            settings.BaseUnits = designModel.Units;
            foreach (var unitPair in settings.BaseUnits)
            {
                // Evolve steps are put in ascending Order, e.g. orders 3, 1, 2 become 1, 2, 3, so
                // list position matches Order.
                unitPair.Value.Evolves.Sort((m1, m2) => m1.Order.CompareTo(m2.Order));
            }
            settings.BaseChampions = designModel.Champions;
            // Spells, skills and artifacts are cleared and refilled keyed by Id, so a reload
            // replaces rather than merges entries; a null source list leaves the collection empty.
            settings.BaseSpells.Clear();
            if (designModel.Spells != null)
            {
                foreach (var spell in designModel.Spells)
                {
                    spell.Evolves.Sort((m1, m2) => m1.Order.CompareTo(m2.Order));
                    settings.BaseSpells.Add(spell.Id, spell);
                }
            }
            settings.BaseSkills.Clear();
            if (designModel.Skills != null)
            {
                foreach (var skill in designModel.Skills)
                {
                    settings.BaseSkills.Add(skill.Id, skill);
                }
            }
            settings.EvolveCosts = designModel.EvolveCosts;
            // ToDictionary throws on a duplicate Id; a null MarketPacks or BotBehaviors yields
            // null rather than an empty dictionary.
            settings.Payments = designModel.MarketPacks?.ToDictionary(x => x.Id, x => x);
            settings.BotBehaviors = designModel.BotBehaviors?.ToDictionary(b=>b.Id,b=>b);

            if (designModel.Campaigns != null)
            {
                // Only the linear chain starting at GameSettings.FirstCampaignId is kept: the walk
                // follows CampaignIdsToOpen while it holds exactly one id. E.g. 1 opens [2], 2
                // opens [3], 3 opens [4, 5] gives campaigns 1, 2, 3. A chain that returned to an
                // already added id would make Add throw.
                Dictionary<int, Campaign> campaignModels = new Dictionary<int, Campaign>();

                Campaign firstCampaign = designModel.Campaigns[designModel.GameSettings.FirstCampaignId];
                campaignModels.Add(designModel.GameSettings.FirstCampaignId, firstCampaign);

                while (firstCampaign.CampaignIdsToOpen != null && firstCampaign.CampaignIdsToOpen.Count == 1)
                {
                    int nextCampaignId = firstCampaign.CampaignIdsToOpen[0];
                    firstCampaign = designModel.Campaigns[nextCampaignId];
                    campaignModels.Add(nextCampaignId, firstCampaign);
                }

                settings.CampaignSettings.Campaigns = campaignModels;
            }
            settings.CampaignSettings.Missions = designModel.Missions;
            settings.BaseArtifacts.Clear();
            if (designModel.Artifacts != null)
            {
                foreach (var artifact in designModel.Artifacts)
                {
                    settings.BaseArtifacts.Add(artifact.Id, artifact);
                }
            }

            settings.PvpSettings = designModel.PvpSettings;
            settings.DailyRewards = designModel.DailyRewards;

            if (designModel.PvpLeagues != null)
            {
                settings.PvpLeagues = new List<HeroesPvpLeague>();
                for (int i = 0; i < designModel.PvpLeagues.Count; ++i)
                {
                    // Each league gets its list index as second argument, so the order in the
                    // design model is carried into HeroesPvpLeague.
                    settings.PvpLeagues.Add(new HeroesPvpLeague(designModel.PvpLeagues[i], i));
                }
            }
            else
            {
                LogService.Error(this, LogType.Loading, "UI design model load, pvp leagues is null");
            }

            settings.RateUsPeriods = designModel.RateUsPeriods
                                                .OrderBy(period => period.Type)
                                                .ThenBy(period => period.Period)
                                                .ToList();

            // A null value here is logged and leaves the earlier Settings value in place, unlike
            // TutorialSettings below, which is assigned as given.
            if (designModel.ChampionSlotCostList == null)
            {
                LogService.Error(this, LogType.Loading, "UI design model load, ChampionSlotCostList is null");
            }
            else
            {
                settings.ChampionSlotCostList = designModel.ChampionSlotCostList;
            }

            if (designModel.UserProgressSettings == null)
            {
                LogService.Error(this, LogType.Loading, "UI design model load, UserProgressSettings is null");
            }
            else
            {
                settings.UserProgressSettings = designModel.UserProgressSettings;
            }

            settings.TutorialSettings = designModel.TutorialSettings;
            
            if (settings.TutorialSettings.EvolveUnit == null)
            {
                LogService.Error(this, LogType.Loading, "UI design model load, TutorialSettings EvolveUnit is null");
            }

            Complete();
        }

        private void OnLoadFailed(IHttpClient client, string localization)
        {
            LogService.Log(this, LogType.Loading, "UI design model load failed: ", localization);
            // OnExecute is handed to the popup as the retry action; a retry builds a new client
            // from the same config.
            GlobalErrorHandler.ShowLoadingErrorPopup(OnExecute);
        }

        /// <summary>
        /// Resolves each JSON type name through the default binder and throws
        /// JsonSerializationException when the name does not resolve or IsAllowed rejects the type.
        /// </summary>
        private class DesignModelSerializationBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (type == null || !IsAllowed(type))
                {
                    throw new JsonSerializationException("Type is not allowed in design model: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type, and generics by every type argument plus
            /// the open definition. E.g. Dictionary&lt;int, string[]&gt; passes: int is primitive,
            /// string[] reduces to string, and Dictionary&lt;,&gt; lies in
            /// System.Collections.Generic. Nullable&lt;T&gt; passes because its open definition
            /// matches typeof(Nullable&lt;&gt;).
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    if (!type.GetGenericArguments().All(IsAllowed))
                    {
                        return false;
                    }
                    type = type.GetGenericTypeDefinition();
                }
                return type.Assembly == typeof(DesignModel).Assembly
                       || type.Assembly == typeof(global::Motor.Protocol.Messages.GameItem).Assembly
                       || type.IsPrimitive
                       || type.IsEnum
                       || type == typeof(string)
                       || type == typeof(decimal)
                       || type == typeof(DateTime)
                       || type == typeof(TimeSpan)
                       || type == typeof(Guid)
                       || type == typeof(Nullable<>)
                       || type.Namespace == "System.Collections.Generic";
            }
        }
    }
}
