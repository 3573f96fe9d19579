/*
 * Gives the assembly version and, when one exists, the semantic version.
 */
namespace DeepL.ViewModels.App
{
    using System;

    public interface IGetAppVersion
    {
        Version Get();
        string GetSemantic();
    }
}
