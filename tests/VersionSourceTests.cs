/*
 * Checks DotNetVersionSource against an in-memory registry that holds one value at a known path,
 * and DotNetCoreVersionSource, which reports only the running runtime. Framework release numbers
 * map to versions, and a missing key or unusable value gives zero versions. The core version is
 * read from the registry only when it is three numeric parts, and the CLI query must list at least
 * the running runtime.
 */
namespace DeepL.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Utilities.Logging;
    using ViewModels.Registry;
    using Views.Version;
    using Xunit;

    public class VersionSourceTests
    {
        /// <summary>
        /// A registry in memory; only its local machine space holds keys.
        /// </summary>
        class RegistryDouble : IRegistryManager, IRegistryKey
        {
            /// <summary>
            /// Each sub key is itself a RegistryDouble, so the tree nests to any depth.
            /// </summary>
            readonly Dictionary<string, RegistryDouble> subKeys = new Dictionary<string, RegistryDouble>();
            readonly Dictionary<string, object> values = new Dictionary<string, object>();

            /// <summary>
            /// Every name but the last becomes a sub key under the previous one, and the last names
            /// the value. For the Release array, keys SOFTWARE down to Full are created and the
            /// value "Release" is set under Full.
            /// </summary>
            public static RegistryDouble With(object value, params string[] keysAndValueName)
            {
                var root = new RegistryDouble();
                // The seed is cast to IRegistryKey so the accumulator has the interface type that
                // CreateSubKey returns.
                keysAndValueName.SkipLast(1).Aggregate((IRegistryKey) root, (key, name) => key.CreateSubKey(name))
                    .SetValue(keysAndValueName.Last(), value);

                return root;
            }

            /// <summary>
            /// Any other space gets a new empty key, so lookups there find nothing.
            /// </summary>
            public IRegistryKey OpenRegistrySpaceKey(RegistrySpace registrySpace) =>
                registrySpace == RegistrySpace.LocalMachine ? this : new RegistryDouble();

            /// <summary>
            /// A missing name gives null, as an absent registry key would.
            /// </summary>
            public IRegistryKey OpenSubKey(string name) => this.subKeys.GetValueOrDefault(name);

            public IRegistryKey CreateSubKey(string name)
            {
                // TryAdd keeps an existing sub key, so creating the same name twice returns the
                // same key.
                this.subKeys.TryAdd(name, new RegistryDouble());

                return this.subKeys[name];
            }

            public object GetValue(string name) => this.values.GetValueOrDefault(name);

            public void SetValue(string name, object value) => this.values[name] = value;

            public void DeleteValue(string name) => this.values.Remove(name);
        }

        /// <summary>
        /// In both arrays the last entry is the value name and the rest is the key path.
        /// </summary>
        static readonly string[] Release = { "SOFTWARE", "Microsoft", "NET Framework Setup", "NDP", "v4", "Full", "Release" };
        static readonly string[] SharedHostVersion = { "SOFTWARE", "dotnet", "Setup", "InstalledVersions", "x64", "sharedhost", "Version" };

        static DotNetVersionSource Source(IRegistryManager registryManager) =>
            new DotNetVersionSource(registryManager, new Logger(Path.GetTempFileName()));

        /// <summary>
        /// The test expects 378388, a release below the 4.7.0 row, and the release stored as a
        /// string to give 0.0.
        /// </summary>
        [Theory]
        [InlineData(528040, "4.8.0")]
        [InlineData(461000, "4.7.0")]
        [InlineData(378388, "0.0")]
        [InlineData("528040", "0.0")]
        public void TheReleaseValueGivesTheFrameworkVersion(object release, string version)
        {
            Assert.Equal(Version.Parse(version), Source(RegistryDouble.With(release, Release)).GetVersion());
        }

        [Fact]
        public void NoKeyGivesZeroVersions()
        {
            // With no keys, GetVersion gives a two-part 0.0 while the registry core version gives
            // three parts, 0.0.0.
            Assert.Equal(new Version(), Source(new RegistryDouble()).GetVersion());
            Assert.Equal(new Version(0, 0, 0), Source(new RegistryDouble()).GetCoreVersionOverRegistry());
        }

        [Theory]
        [InlineData("6.0.1", "6.0.1")]
        [InlineData("6.0.1-rc", "0.0.0")]
        public void OnlyAThreePartNumericCoreVersionIsRead(string registered, string version)
        {
            // A prerelease suffix makes the value unusable, so 0.0.0 comes back.
            Assert.Equal(Version.Parse(version), Source(RegistryDouble.With(registered, SharedHostVersion)).GetCoreVersionOverRegistry());
        }

        [Fact]
        public void TheCliListsTheRunningRuntime()
        {
            // Only three parts are kept so the revision does not affect the comparison; the test
            // uses >= because the CLI may report a newer runtime.
            var running = new Version(Environment.Version.Major, Environment.Version.Minor, Environment.Version.Build);

            Assert.True(Source(new RegistryDouble()).GetCoreAppVersionOverCli() >= running);
        }

        [Fact]
        public void TheCoreSourceKnowsOnlyTheRunningVersion()
        {
            // The core source answers GetVersion with Environment.Version and throws
            // NotSupportedException for every other query.
            var source = new DotNetCoreVersionSource();

            Assert.Equal(Environment.Version, source.GetVersion());
            Assert.Throws<NotSupportedException>(() => source.GetCoreAppVersionOverCli());
            Assert.Throws<NotSupportedException>(() => source.GetCoreWindowsDesktopVersionOverCli());
            Assert.Throws<NotSupportedException>(() => source.GetCoreVersionOverRegistry());
        }
    }
}
