namespace KYData
{
    /// <summary>
    /// An owned unit on the fusion screen. name is "&lt;prefix&gt;_&lt;unit resource name&gt;"; level
    /// runs 1-30 in tiers of 10; xpCount is the exp toward the next level and totalxpCount what the
    /// unit gives when fused into another.
    /// </summary>
    public class TrooperWrapper
    {
        public string name;
        public int identifier;
        public int indexIcon;
        public int level;
        public int genre;
        public int xpCount;
        public int totalxpCount;
    }
}
