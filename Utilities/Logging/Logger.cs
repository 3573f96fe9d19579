/*
 * Writes log entries to a file through Serilog, passing each message template and its values
 * straight to the matching Serilog level.
 */
namespace DeepL.Utilities.Logging
{
    using System;
    using Serilog;

    public sealed class Logger : ILogger, IDisposable
    {
        readonly Serilog.Core.Logger logger;

        /// <summary>
        /// The Serilog logger is built once here for the given file path and held until disposal.
        /// </summary>
        public Logger(string logFile)
        {
            this.logger = new LoggerConfiguration().WriteTo.File(logFile).CreateLogger();
        }

        /// <summary>
        /// Info maps to Serilog's Information level; the other levels keep their names.
        /// </summary>
        public void Info(string messageTemplate, params object[] values) => this.logger.Information(messageTemplate, values);

        public void Warning(string messageTemplate, params object[] values) => this.logger.Warning(messageTemplate, values);

        public void Error(string messageTemplate, params object[] values) => this.logger.Error(messageTemplate, values);

        public void Fatal(string messageTemplate, params object[] values) => this.logger.Fatal(messageTemplate, values);

        /// <summary>
        /// Flushes what is still buffered to the file.
        /// </summary>
        public void Dispose() => this.logger.Dispose();
    }
}
