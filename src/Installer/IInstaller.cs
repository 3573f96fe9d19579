/*
 * The install-related steps: start-up event handling, first-run setup, checking and waiting for
 * updates, restart and removal.
 */
namespace DeepL.Views.Installer
{
    public interface IInstaller
    {
        void HandleEvents();
        bool IsFirstRun { get; }
        void DoFirstRunRoutine();
        void CheckForUpdates();
        bool IsUpdateActive { get; }
        void WaitUntilUpdateComplete();
        bool CanRestart { get; }
        void Restart();
        void OnRemoval();
    }
}
