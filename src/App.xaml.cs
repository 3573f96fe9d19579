/*
 * Hosts the WPF application lifetime. The constructor stores dependencies and hooks the three
 * global exception sources and the Startup, Exit and SessionEnding events. It also logs an
 * embedded-signature check, and any failure while hooking is kept and reported at startup.
 * OnStartup parses the arguments and lets the installer handle its events. InitializeProgram then
 * checks for updates, starts the browser, builds the main window and shows the start window,
 * before the base Startup handlers set up the app context. Normal Exit and the first unhandled
 * exception both end in Cleanup, which runs once on the UI thread.
 */
namespace DeepL.Views
{
    using DeepL.Utilities.Events;
    using DeepL.Utilities.Logging;
    using DeepL.Utilities.Native;
    using DeepL.ViewModels.App;
    using DeepL.ViewModels.Dialogs.Display;
    using DeepL.ViewModels.Helper;
    using DeepL.ViewModels.Messages;
    using DeepL.ViewModels.Settings;
    using Installer;
    using Translator;
    using System;
    using System.Windows;

    public partial class App : IApp, IShutdown, IRestart
    {
        /// <summary>
        /// Used on shutdown to log out unless login is kept, and at startup to publish the
        /// app-started statistic.
        /// </summary>
        readonly IAppViewModel appViewModel;
        readonly IProgram program;
        readonly IDisposeOnAppExit disposeOnAppExit;

        /// <summary>
        /// Set only when hooking the handlers in the constructor throws; OnStartup then reports it
        /// and exits with code 1 instead of starting.
        /// </summary>
        readonly Exception criticalException;
        /// <summary>
        /// Makes HandleUnhandledException act on the first exception only, so the fatal log, error
        /// dialog and Cleanup happen once even when several handlers fire.
        /// </summary>
        bool hasUnhandledException;
        /// <summary>
        /// Set by the first Cleanup, so browser shutdown and disposal run once even when a fatal
        /// error has cleaned up before Exit.
        /// </summary>
        bool isCleanedUp;
        /// <summary>
        /// Stays null until OnStartup parses the arguments; the helpers in InitializeProgram check
        /// for null because of that.
        /// </summary>
        Startup startup;

        public App
        (
            IAppContext appContext,
            IAppViewModel appViewModel,
            IAppInfoViewModel appInfo,
            IEventAggregator events,
            IMessenger messenger,
            ISettings propertiesSettings,

            IProgram program,
            Lazy<ILogger> logger,
            Lazy<BrowserInitializer> browserInitializer,
            Lazy<IInstaller> installer,
            Lazy<MainWindow.IMainWindowAndDisplayStartWindow> mainWindowAndDisplayStartWindow,
            Lazy<INativeMethods> nativeMethods,
            IDisposeOnAppExit disposeOnAppExit
        )
        {
            AppInfo = appInfo;
            Events = events;
            Installer = installer;
            Messenger = messenger;
            Logger = logger;
            BrowserInitializer = browserInitializer;
            MainWindowAndDisplayStartWindow = mainWindowAndDisplayStartWindow;

            this.appViewModel = appViewModel;
            this.program = program;
            this.disposeOnAppExit = disposeOnAppExit;

            // A throw here is not rethrown: it is kept in criticalException so that OnStartup can
            // report it.
            try
            {
                this.DispatcherUnhandledException += this.Application_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += this.TaskSchedulerUnobservedTaskException;

                // Removes itself after the first call, so appContext.Initialize runs at most once.
                void InitializeOnStartup(object sender, StartupEventArgs e)
                {
                    appContext.Initialize();
                    this.Startup -= InitializeOnStartup;
                }

                this.Startup += InitializeOnStartup;

                this.Exit += this.App_Exit;
                this.SessionEnding += this.App_SessionEnding;
            }
            catch (Exception exception)
            {
                this.Logger.Value.Error("Critical exception in App(): {Exception}", exception);
                this.criticalException = exception;
            }

            // The result is only logged; a false result or an exception does not stop startup.
            try
            {
                var assemblyPath = this.GetType().Assembly.Location;

                if (!String.IsNullOrEmpty(assemblyPath))
                {
                    var verified = nativeMethods.Value.VerifyEmbeddedSignature(assemblyPath);
                    this.Logger.Value.Info("valid Signature: {IsSigned}", verified);
                }
            }
            catch (Exception exception)
            {
                this.Logger.Value.Error("Exception while verifying Signature: {Exception}", exception);
            }

            this.InitializeComponent();
        }

