namespace Motor.Model
{
    /// <summary>
    /// Champion health plus one value per element.
    /// </summary>
    public class ChampionStats
    {
        public int HP { get; set; }
        public int Fire { get; set; }
        public int Earth { get; set; }
        public int Water { get; set; }
        public int Wind { get; set; }
    }
}
