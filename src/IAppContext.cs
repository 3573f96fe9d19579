/*
 * One-time context setup that App runs from its Startup event.
 */
namespace DeepL.Views
{
    public interface IAppContext
    {
        void Initialize();
    }
}
