/*
 * Holds a plain HP, attack and Rvv integer triple.
 */
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class Stats
    {
        public int Hp { get; set; }
        public int Atk { get; set; }
        public int Rvv { get; set; }
    }
}
