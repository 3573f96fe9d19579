/*
 * Checks that an initialized AppContext relays messages written to the pipe of its instance id as
 * InterProcessCallMessage events, and that it stops listening once its CompositeDisposable is
 * disposed. The test subscribes to the event first, then initializes, writes one message through a
 * separate facade and awaits it. After disposal it expects a later write to time out because
 * nothing reads the pipe any more.
 */
namespace DeepL.Tests
{
    using System;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using Utilities.Culture;
    using Utilities.Events;
    using Utilities.InterProcessCommunication;
    using Utilities.Scheduling;
    using ViewModels.Messages;
    using Xunit;
    using AppContext = Views.AppContext;

    public class AppContextTests
    {
        /// <summary>
        /// ImmediateScheduler runs main-scheduler work inline on the calling thread, so no UI
        /// dispatcher is needed for the event to be published.
        /// </summary>
        class MainSchedulerDouble : IHaveMainScheduler
        {
            public IScheduler MainScheduler => ImmediateScheduler.Instance;
        }

        // Built from the instance id as the removal step builds it.
        static IpcFacade FacadeFor(string applicationInstanceId) =>
            new IpcFacade(new IpcPipeFactory(new IpcPipeConfig(applicationInstanceId)));

        [Fact]
        public async Task MessagesOfAnotherProcessArePublishedUntilDisposed()
        {
            // A fresh GUID in "N" form gives each run its own pipe, so other runs or leftover
            // listeners cannot answer.
            var id = Guid.NewGuid().ToString("N");
            var events = new EventAggregator();
            var compositeDisposable = new CompositeDisposable();
            var appContext = new AppContext(new CurrentCultureInfo(), FacadeFor(id), new BackgroundSchedulerOwner(),
                new Lazy<IHaveMainScheduler>(() => new MainSchedulerDouble()), events, compositeDisposable);
            // Subscribing before Initialize ensures the first published message is not missed.
            var received = events.GetEvent<InterProcessCallMessage>().FirstAsync().ToTask();

            appContext.Initialize();
            FacadeFor(id).WriteMessage(new InterProcessCallMessage(new[] { "--on-removal" }));

            // WaitAsync bounds the wait, so a message that is never relayed fails the test instead
            // of hanging it.
            Assert.Equal(new[] { "--on-removal" }, (await received.WaitAsync(TimeSpan.FromSeconds(10))).CommandLineArgs);

            compositeDisposable.Dispose();
            // The listener stops on a background thread.
            await Task.Delay(500);

            // The test expects a TimeoutException here, since no listener is left to accept the
            // write.
            Assert.Throws<TimeoutException>(() => FacadeFor(id).WriteMessage(new InterProcessCallMessage(new string[0])));
        }
    }
}
