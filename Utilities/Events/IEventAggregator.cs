namespace DeepL.Utilities.Events
{
    using System;

    public interface IEventAggregator : IEventPublisher
    {
        /// <summary>
        /// Emits each message published as T from the time of subscription on.
        /// </summary>
        IObservable<T> GetEvent<T>();
    }
}
