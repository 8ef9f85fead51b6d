/*
 * Pairs an artifact id with an amount, as listed on unit and spell evolve stages.
 */
namespace Motor.Model
{
    public class EvolveArtifact
    {
        public int ArtifactId { get; set; }
        public int Amount { get; set; }
    }
}
