/*
 * Disposes the app's shared resources when the app exits.
 */
namespace DeepL.ViewModels.Helper
{
    using System;

    public interface IDisposeOnAppExit : IDisposable
    {
    }
}
