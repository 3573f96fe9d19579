namespace DeepL.Utilities.InterProcessCommunication
{
    public class IpcPipeConfig
    {
        /// <summary>
        /// The pipe is named after the instance id, so only the instance with that id receives.
        /// </summary>
        public IpcPipeConfig(string applicationInstanceId)
        {
            this.PipeName = $"{applicationInstanceId}.ipc";
        }

        public string PipeName { get; }
    }
}
