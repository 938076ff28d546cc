// Stand-in for the outside theme library's resource keys (Hundsun.Hee.CF.WPF.ThemeResources).
namespace Hundsun.Hee.CF.WPF.ThemeResources
{
    public static class ThemeSkinresourceskey
    {
        public const string ChartPanelBackground = "ChartPanelBackground";
    }
}
