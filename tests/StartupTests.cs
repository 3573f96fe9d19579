/*
 * Checks how Startup reads its arguments: the file name and whether it exists, the minimized flag,
 * and the message built for another instance.
 */
namespace DeepL.Tests
{
    using System.IO;
    using Views;
    using Xunit;

    public class StartupTests
    {
        [Fact]
        public void OnlyAnExistingFileIsAValidFileName()
        {
            // GetTempFileName creates an empty file, so this path exists on disk.
            var file = Path.GetTempFileName();

            var startup = new Startup(new[] { file });

            Assert.Equal(file, startup.FileName);
            Assert.True(startup.IsFileNameValid);
            // Appending a suffix gives a path with no file behind it.
            Assert.False(new Startup(new[] { file + ".missing" }).IsFileNameValid);
        }

        [Fact]
        public void TheMinimizedFlagAnywhereIsAnAutostart()
        {
            // The flag comes second, in upper case and padded with spaces; the test expects it
            // found regardless of position, case or padding.
            var startup = new Startup(new[] { "file.txt", " --MINIMIZED " });

            Assert.True(startup.IsMinimized);
            Assert.True(startup.IsAutoStart);
            Assert.False(new Startup(new[] { "file.txt" }).IsMinimized);
        }

        [Fact]
        public void TheMessageCarriesTheArgumentsUnchanged()
        {
            var args = new[] { " --MINIMIZED ", "file.txt" };

            // The message must keep the raw arguments, padding and order included.
            Assert.Equal(args, new Startup(args).ToInterProcessCallMessage().CommandLineArgs);
        }
    }
}
