namespace DeepL.ViewModels.Settings
{
    public interface ISettings
    {
        bool KeepLogin { get; }
        /// <summary>
        /// A URL or a folder; null when updates are not checked.
        /// </summary>
        string UpdateSource { get; }
    }
}
