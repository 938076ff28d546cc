/*
 * Mutable, process-wide display defaults held as public static fields, so a change made anywhere
 * is seen everywhere.
 */
namespace App.Preferences
{
    internal class GlobalSettings
    {
        public static bool IsEnabled = true;
        public static bool ShowLegend = false;
        public static double DefaultScale = 100d;
        public static string DefaultTitle = "";
        public static int SelectedIndex = 0;
        public static string DefaultPath = "";
        public static string DefaultFilter = "";
    }
}
