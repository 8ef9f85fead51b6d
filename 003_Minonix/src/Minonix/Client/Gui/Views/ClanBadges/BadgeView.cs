/*
 * Shows a clan badge as a shield sprite plus a tinted icon sprite. Init stores the Badge, and each
 * setter writes its value back into that Badge before updating the image. Init must therefore run
 * before any setter is called.
 */
namespace Minonix.Client.Gui.Views.ClanBadges
{
  using Minonix.Client.Common;
  using JetBrains.Annotations;
  using UnityEngine;
  using UnityEngine.UI;

  public class BadgeView : MonoBehaviour
  {
    private const string ShieldsPath = "ClanBadges/Shields/";
    private const string IconsPath = "ClanBadges/Icons/";

    [SerializeField]
    [UsedImplicitly]
    private Image _shield;
    
    [SerializeField]
    [UsedImplicitly]
    private Image _icon;

    public Badge Badge { get; private set; }

    public void Init(Badge badge)
    {
      Badge = badge;
      
      SetShield(badge.Shield);
      SetIcon(badge.Icon);
      SetIconColor(badge.IconColor);
    }
    
    public void SetShield(string shieldName)
    {
      Badge.Shield = shieldName;

      // Sprites load through HeroesAssetManager by folder path plus name, for example
      // "ClanBadges/Shields/" followed by the shield name.
      var sprite = HeroesAssetManager.Instance.GetAsset<Sprite>(ShieldsPath + Badge.Shield);
      _shield.sprite = sprite;
    }
    
    public void SetIcon(string iconName)
    {
      Badge.Icon = iconName;

      var sprite = HeroesAssetManager.Instance.GetAsset<Sprite>(IconsPath + Badge.Icon);
      _icon.sprite = sprite;
    }
    
    public void SetIconColor(Color color)
    {
      Badge.IconColor = color;
      _icon.color = Badge.IconColor;
    }
  }
}
