namespace Dalvevan
{
    /// <summary>
    /// Holds the install flag that Utility saves and loads as JSON.
    /// </summary>
    class Storage
    {
        public bool installed;
        public Storage()
        {
            // defaults
            installed = false;
        }
    }
}
