namespace Motor.Model
{
    /// <summary>
    /// Item used for evolving cards; it can be bought with gems or asked of the clan.
    /// </summary>
    public class Artifact
    {
        public int Id { get; set; }
        public int Rarity { get; set; }
        public string Identifier { get; set; }
        public int BuyPriceInGems { get; set; }
        /// <summary>
        /// Clan votes needed before a requested artifact is granted.
        /// </summary>
        public int RequiredVotes { get; set; }
    }
}
