/*
 * Shows one card in one roulette slot, using views from the factory passed to Initialize, so
 * Initialize must run before ApplyCard. A card with a unit gets a guardian view and a card with a
 * spell gets a spell view, and the view is attached under this slot at zero local position and
 * rotation. RemoveObject hands the current views back before a different card is shown.
 */
namespace Minonix.Client.Gui.Views.New.Obelisk
{
  using Minonix.Client.Core;
  using Minonix.Client.Gui.Views.New.Obelisk.Domain;
  using Minonix.Client.Gui.Views.New.Obelisk.Factory;

  using UnityEngine;

  public sealed class ObeliskCardContainer : BaseBehaviour
  {
    private IObeliskFactory _obeliskFactory;

    private ObeliskGuardianCardView _guardianCardView;

    private ObeliskSpellCardView _spellCardView;

    private CardInfo _cardInfo;

    public void Initialize(IObeliskFactory factory)
    {
      _obeliskFactory = factory;
    }

    public void ApplyCard(CardInfo cardInfo)
    {
      // OnScroll in the roulette calls this for every slot on each redraw. Passing the card
      // already shown returns here and keeps the current views, so they are not cycled through the
      // pool every frame.
      if (_cardInfo == cardInfo)
      {
        return;
      }

      RemoveObject();

      Transform currentView = null;
      if (cardInfo.GameUnit != null)
      {
        _guardianCardView = _obeliskFactory.GetGuardianCard();
        _guardianCardView.ApplyCard(cardInfo);
        currentView = _guardianCardView.transform;
      }

      if (cardInfo.GameSpell != null)
      {
        _spellCardView = _obeliskFactory.GetSpellCard();
        _spellCardView.ApplyCard(cardInfo);
        currentView = _spellCardView.transform;
      }

      if (currentView != null)
      {
        currentView.parent = transform;
        currentView.localPosition = Vector3.zero;
        currentView.localEulerAngles = Vector3.zero;
      }

      _cardInfo = cardInfo;
    }

    public void RemoveObject()
    {
      if (_guardianCardView != null)
      {
        _guardianCardView.RemoveObject();
        _guardianCardView = null;
      }

      if (_spellCardView != null)
      {
        _spellCardView.RemoveObject();
        _spellCardView = null;
      }
    }
  }
}
