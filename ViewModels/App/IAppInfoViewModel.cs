/*
 * Exposes the app's version as text, semantic when one exists.
 */
namespace DeepL.ViewModels.App
{
    public interface IAppInfoViewModel
    {
        string Version { get; }
    }
}
