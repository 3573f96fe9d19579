namespace DeepL.ViewModels.Messages
{
    public class TranslateFile
    {
        public TranslateFile(string[] files, bool activateWindow)
        {
            this.Files = files;
            this.ActivateWindow = activateWindow;
        }

        public string[] Files { get; }
        /// <summary>
        /// Whether the main window comes to the front for the files.
        /// </summary>
        public bool ActivateWindow { get; }
    }
}
