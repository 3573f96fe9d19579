namespace DeepL.ViewModels.Registry
{
    public interface IRegistryKey
    {
        /// <summary>
        /// Read only. Null when the key is missing.
        /// </summary>
        IRegistryKey OpenSubKey(string name);
        /// <summary>
        /// Opens the key for writing, created when missing.
        /// </summary>
        IRegistryKey CreateSubKey(string name);
        object GetValue(string name);
        void SetValue(string name, object value);
        /// <summary>
        /// A missing value is no error.
        /// </summary>
        void DeleteValue(string name);
    }
}
