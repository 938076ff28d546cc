// Hidden-string tables: the obfuscator's string stores of the lock and withdraw screens. Their texts
// are not decoded here; every key the code reads yields an empty string (see README, Hidden strings).
namespace fosOeHHptlV2QgNqng
{
    internal static class lxfqD4CMM37L8bNFmm
    {
        internal static string YOBIGCdTaP(int key)
        {
            return string.Empty;
        }
    }
}

internal static class vi7tUwudKHvprERZgl
{
    internal static string HGfITyUN0cMA3MgWN5(int key)
    {
        return string.Empty;
    }
}
