/*
 * The app-wide steps for conditional logout and the start statistic.
 */
namespace DeepL.ViewModels.App
{
    public interface IAppViewModel
    {
        void LogoutIfNotKeepLogin();
        void PublishAppStartedStatistic();
    }
}
