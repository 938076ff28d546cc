/*
 * Keeps one shared context that screens use to hand data to each other: a caller stores an object
 * under a target id with SetSourceData, calls ToID so the host-supplied framer delegate moves to
 * that id, and the target reads the object back with SourceData using the same id string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Runtime.CompilerServices;

namespace Privirio.MeldaLia.Common
{
    /// <summary>
    /// 交易上下文，在父子窗体间传递数据用此类中
    /// </summary>
    public class TradeContext
    {
        static TradeContext instance;
        public Action<string, object> framer;
        private Dictionary<string, object> sourceData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TradeContext()
        {
            sourceData = new Dictionary<string, object>();
        }

        /// <summary>
        /// Created lazily on first access and reused afterwards, so every caller shares one framer
        /// and one dictionary.
        /// </summary>
        public static TradeContext Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (instance == null)
                    instance = new TradeContext();
                return instance;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToID(string id)
        {
            // With no framer assigned, both ToID overloads do nothing.
            if (framer != null)
                framer(id, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToID(string id, object data)
        {
            if (framer != null)
                framer(id, data);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object SourceData(string selfID)
        {
            // An unknown id returns null, as does an id stored with null; entries stay until
            // overwritten.
            if (sourceData.ContainsKey(selfID))
                return sourceData[selfID];
            else
                return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSourceData(string toId, object data)
        {
            if (sourceData.ContainsKey(toId))
                sourceData[toId] = data;
            else
                sourceData.Add(toId, data);
        }
    }
}
