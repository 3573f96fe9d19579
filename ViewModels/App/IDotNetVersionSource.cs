/*
 * Gives the installed .NET version, found through the runtime, the command line or the registry.
 */
namespace DeepL.ViewModels.App
{
    using System;

    public interface IDotNetVersionSource
    {
        Version GetVersion();
        Version GetCoreWindowsDesktopVersionOverCli();
        Version GetCoreAppVersionOverCli();
        Version GetCoreVersionOverRegistry();
    }
}
