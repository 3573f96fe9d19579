/*
 * Turns any observable into a stream of Unit values, keeping when each item arrives but dropping
 * its content.
 */
namespace DeepL.Utilities.Extensions
{
    using System;
    using System.Reactive;
    using System.Reactive.Linq;

    public static class ObservableExtensions
    {
        public static IObservable<Unit> SelectUnit<T>(this IObservable<T> source) => source.Select(_ => Unit.Default);
    }
}
