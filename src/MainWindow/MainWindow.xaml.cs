/*
 * Lists files to translate and reacts to other instances. Each TranslateFile message adds its
 * files; each message from another process is either the removal step, which shuts the app down,
 * or a second start, whose arguments are parsed as at start. Both subscriptions deliver on the
 * main scheduler and end when the shared composite is disposed. Closing the window shuts the app
 * down unless shutdown has already begun.
 */
namespace DeepL.Views.MainWindow
{
    using System;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows;
    using Utilities.Events;
    using Utilities.Extensions;
    using Utilities.Scheduling;
    using ViewModels.App;
    using ViewModels.Dialogs.Display;
    using ViewModels.Messages;

    /// <summary>
    /// The main window, which is also the start window.
    /// </summary>
    public partial class MainWindow : Window, IMainWindowAndDisplayStartWindow, IDisplayStartWindow
    {
        /// <summary>
        /// Kept as the publisher only; subscribing uses the full aggregator in the constructor.
        /// </summary>
        readonly IEventPublisher eventPublisher;
        readonly IShutdown shutdown;

        public MainWindow(IEventAggregator events, IHaveMainScheduler haveMainScheduler, IShutdown shutdown, CompositeDisposable compositeDisposable)
        {
            this.eventPublisher = events;
            this.shutdown = shutdown;
            // Runs before subscribing, since the handlers use controls such as Files that it
            // creates.
            this.InitializeComponent();

            // ObserveOn is needed because messages may be published on any thread while the
            // handlers touch controls.
            events.GetEvent<TranslateFile>()
                .ObserveOn(haveMainScheduler.MainScheduler)
                .Subscribe(this.OnTranslateFile)
                .DisposeLaterBy(compositeDisposable);

            events.GetEvent<InterProcessCallMessage>()
                .ObserveOn(haveMainScheduler.MainScheduler)
                .Subscribe(this.OnInterProcessCall)
                .DisposeLaterBy(compositeDisposable);
        }

        Window IMainWindowAndDisplayStartWindow.MainWindow => this;

        public IDisplayStartWindow DisplayStartWindow => this;

        /// <summary>
        /// The autostart shows the window minimized; any other start brings it to the front.
        /// </summary>
        public void ShowAtStart(bool minimized)
        {
            if (minimized)
            {
                // The state is set before Show so the window first appears minimized, not at
                // normal size.
                this.WindowState = WindowState.Minimized;
                this.Show();
            }
            else
            {
                this.BringToFront();
            }
        }

        void OnTranslateFile(TranslateFile translateFile)
        {
            foreach (var file in translateFile.Files)
            {
                // Duplicates are not filtered; each message adds all of its files.
                this.Files.Items.Add(file);
            }

            if (translateFile.ActivateWindow)
            {
                this.BringToFront();
            }
        }

        /// <summary>
        /// The removal step ends the app. A second start's arguments are read as at start.
        /// </summary>
        void OnInterProcessCall(InterProcessCallMessage message)
        {
            // Checked before parsing, so a message carrying the removal flag only shuts the app
            // down.
            if (message.CommandLineArgs.Contains(Constants.OnRemovalCliFlag))
            {
                this.shutdown.ShutdownApplication();

                return;
            }

            // Parsed with the same Startup type as in Main, so a second start is read like a first
            // one.
            var startup = new Startup(message.CommandLineArgs);
            if (!startup.IsMinimized)
            {
                this.BringToFront();
            }

            if (startup.IsFileNameValid)
            {
                // Published rather than handled here, so every TranslateFile subscriber gets the
                // file; the true flag brings the window forward even when the start asked for
                // minimized.
                this.eventPublisher.Publish(new TranslateFile(new[] { startup.FileName }, true));
            }
        }

        void BringToFront()
        {
            // Show first, so a hidden window becomes visible before it is restored and activated.
            this.Show();
            if (this.WindowState == WindowState.Minimized)
            {
                // Activate alone does not restore a minimized window.
                this.WindowState = WindowState.Normal;
            }

            this.Activate();
        }

        /// <summary>
        /// A user closing the window ends the app, through the logout rule.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Skipped while a shutdown is already running and closes the window itself, which
            // avoids a second call.
            if (!this.shutdown.IsShuttingDownApplication)
            {
                this.shutdown.ShutdownApplication();
            }
        }
    }
}
