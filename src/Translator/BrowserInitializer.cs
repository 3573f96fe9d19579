namespace DeepL.Views.Translator
{
    using System;
    using System.IO;
    using Stubs;

    public class BrowserInitializer
    {
        /// <summary>
        /// The engine starts once per process. False when it runs already.
        /// </summary>
        public bool Initialize()
        {
            if (BrowserEngine.IsRunning)
            {
                return false;
            }

            BrowserEngine.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constants.AppUserModelId, "BrowserCache"));

            return true;
        }

        public void Shutdown() => BrowserEngine.Stop();
    }
}
