/*
 * Creates the guardian and spell card views shown in the Obelisk screen.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.Obelisk.Factory
{
    public interface IObeliskFactory
    {
        ObeliskGuardianCardView GetGuardianCard();
        ObeliskSpellCardView GetSpellCard();
    }
}
