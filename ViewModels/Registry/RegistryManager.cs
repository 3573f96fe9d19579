/*
 * Maps a registry space to its Windows root key; any value other than LocalMachine opens the
 * current user's hive.
 */
namespace DeepL.ViewModels.Registry
{
    using System.Runtime.Versioning;

    [SupportedOSPlatform("windows")]
    public class RegistryManager : IRegistryManager
    {
        public IRegistryKey OpenRegistrySpaceKey(RegistrySpace registrySpace) =>
            new RegistryKey(registrySpace == RegistrySpace.LocalMachine ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser);
    }
}
