namespace DeepL.Utilities.Native
{
    public interface INativeMethods
    {
        /// <summary>
        /// Whether the file carries a valid embedded Authenticode signature.
        /// </summary>
        bool VerifyEmbeddedSignature(string path);
    }
}
