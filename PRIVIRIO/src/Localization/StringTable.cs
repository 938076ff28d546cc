// Hidden-string table: the obfuscator's string store of PRIVIRIO. Its texts are not decoded here;
// every key the code reads yields an empty string (see README, Hidden strings).
namespace Localization
{
    internal static class StringTable
    {
        internal static string Get(int key)
        {
            return string.Empty;
        }

        internal static string hmbAs1beRv(int key)
        {
            return string.Empty;
        }
    }
}
