/*
 * Names the main-window text section that holds the login messages (XMLForTxtHelper).
 */
namespace COM.T2
{
    public static class LibraryConfig
    {
        public const string SystemConfigFile = "SystemConfig";
    }
}
