/*
 * Wraps a Windows registry key behind IRegistryKey, and wraps each sub key it opens or creates in
 * turn.
 */
namespace DeepL.ViewModels.Registry
{
    using System.Runtime.Versioning;

    /// <summary>
    /// A key of the Windows registry.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class RegistryKey : IRegistryKey
    {
        readonly Microsoft.Win32.RegistryKey key;

        public RegistryKey(Microsoft.Win32.RegistryKey key)
        {
            this.key = key;
        }

        /// <summary>
        /// A missing sub key comes back as null rather than as a wrapper around null.
        /// </summary>
        public IRegistryKey OpenSubKey(string name) => this.key.OpenSubKey(name) is { } subKey ? new RegistryKey(subKey) : null;

        public IRegistryKey CreateSubKey(string name) => new RegistryKey(this.key.CreateSubKey(name));

        public object GetValue(string name) => this.key.GetValue(name);

        public void SetValue(string name, object value) => this.key.SetValue(name, value);

        /// <summary>
        /// false: deleting a value that does not exist does not throw.
        /// </summary>
        public void DeleteValue(string name) => this.key.DeleteValue(name, false);
    }
}
