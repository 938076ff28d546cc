/*
 * Describes one server node for listing and selection: host or IP, port, service name, node
 * number, icon and a measured speed result. Every property is stored through the ViewModelBase
 * GetValue/SetValue pair, keyed by a lambda that names the property itself.
 */
using System;
using HSUCF.WPF.Core;

namespace COM.Model
{
    /// <summary>
    /// 服务器节点
    /// </summary>
    public class H5Endpoint : ViewModelBase
    {
        /// <summary>
        /// IP&域名
        /// </summary>
        public String IP
        {
            get { return GetValue(() => IP); }
            set { SetValue(() => IP, value); }
        }

        /// <summary>
        /// 端口
        /// </summary>
        public UInt16 Port
        {
            // UInt16 limits the port to 0–65535, so an int such as 70000 cannot be assigned
            // without an explicit conversion.
            get { return GetValue(() => Port); }
            set { SetValue(() => Port, value); }
        }

        /// <summary>
        /// 服务名称
        /// </summary>
        public String ServiceName
        {
            get { return GetValue(() => ServiceName); }
            set { SetValue(() => ServiceName, value); }
        }

        /// <summary>
        /// 测速结果
        /// </summary>
        public String MeasureResult
        {
            // The measurement is stored as text, so the code that fills it decides the format
            // shown to the user.
            get { return GetValue(() => MeasureResult); }
            set { SetValue(() => MeasureResult, value); }
        }


        /// <summary>
        /// 节点编号
        /// </summary>
        public String PointStr
        {
            get { return GetValue(() => PointStr); }
            set { SetValue(() => PointStr, value); }
        }

        /// <summary>
        /// ICON
        /// </summary>
        public String Icon
        {
            get { return GetValue(() => Icon); }
            set { SetValue(() => Icon, value); }
        }
    }
}
