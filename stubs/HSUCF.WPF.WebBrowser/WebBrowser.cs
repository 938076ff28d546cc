// Stand-in for the outside embedded browser library (HSUCF.WPF.WebBrowser, a CEF wrapper): its
// start-up settings and a browser control that shows nothing of the pages given to it.
using System.Windows.Controls;

namespace HSUCF.WPF.WebBrowser
{
    /// <summary>
    /// 浏览器内核的全局设置与启动
    /// </summary>
    public static class WebBrowserManager
    {
        public static bool EnableFlash { get; set; }

        public static bool BackspaceNavigation { get; set; }

        public static bool IgnoreCertificateErrors { get; set; }

        /// <summary>
        /// 缓存目录
        /// </summary>
        public static string CachePath { get; private set; }

        public static bool IsStarted { get; private set; }

        public static void SetCachePath(string path)
        {
            CachePath = path;
        }

        public static void Start()
        {
            IsStarted = true;
        }
    }

    /// <summary>
    /// 浏览器控件：不渲染页面，只保存最后一次加载的页面文本
    /// </summary>
    public class CefWebBrowser : ContentControl
    {
        public string Html { get; private set; }

        public void LoadString(string html)
        {
            Html = html;
        }
    }
}
