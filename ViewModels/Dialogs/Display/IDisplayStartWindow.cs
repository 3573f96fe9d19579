/*
 * Shows the start window at app start, either minimized or in front.
 */
namespace DeepL.ViewModels.Dialogs.Display
{
    public interface IDisplayStartWindow
    {
        void ShowAtStart(bool minimized);
    }
}
