/*
 * Holds the timing values that pace the battle animation sequence: sphere disappearance, energy
 * travel, unit charging, combo text, cascades, pulses, health bars, attacks and unit moves. The
 * constructor gives every property a default, so a new instance is usable without configuration,
 * and each property carries a DisplayName attribute that supplies a human label to tools that read
 * it. The labels define the delays as intervals between the starts of two animations, so a delay
 * can be shorter than the animation it follows and overlap it.
 */
using System.Linq;

namespace Minonix.Common.Models.Settings
{
    public class AnimationSettings
    {
        /// <summary>
        /// Defaults range from 0.1 to 2; for example, the 0.2 EnergyTravelDelay set against the 1
        /// SphereDisappearDuration means energy starts moving 0.2 into a disappearance that lasts
        /// 1.
        /// </summary>
        public AnimationSettings()
        {
            CameraDuration = 0.5f;
            SphereDisappearDuration = 1f;
            EnergyTravelDuration = 1f;
            UnitChargeDuration = 0.8f;
            NumbersIncreaseDuration = 1.2f;

            EnergyTravelDelay = 0.2f;
            NextComboDelay = 0.5f;
            // Combo text fades in over 0.1 here and fades out over another 0.1 during the pulse
            // phase.
            ComboTextAppearsDuration = 0.1f;
            CascadeDuration = 1f;
            PulseDuration = 0.5f;
            ComboTextDisappearsDuration = 0.1f;
            // Read with the labels, a hit starting at 0 begins draining the health bar at 0.2 and
            // finishes at 0.2 + 1 = 1.2.
            HealthBarDecreaseDelay = 0.2f;
            HealthBarDecreaseDuration = 1f;
            // Within a column the bottom row's attack begins 0.5 after the top row's, well before
            // the next column's top row starts at 2.
            NextRowAttackDelay = 0.5f;
            NextColumnAttackDelay = 2f;
            UnitsMoveDuration = 1f;
        }

        [System.ComponentModel.DisplayName("Time it takes camera to zoom in or zoom out")]
        public float CameraDuration { get; set; }

        [System.ComponentModel.DisplayName("Animation/Effect by which spheres Disappear in Energize Phase")]
        public float SphereDisappearDuration { get; set; }

        [System.ComponentModel.DisplayName("Animation/Effect in which energy travels from disappearing spheres to the units in battlefield")]
        public float EnergyTravelDuration { get; set; }

        [System.ComponentModel.DisplayName("Animation/Effect in which units which receive energy become \"charged\" with that energy")]
        public float UnitChargeDuration { get; set; }

        [System.ComponentModel.DisplayName("Duration of time it takes for numbers that appear on \"charged\" unit to rise from 0 to any number")]
        public float NumbersIncreaseDuration { get; set; }

        [System.ComponentModel.DisplayName("Interval between beginning of Sphere Disappear Animation and Energy Travel Effect")]
        public float EnergyTravelDelay { get; set; }

        [System.ComponentModel.DisplayName("Interval between beginning of Sphere Disappear Animation of one combo and the next")]
        public float NextComboDelay { get; set; }

        [System.ComponentModel.DisplayName("Time it takes Combo # indicator to appear (fade in/other effect) when combo is made")]
        public float ComboTextAppearsDuration { get; set; }

        [System.ComponentModel.DisplayName("Time it takes for cascade to occur (no matter how many new spheres need to fall)")]
        public float CascadeDuration { get; set; }

        [System.ComponentModel.DisplayName("Duration of pulsing and increasing of numbers on characters during pulse phase.")]
        public float PulseDuration { get; set; }

        [System.ComponentModel.DisplayName("Time it takes Combo # indicator to disappear (fadeout/other effect) during pulse phase")]
        public float ComboTextDisappearsDuration { get; set; }

        [System.ComponentModel.DisplayName("Interval between beginning of Enemy Hit Animation and Health Bar Decrease ")]
        public float HealthBarDecreaseDelay { get; set; }

        [System.ComponentModel.DisplayName("Duration of time it take for health bar to indicate how much health was lost on attacked character")]
        public float HealthBarDecreaseDuration { get; set; }

        [System.ComponentModel.DisplayName("Interval between beginning of Attack Animation of unit in top row and unit in bottom row")]
        public float NextRowAttackDelay { get; set; }

        [System.ComponentModel.DisplayName("Interval between beginning of Attack Animation of unit in top row of column and unit in top row of next column")]
        public float NextColumnAttackDelay { get; set; }

        [System.ComponentModel.DisplayName("Duration of units move (at assault, retreat and rearange)")]
        public float UnitsMoveDuration { get; set; }
    }
}
