/*
 * Turns battle-log event models into their views. Each supported model type maps to a creator that
 * loads the matching view prefab, instantiates it once, and reuses that instance for later events
 * of the same kind. GetView finds the creator by the model's runtime type. CreateView caches by
 * view type and calls Init with the model every time, so one view object shows only the latest
 * event of its kind. Unmapped model types are logged and yield null.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.BattleLog.Events.Models;
using Minonix.Client.Common;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    using Type = System.Type;

    public class EventViewFactory
    {
        private const string ViewsPath = "DefaultResources/Prefabs/Battle/BattleLog/EventViews/";

        /// <summary>
        /// Entries are keyed by exact runtime type, so a subclass of a mapped model finds no entry.
        /// </summary>
        private readonly Dictionary<Type, Func<IEventModel, IEventView>> _creators;
        private readonly Dictionary<Type, IEventView> _cache;

        public EventViewFactory()
        {
            _creators =
                new Dictionary<Type, Func<IEventModel, IEventView>>
                {
                    { typeof(MatchEventModel), model => CreateView<MatchEventView, MatchEventModel>(model as MatchEventModel) },
                    { typeof(UnitResolvedEventModel), model => CreateView<UnitResolvedEventView, UnitResolvedEventModel>(model as UnitResolvedEventModel) },
                    { typeof(SpellResolvedEventModel), model => CreateView<SpellResolvedEventView, SpellResolvedEventModel>(model as SpellResolvedEventModel) },
                    { typeof(SkillResolvedEventModel), model => CreateView<SkillResolvedEventView, SkillResolvedEventModel>(model as SkillResolvedEventModel) }
                };

            _cache = new Dictionary<Type, IEventView>();
        }

        public IEventView GetView<TModel>(TModel eventModel)
            where TModel : IEventModel
        {
            // GetType is used rather than typeof(TModel), so a model passed as IEventModel still
            // finds its concrete entry. A null eventModel throws here.
            Type type = eventModel.GetType();
            Func<IEventModel, IEventView> creator;

            if (!_creators.TryGetValue(type, out creator))
            {
                LogService.Error(this, LogType.BattleLog, "mapping log event model type '{0}' to view not found", type.Name);

                return null;
            }

            IEventView view = creator.Invoke(eventModel);

            return view;
        }

        private TView CreateView<TView, TModel>(TModel model)
            where TView : BaseEventView<TModel>
            where TModel : IEventModel
        {
            TView view;

            IEventView cachedView;

            // A hit reuses the single instance kept for this view type, so this factory holds at
            // most one live view per type.
            if (_cache.TryGetValue(typeof(TView), out cachedView) && (cachedView as TView) != null)
            {
                view = cachedView as TView;
            }
            else
            {
                // The prefab path comes from the view class name; for example, MatchEventView
                // loads ".../EventViews/MatchEventView.prefab". Prefab files must therefore match
                // their class names.
                string path = ViewsPath + typeof(TView).Name + ".prefab";
                GameObject prefab = HeroesAssetManager.Instance.GetAsset<GameObject>(path);
                GameObject viewGameObject = UnityEngine.Object.Instantiate(prefab);
                // Copying the prefab name back drops the "(Clone)" suffix that Instantiate
                // appends.
                viewGameObject.name = prefab.name;

                // This is null if the prefab has no TView component. That null is still cached,
                // and Init is skipped below.
                view = viewGameObject.GetComponent<TView>();

                // Runs only when the cached entry is absent or null-equal; the indexer adds a new
                // entry or replaces a destroyed view's entry.
                _cache[typeof(TView)] = view;
            }

            if (view != null)
            {
                // Init runs on every call, for reused and new views alike, so the view shows the
                // model just passed.
                view.Init(model);
            }

            return view;
        }
    }
}
