// Stand-in for the usage-statistics service, which is not rebuilt here. It records each statistic
// it is sent as one line of a local file instead of sending it.
namespace Stubs
{
    using System;
    using System.IO;

    public class UsageStatistics
    {
        readonly string filePath;

        public UsageStatistics(string filePath)
        {
            this.filePath = filePath;
        }

        public void Send(string statistic)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.filePath));
            File.AppendAllText(this.filePath, $"{DateTime.UtcNow:O} {statistic}{Environment.NewLine}");
        }
    }
}
