/*
 * Turns a business function ID and a source of field values into a T2 request, then sends it
 * either with a callback or by waiting for a table. The adapters read the function's parameter
 * mapping from T2FuncPara and build two lists: wire names, and the values that go with them. Each
 * value comes from the shared CacheDataManager or from the caller's object, and both lists are
 * passed on to AsyncSendT2 or SyncSendT2. Those methods send only while UcfContext.T2 reports a
 * connection, log the request, record it in T2MessageLog and release the message they obtained.
 * The two lists must keep the same length and order, because position alone links a name to its
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using COM.Model;
using COM.XmlOperate;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using EControl.Util;
using COM.T2;
using System.Data;
using TradeMessaging;

namespace COM.T2
{
    /// <summary>
    /// 发送
    /// </summary>
    public static class SendT2Msg
    {
        /// <summary>
        /// Shared by every send in the process; GlobalMangaer creates and seeds it on first access.
        /// </summary>
        private static CacheDataManager CacheData;

        /// <summary>
        /// 全局数据管理器
        /// </summary>
        public static CacheDataManager GlobalMangaer
        {
            get
            {
                // The first access seeds default entries. Reads of IpAddress through the indexer
                // still come from the T2 connection address, because the indexer's switch handles
                // that key before the tree.
                if (CacheData == null)
                {       
                    CacheData = new CacheDataManager();
                    CacheData.ExpandTree(CacheDataField.Other, 0);
                    CacheData.ExpandTree(CacheDataField.String, "2");   // 机构类型（2客户）

                    CacheData.ExpandTree(CacheDataField.IpAddress, "127.0.0.1");
                    CacheData.ExpandTree(CacheDataField.MacAddress, "127.0.0.1"); 
                }
                else
                {
                    // Each access after the first passes the current GlobalData addresses to
                    // ExpandTree again. That happens once for every cache-sourced parameter of
                    // every request.
                    CacheData.ExpandTree(CacheDataField.IpAddress, GlobalData.IpAddress);
                    CacheData.ExpandTree(CacheDataField.MacAddress, GlobalData.MacAddress); 
                }

                return CacheData;
            }
        }
      

        /// <summary>
        /// 异步发送 ESB 报文
        /// </summary>
        /// <param name="geter">接受异步返回消息的对象</param>
        /// <param name="callback">回调函数</param>
        /// <returns>是否发送成功</returns>
        /// <remarks>
        /// <para>发送T2业务统一入口，适用类型为具有一个通讯类型的类。</para>
        /// <para>发送T2后触发回调函数。</para>
        /// <para>如果系统未连接由系统进行连接，连接失败或通讯类型超时，服务异常则返回false，其他情况返回true。</para>
        /// <para>查询报文请选择异步方式发送。</para>
        /// <para>系统默认发送方式为PS（根据XML文件设置）</para>
        /// </remarks>
        public static bool AsyncSendT2Adapter(IGetOnlyOneClassField geter, OnReceivedDataTableDelegate callback)
        {
            // Calls GetFunctionID on geter before the overload's null check, so a null geter
            // raises NullReferenceException here rather than ArgumentNullException. Logging is
            // always on for this entry.
            return AsyncSendT2Adapter(geter.GetFunctionID(), geter.GetUseFor(), geter, callback, true);
        }

        /// <summary>
        /// 异步发送 ESB 报文
        /// </summary>
        /// <param name="funcID">功能ID</param>
        /// <param name="info">方法描述</param>
        /// <param name="geter">返回消息的对象</param>
        /// <param name="callback">回调函数</param>
        /// <returns>是否发送成功</returns>
        /// <remarks>
        /// <para>发送T2业务统一入口。</para>
        /// <para>发送T2后触发回调函数。</para>
        /// <para>如果系统未连接由系统进行连接，连接失败或通讯类型超时，服务异常则返回false，其他情况返回true。</para>
        /// <para>查询报文请选择异步方式发送。</para>
        /// <para>系统默认发送方式为PS（根据XML文件设置）</para>
        /// </remarks>
        public static bool AsyncSendT2Adapter(int funcID, string info, IGetClassField geter, OnReceivedDataTableDelegate callback,bool Showlog=true)
        {
            if (geter == null)
            {
                throw new ArgumentNullException("geter");
            }

            // A null list means the function ID has no mapping; that case is logged and returns
            // false below.
            List<T2ParaModel> lstPara = T2FuncPara.GetT2ParaList(funcID);
            if (lstPara != null)
            {
                int count = lstPara.Count;
                List<string> lstParaName = new List<string>(count);

                List<object> lstParaValue = new List<object>(count);

                foreach (T2ParaModel para in lstPara)
                {
                    // The name sent is para.Value, while the value is looked up by para.Name, so
                    // the two can differ.
                    lstParaName.Add(para.Value);

                    // Cache-sourced values come from GlobalMangaer's indexer; all others come from
                    // the caller's object.
                    if (para.Source == VSrouce.Cache)
                    {
                        lstParaValue.Add(GlobalMangaer[para.Name]);
                    }
                    else
                    {
                        lstParaValue.Add(geter.GetField(para.Name));
                    }
                }

                // Relies on the fifth mapped parameter holding the order number. A mapping with
                // fewer than five entries throws ArgumentOutOfRangeException, and a null value
                // throws NullReferenceException; neither is caught here. For example, "10023"
                // passes, while "10a23" or an empty string returns false without sending.
                if (funcID == T2FunctionID.QueryRevoke)
                {
                    //判断委托编号的合法性
                    if (!Regex.IsMatch(lstParaValue[4].ToString(), @"^\d+$"))
                    {
                        return false;
                    }
                }
                // Finds the parameters whose wire names are literally "StartDate" and "EndDate".
                // If either is absent, FindIndex gives -1 and the list indexer throws. Values must
                // be exactly eight digits in yyyyMMdd form, or ParseExact throws FormatException.
                if (funcID == 301635 || funcID == 301636)
                {
                    int startIndex = lstParaName.FindIndex(item => item.Equals("StartDate"));
                    int endIndex = lstParaName.FindIndex(item => item.Equals("EndDate"));
                    DateTime start = DateTime.ParseExact(lstParaValue[startIndex].ToString(), "yyyyMMdd", CultureInfo.CurrentCulture);
                    DateTime end = DateTime.ParseExact(lstParaValue[endIndex].ToString(), "yyyyMMdd", CultureInfo.CurrentCulture);
                    if (end < start)
                    {
                        UIElementHelper.ShowError(XmlGrobal.GB_MessageBoxDic["ESB_DueDateIsEarlierThanBeginDate"]);
                        // Returns true although nothing is sent, so the caller's callback never
                        // runs for this request. An equal start and end is allowed through.
                        return true;
                    }
                }

                return AsyncSendT2(funcID, lstParaName, lstParaValue, callback, info,Showlog);
            }

            // Reached only when the function ID has no parameter mapping.
            UcfContext.LogInfo(string.Format("T2功能[{0}]没有被映射，无法发送该业务消息", funcID));

            return false;
        }

        /// <summary>
        /// 异步发送 ESB 报文
        /// </summary>
        /// <param name="funcID">功能ID</param>
        /// <param name="lstPara">参数名列表</param>
        /// <param name="lstValue">参数值列表</param>
        /// <param name="callback">回调函数</param>
        /// <param name="showlog">是否显示日志</param>
        /// <param name="methodFor">日志说明</param>
        /// <param name="logValue">显示日志所需的参数</param>
        /// <returns>是否发送成功</returns>
        /// <remarks>
        /// <para>发送T2业务统一入口。</para>
        /// <para>发送T2后触发回调函数。</para>
        /// <para>如果系统未连接由系统进行连接，连接失败或通讯类型超时，服务异常则返回false，其他情况返回true。</para>
        /// <para>查询报文请选择异步方式发送。</para>
        /// <para>系统默认发送方式为PS（根据XML文件设置）</para>
        /// </remarks>
        public static bool AsyncSendT2(int funcID, List<string> lstPara, List<object> lstValue, OnReceivedDataTableDelegate callback, string methodFor, bool showlog = true, List<object> logValue = null)
        {            
            // Stays false when there is no connection, in which case nothing is logged, or when
            // any exception is thrown before the send is queued.
            bool success = false;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage esbMessage = null;

                try
                {
                    // The -1 arguments and SystemNo 2 are passed unchanged to every request built
                    // here.
                    esbMessage = UcfContext.T2.GetT2Esbmsg(funcID, -1, -1, -1, -1);
                    esbMessage.SystemNo = 2;
                    if (showlog)
                    {
                        string strLog;
                        // When logValue is given, it replaces lstValue only in the text log; the
                        // request itself and T2MessageLog still receive lstValue.
                        if (logValue == null)
                        {
                            strLog = T2Operate.GetTradeInfoStr(funcID, methodFor, lstPara, lstValue);
                        }
                        else
                        {
                            strLog = T2Operate.GetTradeInfoStr(funcID, methodFor, lstPara, logValue);
                        }

                        UcfContext.LogInfo(strLog);

                        T2MessageLog.AddMessage(funcID, methodFor, lstPara, lstValue);
                        // The callback is wrapped so that T2MessageLog.CompleteMessage records the
                        // reply before the caller's callback runs. With showlog false, neither log
                        // entry is made.
                        UcfContext.T2.AsyncGetDataTable(esbMessage, OnGetT2Info(callback), lstPara, lstValue);
                    }
                    else 
                    {
                        UcfContext.T2.AsyncGetDataTable(esbMessage, callback, lstPara, lstValue);
                    }

                    // True means only that the request was handed to AsyncGetDataTable; the reply
                    // arrives later through the callback.
                    success = true;
                }
                catch (T2Exception t2ex)
                {
                    UcfContext.LogError(t2ex.ToString());
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                }
                finally
                {
                    // Runs even when GetT2Esbmsg threw, so ReleaseT2Esbmsg can receive null. On
                    // this path it runs right after the request is queued, not after the reply
                    // arrives.
                    UcfContext.T2.ReleaseT2Esbmsg(esbMessage);
                }
            }

            return success;
        }

        private static OnReceivedDataTableDelegate OnGetT2Info(OnReceivedDataTableDelegate callback) 
        {
            // The closure captures callback. A null callback throws NullReferenceException when
            // the reply arrives, after the reply has been recorded.
            return delegate(IT2ESBMessage esbmsg, DataTable dataTable) {
                T2MessageLog.CompleteMessage(esbmsg.FunctionID, dataTable);
                callback(esbmsg, dataTable);
            };             
        }

        /// <summary>
        /// 同步发送 ESB 报文
        /// </summary>
        /// <param name="geter">返回消息的对象</param>
        /// <param name="t2ex">错误报文</param>
        /// <returns>返回数据表</returns>
        /// <remarks>
        /// <para>发送T2业务统一入口，适用类型为具有较多通讯类型的类。</para>
        /// <para>发送T2后返回数据表。</para>
        /// <para>如果系统未连接由系统进行连接，连接失败或通讯类型超时，服务异常则DataTable返回null，其他情况返回正确的数据表。</para>
        /// <para>系统默认发送方式为PS（根据XML文件设置）</para>
        /// </remarks>
        public static DataTable SyncSendT2Adapter(IGetOnlyOneClassField geter, ref T2Exception t2ex)
        {
            // As in the async form, a null geter fails on GetFunctionID before any null check is
            // reached.
            return SyncSendT2Adapter(geter.GetFunctionID(), geter.GetUseFor(), geter, ref t2ex,true);
        }

        /// <summary>
        /// 同步发送 ESB 报文
        /// </summary>
        /// <param name="funcID">功能ID</param>
        /// <param name="info">方法描述</param>
        /// <param name="geter">返回消息的对象</param>
        /// <param name="t2ex">错误报文</param>
        /// <returns>返回数据表</returns>
        /// <remarks>
        /// <para>发送T2业务统一入口。</para>
        /// <para>发送T2后返回数据表。</para>
        /// <para>如果系统未连接由系统进行连接，连接失败或通讯类型超时，服务异常则DataTable返回null，其他情况返回正确的数据表。</para>
        /// <para>系统默认发送方式为PS（根据XML文件设置）</para>
        /// </remarks>
        public static DataTable SyncSendT2Adapter(int funcID, string info, IGetClassField geter, ref T2Exception t2ex,bool Showlog=true)
        {
            if (geter == null)
            {
                throw new ArgumentNullException("geter");
            }

            // Unlike the async adapter, this path applies no order-number or date-range check
            // before sending.
            List<T2ParaModel> lstPara = T2FuncPara.GetT2ParaList(funcID);
            if (lstPara != null)
            {
                int count = lstPara.Count;
                List<string> lstParaName = new List<string>(count);

                List<object> lstParaValue = new List<object>(count);

                foreach (T2ParaModel para in lstPara)
                {
                    lstParaName.Add(para.Value);

                    if (para.Source == VSrouce.Cache)
                    {
                        lstParaValue.Add(GlobalMangaer[para.Name]);
                    }
                    else
                    {
                        lstParaValue.Add(geter.GetField(para.Name));
                    }
                }

                return SyncSendT2(funcID, lstParaName, lstParaValue, info, ref t2ex, Showlog);
            }

            // t2ex is left as passed when the function is unmapped; only the null table signals
            // the failure.
            UcfContext.LogInfo(string.Format("T2功能[{0}]没有被映射，无法发送该业务消息", funcID));
            return null;
        }

        /// <summary>
        /// 同步发送 ESB 报文
        /// </summary>
        /// <param name="funcID">功能ID</param>
        /// <param name="lstPara">参数名列表</param>
        /// <param name="lstValue">参数值列表</param>
        /// <param name="t2ex">报文错误</param>
        /// <param name="showlog">是否显示日志</param>
        /// <param name="methodFor">日志说明</param>
        /// <param name="logValue">日志参数</param>
        /// <returns>返回数据表</returns>
        /// <remarks>
        /// <para>发送T2业务统一入口。</para>
        /// <para>发送T2后返回数据表。</para>
        /// <para>如果系统未连接由系统进行连接，连接失败或通讯类型超时，服务异常则DataTable返回null，其他情况返回正确的数据表。</para>
        /// <para>系统默认发送方式为PS（根据XML文件设置）</para>
        /// </remarks>
        public static DataTable SyncSendT2(int funcID, List<string> lstPara, List<object> lstValue, string methodFor, ref T2Exception t2ex, bool Showlog, List<object> logValue = null, int timeout = 10000)
        {
            // Stays null unless GetDataTable returns, so every failure path returns null.
            DataTable dataTable = null;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage esbMessage = null;
                try
                {
                    esbMessage = UcfContext.T2.GetT2Esbmsg(funcID, -1, -1, -1, -1);
                    esbMessage.SystemNo = 2;
                    if (Showlog)
                    {
                        string strLog;
                        if (logValue == null)
                        {
                            strLog = T2Operate.GetTradeInfoStr(funcID, methodFor, lstPara, lstValue);
                        }
                        else
                        {
                            strLog = T2Operate.GetTradeInfoStr(funcID, methodFor, lstPara, logValue);
                        }
                        UcfContext.LogInfo(strLog);                        
                    }

                    // Waits for the reply on the calling thread; timeout is passed through
                    // unchanged.
                    dataTable = UcfContext.T2.GetDataTable(esbMessage, lstPara, lstValue, null, timeout);
                }
                catch (T2Exception ex)
                {
                    // Only a T2Exception reaches the caller through t2ex. Other exceptions are
                    // only logged and leave t2ex as the caller passed it, which also holds on
                    // success.
                    t2ex = ex;
                    UcfContext.LogError(ex.ToString());
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                }
                finally
                {
                    // The request is logged with whatever table was obtained, which is null after
                    // any failure.
                    if (Showlog)
                    {
                        T2MessageLog.LogMessageWithResponse(funcID, methodFor, lstPara, lstValue, dataTable);
                    } 
                    UcfContext.T2.ReleaseT2Esbmsg(esbMessage);                    
                }

                return dataTable;
            }


            // Code -10 is set only here, for the not-connected case; the table stays null.
            t2ex = new T2Exception(-10, PrivirioConfig.T2Disconnect);

            UcfContext.LogInfo("T2未连接，无法使用T2功能");
            return dataTable;
        }
    }
}
