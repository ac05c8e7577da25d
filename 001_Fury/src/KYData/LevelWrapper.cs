namespace KYData
{
    /// <summary>
    /// One stage the player has finished: the best stars won (0 for a loss) and the exp a win pays.
    /// </summary>
    public class LevelWrapper
    {
        public int levelNum;
        public int star;
        public int count;
    }
}
