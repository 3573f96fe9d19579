/*
 * Reads version data from the assembly that contains App: Get returns its numeric assembly
 * version, and GetSemantic returns its informational version string, or null when that attribute
 * is absent.
 */
namespace DeepL.Views.Version
{
    using System;
    using System.Reflection;
    using ViewModels.App;

    class GetAppVersion : IGetAppVersion
    {
        Assembly AppAssembly { get; } = typeof(App).Assembly;

        public Version Get()
        {
            return this.AppAssembly.GetName().Version;
        }

        public string GetSemantic()
        {
            return this.AppAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        }
    }
}
