namespace DeepL.Utilities.Logging
{
    /// <summary>
    /// Takes a message template whose placeholders are filled from the values in order.
    /// </summary>
    public interface ILogger
    {
        void Info(string messageTemplate, params object[] values);
        void Warning(string messageTemplate, params object[] values);
        void Error(string messageTemplate, params object[] values);
        void Fatal(string messageTemplate, params object[] values);
    }
}