        void TaskSchedulerUnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            // An inner exception whose type name is RpcException is logged only as a warning;
            // every other unobserved task exception is logged as an error with the outer
            // exception.
            if (e.Exception.InnerException?.GetType().Name == "RpcException")
            {
                this.Logger.Value.Warning("TaskSchedulerUnobservedTaskException: {Exception}", e.Exception.InnerException);
            }
            else
            {
                this.Logger.Value.Error("TaskSchedulerUnobservedTaskException: {Exception}", e.Exception);
            }
        }

        IAppInfoViewModel AppInfo { get; }
        /// <summary>
        /// The lazy services are created on the first read of Value, so the logger, installer,
        /// browser and main window are built only when a code path needs them.
        /// </summary>
        Lazy<BrowserInitializer> BrowserInitializer { get; }
        Lazy<MainWindow.IMainWindowAndDisplayStartWindow> MainWindowAndDisplayStartWindow { get; }
        IEventAggregator Events { get; }
        Lazy<IInstaller> Installer { get; }
        IMessenger Messenger { get; }
        Lazy<ILogger> Logger { get; }

        bool HasCriticalException => this.criticalException != null;

        /// <summary>
        /// Hooks the installer restart to program.Exit only when CanRestart is true, then shuts
        /// down; the local handler unsubscribes itself, so a later Exit does not restart again.
        /// When CanRestart is false this is a plain shutdown.
        /// </summary>
        public void Restart()
        {
            void ProcessStart()
            {
                this.Installer.Value.Restart();
                this.program.Exit -= ProcessStart;
            }

            if (this.Installer.Value.CanRestart)
            {
                this.program.Exit += ProcessStart;
            }

            this.ShutdownApplication();

            this.Logger.Value.Info("Restarting the app");
        }

        public bool IsShuttingDownApplication { get; private set; }

        public void ShutdownApplication()
        {
            // Set before logout and Shutdown, so code that checks it during shutdown already sees
            // true.
            this.IsShuttingDownApplication = true;
            this.appViewModel.LogoutIfNotKeepLogin();

            this.Shutdown();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // A constructor failure ends here: it is reported, and the app shuts down with code 1
            // without parsing the arguments or raising Startup.
            if (this.HasCriticalException)
            {
                HandleCriticalError(this.criticalException);

                return;
            }

            try
            {
                this.startup = new Startup(e.Args);
                this.Logger.Value.Info("DeepL starting with {Arguments}", e.Args);

                this.Installer.Value.HandleEvents();
                this.InitializeProgram();
            }
            catch (Exception ex)
            {
                this.Logger.Value.Error("Critical exception in OnStartup: {Exception}", ex);
                // Returning skips base.OnStartup, so the Startup handlers, including the app
                // context setup, never run.
                this.HandleCriticalError(ex);

                return;
            }

            // Raises Startup, so appContext.Initialize runs only after the main window and start
            // window are set up.
            base.OnStartup(e);
        }

        /// <summary>
        /// Runs on the UI thread because browser shutdown needs it. It waits for a running update
        /// to finish before disposing. Only the first call does anything.
        /// </summary>
        void Cleanup()
        {
            if (this.isCleanedUp)
            {
                return;
            }

            // The flag is set before the dispatched work, so if browser shutdown, the update wait
            // or disposal throws, a later call still returns early and does not retry.
            this.isCleanedUp = true;
            // Invoke blocks the caller until the work is done on the UI thread, so Exit and the
            // unhandled-exception path return only after disposal.
            this.Dispatcher.Invoke(() =>
            {
                this.BrowserInitializer.Value.Shutdown();

                this.Installer.Value.WaitUntilUpdateComplete();
                this.disposeOnAppExit.Dispose();
            });
        }

