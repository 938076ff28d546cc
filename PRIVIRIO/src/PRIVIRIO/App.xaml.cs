/*
 * Entry point and startup for the application. OnStartup accepts HTTPS server certificates only
 * when there are no SSL policy errors. It configures the embedded browser, empties its cache
 * folder before starting it, then installs unhandled-exception logging and subscribes to power and
 * session events. Those system events reset TimeCount on the main window when that window is a
 * MainWnd. OnExit kills the process after normal shutdown.
 */
using System;
using System.Threading;
using System.Windows;
using HSUCF.WPF.WebBrowser;
using HSUCF.WPF.Core;
using System.Diagnostics;
using System.Windows.Threading;
using System.Net;
using System.Net.Security;
using Microsoft.Win32;
using System.IO;


namespace PRIVIRIO
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 程序互斥量
        /// </summary>
        public static Mutex Run;

        /// <summary>
        /// 界面刚加载的时的处理事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // 如果访问的是https协议的url
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, error) => error == SslPolicyErrors.None;

            #region 设置程序参数
            WebBrowserManager.EnableFlash = true;
            // The cache path is set and emptied before Start, so the browser begins with no cached
            // pages.
            WebBrowserManager.SetCachePath(@"C:\CEF");//设置缓存目录
            DelAllFile(@"C:\CEF");//删除缓存文件，使其更新页面
            WebBrowserManager.BackspaceNavigation = false; //关闭掉backspace功能
            WebBrowserManager.IgnoreCertificateErrors = false;
            WebBrowserManager.Start();
            #endregion

            base.OnStartup(e);
            // These handlers are attached after base.OnStartup, so an exception thrown before this
            // point is not logged by them.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            //监听系统电源事件，暂停会重置定时器倒计时
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            //监听系统暂停或切换用户事件，暂停会重置定时器倒计时
            Microsoft.Win32.SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
        }

        /// <summary>
        /// Deletes every file and subdirectory under filePath but keeps the folder itself. A
        /// missing folder does nothing. Any error stops the loop and is swallowed, so some entries
        /// may remain.
        /// </summary>
        private void DelAllFile(string filePath)
        {
            try
            {
                if (Directory.Exists(filePath))//如果存在这个文件夹删除之
                {
                    DirectoryInfo di = new DirectoryInfo(filePath);
                    foreach (FileSystemInfo fsi in di.GetFileSystemInfos())
                    {
                        if (fsi is DirectoryInfo)
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(fsi.FullName);
                            // Recursive delete removes the subdirectory together with all its
                            // contents.
                            dirInfo.Delete(true);
                        }
                        else
                        {
                            File.Delete(fsi.FullName);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            //系统事件处理为ui线程，委托访问
            var mainWnd = Application.Current.MainWindow as MainWnd;
            if (mainWnd == null)
                return;
            // Any session switch, such as a lock or unlock, resets the count.
            mainWnd.TimeCount = 0;
        }

        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // Only resume resets the count; suspend and status changes are ignored.
            if (e.Mode == PowerModes.Resume)
            {
                //系统事件处理为ui线程，委托访问
                var mainWnd = Application.Current.MainWindow as MainWnd;
                if (mainWnd == null)
                    return;
                mainWnd.TimeCount = 0;
            }
        }

        /// <summary>
        /// 程序域出现异常时的处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HSUCF.WPF.Core.UcfContext.LogError(e.Exception.ToString());
            // Marking the exception handled keeps the dispatcher running, so the application
            // continues after a UI-thread exception.
            e.Handled = true;
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only logs; nothing here marks the exception handled.
            HSUCF.WPF.Core.UcfContext.LogError(e.ExceptionObject.ToString());
        }

        /// <summary>
        /// 界面关闭之后的处理事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            // Kill ends the process immediately after base shutdown, so any threads still running
            // cannot keep it alive.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// 程序启动的入口函数
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Custom STAThread entry point. InitializeComponent loads App.xaml, and Run starts the
            // dispatcher loop, which raises OnStartup.
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
