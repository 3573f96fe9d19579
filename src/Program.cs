/*
 * Starts the app as a single instance per stored id. The constructor reads or creates that id;
 * Main then either runs the removal step, forwards its arguments to the instance already running,
 * or runs the app while holding a mutex named after the id; BuildContainer wires the types with
 * Autofac. Exit fires only in the instance that ran the app, after it ends.
 */
namespace DeepL.Views
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Threading;
    using Autofac;
    using SleepMode;
    using Stubs;
    using Utilities.InterProcessCommunication;
    using Utilities.Logging;
    using Version;
    using ViewModels.App;
    using ViewModels.Messages;
    using ViewModels.Registry;
    using ViewModels.SleepMode;

    public class Program : IProgram
    {
        /// <summary>
        /// The id is kept in the user's registry, so the removal step, another process, finds the
        /// pipe of the running instance.
        /// </summary>
        public Program(IRegistryManager registryManager)
        {
            // CreateSubKey makes sure the key exists and is writable on the very first start.
            var settingsKey = registryManager.OpenRegistrySpaceKey(RegistrySpace.CurrentUser).CreateSubKey(Constants.DeepLRegistrySettings);
            // A missing or non-string value counts as no id and is replaced by a new one.
            if (settingsKey.GetValue(Constants.DeepLRegistrySettingsId) is not string id)
            {
                id = Guid.NewGuid().ToString();
                settingsKey.SetValue(Constants.DeepLRegistrySettingsId, id);
            }

            this.ApplicationInstanceId = id;
        }

        /// <summary>
        /// Raised only at the end of Main in the instance that ran the app, after the mutex is
        /// released.
        /// </summary>
        public event Action Exit;

        public string ApplicationInstanceId { get; }

        /// <summary>
        /// WPF needs the main thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var program = new Program(new RegistryManager());
            // Disposing the container at the end disposes the disposable singletons it created,
            // such as the logger.
            using var container = program.BuildContainer();

            // Checked before the mutex, so the removal process never starts the app itself, even
            // when no instance runs.
            if (args.Contains(Constants.OnRemovalCliFlag))
            {
                // Gets the instance id so the removal step reaches the running instance's pipe.
                container.Resolve<IAppRemovalContext>().Run(program.ApplicationInstanceId);

                return;
            }

            // A second start hands its arguments to the running instance.
            using (var mutex = new Mutex(true, program.ApplicationInstanceId, out var isFirstInstance))
            {
                // Another process holds the mutex for the same id, so this one only forwards its
                // arguments and ends.
                if (!isFirstInstance)
                {
                    // Throws TimeoutException if the running instance does not accept the
                    // connection within one second.
                    container.Resolve<IpcFacade>().WriteMessage(new Startup(args).ToInterProcessCallMessage());

                    return;
                }

                // Run blocks until the app ends; the mutex is then released from this same thread,
                // which owns it.
                container.Resolve<App>().Run();
                mutex.ReleaseMutex();
            }

            program.Exit?.Invoke();
        }

        IContainer BuildContainer()
        {
            // The log, the statistics and the browser cache share this per-user folder.
            var userFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constants.AppUserModelId);
            var builder = new ContainerBuilder();

            // Scans the listed assemblies and registers each type as a single instance under
            // itself and its interfaces, apart from the exceptions.
            builder.RegisterAssemblyTypes(typeof(Program).Assembly, typeof(Logger).Assembly, typeof(IAppViewModel).Assembly, typeof(SignInService).Assembly)
                .Except<Program>()
                .Except<DotNetVersionSource>()
                // Created at start, so that wake-ups are logged from then on.
                .Except<SleepModeViewModel>(registration => registration.As<ISleepModeViewModel>().SingleInstance().AutoActivate())
                .AsImplementedInterfaces()
                .AsSelf()
                .SingleInstance();

            // The program built in Main is shared, so its id is the one used everywhere.
            builder.RegisterInstance(this).As<IProgram>();
            // One composite shared by all subscribers, disposed at app exit through
            // DisposeOnAppExit.
            builder.Register(_ => new CompositeDisposable()).SingleInstance();
            // Registered after the scan with their file paths, so these registrations are the ones
            // resolved.
            builder.Register(_ => new Logger(Path.Combine(userFolder, "log.txt"))).As<ILogger>().SingleInstance();
            builder.Register(_ => new UsageStatistics(Path.Combine(userFolder, "statistics.txt"))).SingleInstance();

            // New for each factory call, from the value handed to it; without one, for this
            // program's id.
            builder.Register((_, parameters) => new IpcPipeConfig(parameters.Any() ? parameters.TypedAs<string>() : this.ApplicationInstanceId));
            // Without SingleInstance, each resolve builds a new factory and facade over a new
            // config.
            builder.RegisterType<IpcPipeFactory>();
            builder.RegisterType<IpcFacade>();
            builder.RegisterType<InterProcessCallMessage>();

            return builder.Build();
        }
    }
}
