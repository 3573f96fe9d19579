namespace DeepL.Utilities.Culture
{
    using System.Globalization;

    public class CurrentCultureInfo : ICurrentCultureInfo
    {
        /// <summary>
        /// Threads that start later take these defaults, so they format and localise like the UI
        /// thread.
        /// </summary>
        public CurrentCultureInfo()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;
        }
    }
}
