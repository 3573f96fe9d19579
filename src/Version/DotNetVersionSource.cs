/*
 * Finds installed .NET versions. The Framework version comes from the registry Release value,
 * mapped through descending thresholds. The Core shared host version comes from a registry string.
 * The runtime versions come from running "dotnet --list-runtimes" and taking the highest entry for
 * a label. Failures are logged as warnings or swallowed, and each method then returns a zero
 * version instead of throwing.
 */
namespace DeepL.Views.Version
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using DeepL.Utilities.Logging;
    using DeepL.ViewModels.App;
    using DeepL.ViewModels.Registry;

    public class DotNetVersionSource : IDotNetVersionSource
    {
        readonly IRegistryManager registryManager;
        readonly ILogger logger;
        /// <summary>
        /// Subkey names below LocalMachine, opened in this order.
        /// </summary>
        static readonly string[] path = { "SOFTWARE", "Microsoft", "NET Framework Setup", "NDP", "v4", "Full" };

        public DotNetVersionSource(IRegistryManager registryManager, ILogger logger)
        {
            this.registryManager = registryManager;
            this.logger = logger;
        }

        /// <summary>
        /// Opens the root, then each subkey in turn; the null-conditional keeps the result null
        /// once any subkey is missing, so the caller gets null instead of an exception.
        /// </summary>
        IRegistryKey GetRegistryKey(RegistrySpace root, params string[] paths)
        {
            var key = this.registryManager.OpenRegistrySpaceKey(root);
            foreach (var p in paths)
            {
                key = key?.OpenSubKey(p);
            }

            return key;
        }

        /// <summary>
        /// The checks must stay in descending order, because the first threshold reached wins. For
        /// example, 400000 passes 394802 and gives 4.6.2. Values below the lowest threshold give
        /// null.
        /// </summary>
        static Version GetVersionFromReleaseKey(int releaseKey)
        {
            switch (releaseKey)
            {
                case var n when n >= 528040: return new Version(4, 8, 0);
                case var n when n >= 461808: return new Version(4, 7, 2);
                case var n when n >= 461308: return new Version(4, 7, 1);
                case var n when n >= 460798: return new Version(4, 7, 0);
                case var n when n >= 394802: return new Version(4, 6, 2);
                case var n when n >= 394254: return new Version(4, 6, 1);
                case var n when n >= 393295: return new Version(4, 6, 0);
                case var n when n >= 379893: return new Version(4, 5, 2);
                case var n when n >= 378675: return new Version(4, 5, 1);
                case var n when n >= 378389: return new Version(4, 5, 0);
            }

            return null;
        }

        public Version GetVersion()
        {
            Version version = null;
            try
            {
                var key = this.GetRegistryKey(RegistrySpace.LocalMachine, path);
                if (key != null)
                {
                    // Only an int value is used; a missing value or one of another type leaves
                    // version null.
                    if (key.GetValue("Release") is int releaseKey)
                    {
                        version = GetVersionFromReleaseKey(releaseKey);
                    }
                }
            }
            catch (Exception exception)
            {
                this.logger.Warning("Exception during getting version from registry: {Exception}", exception);
            }

            // new Version() is 0.0, which has no build part, unlike the 0.0.0 returned by the Core
            // lookups.
            return version ?? new Version();
        }

        public Version GetCoreAppVersionOverCli()
        {
            return GetCoreVersionOverCli("Microsoft.NETCore.App");
        }

        public Version GetCoreVersionOverRegistry()
        {
            Version version = null;
            try {
                // Reads only the x64 sharedhost key.
                var key = this.GetRegistryKey(RegistrySpace.LocalMachine, "SOFTWARE", "dotnet", "Setup", "InstalledVersions", "x64", "sharedhost");
                if (key != null)
                {
                    if (key.GetValue("Version") is string versionString)
                    {
                        // Example: "6.0.25" gives 6.0.25. "8.0.0-preview" has non-digit characters
                        // and "6.0" has two parts, so both give 0.0.0. "6..1" passes the digit
                        // check but int.Parse of the empty part throws, which is logged and also
                        // gives 0.0.0.
                        var versionParts = versionString.Split('.');
                        version = (versionParts.Length == 3 && versionParts.SelectMany(x => x).All(char.IsDigit))
                                ? new Version(int.Parse(versionParts[0]), int.Parse(versionParts[1]), int.Parse(versionParts[2]))
                                : new Version(0, 0, 0);
                    }
                }
            }
            catch (Exception exception)
            {
                this.logger.Warning("Exception during getting core version from registry: {Exception}", exception);
            }

            return version ?? new Version(0, 0, 0);
        }

        public Version GetCoreWindowsDesktopVersionOverCli()
        {
            return GetCoreVersionOverCli("Microsoft.WindowsDesktop.App");
        }

        Version GetCoreVersionOverCli(string label) {
            // https://stackoverflow.com/a/49872604
            // https://github.com/Microsoft/vstest/blob/master/src/vstest.console/Internal/ConsoleParameters.cs#L41-L54
            try {
                // UseShellExecute must be false for standard output to be redirected.
                var procStartInfo = new ProcessStartInfo
                {
                    FileName = "dotnet",
                    Arguments = "--list-runtimes",
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };

                using var process = new Process { StartInfo = procStartInfo };
                process.Start();

                // Output is read to the end before WaitForExit, so a full output pipe cannot block
                // the child while this thread waits.
                string outputStr = process.StandardOutput.ReadToEnd();

                process.WaitForExit();

                // Example: the line "Microsoft.NETCore.App 6.0.25 [path]" splits into the label,
                // "6.0.25" and the path, and gives 6.0.25. Versions like "8.0.0-rc.1.23419.4" have
                // more than three parts and are skipped. The highest remaining version wins, and
                // when none matches the result is 0.0.0.
                return outputStr
                    .Split(new[] { Environment.NewLine }, StringSplitOptions.None)
                    .Select(l => l.Split(' '))
                    .Where((a) => a.Length >= 2 && a[0] == label)
                    .Select((a) => a[1].Split('.'))
                    .Where((a) => a.Length == 3 && a.SelectMany(x => x).All(char.IsDigit))
                    .Select((a) => new Version(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2])))
                    .OrderByDescending(v => v)
                    .FirstOrDefault()
                    ?? new Version(0, 0, 0);
            } catch(Exception) {
            }

            // Reached when starting the process or parsing throws, for example when dotnet cannot
            // be started.
            return new Version(0, 0, 0);
        }
    }
}
