namespace DeepL.Views.Settings
{
    using ViewModels.Registry;
    using ViewModels.Settings;

    /// <summary>
    /// The user's settings: values of the registry key that also holds the instance id, read
    /// each time.
    /// </summary>
    class Settings : ISettings
    {
        readonly IRegistryManager registryManager;

        public Settings(IRegistryManager registryManager)
        {
            this.registryManager = registryManager;
        }

        /// <summary>
        /// A DWORD: 1 keeps the login, any other or none does not.
        /// </summary>
        public bool KeepLogin => this.GetValue(nameof(this.KeepLogin)) is 1;

        public string UpdateSource => this.GetValue(nameof(this.UpdateSource)) as string;

        object GetValue(string name) =>
            this.registryManager.OpenRegistrySpaceKey(RegistrySpace.CurrentUser).OpenSubKey(Constants.DeepLRegistrySettings)?.GetValue(name);
    }
}
