/*
 * Declares a strange signal that carries the chosen SelectArmyData for a boss attack.
 */
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.Signals
{
    public class AttackBossSignal : Signal<SelectArmyData> { }
}
