/*
 * Ties the app to Velopack: it handles install events at start, writes the autostart entry on
 * first run, checks for and downloads updates on a background task, and restarts through the
 * updater, applying a downloaded update when one is pending. The update task and the update
 * manager are shared between CheckForUpdates, WaitUntilUpdateComplete and Restart, so Restart
 * applies an update only after a check has run and downloaded one. The removal step deletes the
 * autostart entry the first run wrote.
 */
namespace DeepL.Views.Installer
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using Utilities.Logging;
    using Velopack;
    using Velopack.Locators;
    using ViewModels.Registry;
    using ViewModels.Settings;

    class Installer : IInstaller
    {
        /// <summary>
        /// Windows starts the programs listed under this key when the user signs in.
        /// </summary>
        const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        readonly IRegistryManager registryManager;
        readonly ISettings settings;
        readonly ILogger logger;
        /// <summary>
        /// Starts completed, so IsUpdateActive is false and WaitUntilUpdateComplete returns at once
        /// when no check ran.
        /// </summary>
        Task update = Task.CompletedTask;
        /// <summary>
        /// Null until CheckForUpdates starts a check; Restart then falls back to the plain updater.
        /// </summary>
        UpdateManager updateManager;

        public Installer(IRegistryManager registryManager, ISettings settings, ILogger logger)
        {
            this.registryManager = registryManager;
            this.settings = settings;
            this.logger = logger;
        }

        public bool IsFirstRun { get; private set; }

        public bool IsUpdateActive => !this.update.IsCompleted;

        /// <summary>
        /// Only an app that Velopack installed has its updater, which starts it again.
        /// </summary>
        public bool CanRestart => VelopackLocator.Current.CurrentlyInstalledVersion != null;

        /// <summary>
        /// The uninstaller's hook runs the removal step as a process of its own and waits for it.
        /// </summary>
        public void HandleEvents()
        {
            // IsFirstRun becomes true only while Run handles the first-run event, so it is read
            // after this call.
            VelopackApp.Build()
                .SetAppUserModelId(Constants.AppUserModelId)
                .OnFirstRun(_ => this.IsFirstRun = true)
                .OnBeforeUninstallFastCallback(_ => Process.Start(Environment.ProcessPath, Constants.OnRemovalCliFlag).WaitForExit())
                .Run();
        }

        /// <summary>
        /// The quoted path keeps spaces intact, and the minimized flag makes the autostart open the
        /// window minimized.
        /// </summary>
        public void DoFirstRunRoutine() =>
            this.OpenRunKey().SetValue(Constants.AppUserModelId, $"\"{Environment.ProcessPath}\" {Startup.MinimizedCommandLine}");

        /// <summary>
        /// Checks and downloads in the background. Without an update source nothing is checked.
        /// </summary>
        public void CheckForUpdates()
        {
            var updateSource = this.settings.UpdateSource;
            // An app Velopack did not install, or a null or empty source, leaves the completed
            // task in place.
            if (!this.CanRestart || String.IsNullOrEmpty(updateSource))
            {
                return;
            }

            // Held in a local as well, so the task keeps using this manager even if the field is
            // later replaced.
            var manager = this.updateManager = new UpdateManager(updateSource);
            this.update = Task.Run(async () =>
            {
                try
                {
                    var updateInfo = await manager.CheckForUpdatesAsync();
                    // Null means no newer version, so nothing is downloaded.
                    if (updateInfo != null)
                    {
                        await manager.DownloadUpdatesAsync(updateInfo);
                    }
                }
                catch (Exception exception)
                {
                    // Logged and not rethrown, so WaitUntilUpdateComplete does not throw for a
                    // failed update.
                    this.logger.Error("Exception during the update: {Exception}", exception);
                }
            });
        }

        /// <summary>
        /// Blocks the caller until the background check and download have finished.
        /// </summary>
        public void WaitUntilUpdateComplete() => this.update.Wait();

        /// <summary>
        /// The updater waits until this process has ended, then starts the app again.
        /// </summary>
        public void Restart()
        {
            // Only a completed download leaves a pending update; otherwise the updater restarts
            // the current version.
            if (this.updateManager?.UpdatePendingRestart is { } downloadedUpdate)
            {
                this.updateManager.WaitExitThenApplyUpdates(downloadedUpdate, silent: true, restart: true);
            }
            else
            {
                // The process id lets the updater wait for this process to end before starting the
                // app.
                UpdateExe.Start(VelopackLocator.Current, (uint) Environment.ProcessId);
            }
        }

        /// <summary>
        /// Deletes the entry under the same name the first run used; a missing entry is no error.
        /// </summary>
        public void OnRemoval() => this.OpenRunKey().DeleteValue(Constants.AppUserModelId);

        /// <summary>
        /// CreateSubKey opens the Run key for writing and creates it when missing.
        /// </summary>
        IRegistryKey OpenRunKey() =>
            this.registryManager.OpenRegistrySpaceKey(RegistrySpace.CurrentUser).CreateSubKey(RunKey);
    }
}
