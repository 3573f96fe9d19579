/*
 * Opens the root key of a registry space as an IRegistryKey.
 */
namespace DeepL.ViewModels.Registry
{
    public interface IRegistryManager
    {
        IRegistryKey OpenRegistrySpaceKey(RegistrySpace registrySpace);
    }
}
