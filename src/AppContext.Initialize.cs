namespace DeepL.Views
{
    using System;
    using System.Reactive.Linq;
    using Utilities.Extensions;
    using ViewModels.Messages;

    partial class AppContext
    {
        /// <summary>
        /// Each message that another process sends is published on the main scheduler. Disposing
        /// the composite disposable stops the listening.
        /// </summary>
        public void Initialize()
        {
            this.ipcFacade.ReadMessages<InterProcessCallMessage>()
                .SubscribeOn(this.haveBackgroundScheduler.BackgroundScheduler)
                .ObserveOn(this.haveMainScheduler.Value.MainScheduler)
                .Subscribe(this.eventPublisher.Publish)
                .DisposeLaterBy(this.compositeDisposable);
        }
    }
}
