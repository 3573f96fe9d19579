namespace DeepL.Views.MainWindow
{
    using ViewModels.Dialogs.Display;

    public interface IMainWindowAndDisplayStartWindow
    {
        /// <summary>
        /// The main window, which App casts to Window.
        /// </summary>
        object MainWindow { get; }
        IDisplayStartWindow DisplayStartWindow { get; }
    }
}
