/*
 * Holds one attack's attacker and target unit controllers, its damage, and flags for critical,
 * particle and extra variants.
 */
using Minonix.Client.Battle.Unit;

namespace Assets.Scripts.Battle.Models
{
    public class AttackDesc 
    {
        public IUnitController Attacker { get; set; }
        public IUnitController Target { get; set; }
        public int Damage { get; set; }
        public bool IsCritical { get; set; }
        public bool WithParticles { get; set; }
        public bool IsExtra { get; set; }
    }
}
