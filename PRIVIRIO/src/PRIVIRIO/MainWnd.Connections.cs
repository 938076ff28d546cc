/*
 * Tracks two connections, the trading server and the H5 market-data link, and handles startup and
 * login events for the main window. Each connect or disconnect method first sets its own flag and
 * status text. It then passes both IsServerOnline and IsH5Online to UpdateConnectionImages, and
 * one text and flag pair to meldaLia.PushHQInfo, so the two indicators stay consistent
 * whichever side changes. Other methods fill the quote grid, show the news dialog and force a
 * re-login.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using COM.Model;
using COM.Layout;
using Privirio.MeldaLia.Main;
using Privirio.MeldaLia.Common;


using COM.XmlOperate;


using System.Net.NetworkInformation;

using DB.Database;

using PRIVIRIO.Controls.Dialog.View;

using HSUCF.Tools;

using PRIVIRIO.Login.Window;

using COM.T2;


using COM.Interface;

using HSUCF.Communication;

using Privirio.MeldaLia.AssetMain;

using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using PRIVIRIO.Mkt.AnalyseStock;
using Hundsun.Framework.H5Service;


using HSUCF.WPF.Controls;
using COM.Layout;
using DB.Database;
using COM.XmlOperate;
using COM.Model;
using H5SDK.Connection;
using COM;
using System.Net.Sockets;
using System.Windows.Markup;
using HSUCF.WPF.Core;
using System.Windows.Threading;


namespace PRIVIRIO
{
    /// <summary>
    /// Interaction logic for MainWnd.xaml
    /// </summary>
    public partial class MainWnd : HsWindow, IHandle<string>, IHandle<int>
    {
        #region 行情IH5QuotaModuleEvents的处理方法
        /// <summary>
        /// 获取市场列表，成功后初始化行情表格
        /// </summary>
        private void LoadMarketList()
        {
            // An empty result counts as success, so the grid is filled. Any other text is only
            // logged, and the quote grid is then left uninitialized.
            string loadError = SdkConnection.Instance.GetMarketList(true);
            if (string.IsNullOrEmpty(loadError))
            {
                quotaMain.InitialQuotaGrid();
                UcfContext.LogInfo(Localization.StringTable.Get(7468), null);
            }
            else
            {
                UcfContext.LogInfo(loadError,null);
            }
        }
        #endregion

        private void RunStartupTasks()
        {
            ShowExpiredGoodsNotice();
        }

        private void OnMessageClosed(object sender, EventArgs e)
        {
            // Clearing the reference on close lets CloseMessageWindow's null check skip a window
            // that is already gone.
            T2MessageWindow = null;
        }

        private void CloseMessageWindow(object sender, EventArgs e)
        {
            if (T2MessageWindow != null)
            {
                T2MessageWindow.Close();
            }
        }

        /// <summary>
        /// 显示最新资讯
        /// </summary>
        private void ShowLatestNews()
        {
            // The dialog opens only when the TLSITE setting is exactly "2" and at least one news
            // item exists. A null or empty list shows nothing.
            if (COM.XmlOperate.XmlGrobal.OperateSystem[GlobalSet.TLSITE].Equals("2")
                && NewsItems != null
                && NewsItems.Count > 0)
            {
                WelcomeWindow = new PRIVIRIO.Controls.Dialog.View.Welcome(NewsItems, NewsDetail);
                WelcomeWindow.Owner = this;
                // ShowDialog blocks the caller until the welcome window closes. Owner is set first
                // so the dialog belongs to the main window.
                WelcomeWindow.ShowDialog();
            }

        }

        #region 系统异地登录提示
        private void ShowSysNoticeAndRelogin()
        {
            //登入界面提示已在别处登录
            SysNotice tip = new SysNotice();
            tip.NTitle = "强制退出";
            tip.NContent = "你的账户在异地登录" ;
            // Show is modeless, so Relogin starts at once while the notice is still on screen.
            tip.Show();
            Relogin("你的账户在异地登录");
        }
        #endregion

        private void ConnectH5()
        {
            // The global flags mirror IsH5Online so that code reading GlobalData sees the same
            // state. OffLineFg is always the inverse of IsH5Connect here and in GoOffline.
            COM.Model.GlobalData.IsH5Connect = true;
            COM.Model.GlobalData.OffLineFg = false;
            IsH5Online = true;

            HqStatusText = GetServerAddress();
            UpdateConnectionImages(IsServerOnline, IsH5Online);
            if (meldaLia != null)
                meldaLia.PushHQInfo(HqStatusText, IsH5Online);
        }

        private void GoOffline()
        {
            COM.Model.GlobalData.IsH5Connect = false;
            COM.Model.GlobalData.OffLineFg = true;
            IsH5Online = false;
            HqStatusText = "行情离线";
            UpdateConnectionImages(IsServerOnline, IsH5Online);
            if (meldaLia != null)
                meldaLia.PushHQInfo(HqStatusText, IsH5Online);
        }

        private void SetTradeOnline()
        {
            IsServerOnline = true;
            // Trading status is kept in HqInfoAddress, apart from HqStatusText, so the trading and
            // market-data texts never overwrite each other.
            HqInfoAddress = "交易在线" + UcfContext.T2.ServerAddress + "";
            UpdateConnectionImages(IsServerOnline, IsH5Online);
            if (meldaLia != null)
                meldaLia.PushHQInfo(HqInfoAddress, IsServerOnline);
        }

        private void SetTradeOffline()
        {
            // This only marks trading as offline and shows the offline label. It selects no other
            // server.
            IsServerOnline = false;
            HqInfoAddress = "交易离线";
            UpdateConnectionImages(IsServerOnline, IsH5Online);
            if (meldaLia != null)
                meldaLia.PushHQInfo(HqInfoAddress, IsServerOnline);
        }

        private class PanelState : IPartImportsSatisfiedNotification
        {
            private IEnumerable<Lazy<ITradeMain, IPartMetaData>> tradeMains;

            /// <summary>
            /// MEF fills this with every ITradeMain export, each wrapped in a Lazy with
            /// IPartMetaData, so no part is built until its Value is read. AllowRecomposition lets
            /// the container replace the set when the catalog changes.
            /// </summary>
            [ImportMany(typeof(ITradeMain), AllowRecomposition = true)]
            public IEnumerable<Lazy<ITradeMain, IPartMetaData>> TradeMains
            {
                get
                {
                    return tradeMains;
                }
                set
                {
                    tradeMains = value;
                }
            }

            public void OnImportsSatisfied()
            {
            }
        }

        /// <summary>
        /// The field order and 32-bit widths follow the Win32 LASTINPUTINFO layout, so they must
        /// stay unchanged if the struct is marshaled.
        /// </summary>
        internal struct LastInputInfo
        {
            public UInt32 cbSize;
            public UInt32 dwTime;
        }
    }
}
