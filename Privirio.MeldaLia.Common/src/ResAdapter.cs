/*
 * Looks up a display text by key in the main display content's SystemConfig group.
 */
using COM.XmlOperate;

namespace Privirio.MeldaLia.Common
{
    /// <summary>
    /// 资源文字：主界面显示内容（SystemConfig）中按键查找
    /// </summary>
    public static class ResAdapter
    {
        public static string GetR(string key)
        {
            return XMLForTxtHelper.GetMainContent("SystemConfig", key);
        }
    }
}
