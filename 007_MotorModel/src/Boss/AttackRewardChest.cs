namespace Motor.Model.Boss
{
    /// <summary>
    /// A chest won by dealing at least MinDamage in one attack.
    /// </summary>
    public class AttackRewardChest
    {
        public string Identifier { get; set; }
        public int MinDamage { get; set; }
    }
}
