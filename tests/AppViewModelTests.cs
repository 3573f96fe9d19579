/*
 * Checks that LogoutIfNotKeepLogin signs a signed-in user out only when the KeepLogin setting is
 * false.
 */
namespace DeepL.Tests
{
    using Stubs;
    using ViewModels.App;
    using ViewModels.Settings;
    using Xunit;

    public class AppViewModelTests
    {
        class SettingsDouble : ISettings
        {
            public bool KeepLogin { get; set; }
            public string UpdateSource => null;
        }

        /// <summary>
        /// Each row is a KeepLogin value and whether the user should stay signed in; here the two
        /// always match.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void TheUserIsSignedOutUnlessTheLoginIsKept(bool keepLogin, bool staysSignedIn)
        {
            var signInService = new SignInService { IsSignedIn = true };

            new AppViewModel(new SettingsDouble { KeepLogin = keepLogin }, signInService, null).LogoutIfNotKeepLogin();

            Assert.Equal(staysSignedIn, signInService.IsSignedIn);
        }
    }
}
