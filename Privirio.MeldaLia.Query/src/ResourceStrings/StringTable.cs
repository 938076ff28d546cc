// Hidden-string table: the obfuscator's string store of Privirio.MeldaLia.Query. Its texts are not
// decoded here; every key the code reads yields an empty string (see README, Hidden strings).
namespace ResourceStrings
{
    internal static class StringTable
    {
        internal static string GetString(int key)
        {
            return string.Empty;
        }

        internal static string U9TnGCJNPw(int key)
        {
            return string.Empty;
        }
    }
}
