/*
 * Runs the removal routine and then ends the process. It calls the installer's removal hook, and
 * if that throws it logs the error and exits with code 2. Otherwise it builds an IPC facade for
 * the given instance id and sends a call message carrying the on-removal flag, ignoring any send
 * failure. It then exits with code 0, so Run never returns to its caller.
 */
namespace DeepL.Views
{
    using System;
    using Installer;
    using Utilities.InterProcessCommunication;
    using Utilities.Logging;
    using ViewModels.Messages;

    class AppRemovalContext : IAppRemovalContext
    {
        readonly IInstaller installer;
        readonly Func<string, IpcPipeConfig> ipcPipeConfigFactory;
        readonly Func<IpcPipeConfig, IpcPipeFactory> ipcPipeFactoryFactory;
        readonly Func<IpcPipeFactory, IpcFacade> ipcFacadeFactory;
        readonly Func<string[], InterProcessCallMessage> interProcessCallMessageFactory;
        readonly ILogger logger;

        public AppRemovalContext
        (
            IInstaller installer,
            Func<string, IpcPipeConfig> ipcPipeConfigFactory,
            Func<IpcPipeConfig, IpcPipeFactory> ipcPipeFactoryFactory,
            Func<IpcPipeFactory, IpcFacade> ipcFacadeFactory,
            Func<string[], InterProcessCallMessage> interProcessCallMessageFactory,
            ILogger logger
        )
        {
            this.installer = installer;
            this.ipcPipeConfigFactory = ipcPipeConfigFactory;
            this.ipcPipeFactoryFactory = ipcPipeFactoryFactory;
            this.ipcFacadeFactory = ipcFacadeFactory;
            this.interProcessCallMessageFactory = interProcessCallMessageFactory;
            this.logger = logger;
        }

        public void Run(string applicationInstanceId)
        {
            try
            {
                this.installer.OnRemoval();
            }
            catch (Exception exception)
            {
                this.logger.Error("Error during removal. Error: {e}", exception);
                // Environment.Exit ends the process here, so no message is sent after a failed
                // removal.
                Environment.Exit(2);
            }

            // Builds the chain from the instance id: the id gives a pipe config, the config gives
            // a pipe factory, and the factory gives the facade.
            IpcFacade ipcFacade = this.ipcFacadeFactory(this.ipcPipeFactoryFactory(this.ipcPipeConfigFactory(applicationInstanceId)));

            try
            {
                ipcFacade.WriteMessage(this.interProcessCallMessageFactory(new [] { Constants.OnRemovalCliFlag }));
            }
            catch
            {
                // Send on-removal message even if the app is not running.
            }

            Environment.Exit(0);
        }
    }
}
