/*
 * Runs the removal routine for an application instance id.
 */
namespace DeepL.Views
{
    public interface IAppRemovalContext
    {
        void Run(string applicationInstanceId);
    }
}
