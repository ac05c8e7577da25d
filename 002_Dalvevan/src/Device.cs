namespace Dalvevan
{
    /// <summary>
    /// What the requests tell about the device and the app.
    /// </summary>
    static class Device
    {
        internal static string bundleVersion = string.Empty;

        // The country that DalvevanManager.SetCountry stored.
        internal static string GetCountry()
        {
            return Constants.countryCode;
        }
    }
}
