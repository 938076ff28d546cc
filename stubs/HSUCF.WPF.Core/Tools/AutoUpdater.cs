// Stand-in for the outside auto-updater (HSUCF.Tools.AutoUpdater): no update server is reachable
// here, so every check reports that the program is up to date.
using System;

namespace HSUCF.Tools
{
    public enum UpdateMode
    {
        HttpUpdate
    }

    /// <summary>
    /// 文件更新状态
    /// </summary>
    public enum FileUpdateMode
    {
        /// <summary>
        /// 有未更新的文件
        /// </summary>
        HasNotUpdated,

        /// <summary>
        /// 已是最新
        /// </summary>
        HasUpdated
    }

    public class UpdaterStartInfo
    {
        public string HttpServer { get; set; }
        public UpdateMode UpdateMode { get; set; }
        public string MainAppName { get; set; }
        public string UpdaterAppName { get; set; }
        public string LogDir { get; set; }
        public string WorkingPath { get; set; }
        public string DownLoadPath { get; set; }
    }

    public class UpdateVersion
    {
        public FileUpdateMode UpdateMode { get; set; }
    }

    public class UpdateCheckResult
    {
        public UpdateVersion Version { get; set; }

        /// <summary>
        /// 用户取消了更新
        /// </summary>
        public bool IsCanceled { get; set; }
    }

    public class UpdateExceptionEventArgs : EventArgs
    {
        public UpdateExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public delegate void HttpUpdateCallback(UpdateCheckResult result);

    public static class AutoUpdater
    {
        public static event EventHandler<UpdateExceptionEventArgs> UpdateExceptionOccur;

        /// <summary>
        /// 检查更新并回调检查结果
        /// </summary>
        public static void StartHttpUpdate(UpdaterStartInfo info, HttpUpdateCallback callback, int timeout)
        {
            // Every check gives this fixed HasUpdated result, and info and timeout are ignored, so
            // no update server is contacted.
            UpdateCheckResult result = new UpdateCheckResult { Version = new UpdateVersion { UpdateMode = FileUpdateMode.HasUpdated } };
            try
            {
                callback(result);
            }
            catch (Exception ex)
            {
                UpdateExceptionOccur?.Invoke(null, new UpdateExceptionEventArgs(ex));
            }
        }
    }
}
