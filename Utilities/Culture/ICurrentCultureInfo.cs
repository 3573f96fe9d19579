namespace DeepL.Utilities.Culture
{
    /// <summary>
    /// Creating the implementation applies the UI culture to all threads.
    /// </summary>
    public interface ICurrentCultureInfo
    {
    }
}
