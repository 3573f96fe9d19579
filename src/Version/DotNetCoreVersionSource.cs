/*
 * Version source for a .NET Core process: GetVersion returns the running runtime's
 * Environment.Version, and the CLI and registry lookups throw NotSupportedException.
 */
namespace DeepL.Views.Version
{
    using System;
    using ViewModels.App;

    public class DotNetCoreVersionSource : IDotNetVersionSource
    {
        public Version GetVersion() => Environment.Version;

        public Version GetCoreWindowsDesktopVersionOverCli()
        {
            throw new NotSupportedException();
        }

        public Version GetCoreAppVersionOverCli()
        {
            throw new NotSupportedException();
        }

        public Version GetCoreVersionOverRegistry()
        {
            throw new NotSupportedException();
        }
    }
}
