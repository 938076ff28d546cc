/*
 * Shows the securities-account agreements still open for the user and lets them read, sign or
 * accept them through asynchronous T2 requests. The window is built with a starting list and a
 * mode string, agree or accept, which sets the title, the checkbox text and which bulk button
 * appears; busiType keeps that mode for later requests. Each request sends a list of field names
 * and a matching list of values, and names a callback that runs when the reply arrives; callbacks
 * route control changes through the Dispatcher. AgreementLoader queries unsigned agreements first
 * and asks for unaccepted ones only when none are unsigned. It hands any list it finds to
 * SetLoadDataModel, which rebinds this same window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using EControl.Util;
using Hundsun.Framework.H5Common;

using COM.Model;
using COM.T2;
using HSUCF.Communication;
using System.Data;
using System.ComponentModel;

using Trading;
using AgreementLoading;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// WndStockAgreement.xaml 的交互逻辑
    /// </summary>
    public partial class WndStockAgreement
    {
        /// <summary>
        /// 查询未签署、未接受协议的加载器
        /// </summary>
        private AgreementLoader agreementLoader;
        /// <summary>
        /// 业务类型： agree=未签署协议 accept=未接受协议
        /// </summary>
        private string busiType;

        /// <summary>
        /// Set to true on construction and set to false after a successful sign-all or accept-all,
        /// just before the window closes.
        /// </summary>
        private bool bIsAgree;

        /// <summary>
        /// 当前选中的协议
        /// </summary>
        private AgreementItem AgreeItem;

        /// <summary>
        /// 初始化窗口
        /// </summary>
        /// <param name="model"></param>
        /// <param name="showBtn"></param>
        internal WndStockAgreement(List<AgreementItem> model, string showBtn)
        {
            bIsAgree = true;
            InitializeComponent();
            // The GridView columns bind to each item's MarketID, TradeAccount and AgreeNo
            // properties.
            lvAgree.ItemsSource = model;

            busiType = showBtn;
            // The loader reports its results through SetLoadDataModel, so a later
            // RefreshPactStatus rebinds this window's list and mode.
            agreementLoader = new AgreementLoader(SetLoadDataModel);

            // The two mode checks are independent: any value other than "agree" or "accept" keeps
            // the XAML default title and leaves both bulk buttons collapsed.
            if (busiType == "agree")
            {
                this.Title = @"未签署协议";
                chk.Content = "全选未签署协议";
                btnAgreeall.Visibility = Visibility.Visible;

            }
            if (busiType == "accept")
            {
                this.Title = @"未接受协议";
                chk.Content = "全选未接受协议";
                btnReleaseall.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 设置加载数据
        /// </summary>
        /// <param name="model"></param>
        /// <param name="showBtn"></param>
        private void SetLoadDataModel(List<AgreementItem> model, string showBtn)
        {
            // Loader replies arrive in a T2 callback, so the list and control updates are queued
            // onto the window's Dispatcher.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                lvAgree.ItemsSource = model;
                busiType = showBtn;
                // Visibility is only ever set to Visible here, never collapsed, so a bulk button
                // shown in an earlier mode stays shown.
                if (busiType == "agree")
                {
                    Title = @"未签署协议";
                    chk.Content = "全选未签署协议";
                    btnAgreeall.Visibility = Visibility.Visible;

                }
                if (busiType == "accept")
                {
                    Title = @"未接受协议";
                    chk.Content = "全选未接受协议";
                    btnReleaseall.Visibility = Visibility.Visible;
                }
            }), null);
        } 

        /// <summary>
        /// 签署选中的协议
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AgreeAllBut_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // This local shadows the AgreeItem field, so signing never updates the field; only
            // double-clicking does.
            AgreementItem AgreeItem = this.lvAgree.SelectedItem as AgreementItem;
            if (AgreeItem == null)
            {
                UIElementHelper.ShowWarning("请选择强制同意的协议！", this);
                return;
            }
            // IsChecked is a bool?, so comparing it with true treats both false and null as
            // unchecked.
            if (chk.IsChecked == true)
            {
                // Stays disabled until AgreeForceMSG re-enables it, which blocks a second submit
                // while the request is outstanding.
                btnAgree.IsEnabled = false;
                List<string> FieldNames = new List<string>()
                {
                "account",
                "marketno",
                "agreeno",
                 "ip",
                 "mac"
                };
                // Values pair with FieldNames by position, so both lists must keep the same order
                // and length.
                List<object> FieldValues = new List<object>()
                {
                GlobalData.CurrentUser.RootUserAccount,
                AgreeItem.getMarketID(),
                AgreeItem.getAgreeNo(),
                GlobalData.IpAddress,
                GlobalData.MacAddress
                };
                SendT2Msg.AsyncSendT2(
                     305625,
                     FieldNames,
                     FieldValues,
                     new OnReceivedDataTableDelegate(AgreeForceMSG),
                    "sendAgreeMsg",
                    true);
            }
            else
            {
                UIElementHelper.ShowWarning("必须先勾选输入信息无误,才能签署协议！", this);
            }
        }
        /// <summary>
        /// 签署协议（数据到达T2后的回调方法)
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dtResult"></param>
        private void AgreeForceMSG(IT2ESBMessage message, DataTable dtResult)
        {
            string strError = "";
            // A null or empty reply counts as failure, and the message text comes from the T2
            // message itself.
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
                strError = T2Operate.GetErrorInfo(message);
            }
            else
            {
                // On success, the agreement number shown is read from the agreeno column of the
                // first returned row.
                strError = string.Format("签署成功,签署编号{0}", dtResult.Rows[0]["agreeno"].ToString());
                
            }

            UIElementHelper.ShowWarning(strError, this);
            // Reruns the loader chain, whose reply rebinds the list. If neither query returns
            // rows, loadCallback is never called, and the list keeps its previous items, including
            // the one just signed.
            agreementLoader.RefreshPactStatus();

            // Only the re-enable is dispatched; ShowWarning and RefreshPactStatus above run on the
            // callback's own thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                btnAgree.IsEnabled = true;
            }), null);
        }

        /// <summary>
        /// 单笔详细查看协议
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowDetail_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            AgreementItem item = this.lvAgree.SelectedItem as AgreementItem;
            AgreeItem = item;
            // Nothing is selected, for example after a double-click on empty list space, so no
            // request is sent.
            if (item == null)
            {
                return;
            }
            RequestAgreemnetT2(item);
        }

        private void RequestAgreemnetT2(AgreementItem item)
        {
            AgreeItem = item;
            // Agree mode identifies the agreement by user id, account, agreement number and the
            // item's own market.
            if(busiType == "agree")
            {
                List<string> FieldNames = new List<string>()
                        {
                "userid",
                "account",
                "agreeno",
                "marketno",
                        };
                List<object> FieldValues = new List<object>()
                {
            GlobalData.CurrentUser.UserID,
            GlobalData.CurrentUser.Account,
            item.getAgreeNo(),
            item.getMarketID()
                };
                SendT2Msg.AsyncSendT2(
    301445,
                  FieldNames,
                  FieldValues,
                     new OnReceivedDataTableDelegate(ShowDetailMsg),
                    "SeeDetailAgree",
                    true);
            }
            // Accept mode takes the market from the first login market instead of the item, so
            // LoginMarkets must hold at least one entry. Any other mode sends no request at all.
            if (busiType == "accept")
            {
               List<string> FieldNames = new List<string>()
                        {
                "userid",
                 "marketno",
                 "agreeno",
                        };
                List<object> FieldValues = new List<object>()
                {
             GlobalData.CurrentUser.UserID,
             GlobalData.LoginMarkets[0].MarketID ,
            item.getAgreeNo()
                
                };
                SendT2Msg.AsyncSendT2(
307093,
                  FieldNames,
                  FieldValues,
                     new OnReceivedDataTableDelegate(ShowDetailMsg),
                    "SeeDetailAgree",
                    true);
            }
        }

        /// <summary>
        /// 单笔详细查看协议弹窗
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dtResult"></param>
        private void ShowDetailMsg(IT2ESBMessage message, DataTable dtResult)
        {
            // An empty reply opens no dialog and shows no message.
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
                return;
            }
            DataRow dr = dtResult.Rows[0];
            // The text of the templete column in the first row becomes the body of the detail
            // dialog.
            string templete = dr["templete"].ToString();
            Dispatcher.BeginInvoke(new Action(() =>
            {
            AgreeDetail _WndDetailForce = new AgreeDetail(templete);
            _WndDetailForce.Owner = this;
            // Owner keeps the dialog above this window. ShowDialog runs modally inside the
            // dispatched action until the user closes it.
            _WndDetailForce.ShowDialog();

            }), null);
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }
        /// <summary>
        /// Signs everything at once with the same request number used for single signing, but sends
        /// only account, ip and mac, without a market or agreement number.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (chk.IsChecked == true)
            {
                // Only btnAgree is disabled while the request runs; AgreeAllMsg turns it back on.
                btnAgree.IsEnabled = false;
                List<string> FieldNames = new List<string>()
                {
                "account",
                 "ip",
                 "mac"
                };
                List<object> FieldValues = new List<object>()
                {
                GlobalData.CurrentUser.RootUserAccount,
                 GlobalData.IpAddress,
                GlobalData.MacAddress
                };
                SendT2Msg.AsyncSendT2(
305625,
FieldNames,
                     FieldValues,
                     new OnReceivedDataTableDelegate(AgreeAllMsg),
                    "sendAgreeMsg",
                    true);
            }
            else
            {
                UIElementHelper.ShowWarning("必须先勾选输入信息无误,才能签署协议！", this);
            }
        }

        /// <summary>
        /// 全部签署协议的回调，成功后关闭窗口
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dtResult"></param>
        private void AgreeAllMsg(IT2ESBMessage message, DataTable dtResult)
        {
            // The dispatched action below captures isSuccess, so the outcome is fixed before the
            // action is queued.
            bool isSuccess = false;
            string strError = "";
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
                strError = T2Operate.GetErrorInfo(message);
            }
            else
            {
                isSuccess = true;
                bIsAgree = false;
                strError = string.Format("全部签署成功");
            }
            UIElementHelper.ShowWarning(strError, this);

            Dispatcher.BeginInvoke(new Action(() =>
            {
                btnAgree.IsEnabled = true;
                if (isSuccess)
                {
                    // The window closes only on success; after a failure it stays open so the user
                    // can try again.
                    Close();
                }
            }), null);
        }

        /// <summary>
        /// Accepts all open agreements for the first login market. The account field carries UserID
        /// here, whereas sign-all sends RootUserAccount.
        /// </summary>
        private void SelectAllNoAccept_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (chk.IsChecked == true)
            {
                btnAgree.IsEnabled = false;
                List<string> FieldNames = new List<string>()
                {
                "account",
                "marketno",
                 "ip",
                 "mac"
                };
                List<object> FieldValues = new List<object>()
                {
                GlobalData.CurrentUser.UserID,
                GlobalData.LoginMarkets[0].MarketID,
                 GlobalData.IpAddress,
                GlobalData.MacAddress
                };
                SendT2Msg.AsyncSendT2(
307094,
FieldNames,
                     FieldValues,
                     new OnReceivedDataTableDelegate(ReleaseForceMsg),
                    "sendAgreeMsg",
                    true);
            }
            else
            {
                UIElementHelper.ShowWarning("需要先勾选重要声明才能释放！", this);
            }
        }
        /// <summary>
        /// Same flow as AgreeAllMsg: report the result, re-enable btnAgree, and close only when
        /// rows came back.
        /// </summary>
        private void ReleaseForceMsg(IT2ESBMessage message, DataTable dtResult)
        {
            bool isSuccess = false;
            string strError = "";
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
                strError = T2Operate.GetErrorInfo(message);
            }
            else
            {
                isSuccess = true;
                bIsAgree = false;
                strError = string.Format("释放成功");

            }
            UIElementHelper.ShowWarning(strError, this);

            Dispatcher.BeginInvoke(new Action(() =>
            {
                btnAgree.IsEnabled = true;
                if (isSuccess)
                {
                    Close();
                }
            }), null);
        }
    }


}
namespace AgreementLoading
{
    using HSUCF.WPF.Core;
    using System.Collections.Generic;

    using System.Windows;
    using System.Data;

    using PRIVIRIO.Login.Window;

    /// <summary>
    /// 查询未签署、未接受的协议
    /// </summary>
    internal class AgreementLoader : ViewModelBase
    {
        /// <summary>
        /// 查询结果的加载委托
        /// </summary>
        private System.Action<System.Collections.Generic.List<AgreementItem>, string> loadCallback;

        
        /// <summary>
        /// 协议查询相关操作
        /// </summary>
        internal AgreementLoader(System.Action<System.Collections.Generic.List<AgreementItem>, string> callback)
        {
            // 设置查询窗口加载结果委托
            loadCallback = callback;

        }
        /// <summary>
        ///  发送未签署协议查询T2
        /// </summary>
        internal void RefreshPactStatus()
        {
            // Query fields for unsigned agreements; the values below pair with these names by
            // position.
            List<string> fieldNames = new List<string>()
            {
                "custom",
                "begindate",
                "enddate",
                "enddateforpreno"
            };
            List<object> fieldValues = new List<object>()
            {
                GlobalData.Account,
                500,
                0,
                0
            };

            // The reply goes to OnAgreeQueryReceived, which begins the unsigned-then-unaccepted
            // chain.
            SendT2Msg.AsyncSendT2(305646, fieldNames, fieldValues, OnAgreeQueryReceived, "notForceInfo", true);
        }
        /// <summary>
        /// 未签署协议查询的回调
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dtResult"></param>
        private void OnAgreeQueryReceived(IT2ESBMessage message, DataTable dtResult)
        {

            List<AgreementItem> agreements;
            // A null or empty reply means there are no unsigned agreements and falls through to
            // the accept query.
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
                agreements = null;
            }
            else
            {
                agreements = CreateAgreementItems(dtResult);
            }

            
              
            if (agreements != null)
            {
                // The flag tells OnAcceptQueryReceived that agreements were found, which
                // suppresses its warning.
                GlobalData.isExistPact = true;
                loadCallback(agreements, "agree");
            }
            else
            {
                // Unaccepted agreements are queried only when no unsigned ones exist, so a single
                // refresh reports at most one mode.
                QueryAcceptAgreements();
            }
        }
        /// <summary>
        /// 发送未接受协议查询T2
        /// </summary>
        private void QueryAcceptAgreements()
        {
            List<string> fieldNames = new List<string>()
            {
                "account",
                "marketno"
            };
            List<object> fieldValues = new List<object>()
            {
                GlobalData.UserId,
                GlobalData.LoginMarkets[0].MarketID
            };
            SendT2Msg.AsyncSendT2(307092, fieldNames, fieldValues, OnAcceptQueryReceived, "notForceInfo", true);
        }
        /// <summary>
        /// 未接受协议查询的回调
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dtResult"></param>
        private void OnAcceptQueryReceived(IT2ESBMessage message, DataTable dtResult)
        {
            List<AgreementItem> agreements;
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
              agreements = null;
            }
            else
            {
                    // The accept reply nests its records: the recordset column of the first row
                    // holds bytes that decode into the actual agreement table.
                    DataTable temp = T2Operate.GetDtFromByteArray(dtResult.Rows[0]["recordset"]);

                    // A reply whose nested table is missing or empty is treated the same as an
                    // empty reply.
                    if ( temp != null && temp.Rows.Count>0)
                    {
                        agreements = CreateAgreementItems(temp);
                       
                    }
                    else
                    {
                        agreements = null;
                    }
            }
            if (agreements != null)
            {
                

                GlobalData.isExistPact = true;

                loadCallback(agreements,"accept");
            }
            else
            {
                // Nothing in this class resets isExistPact, so after any query in the process has
                // found agreements, this warning no longer appears.
                if (!GlobalData.isExistPact)
                {
                    UIElementHelper.AsyncShowWaring("您未设置或接受投资协议，影响当日委托申报，请您根据提示及时签署或接受相应证券账户的投资协议");
                }
            }
            
        }

        /// <summary>
        /// 根据查询结果创建协议列表
        /// </summary>
        /// <param name="_dtResult"></param>
        private List<AgreementItem> CreateAgreementItems(DataTable _dtResult)
        {

            // Presets the capacity to the row count; each row maps to exactly one item, in row
            // order.
            List<AgreementItem> _List = new List<AgreementItem>(_dtResult.Rows.Count);

            for (int i = 0; i < _dtResult.Rows.Count; i++)
            {
                DataRow dr = _dtResult.Rows[i];

                AgreementItem item = new AgreementItem();
                // Each named column must exist in the table. The DataRow string indexer throws
                // ArgumentException for a missing column, which stops the whole list from being
                // built.
                item.MarketID = dr["marketno"].ToString();
                item.TradeAccount = dr["account"].ToString();
                item.setSignOrSendTime(dr["signorsendtime"].ToString());
                item.AgreeNo = dr["agreeno"].ToString();
                item.setAgreeVerCode(dr["agreevercode"].ToString());

                _List.Add(item);
            }

            return _List;

        }

    }




}
