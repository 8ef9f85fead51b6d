/*
 * Scene component that publishes itself as a static instance for the coin and gem anchor positions
 * and initializes its window view. In Awake it instantiates the world boss view and the clans
 * screen from prefabs, parents them under itself, hides them and registers each with the navigator
 * by type.
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Screens.Clans;
using Minonix.Client.Gui.Views.WorldBoss;
using JetBrains.Annotations;
using UnityEngine;

public class UiComponentsInitializer : MonoBehaviour
{
	public static UiComponentsInitializer Instance { get; private set; }

	/// <summary>
	/// These static accessors read through Instance, so they need an initializer in the scene that
	/// has already run Awake.
	/// </summary>
	public static Vector3 CoinsPosition
	{
		get { return Instance.CoinsPoint.position; }
	}

	public static Vector3 GemsPosition
	{
		get { return Instance.GemsPoint.position; }
	}

	public Transform CoinsPoint;
	public Transform GemsPoint;
	[SerializeField, UsedImplicitly]
	private WindowView _windowView;

	[UsedImplicitly]
	private void Awake()
	{
		// Only the first instance becomes Instance, but every instance still initializes its
		// window view and creates and registers its own views.
		if (Instance == null)
		{
			Instance = this;
		}

		_windowView.Init();
		Initialize();
	}

	private void Initialize()
	{
		var worldBossViewPrefab = HeroesAssetManager.Instance.GetAsset<WorldBossView>("UI/View/WorldBoss/WorldBossView.prefab");
		var worldBossView = Instantiate(worldBossViewPrefab);
		worldBossView.transform.parent = transform;
		worldBossView.transform.localPosition = new Vector3(-6.79f, 10.23f, 0);
		worldBossView.gameObject.SetActive(false);
		NavigationService.Instance.Navigator.Register(typeof(WorldBossView), worldBossView);

		var clansBasePopupPrefab = HeroesAssetManager.Instance.GetAsset<BaseClansScreenView>("UI/View/Clans/BaseClansScreenView.prefab");
		var clansBasePopup = Instantiate(clansBasePopupPrefab);
		clansBasePopup.transform.parent = transform;
		clansBasePopup.gameObject.SetActive(false);
		NavigationService.Instance.Navigator.Register(typeof(BaseClansScreenView), clansBasePopup);
	}
}