        /// <summary>
        /// Disposal happens in Cleanup, after browser shutdown and the update. When a fatal error
        /// has already run Cleanup, nothing is done again. A dispose of something already disposed
        /// is only logged as a warning.
        /// </summary>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                this.Cleanup();
            }
            catch (ObjectDisposedException exception)
            {
                this.Logger.Value.Warning("Exception during disposing on application exit: {Exception}", exception);
            }
        }

        void HandleCriticalError(Exception exception)
        {
            // A null exception does nothing, so no shutdown happens.
            if (exception != null)
            {
                HandleUnhandledException(exception);

                // Exit code 1 marks the failure. Cleanup has already run through
                // HandleUnhandledException, so the Cleanup in the following Exit returns at once.
                this.Shutdown(1);
            }
        }

        private void App_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            // Asks Windows to cancel logoff or shutdown while an update is running; otherwise the
            // session ends normally.
            if (this.Installer.Value.IsUpdateActive)
            {
                e.Cancel = true;
            }
        }

        private void OnSessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            this.IsShuttingDownApplication = true;
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Only exceptions that no earlier handler marked as handled are reported.
            if (!e.Handled)
            {
                this.HandleUnhandledException(e.Exception);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Non-terminating exceptions are ignored. A terminating one is reported only when
            // ExceptionObject is an Exception.
            if (!e.IsTerminating)
            {
                return;
            }

            if (e.ExceptionObject is Exception exception)
            {
                this.HandleUnhandledException(exception);
            }
        }

        void HandleUnhandledException(Exception exception)
        {
            if (!this.hasUnhandledException)
            {
                this.hasUnhandledException = true;
                this.Logger.Value.Fatal("HandleUnhandledException: {Exception}", exception);

                // The dialog is shown through the UI dispatcher because the AppDomain and task
                // handlers can call this from another thread; Invoke waits for the call, so
                // Cleanup runs after it.
                this.Dispatcher.Invoke(() =>
                    this.Messenger.ShowException(NativeApps.Windows.Texts.Texts.error_system_title, NativeApps.Windows.Texts.Texts.error_system_text)
                );

                this.Cleanup();
            }
        }

        void InitializeProgram()
        {
            void CheckForUpdates()
            {
                // On the first run the update check is skipped, and SendStartupEvents runs the
                // first-run routine instead.
                if (!this.Installer.Value.IsFirstRun)
                {
                    this.Installer.Value.CheckForUpdates();
                }
            }

            void InitializeBrowser()
            {
                // A false result is not logged, and startup continues.
                if (this.BrowserInitializer.Value.Initialize())
                {
                    this.Logger.Value.Info("Initialized cef");
                }
            }

            void ResolveDependencies()
            {
                this.Logger.Value.Info("Starting container initialization.");

                // Reading Value builds the lazy main-window pair on first access; the assignment
                // makes it the application's main window.
                this.MainWindow = this.MainWindowAndDisplayStartWindow.Value.MainWindow;

                this.Logger.Value.Info("Container initialized.");
            }

            void SendStartupEvents()
            {
                if (this.Installer.Value.IsFirstRun)
                {
                    this.Installer.Value.DoFirstRunRoutine();
                }

                // Comparing with false means a null startup publishes nothing, and neither does a
                // minimized auto start. For example, args [] give IsMinimized false, so the
                // statistic is published; args ["--minimized"] do not publish it.
                if (this.startup?.IsAutoStart == false)
                {
                    this.appViewModel.PublishAppStartedStatistic();
                }
            }

            void ProcessFileArgument()
            {
                if (this.startup != null && this.startup.IsFileNameValid)
                {
                    // Activates the main window, so the file is shown to the user.
                    this.Events.Publish(new TranslateFile(new[]
                    {
                        this.startup.FileName
                    }, true));
                }
            }

            // The steps run in a fixed order: update check, browser, main window, startup events,
            // start window, then the file argument, so the file is published once the window
            // exists.
            try
            {
                CheckForUpdates();

                this.Logger.Value.Info("Starting DeepL, Version {AppVersion}", this.AppInfo.Version);

                InitializeBrowser();
                ResolveDependencies();
                SendStartupEvents();
                // Without parsed arguments the start window is shown normally, not minimized.
                this.MainWindowAndDisplayStartWindow.Value.DisplayStartWindow.ShowAtStart(this.startup?.IsMinimized ?? false);
                ProcessFileArgument();
            }
            catch (Exception exception)
            {
                this.Logger.Value.Error("Critical exception in InitializeProgram: {Exception}", exception);

                // OnStartup reports it and skips the base Startup handlers.
                throw;
            }
        }

        /// <summary>
        /// Exposes the WPF Dispatcher through IApp, which DispatcherSchedulerOwner uses to build
        /// the main scheduler.
        /// </summary>
        System.Windows.Threading.Dispatcher IApp.Dispatcher => this.Dispatcher;
    }
}
