namespace DeepL.ViewModels.App
{
    public class AppInfoViewModel : IAppInfoViewModel
    {
        public AppInfoViewModel(IGetAppVersion getAppVersion)
        {
            // The assembly version stands in when there is no semantic version.
            this.Version = getAppVersion.GetSemantic() ?? getAppVersion.Get().ToString();
        }

        public string Version { get; }
    }
}
