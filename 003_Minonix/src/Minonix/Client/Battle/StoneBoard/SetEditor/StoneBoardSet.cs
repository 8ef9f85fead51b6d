namespace Minonix.Client.Battle.StoneBoard.SetEditor
{
    /// <summary>
    /// A stone board layout as saved by the set editor: the stones row after row from the top,
    /// ColCount to a row.
    /// </summary>
    public class StoneBoardSet
    {
        public int ColCount { get; set; }

        public StoneModel[] Stones { get; set; }

        /// <summary>
        /// A last row that is not full is dropped.
        /// </summary>
        public IStoneModel[,] Parse()
        {
            var rowCount = Stones.Length / ColCount;
            var stones = new IStoneModel[rowCount, ColCount];
            for (int i = 0; i < rowCount * ColCount; i++)
            {
                stones[i / ColCount, i % ColCount] = Stones[i];
            }

            return stones;
        }
    }
}
