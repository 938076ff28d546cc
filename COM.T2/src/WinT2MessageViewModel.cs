/*
 * Keeps one shared, bindable message list and appends to it on a UI dispatcher that callers
 * supply. GetInstance creates the instance on first use and records the dispatcher. AddModel posts
 * each message to that dispatcher, and DestroyInstance drops the instance so later adds are
 * ignored.
 */
using HSUCF.WPF.Core;
using System;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using COM.Model.TradeModel;
using System.Windows;
using System.Windows.Threading;
namespace COM.T2
{
    /// <summary>
    /// T2消息对话框
    /// </summary>
    public class WinT2MessageViewModel : ViewModelBase
    {
        /// <summary>
        /// UI线程
        /// </summary>
        private static Dispatcher m_Dispatcher;

        #region 字段
        private static WinT2MessageViewModel Instance = null;
        #endregion

        #region 构造函数

        private WinT2MessageViewModel()
        {
            LstT2Msg = new ObservableCollection<WinT2MessageModel>();
        }

        #endregion

        #region 公共方法

        public static WinT2MessageViewModel GetInstance(Dispatcher dispather)
        {
            if (Instance == null)
            {
                Instance = new WinT2MessageViewModel();
                
            }

            // A null argument keeps the dispatcher already stored, so later callers can fetch the
            // instance without their own.
            if (dispather != null)
            {
                m_Dispatcher = dispather;
            }

            return Instance;

        }

        /// <summary>
        /// 摧毁静态实例
        /// </summary>
        public static void DestroyInstance()
        {
            // Only the instance is cleared; the stored dispatcher carries over to the next
            // instance.
            Instance = null;
        } 

        #endregion

        #region 属性
        /// <summary>
        /// Model
        /// </summary>
        public ObservableCollection<WinT2MessageModel> LstT2Msg
        {
            get { return GetValue(() => LstT2Msg); }
            set { SetValue(() => LstT2Msg, value); }
        }
        #endregion

        public void AddModel(WinT2MessageModel model)
        {
            if (Instance != null)
            {
                // With no stored dispatcher the message is dropped. Otherwise BeginInvoke queues
                // the add, so the message is not yet in LstT2Msg when AddModel returns.
                if (m_Dispatcher != null)
                {
                    m_Dispatcher.BeginInvoke(new Action(() =>
                        {
                            LstT2Msg.Add(model);
                        }));

                }
            }
           
        }

        public static bool CanAddModel()
        {
            return Instance != null;
        }
    }
}
