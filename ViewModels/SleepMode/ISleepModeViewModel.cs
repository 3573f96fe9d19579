/*
 * Emits a signal each time the computer wakes from sleep.
 */
namespace DeepL.ViewModels.SleepMode
{
    using System;
    using System.Reactive;

    public interface ISleepModeViewModel
    {
        IObservable<Unit> ObserveWakeUp { get; }
    }
}
