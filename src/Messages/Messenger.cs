/*
 * Shows exception text in a modal error message box with a single OK button.
 */
namespace DeepL.Views.Messages
{
    using System.Windows;
    using ViewModels.Messages;

    class Messenger : IMessenger
    {
        public void ShowException(string title, string text) =>
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Error);
    }
}
