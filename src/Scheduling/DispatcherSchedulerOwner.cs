/*
 * Supplies the Rx main scheduler, which runs work on the application's dispatcher; it is built
 * once from IApp at construction.
 */
namespace DeepL.Views.Scheduling
{
    using Utilities.Scheduling;
    using System.Reactive.Concurrency;

    sealed class DispatcherSchedulerOwner : IHaveMainScheduler
    {
        public DispatcherSchedulerOwner(IApp app)
        {
            this.MainScheduler = new DispatcherScheduler(app.Dispatcher);
        }

        public IScheduler MainScheduler { get; }
    }
}
