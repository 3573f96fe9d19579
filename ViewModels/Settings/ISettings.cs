namespace DeepL.ViewModels.Settings
{
    public interface ISettings
    {
        bool KeepLogin { get; }
    }
}
