namespace DeepL.ViewModels.Messages
{
    /// <summary>
    /// The command line of another process, sent to the running instance.
    /// </summary>
    public class InterProcessCallMessage
    {
        public InterProcessCallMessage(string[] commandLineArgs)
        {
            this.CommandLineArgs = commandLineArgs;
        }

        public string[] CommandLineArgs { get; }
    }
}
