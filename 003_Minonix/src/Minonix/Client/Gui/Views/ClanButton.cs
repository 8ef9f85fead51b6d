/*
 * Button that opens the clans screen. It stays hidden until the player's base tutorial is
 * complete, and its first click also updates the notification keys kept in PlayerPrefs.
 */
namespace Minonix.Client.Gui.Views
{
  using Minonix.Client.Core;
  using Minonix.Client.Gui.Services;
  using Minonix.Client.Gui.Views.Screens.Clans;
  using Minonix.Client.Notifications;
  using JetBrains.Annotations;
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class ClanButton : View
  {
    [SerializeField]
    [UsedImplicitlyAttribute]
    private tk2dUIItem _uiItem;

    [Inject]
    public IApp App { get; set; }

    protected override void Start()
    {
      base.Start();
      _uiItem.OnClick += OnClick;

      var tutorial = App.UserInfo.BaseTutorialCompleted;
      // Visibility is checked only once, in Start, so finishing the tutorial later does not reveal
      // this instance.
      this.transform.gameObject.SetActive(tutorial);
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      _uiItem.OnClick -= OnClick;
    }

    private void OnClick()
    {
      // This block runs only once, because later clicks find the OpenClan key already set and only
      // navigate. The Clan key is deleted at that same moment.
      if (!PlayerPrefs.HasKey(NewsNotification.SubscriberType.OpenClan.ToString()))
      {
        PlayerPrefs.SetString(
          NewsNotification.SubscriberType.OpenClan.ToString(),
          NewsNotification.SubscriberType.OpenClan.ToString());
        PlayerPrefs.DeleteKey(NewsNotification.SubscriberType.Clan.ToString());
        PlayerPrefs.Save();
      }

      var targetType = NavigationService.Instance.GetScreen<BaseClansScreenView>();
      NavigationService.Instance.Navigate(targetType);
    }
  }
}
