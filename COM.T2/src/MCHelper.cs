/*
 * Keeps one message-bus subscriber per topic in a static cache, creating and subscribing it on
 * first request and returning the cached one, with the caller's handler attached, afterwards.
 * Creation gets a subscriber from UcfContext, attaches the caller's handler, then subscribes with
 * filters chosen by topic name and the current user. GetPublishedMsg unpacks a published byte
 * buffer into a DataTable and logs its first row. CancelTopic and CancelAllTopic remove cache
 * entries, so a later InitMCSubscriber call builds a fresh subscriber for that topic.
 */
namespace COM.T2
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using COM.Model;
    using HSUCF.Communication;
    using HSUCF.WPF.Core;
    using System.Text;

    /// <summary>
    /// Description: 消息队列处理
    /// <para>描  述：全部消息队列处理函数</para>
    /// <para>创建时间：2013-2-28</para>
    /// <para>版本号：1.0</para> 
    /// </summary>
    public class MCHelper
    {
        /// <summary>
        /// The messae cache is a list of subscribers of all kind of topic
        /// every subscriber like that save the last select message
        /// </summary>
        private static Dictionary<string, IMC2Subscriber> subscribers;

        /// <summary>
        /// Initializes the <see cref="MCHelper" /> class.
        /// </summary>
        static MCHelper()
        {
            // A static constructor runs once before first use, so a single cache lives for the
            // lifetime of the AppDomain and is shared by every caller.
            subscribers = new Dictionary<string, IMC2Subscriber>();
        }

        /// <summary>
        /// Initializes the MC subscriber.
        /// </summary>
        /// <param name="topic">The topic.</param>
        /// <param name="Recieved">The recieved.</param>
        /// <returns>
        /// initialized MC subscriber
        /// </returns>
        public static IMC2Subscriber InitMCSubscriber(string topic, OnReceivedPubMsgEventHandler Recieved)
        {
            //// whether we have the topic subscriber ?
            IMC2Subscriber sub = null;

            // A new topic gets a subscriber with the handler attached; a later call for a cached
            // topic returns the existing subscriber with its handler attached too, once, so a
            // repeated call with the same handler does not deliver twice.
            if (!subscribers.ContainsKey(topic))
            {
                // Subscribe logs its own MC2Exception and rethrows it. A subscriber whose
                // subscription failed is therefore disposed and not cached, and a later call for
                // the topic tries again.
                try
                {
                    //// create new;
                    sub = HSUCF.WPF.Core.UcfContext.GetSubscriber(topic, 30000);

                    sub.OnPublished += new OnReceivedPubMsgEventHandler(Recieved);

                    ////subscribe the topic, and register a datahanler
                    Subscribe(sub, topic);

                    //// add to cache
                    subscribers.Add(topic, sub);
                }
                catch (MC2Exception ex)
                {
                    // Only MC2Exception is caught. If GetSubscriber or Subscribe throws it, nothing
                    // is cached and null is returned, so the next call for the topic tries again;
                    // other exception types propagate.
                    HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
                    if (sub != null)
                    {
                        ((IDisposable)sub).Dispose();
                        sub = null;
                    }
                }
            }
            else
            {
                sub = subscribers[topic];
                sub.OnPublished -= Recieved;
                sub.OnPublished += Recieved;
            }

            return sub;

        }

        /// <summary>
        /// Gets the published MSG.
        /// </summary>
        /// <param name="subscribeID">The subscribe ID.</param>
        /// <param name="data">The data.</param>
        /// <param name="appendData">The append data.</param>
        /// <returns>
        /// a datatable with auforee data
        /// </returns>
        public static DataTable GetPublishedMsg(int subscribeID, byte[] data, SubscribeRecvData appendData)
        {
            // Buffers of 20 bytes or fewer are treated as carrying no data and give null without
            // being unpacked.
            if (data == null || data.Length <= 20)
            {
                return null;
            }

            IT2UnPacker unpacket = new T2UnPacker(data);
            // An unpacker that reports empty also gives null. A packet that unpacks to no rows
            // instead returns the table as produced, which may be empty.
            if (unpacket.IsEmpty)
            {
                return null;
            }

            DataTable dt = unpacket.ToDataTable();

            if (dt != null && dt.Rows.Count > 0)
            {

                // Logs only the first row, appending its cell texts after a fixed prefix with no
                // separator.
                StringBuilder sb = new StringBuilder();
                sb.Append("MCHelper.subscribid.recv data");
                var icount = dt.Columns.Count;
                var row = dt.Rows[0];
                for (int i = 0; i < icount; i++)
                {
                    sb.Append(row[i].ToString());
                }

                UcfContext.LogInfo(sb.ToString());

            }
            else
            {
                UcfContext.LogInfo("MCHelper.GetPublishedMsg.NoData");
            }

            return dt;
        }

        /// <summary>
        /// Subscribes the specified subscriber.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="topic">The topic.</param>
        private static void Subscribe(IMC2Subscriber subscriber, string topic)
        {
            int sendSpan = 0;
            ////0每分钟一次推送
            var netWorkQuery = new MC2SubscribeParameter();
            // FromNow false, Replace true and a zero SendInterval are set for every topic; only
            // the filters below differ, and all of them must be set before the parameter object is
            // passed to Subscribe.
            netWorkQuery.TopicName = topic;
            netWorkQuery.FromNow = false;
            netWorkQuery.Replace = true;
            netWorkQuery.SendInterval = sendSpan;

            //// 增加过滤条件
            var topicName = topic;

            if (topicName == "_TLQ_REGIONAL_SYNC_OUTGOING_MESSAGE")
            {
                // Both regional sync topics filter destOrgId by user: when IsOperate is true,
                // GlobalData.UserId is used; otherwise the current user's Account is used.
                if (GlobalData.CurrentUser.IsOperate())
                {
                    netWorkQuery.SetFilter("destOrgId", GlobalData.UserId);
                }
                else
                {
                    netWorkQuery.SetFilter("destOrgId", GlobalData.CurrentUser.Account);
                }
            }

            if (topicName == "_TLQ_REGIONAL_SYNC_TSP_MESSAGE")
            {
                if (GlobalData.CurrentUser.IsOperate())
                {
                    netWorkQuery.SetFilter("destOrgId", GlobalData.UserId);
                }
                else
                {
                    netWorkQuery.SetFilter("destOrgId", GlobalData.CurrentUser.Account);
                }
            }

            if (topicName == "CM-TT-BCXZQ-TOPIC")
            {
                // This topic always uses the same fixed orgId, whoever the user is.
                netWorkQuery.SetFilter("orgId", "3840");
            }

            ////警务里程监控，订阅前加上过滤条件
            if (topicName == "PL-SV-POLE-GIS-TOPIC")
            {
                // Only messages whose userId equals the current GlobalData.UserId are requested.
                netWorkQuery.SetFilter("userId", GlobalData.UserId);
            }

            // A failure is logged and rethrown; the parameter object is disposed in every case,
            // after Subscribe has used it.
            try
            {
                subscriber.Subscribe(netWorkQuery, 3000);
            }
            catch (MC2Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
                throw;
            }
            finally
            {
                ((IDisposable)netWorkQuery).Dispose();
            }
        }

        /// <summary>
        /// Cancels all topic.
        /// </summary>
        public static void CancelAllTopic()
        {
            foreach (var itm in MCHelper.subscribers)
            {
                try
                {
                    // If CancelSubscribe throws, the subscriber is still disposed, and the
                    // loop continues with the next topic.
                    try
                    {
                        itm.Value.CancelSubscribe(itm.Key);
                    }
                    finally
                    {
                        ((IDisposable)itm.Value).Dispose();
                    }
                }
                catch (MC2Exception ex)
                {
                    HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
                }
            }

            // Cleared after the loop because removing entries inside foreach would invalidate the
            // enumerator; every entry is dropped, even those whose cancel failed.
            MCHelper.subscribers.Clear();
        }

        /// <summary>
        /// Cancels the topic.
        /// </summary>
        /// <param name="topicName">Name of the topic.</param>
        public static void CancelTopic(string topicName)
        {
            IMC2Subscriber subscriber = null;
            if (MCHelper.subscribers.ContainsKey(topicName))
            {
                subscriber = MCHelper.subscribers[topicName];
                // The entry is removed before cancelling, so even a failed cancel leaves the topic
                // free for a fresh InitMCSubscriber. Like CancelAllTopic, this method disposes the
                // subscriber after cancelling.
                MCHelper.subscribers.Remove(topicName);
            }
            else
            {
                // Unknown topics are ignored.
                return;
            }
            try
            {
                subscriber.CancelSubscribe(topicName);
            }
            catch (MC2Exception ex)
            {
                HSUCF.WPF.Core.UcfContext.LogError(ex.ToString());
            }
            finally
            {
                ((IDisposable)subscriber).Dispose();
            }
        }
    }
}
