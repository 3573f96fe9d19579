/*
 * Restarts the application.
 */
namespace DeepL.ViewModels.App
{
    public interface IRestart
    {
        void Restart();
    }
}
