/*
 * Creates both ends of the named pipe that carries one message between instances, both named from
 * the shared config. The server only reads and allows one instance of itself at a time; the client
 * only writes.
 */
namespace DeepL.Utilities.InterProcessCommunication
{
    using System.IO.Pipes;

    public class IpcPipeFactory
    {
        readonly IpcPipeConfig ipcPipeConfig;

        public IpcPipeFactory(IpcPipeConfig ipcPipeConfig)
        {
            this.ipcPipeConfig = ipcPipeConfig;
        }

        /// <summary>
        /// Asynchronous, so that waiting for a connection can be cancelled.
        /// </summary>
        public NamedPipeServerStream CreateServer() =>
            new NamedPipeServerStream(this.ipcPipeConfig.PipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

        /// <summary>
        /// The dot names the local machine, so only processes on this computer connect.
        /// </summary>
        public NamedPipeClientStream CreateClient() =>
            new NamedPipeClientStream(".", this.ipcPipeConfig.PipeName, PipeDirection.Out);
    }
}
