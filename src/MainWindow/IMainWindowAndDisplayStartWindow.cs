/*
 * Gives the main window both as a WPF window and as the start-window display.
 */
namespace DeepL.Views.MainWindow
{
    using System.Windows;
    using ViewModels.Dialogs.Display;

    public interface IMainWindowAndDisplayStartWindow
    {
        Window MainWindow { get; }
        IDisplayStartWindow DisplayStartWindow { get; }
    }
}
