/*
 * Turns the system PowerModeChanged event into a stream of wake-up signals. Only Resume events
 * pass; each one is logged, reduced to Unit and pushed into a subject. The subscription is added
 * to the shared CompositeDisposable, and disposing that container detaches the handler from the
 * static SystemEvents.
 */
namespace DeepL.Views.SleepMode
{
    using System;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using Microsoft.Win32;
    using Utilities.Extensions;
    using Utilities.Logging;
    using ViewModels.SleepMode;

    internal class SleepModeViewModel : ISleepModeViewModel
    {
        readonly Subject<Unit> observeWakeUp = new Subject<Unit>();

        public SleepModeViewModel(
            ILogger logger,
            CompositeDisposable compositeDisposable)
        {
            Observable.FromEventPattern<PowerModeChangedEventHandler, PowerModeChangedEventArgs>(
                    h => SystemEvents.PowerModeChanged += h,
                    h => SystemEvents.PowerModeChanged -= h)
                .Where(e => e.EventArgs.Mode == PowerModes.Resume)
                .Do(_ => logger.Info("[{class}] OS woke up from sleep mode", nameof(SleepModeViewModel)))
                .SelectUnit()
                .Subscribe(this.observeWakeUp)
                .DisposeLaterBy(compositeDisposable);
        }

        /// <summary>
        /// AsObservable hides the subject, so subscribers cannot push values of their own.
        /// </summary>
        public IObservable<Unit> ObserveWakeUp => this.observeWakeUp.AsObservable();
    }
}
