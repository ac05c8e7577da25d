namespace KYData
{
    /// <summary>
    /// The player's counters in the save data: rubies, the gold spent on unit fusion (xpCount),
    /// stars given outside the stages (starCount) and stars spent on upgrades (usedStar).
    /// </summary>
    public class DataWrapper
    {
        public int rubyCount;
        public int xpCount;
        public int usedStar;
        public int starCount;
    }
}
