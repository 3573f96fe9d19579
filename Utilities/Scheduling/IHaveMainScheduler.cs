/*
 * Gives access to the scheduler onto which results return for the window.
 */
namespace DeepL.Utilities.Scheduling
{
    using System.Reactive.Concurrency;

    public interface IHaveMainScheduler
    {
        IScheduler MainScheduler { get; }
    }
}
