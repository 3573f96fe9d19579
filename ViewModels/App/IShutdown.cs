/*
 * Ends the application and tells whether that has begun, so callers avoid a second shutdown.
 */
namespace DeepL.ViewModels.App
{
    public interface IShutdown
    {
        void ShutdownApplication();
        bool IsShuttingDownApplication { get; }
    }
}
