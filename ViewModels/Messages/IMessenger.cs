/*
 * Shows the user an error message with a title.
 */
namespace DeepL.ViewModels.Messages
{
    public interface IMessenger
    {
        void ShowException(string title, string text);
    }
}
