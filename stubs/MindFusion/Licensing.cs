// Plain stand-in for the commercial charting control: it holds only the members the Logs view calls.

namespace MindFusion.Licensing
{
    public static class LicenseManager
    {
        /// <summary>
        /// Accepts the license key and does nothing.
        /// </summary>
        public static void AddLicense(string license)
        {
        }
    }
}
