using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Views.Screens.Clans.ClanInfo;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
	/// <summary>
	/// The clans screen container. It creates the four clan sub-views from prefabs and registers
	/// each one as a layout item snapped on all four sides, so each stretches with this screen's
	/// tk2dUILayout. ClanBadgeScreenModel carries the badge and a go-back callback to the badge
	/// view.
	/// </summary>
	public class BaseClansScreenView : BaseScreenView
	{
		private tk2dUILayout _uiLayout;

		public override string GetTitle() {
			return "Clans";
		}

		protected override void Awake()
		{
			// The layout is fetched before base.Awake, because the CreateView override adds to it
			// and must not find it null.
			_uiLayout = GetComponent<tk2dUILayout>();
			base.Awake();
		}

		protected override void CreateViews() {
			CreateView<ClansScreenView>("UI/View/Clans/ClansScreen.prefab");
			CreateView<ClanInfoView>("UI/View/Clans/ClanInfoView.prefab");
			CreateView<ClanBadgeScreenView>("UI/View/Clans/ClanBadgeScreen.prefab");
			CreateView<ClanSettingsScreenView>("UI/View/Clans/ClanSettingsScreen.prefab");

			// The stretcher is added after all four views are registered.
			gameObject.AddComponent<tk2dUILayoutStretcher>();
		}

		protected override T CreateView<T>(string path)
		{
			var view = base.CreateView<T>(path);
			
			_uiLayout.layoutItems.Add(new tk2dUILayoutItem
			{
				gameObj = view.gameObject, 
				layout = view.GetComponent<tk2dUILayout>(),
				snapLeft = true,
				snapRight = true,
				snapBottom = true,
				snapTop = true
			});

			return view;
		}
	}
	
	public class ClanBadgeScreenModel
	{
		public readonly Views.ClanBadges.Badge Badge;
		public readonly System.Action<Views.ClanBadges.Badge> GoBackAction;
		public readonly bool ChangeBadge;

		/// <summary>
		/// ChangeBadge is false unless the caller passes true.
		/// </summary>
		public ClanBadgeScreenModel(Views.ClanBadges.Badge badge, System.Action<Views.ClanBadges.Badge> goBackAction,
			bool changeBadge = false)
		{
			Badge = badge;
			GoBackAction = goBackAction;
			ChangeBadge = changeBadge;
		}
	}
}
