/*
 * Selects which registry root a key is opened under.
 */
namespace DeepL.ViewModels.Registry
{
    public enum RegistrySpace
    {
        LocalMachine,
        CurrentUser
    }
}
