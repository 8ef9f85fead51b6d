/*
 * Shows a champion's large icon as a scroll view item. Awake creates the icon view through a
 * factory and places it, so Init, which sets the icon from the champion, must run after Awake.
 */
namespace Minonix.Client.Gui.Views.New
{
    using UnityEngine;
    using JetBrains.Annotations;
    using global::Scripts.Factory;
    using Minonix.Client.Gui.Views.Champions;
    using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
    using Minonix.Client.Common.Models;

    /// <summary>
    /// This class is view for champion icon in scroll view
    /// </summary>
    public class ChampionRewardCardView : BaseScrollViewItem
    {
        [SerializeField, UsedImplicitly]
        private Transform _parenTransform;

        public GameChampion Champion { get; private set; }

        private BigChampionIconView _championIconView;

        public void Init(GameChampion champion)
        {
            Champion = champion;

            // A null champion is stored, but the icon is left as it was.
            if (champion == null)
            {
                return;
            }

            // Champions built from a unit are shown by FullIdentifier, and all others by
            // Identifier.
            if (!champion.IsFromUnit)
            {
                _championIconView.Init(champion.Identifier);
            }
            else
            {
                _championIconView.Init(champion.FullIdentifier);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            var championFactory = new ChampionFactory();
            _championIconView = championFactory.GetBigChampionIconView();
            // Falls back to this object's transform when no parent is assigned. Zero local
            // position and unit scale then seat the icon at that parent's origin.
            _championIconView.transform.SetParent(_parenTransform ?? transform);
            _championIconView.transform.localPosition = Vector3.zero;
            _championIconView.transform.localScale = Vector3.one;
        }
    }
}
