/*
 * Holds a per-colour stat block implementing IElement, which FactorsSettings.GetElement finds by
 * ElementType.
 */
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class Element : IElement
    {
        public ColorType ElementType { get; set; }
        public int Atk { get; set; }
        public int Hp { get; set; }
        public int Abl { get; set; }
        public int Dfn { get; set; }
        public int Rvv { get; set; }
    }
}
