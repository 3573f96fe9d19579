// Stand-in for the embedded browser engine (Chromium Embedded Framework), which is not served
// here. It keeps only whether the engine runs in this process, as the real one allows one start.
namespace Stubs
{
    using System;
    using System.IO;

    public static class BrowserEngine
    {
        public static bool IsRunning { get; private set; }

        public static void Start(string cachePath)
        {
            if (IsRunning)
            {
                throw new InvalidOperationException("The browser engine runs already.");
            }

            Directory.CreateDirectory(cachePath);
            IsRunning = true;
        }

        public static void Stop() => IsRunning = false;
    }
}
