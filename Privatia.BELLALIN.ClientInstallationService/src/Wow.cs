namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// Tells whether 32-bit programs are registered under the WOW64 (Wow6432Node) registry view.
    /// </summary>
    public static class Wow
    {
        public static bool Is64BitOperatingSystem
        {
            get { return System.Environment.Is64BitOperatingSystem; }
        }
    }
}
