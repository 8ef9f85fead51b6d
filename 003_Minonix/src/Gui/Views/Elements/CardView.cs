/*
 * Sets one card sprite name on both the left and right sprites, and can also set a level sprite.
 */
namespace Gui.Views.Elements
{
  using JetBrains.Annotations;
  using Scripts.Common;
  using UnityEngine;

  public sealed class CardView : View
  {
    [SerializeField]
    [UsedImplicitly]
    private tk2dBaseSprite _leftSprite;

    [SerializeField]
    [UsedImplicitly]
    private tk2dBaseSprite _rightSprite;

    [SerializeField]
    [UsedImplicitly]
    private tk2dBaseSprite _levelSprite;

    public void ApplyCard(string cardSpriteName, string levelSpriteName = null)
    {
      _leftSprite.SetSprite(cardSpriteName);
      _rightSprite.SetSprite(cardSpriteName);

      // With no level name, the level sprite keeps whatever sprite it already showed.
      if (levelSpriteName == null)
      {
        return;
      }

      _levelSprite.SetSprite(levelSpriteName);
    }
  }
}
