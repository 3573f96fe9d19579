namespace DeepL.Utilities.Events
{
    using System;
    using System.Collections.Concurrent;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;

    /// <summary>
    /// One subject per message type. Publishers may run on any thread, so each subject is
    /// synchronized.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        readonly ConcurrentDictionary<Type, object> subjects = new ConcurrentDictionary<Type, object>();

        public IObservable<T> GetEvent<T>() => this.GetSubject<T>().AsObservable();

        public void Publish<T>(T message) => this.GetSubject<T>().OnNext(message);

        ISubject<T> GetSubject<T>() =>
            (ISubject<T>) this.subjects.GetOrAdd(typeof(T), _ => Subject.Synchronize(new Subject<T>()));
    }
}
