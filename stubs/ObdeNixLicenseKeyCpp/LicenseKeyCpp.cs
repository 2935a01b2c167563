// Stand-in for ObdeNixLicenseKeyCpp, the maker's native licence library, which is not to be had here.
// It is a licence stand-in: it holds no key and refuses every licence (Decrypt gives null).
namespace ObdeNixLicenseKeyCpp
{
    public class Const
    {
        public string GetDefaultLicensePrivateKey()
        {
            return string.Empty;
        }
    }

    public static class Crypt
    {
        public static string Decrypt(string text, string key)
        {
            return null;
        }
    }
}
