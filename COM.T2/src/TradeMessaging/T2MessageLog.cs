/*
 * Logs requests sent to the back-office service for the monitoring view. AddMessage shows a
 * request and keeps it in a shared pending list, newest first. CompleteMessage later attaches the
 * reply to the newest pending entry with the same function ID and drops that entry.
 * LogMessageWithResponse shows a request already paired with its reply and skips the list.
 */
using System;
using COM.Model.TradeModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TradeMessaging
{
    /// <summary>
    /// T2通讯消息管理
    /// </summary>
    class T2MessageLog
    {
        /// <summary>
        /// Starts with no list; AddMessage creates it on first use.
        /// </summary>
        static T2MessageLog()
        {
            syncRoot = new object();
            sentMessages = null;
        }

        #region 添加发送消息
        /// <summary>
        /// 添加发送消息
        /// </summary>
        /// <param name="functionID"></param>
        /// <param name="description"></param>
        /// <param name="sendMsg"></param>
        /// <param name="sendMsgValue"></param>
        public static void AddMessage(int functionID, String description, List<string> sendMsg, List<object> sendMsgValue)
        {
            //在控制界面未创建控件时，无需操作队列
            if (!COM.T2.WinT2MessageViewModel.CanAddModel())
            {
                return;
            }

            WinT2MessageModel model = new WinT2MessageModel
            {
                FunctionID = functionID,
                Description = description,
                SendMsg = sendMsg,
                SendMsgValue = sendMsgValue,
                Date = DateTime.Now
            };

            lock (syncRoot)
            {
                if (sentMessages == null)
                {
                    sentMessages = new LinkedList<WinT2MessageModel>();
                }

                // Adding at the head puts the newest request first, which CompleteMessage relies on:
                // after two Login sends, A then B, a Login reply goes to B.
                sentMessages.AddFirst(model);
            }

            //添加到显示界面
            COM.T2.WinT2MessageViewModel.GetInstance(null).AddModel(model);
        }
        #endregion

        #region 添加一对发送接收消息
        /// <summary>
        /// 添加一对发送接收消息
        /// </summary>
        /// <param name="functionID"></param>
        /// <param name="description"></param>
        /// <param name="sendMsg"></param>
        /// <param name="sendMsgValue"></param>
        /// <param name="acceptMsg"></param>
        public static void LogMessageWithResponse(int functionID, String description, List<string> sendMsg, List<object> sendMsgValue, DataTable acceptMsg)
        {
            //在控制界面未创建控件时，无需操作队列
            if (!COM.T2.WinT2MessageViewModel.CanAddModel())
            {
                return;
            }

            // Not added to the pending list, since the reply is already known and CompleteMessage
            // has nothing to attach.
            WinT2MessageModel model = new WinT2MessageModel
            {
                FunctionID = functionID,
                Description = description,
                SendMsg = sendMsg,
                SendMsgValue = sendMsgValue,
                Date = DateTime.Now,
                AcceptMsg = acceptMsg
            };

            //添加到显示界面
            COM.T2.WinT2MessageViewModel.GetInstance(null).AddModel(model);
        }
        #endregion

        #region 接收消息
        /// <summary>
        /// 接收消息
        /// </summary>
        /// <param name="functionID"></param>
        /// <param name="acceptMsg"></param>
        public static void CompleteMessage(int functionID, DataTable acceptMsg)
        {
            // If no request was ever queued, for instance because the view could not accept
            // models, the reply is dropped.
            if (sentMessages != null)
            {
                lock (syncRoot)
                {
                    WinT2MessageModel model = sentMessages.FirstOrDefault(a => a.FunctionID == functionID);
                    if (model != null)
                    {
                        // Sets the reply on the same object that was passed to AddModel, not on a
                        // copy.
                        model.AcceptMsg = acceptMsg;
                        // Removed so the next reply with the same ID matches the next older
                        // pending request; requests that never get a reply stay in the list.
                        sentMessages.Remove(model);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 同步锁
        /// </summary>
        private static object syncRoot;
        /// <summary>
        /// 发送消息列表
        /// </summary>
        private static LinkedList<WinT2MessageModel> sentMessages;
    }
}
