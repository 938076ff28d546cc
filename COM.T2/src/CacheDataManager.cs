/*
 * Supplies values for request parameters by key. The indexer answers a fixed set of keys from
 * session state in GlobalData and from the T2 connection. Every other key is looked up in a tree
 * that is created lazily and filled through ExpandTree. A key handled by the switch never reaches
 * the tree, so a value stored under such a key is not what the indexer returns.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using COM.Model;
using COM.XmlOperate;
using HSUCF.WPF.Core;

namespace COM.T2
{
    /// <summary>
    /// 缓存数据
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class CacheDataManager
    {
        /// <summary>
        /// Created on first use through TreeData. GetValue reads this field directly, so a lookup
        /// never creates the tree.
        /// </summary>
        private LeftLeaningRedBlackTree<string, object> _treeData;
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private LeftLeaningRedBlackTree<string, object> TreeData
        {
            get
            {
                if (_treeData == null)
                {
                    // Keys are ordered by string.CompareTo, which compares using the current
                    // culture.
                    _treeData = new LeftLeaningRedBlackTree<string, object>((x, y) => x.CompareTo(y));                    
                }

                return _treeData;
            }
        }

        private object GetValue(string key)
        {
            // Before any ExpandTree call there is no tree, so every lookup yields an empty string
            // rather than null.
            if (_treeData == null)
            {
                return string.Empty;
            }

            // Any exception from the tree lookup is swallowed and turned into an empty string, so
            // callers cannot tell a failed lookup from a stored empty string.
            try
            {
                return _treeData.GetValueForKey(key);
            }
            catch
            {
                return string.Empty;
            }
        }


        public void ExpandTree(string key, object value)
        {                    
            TreeData.Add(key, value);            
        }

        /// <summary>
        /// 获取缓存里的字段
        /// </summary>
        /// <remarks>
        /// 初始化数据如下
        /// <para>key:  value</para>
        /// <para>UserID:GlobalData.UserId</para>
        /// <para>MarketId:GlobalData.LoginMarkets[0].MarketID</para>
        /// <para>Account:GlobalData.Account</para>
        /// <para>IP Address:UcfContext.T2.SelfAddress</para>
        /// <para>Port:500</para>
        /// </remarks>  
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public object this[string index]
        {
            get
            {
                object temp;
                switch (index)
                {
                    case CacheDataField.UserId:
                        temp = GlobalData.UserId;
                        break;
                    case CacheDataField.ExchangeAccount:
                        // Needs at least one entry in GlobalData.LoginMarkets; only the first
                        // market's ID is used.
                        temp = GlobalData.LoginMarkets[0].MarketID;
                        break;
                    case CacheDataField.FundAccount:
                        temp = GlobalData.Account;
                        break;
                    case CacheDataField.IpAddress:
                        // Keeps the part before the first colon, so "host:port" gives "host". An
                        // address without a colon is returned whole.
                        temp = UcfContext.T2.SelfAddress.Split(':')[0];
                        break;
                    case CacheDataField.Port:
                        temp = 500;
                        break;
                    case CacheDataField.RootUserAccount:
                        temp = GlobalData.CurrentUser.RootUserAccount;
                        break;
                    case CacheDataField.Other:
                        temp = 0;
                        break;
                    case CacheDataField.String:
                        temp = "2";
                        break;
                    case CacheDataField.Int:
                        temp = 7;
                        break;
                    default:
                        // Keys without a case here are read from the tree through GetValue. That
                        // gives an empty string when the tree is missing or the lookup fails.
                        temp = GetValue(index);
                        break;
                }               

                return temp;
            }
        }
    }
}
