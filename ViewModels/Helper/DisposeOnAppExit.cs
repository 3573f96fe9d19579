namespace DeepL.ViewModels.Helper
{
    using System.Reactive.Disposables;

    public class DisposeOnAppExit : IDisposeOnAppExit
    {
        readonly CompositeDisposable compositeDisposable;

        public DisposeOnAppExit(CompositeDisposable compositeDisposable)
        {
            this.compositeDisposable = compositeDisposable;
        }

        /// <summary>
        /// The composite disposes its content once, so a second call does nothing.
        /// </summary>
        public void Dispose() => this.compositeDisposable.Dispose();
    }
}
