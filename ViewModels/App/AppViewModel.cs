/*
 * Holds app-wide steps: logging out unless the user keeps the login, and recording that the app
 * started.
 */
namespace DeepL.ViewModels.App
{
    using Settings;
    using Stubs;

    public class AppViewModel : IAppViewModel
    {
        readonly ISettings settings;
        readonly SignInService signInService;
        readonly UsageStatistics usageStatistics;

        public AppViewModel(ISettings settings, SignInService signInService, UsageStatistics usageStatistics)
        {
            this.settings = settings;
            this.signInService = signInService;
            this.usageStatistics = usageStatistics;
        }

        public void LogoutIfNotKeepLogin()
        {
            // KeepLogin is read from the registry at each access, so a changed setting counts at
            // the next call.
            if (!this.settings.KeepLogin)
            {
                this.signInService.Logout();
            }
        }

        public void PublishAppStartedStatistic() => this.usageStatistics.Send("app started");
    }
}
