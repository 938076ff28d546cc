using System.Windows.Controls;

namespace Privirio.MeldaLia.AssetMain
{
    /// <summary>
    /// 资管登录（YW）后的主界面，由 PRIVIRIO.AssetMain 窗口承载
    /// </summary>
    public class AssetMainWindow : UserControl
    {
    }
}
