/*
 * Stores the services the application context works with: the IPC facade, the background and main
 * schedulers, the event publisher and the shared disposable container. The main scheduler is held
 * lazily, so it is created only when Value is first read, not when the context is built.
 */
namespace DeepL.Views
{
    using System;
    using System.Reactive.Disposables;
    using Utilities.Culture;
    using Utilities.Events;
    using Utilities.InterProcessCommunication;
    using Utilities.Scheduling;

    partial class AppContext : IAppContext
    {
        readonly IpcFacade ipcFacade;
        readonly IHaveBackgroundScheduler haveBackgroundScheduler;
        readonly Lazy<IHaveMainScheduler> haveMainScheduler;
        readonly IEventPublisher eventPublisher;
        readonly CompositeDisposable compositeDisposable;

        public AppContext
        (
            ICurrentCultureInfo _,

            IpcFacade ipcFacade,
            IHaveBackgroundScheduler haveBackgroundScheduler,
            Lazy<IHaveMainScheduler> haveMainScheduler,
            IEventPublisher eventPublisher,
            CompositeDisposable compositeDisposable
        )
        {
            this.ipcFacade = ipcFacade;
            this.haveBackgroundScheduler = haveBackgroundScheduler;
            this.haveMainScheduler = haveMainScheduler;
            this.eventPublisher = eventPublisher;
            this.compositeDisposable = compositeDisposable;
        }
    }
}
