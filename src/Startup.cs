/*
 * Parses the command line. The first argument is taken as a file path, valid only when both the
 * file and its directory exist; any exception during the check makes it invalid. The minimized
 * flag, which also marks an auto start, is set when any argument, trimmed and lowercased, equals
 * --minimized.
 */
namespace DeepL.Views
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ViewModels.Messages;

    public class Startup
    {
        public static readonly string MinimizedCommandLine = "--minimized";

        readonly string[] commandLineArgs;

        public Startup(string[] commandLineArgs)
        {
            this.commandLineArgs = commandLineArgs;

            // Example: args ["--minimized"] give FileName "--minimized", which is not a file, so
            // it is invalid, while IsMinimized becomes true.
            this.FileName = commandLineArgs.Length > 0 ? commandLineArgs[0] : string.Empty;
            try
            {
                // A bare name such as "a.txt" gives an empty directory, which Directory.Exists
                // rejects, so it counts as invalid even if the file exists.
                var directory = !string.IsNullOrWhiteSpace(this.FileName)
                    ? Path.GetDirectoryName(this.FileName) ?? string.Empty
                    : string.Empty;
                this.IsFileNameValid = File.Exists(this.FileName) && Directory.Exists(directory);
            }
            catch
            {
                this.IsFileNameValid = false;
            }

            this.ParseCommandLine(commandLineArgs);
        }

        public string FileName { get; }
        public bool IsAutoStart => this.IsMinimized;
        public bool IsMinimized { get; private set; }
        public bool IsFileNameValid { get; }

        public InterProcessCallMessage ToInterProcessCallMessage()
        {
            return new InterProcessCallMessage(this.commandLineArgs);
        }

        void ParseCommandLine(IReadOnlyCollection<string> args)
        {
            if (args.Count > 0)
            {
                this.IsMinimized = args
                    .Select(arg => arg.Trim().ToLowerInvariant()).Contains(MinimizedCommandLine);
            }
        }
    }
}
