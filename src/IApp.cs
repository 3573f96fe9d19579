/*
 * Exposes the application's UI dispatcher to other components.
 */
namespace DeepL.Views
{
    using System.Windows.Threading;

    public interface IApp
    {
        Dispatcher Dispatcher { get; }
    }
}
