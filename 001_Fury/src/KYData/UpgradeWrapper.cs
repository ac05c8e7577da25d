namespace KYData
{
    /// <summary>
    /// An upgrade, as listed in the upgrade_json resource and, once bought, in the save data with
    /// the level reached. Level n costs cost * n stars.
    /// </summary>
    public class UpgradeWrapper
    {
        public int index;
        public string name;
        public string description;
        public int cost;
        public int level;
    }
}
