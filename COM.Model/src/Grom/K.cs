// Hidden-string table: the obfuscator's string store of COM.Model. Its texts are not decoded here;
// every key the code reads yields an empty string (see README, Hidden strings).
namespace Grom
{
    internal static class CF
    {
        internal static class K
        {
            internal static string Cq1(int key)
            {
                return string.Empty;
            }
        }
    }
}
