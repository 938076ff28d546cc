/*
 * An exception type for application errors whose constructors add no logic and pass every argument
 * to ApplicationException. Callers supply one of the two constant texts below as the message. The
 * serialization constructor lets an instance be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace COM.Message
{
    /**//// <summary>
    /// 错误消息定义
    /// </summary>
    public class ErrorMessage : ApplicationException
    {
        #region 字段
        /// <summary>
        /// Use as new ErrorMessage(ErrorMessage.Err_Process); because it is const, callers compile
        /// the text into their own assemblies.
        /// </summary>
        public const string Err_Process = "该文件已被打开，请先关闭，再执行操作！";
        /// <summary>
        /// The constructors never pick this text; callers must pass it explicitly.
        /// </summary>
        public const string Err_Format = "该文件格式有误，请提供正确格式，再执行操作！";
        #endregion

        #region 构造函数
        /**//// <summary>
        /// 创建消息
        /// </summary>
        public ErrorMessage()
            : base()
        { }

        /**//// <summary>
        /// 已指定的消息，创建消息
        /// </summary>
        public ErrorMessage(String message)
            : base(message)
        { }

        /**//// <summary>
        /// 已指定的消息及异常，创建消息，
        /// </summary>
        public ErrorMessage(String message, Exception innerException)
            : base(message, innerException)
        { }
        /**//// <summary>
        /// 用序列化数据初始化 ErrorMessage 类的新实例
        /// </summary>
        public ErrorMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        #endregion
    }

}
