/*
 * Pooled row of the damage breakdown popup. It shows position and damage share, a bar sized
 * relative to the top source, and either a spell slot or a unit slot. The first three places get a
 * colored substrate.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult
{
    using JetBrains.Annotations;
    using UnityEngine;
    using Widgets.tk2d.ScrollView;
    using Gui.Views.New.DeckBuilder;
    using UnityEngine.UI;

    public class BossRewardsResultItem : BaseScrollViewPoolItem<BossRewardsResultValue>
    {
        [SerializeField]
        [UsedImplicitly]
        private Color[] _placeSubstrateColors;

        [SerializeField]
        [UsedImplicitly]
        private GuardiansDeckSlotView _guardianDeckSlotView;

        [SerializeField]
        [UsedImplicitly]
        private SpellDeckSlotView _spellDeckSlotView;
        
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIProgressBar _progressBar;
        
        [SerializeField]
        [UsedImplicitly]
        private Text _percentText;
       
        [SerializeField]
        [UsedImplicitly]
        private tk2dSprite _substrate;
        
        [SerializeField]
        [UsedImplicitly]
        private Text _positionText;
        
        public override void Initialize(BossRewardsResultValue valueObject)
        {
            _positionText.text = valueObject.Position.ToString();
            // The text shows Damage, which is the share of total damage in percent. The bar below
            // uses Percent, which is measured against the top source.
            _percentText.text = valueObject.Damage + "%";

     
            // Percent runs from 0 to 100 and the bar from 0 to 1, so a Percent of 45 fills 0.45 of
            // the bar.
            _progressBar.Value = valueObject.Percent * 0.01f;

            // A set GameSpell wins. Otherwise the unit slot is shown with GameUnit, and the other
            // slot is hidden so pooled rows do not show both.
            if (valueObject.GameSpell != null)
            {
                _spellDeckSlotView.gameObject.SetActive(true);
                _guardianDeckSlotView.gameObject.SetActive(false);
                _spellDeckSlotView.Init(valueObject.GameSpell);
            }
            else
            {
                _guardianDeckSlotView.gameObject.SetActive(true);
                _spellDeckSlotView.gameObject.SetActive(false);
                _guardianDeckSlotView.Init(valueObject.GameUnit);
            }
            
            // Only places 1 to 3 are tinted, using colors at index position minus one.
            if (valueObject.Position == 1 || valueObject.Position == 2 || valueObject.Position == 3)
            {
                _substrate.gameObject.SetActive(true);
                _substrate.color = _placeSubstrateColors[valueObject.Position - 1];
            }
            else
            {
                _substrate.gameObject.SetActive(false);
            }
        }
    }
}
