namespace DeepL.Utilities.Scheduling
{
    using System.Reactive.Concurrency;

    public sealed class BackgroundSchedulerOwner : IHaveBackgroundScheduler
    {
        /// <summary>
        /// Each piece of work gets a background thread of its own, so a listener may block it
        /// without holding up other work or the UI thread.
        /// </summary>
        public IScheduler BackgroundScheduler { get; } = NewThreadScheduler.Default;
    }
}
