// Stand-in for the sign-in service, which is not rebuilt here. It keeps only whether a user is
// signed in.
namespace Stubs
{
    public class SignInService
    {
        public bool IsSignedIn { get; set; }

        public void Logout() => this.IsSignedIn = false;
    }
}
