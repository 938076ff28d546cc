// Hidden-string table: the obfuscator's string store of AutoStockChartCtrl. Its texts are not
// decoded here; every key the code reads yields an empty string (see README, Hidden strings).
namespace ResourceStrings
{
    internal static class StringTable
    {
        internal static string hvPhgBd84e(int key)
        {
            return string.Empty;
        }
    }
}
