/*
 * Builds pop-up view objects from IFindElementIn data. Each model type maps to a prefab path and
 * to a build method. GetFindItTransform dispatches on the argument's runtime type to its build
 * method. That method calls GetView to load the prefab, make a new instance and fetch its view
 * component, then initializes the view with the data and returns its transform. GetQuest
 * separately loads and instantiates a world-map quest prefab chosen by campaign and quest order.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Minonix.Client.Gui.Views.New.FindIt.FindInMission;
using Minonix.Client.Gui.Views.New.FindIt.FindInPvp;
using Minonix.Client.Gui.Views.New.FindIt.FindInPvpChest;
using Minonix.Client.Gui.Views.New.FindIt.FindInQuest;
using Minonix.Client.Map;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.FindIt
{
    /// <summary>
    /// Фабрика, создает готовый объект из <see cref="IFindElementIn"/>, для отображения всплывающей кнопки.
    /// </summary>
    public sealed class FindElementFactory
    {
        /// <summary>
        /// Filled with the campaign Identifier and the quest Order plus one. Campaign 2 with Order
        /// 0 gives "WorldMap/Campaign_2/Quests/Quest_1.prefab".
        /// </summary>
        private const string QuestPrefabPath = "WorldMap/Campaign_{0}/Quests/Quest_{1}.prefab";
        /// <summary>
        /// Keyed by model type. Each type with a builder needs an entry here, or GetView throws.
        /// </summary>
        private readonly Dictionary<Type, string> _paths;
        /// <summary>
        /// Keyed by the exact runtime type of the data object. An unregistered type makes
        /// GetFindItTransform throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Type, Func<IFindElementIn, Transform>> _buildMaping;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public FindElementFactory()
        {
            _paths = new Dictionary<Type, string>
            {
                {typeof (FindElementInMission), "UI/View/FindIt/FindElementInMissionView.prefab"},
                {typeof (FindElementInPvp), "UI/View/FindIt/FindElementInPvpView.prefab"},
                {typeof (FindElementInPvpChest), "UI/View/FindIt/FindElementInPvpChestView.prefab"},
                {typeof (FindElementInQuest), "UI/View/FindIt/FindElementInQuestView.prefab"}
            };

            _buildMaping = new Dictionary<Type, Func<IFindElementIn, Transform>>
            {
                {typeof (FindElementInPvp), BuildFindInPvp},
                {typeof (FindElementInPvpChest), BuildFindInPvpChest},
                {typeof (FindElementInMission), BuildFindInMission},
                {typeof (FindElementInQuest), BuildFindInQuest}
            };
        }

        /// <summary>
        /// Просто Берет готовый префаб указанного типа, больше ничего не делает.
        /// </summary>
        /// <typeparam name="TView">Тип View в который нужно инициализировать префаб.</typeparam>
        /// <typeparam name="TModel">Тип Model в котором содержатся исходные данные для <typeparamref name="TView"/>.</typeparam>
        /// <exception cref="System.NullReferenceException"></exception>
        /// <returns>GameObject с указанным типом.</returns>
        public TView GetView<TView, TModel>() where TView : FindInView<TModel> where TModel : IFindElementIn
        {
            string path;

            // The path is chosen by the model type, not the view type. A missing mapping, a
            // missing asset and a missing component each raise NullReferenceException with their
            // own message.
            if (!_paths.TryGetValue(typeof(TModel), out path))
                throw new NullReferenceException(string.Format("Prefab path for {0} is null.", typeof(TModel)));

            var prefab = HeroesAssetManager.Instance.GetAsset<GameObject>(path);

            if(prefab == null)
                throw new NullReferenceException(string.Format("Prefab for {0} is null.", typeof(TModel)));

            // Each call creates a new scene object, which the caller then owns.
            var gObject = UnityEngine.Object.Instantiate(prefab);
            TView component = gObject.GetComponent<TView>();

            if(component == null)
                throw new NullReferenceException(string.Format("Game object doesn't contain {0}.", typeof(TView)));

            return component;
        }

        /// <summary>
        /// Из определенной Castable в Factory можно сделать юнити-объект,
        /// возвращает трансформ юнити-объекта
        /// </summary>
        /// <param name="findChampionIn"> Displayed Information </param>
        /// <returns></returns>
        public Transform GetFindItTransform(IFindElementIn findChampionIn)
        {
            // The indexer throws for types without a builder, and a null argument fails at
            // GetType.
            return _buildMaping[findChampionIn.GetType()](findChampionIn);
        }

        /// <summary>
        /// Просто Берет готовый префаб квеста, больше ничего не делает.
        /// </summary>
        /// <param name="campaign">Кампания квеста.</param>
        /// <param name="quest">Квест.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        /// <returns>Готовый префаб.</returns>
        public WorldMapQuest GetQuest(Campaign campaign, Quest quest)
        {
            // Order is shifted by one, so quest files are numbered from one.
            var path = string.Format(QuestPrefabPath,
                    campaign.Identifier,
                    quest.Order + 1);

            var prefab = HeroesAssetManager.Instance.GetAsset<WorldMapQuest>(path);

            if(prefab == null)
                throw new NullReferenceException("Quest prefav is null.");

            var worldMapQuest = HeroesAssetManager.Instantiate(prefab);
            // Each returned quest is set to 0.75 of unit scale, replacing whatever local scale the
            // prefab had.
            worldMapQuest.transform.localScale = Vector3.one * 0.75f;

            return worldMapQuest;
        }
        #region Device

        private Transform BuildFindInPvp(IFindElementIn findElementIn)
        {
            var view = GetView<FindInPvpView, FindElementInPvp>();

            // The dictionary dispatch by exact type means the as-cast here always sees a
            // FindElementInPvp.
            view.Initialize(findElementIn as FindElementInPvp);

            return view.transform;
        }

        private Transform BuildFindInPvpChest(IFindElementIn findElementIn)
        {
            var view = GetView<FindInPvpChestView, FindElementInPvpChest>();

            view.Initialize(findElementIn as FindElementInPvpChest);

            return view.transform;
        }

        private Transform BuildFindInMission(IFindElementIn findElementIn)
        {
            var view = GetView<FindInMissionView, FindElementInMission>();

            view.Initialize(findElementIn as FindElementInMission);

            return view.transform;
        }

        private Transform BuildFindInQuest(IFindElementIn findElementIn)
        {
            var view = GetView<FindInQuestView, FindElementInQuest>();

            view.Initialize(findElementIn as FindElementInQuest);

            return view.transform;
        }
        #endregion
    }
}
