namespace DeepL.Utilities.InterProcessCommunication
{
    using System;
    using System.Reactive.Linq;
    using System.Text.Json;

    /// <summary>
    /// Each connection carries one message, written as JSON.
    /// </summary>
    public class IpcFacade
    {
        const int ConnectTimeoutMilliseconds = 1000;

        readonly IpcPipeFactory ipcPipeFactory;

        public IpcFacade(IpcPipeFactory ipcPipeFactory)
        {
            this.ipcPipeFactory = ipcPipeFactory;
        }

        /// <summary>
        /// Throws TimeoutException when no instance listens on the pipe.
        /// </summary>
        public void WriteMessage<T>(T message)
        {
            using var client = this.ipcPipeFactory.CreateClient();
            client.Connect(ConnectTimeoutMilliseconds);
            JsonSerializer.Serialize(client, message);
        }

        /// <summary>
        /// Listens as the server, again after each message, until the subscription is disposed.
        /// </summary>
        public IObservable<T> ReadMessages<T>() =>
            Observable.Create<T>(async (observer, cancellationToken) =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    await using var server = this.ipcPipeFactory.CreateServer();
                    await server.WaitForConnectionAsync(cancellationToken);
                    observer.OnNext(await JsonSerializer.DeserializeAsync<T>(server, cancellationToken: cancellationToken));
                }
            });
    }
}
