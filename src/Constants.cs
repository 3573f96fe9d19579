/*
 * Shared string constants: log level names, the on-removal command-line flag, the app user model
 * id, and the registry key path and value names for settings. IProgram exposes an Exit event and
 * the instance id.
 */
namespace DeepL.Views
{
    using System;

    public static class Constants
    {
        public const string Trace = "TRACE";
        public const string Debug = "DEBUG";
        public const string OnRemovalCliFlag = "--on-removal";
        public const string AppUserModelId = "DeepL.Apps.Windows";

        public static string DeepLRegistrySettings => @"SOFTWARE\DeepL";
        public static string DeepLRegistrySettingsId => "ID";
        public static string DeepLRegistrySettingsUninstalled => "Uninstalled";
    }

    public interface IProgram
    {
        /// <summary>
        /// App.Restart subscribes to this event to start the installer restart.
        /// </summary>
        event Action Exit;

        string ApplicationInstanceId { get; }
    }
}
