/*
 * Gives access to the scheduler that runs work off the UI thread.
 */
namespace DeepL.Utilities.Scheduling
{
    using System.Reactive.Concurrency;

    public interface IHaveBackgroundScheduler
    {
        IScheduler BackgroundScheduler { get; }
    }
}
