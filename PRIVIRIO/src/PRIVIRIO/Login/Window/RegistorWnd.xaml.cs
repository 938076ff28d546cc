/*
 * Drives a registration window with two paths: a personal form and a company form, picked by the
 * selected tab of tbroot. Each form checks its fields in a fixed order, compares the password with
 * its confirmation, and sends an asynchronous request through COM.T2. A reply callback then either
 * shows the server's message or closes the window. A shared one-shot timer counts down after a
 * verification code is sent, keeping the send button disabled meanwhile. The list of markets is
 * fetched asynchronously when the window is built and fills both forms' combo boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

using COM.XmlOperate;
using COM.T2;
using HSUCF.WPF.Controls;
using EControl.Util;
using UserAccounts;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// RegistorWnd.xaml 的交互逻辑
    /// </summary>
    public partial class RegistorWnd : HsWindow, INotifyPropertyChanged
    {
        #region 字段
        //证件类型
        private static SortedList<int, string> certTypes;
        /// <summary>
        /// Personal-form boxes, in the order btnSubmit_Click validates them; the first box with an
        /// error gets focus and stops submission.
        /// </summary>
        private HsTextBox[] lstTxtBoxs;
        /// <summary>
        /// One-shot timer that DoTimerImpl re-arms once per second; it is disposed in OnClosed, so
        /// later Change calls can throw ObjectDisposedException.
        /// </summary>
        private System.Threading.Timer currentTimer;
        //成功发送验证码
        private string strSendOk;
        //发送验证码
        private string strSendOkNext;
        /// <summary>
        /// Text shown after a successful registration reply, in both the personal and company
        /// callbacks.
        /// </summary>
        private string strSendOkFail;
        /// <summary>
        /// Company-form boxes, in the order btnCompanySubmit_Click validates them.
        /// </summary>
        private HsTextBox[] txtBxs;
        //选择的图片
        private string selectIamge;
        /// <summary>
        /// Bound flag cleared while a company request is in flight and set again by
        /// RegistorOpenAccCom1.
        /// </summary>
        private Boolean enableCompany = true;
        /// <summary>
        /// Seconds left in the verification-code countdown; 120 means idle, and RestTime shows no
        /// number at 120 or 0.
        /// </summary>
        private int restTime = 120;
        /// <summary>
        /// Bound enabled state of the send-code button; false from the click until a failed reply
        /// or the end of the countdown.
        /// </summary>
        private Boolean btnEnable = true;
        /// <summary>
        /// Bound enabled state of the personal submit button; false while a personal registration
        /// request is pending.
        /// </summary>
        private Boolean btnNextEnable = true;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region 构造函数
        /// <summary>
        /// Builds the controls, loads the localized texts, fixes the field arrays and timer, then
        /// starts the market request. InitializeComponent must come first because InitGlobalData
        /// and the arrays reference named controls.
        /// </summary>
        public RegistorWnd()
        {
            InitializeComponent();
            InitGlobalData();
            // certTypes is static, so the first window fills it and every later instance reuses
            // the same list.
            if (certTypes == null)
            {
                certTypes = new SortedList<int, string>() { 
                    { 0, "居民身份证" },
                    { 1, "社会保障证" },
                    { 2, "其他证件" }};
            }

            // The order of each array sets which invalid field is focused first.
            lstTxtBoxs = new HsTextBox[] { txtAccount, txtName, txtEmail, txtZipCode, txtPhoneNo, txtCheckCode };
            txtBxs = new HsTextBox[] {txtCompanyAccount,
                                      txtCompanyPhone, 
                                      txtCompanyCheckCode, 
                                      txtCompanyEmail,
                                      txtCompanyName, 
                                      txtCompanyAddress,
                                      txtCompanyZipcode,
                                      txtCompanyLegalRepr,
                                      txtCompanyContactor,
                                      txtcardno,
                                      txtCompanyContactorMobie,
                                      txtCompanyContactorEmail,
                                      txtCompanyContactorNo};
            // Created with no due time, so it does not fire until OnSendCheckCodeReturn calls
            // Change.
            currentTimer = new System.Threading.Timer(DoTimerImpl);
            // Returns at once; LoadMarketReturn fills the combo boxes later.
            LoadMarket();
            // The window is its own binding source, so the public properties below are what
            // bindings read.
            this.DataContext = this;
        }
        #endregion

        #region 属性
        public String SelectedImage
        {
            get { return selectIamge; }
            set
            {
                if (selectIamge != value)
                {
                    selectIamge = value;
                    RaisePropertyChanged("SelectedImage");
                }
            }
        }
        public Boolean EnableCompany
        {
            get { return enableCompany; }
            set
            {
                if (enableCompany != value)
                {
                    enableCompany = value;
                    RaisePropertyChanged("EnableCompany");
                }
            }
        }

        /// <summary>
        /// Private setter for the countdown. It raises RestTime rather than its own name, because
        /// RestTime is the text that shows the number.
        /// </summary>
        private int RestSeconds
        {
            get { return restTime; }
            set
            {
                if (restTime == value)
                {
                    return;
                }
                restTime = value;
                RaisePropertyChanged("RestTime");
            }
        }
        /// <summary>
        /// Button caption built from strSendOkNext. For example, with restTime at 45 it yields the
        /// label followed by "(45)"; at 120 or 0 it yields the bare label.
        /// </summary>
        public String RestTime
        {
            get
            {
                if (restTime == 120 || restTime == 0)
                {
                    return strSendOkNext;
                }
                else
                {
                    return strSendOkNext + "(" + restTime + ")";
                }
            }
        }
        public Boolean BtnEnable
        {
            get
            {
                return btnEnable;
            }
            set
            {
                if (btnEnable == value)
                {
                    return;
                }
                btnEnable = value;
                RaisePropertyChanged("BtnEnable");
            }
        }
        public Boolean BtnNextEnable
        {
            get
            {
                return btnNextEnable;
            }
            set
            {
                if (btnNextEnable == value)
                {
                    return;
                }
                btnNextEnable = value;
                RaisePropertyChanged("BtnNextEnable");
            }
        }
        #endregion

        /// <summary>
        /// Copies the handler to a local before the null check, so a handler removed between the
        /// check and the call cannot leave a null.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Reads each caption with the "RegistorWnd" section key from XMLForTxtHelper. It adds a
        /// single entry to cmdCertType, whose SelectedIndex later indexes certTypes.
        /// </summary>
        private void InitGlobalData()
        {
            this.Title = XMLForTxtHelper.GetMainContent("RegistorWnd", "label1");
            this.strSendOk = XMLForTxtHelper.GetMainContent("RegistorWnd", "strSendOk");
            this.strSendOkNext = XMLForTxtHelper.GetMainContent("RegistorWnd", "btnSendCheck");
            this.strSendOkFail = XMLForTxtHelper.GetMainContent("RegistorWnd", "btnSendCheckFail");
            this.txtAccount.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblAccount");
            this.txtName.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblName");
            this.txtPwd.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblPwd");
            this.txtConfirmPwd.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblConfirmPwd");
            this.cmdCertType.Items.Add(XMLForTxtHelper.GetMainContent("RegistorWnd", "cmbCertType_sfz"));
            this.txtCertNo.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblCertNo");
            this.txtEmail.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblEmail");
            this.txtZipCode.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd",  "lblMailNo");
            this.txtPhoneNo.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblTelephone");
            this.txtCheckCode.Watermark = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblCheckCode");
            this.chkAgree.Content = XMLForTxtHelper.GetMainContent("RegistorWnd", "lblAgree");
            // The txtAgree text is a format string whose placeholder is filled by a second
            // localized text.
            this.txtAgree.Text =  String.Format(XMLForTxtHelper.GetMainContent("RegistorWnd", "txtAgree"), XMLForTxtHelper.GetMainContent("RegistorWnd", "txtAgree_Insert_string"));
            this.btnSubmit.Content = XMLForTxtHelper.GetMainContent("RegistorWnd", "btnSubmit");
        }

        /// <summary>
        /// 动态取得手机验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSendCheckCode_Click(object sender, RoutedEventArgs e)
        {
            // Validates the phone box of the active tab, then disables the send button and asks
            // for a code; the reply arrives in OnSendCheckCodeReturn.
            e.Handled = true;
            string mobile;
            // Tab 0 is the personal form; any other index uses the company phone box.
            if (tbroot.SelectedIndex == 0)
            {
                txtPhoneNo.IsStartValidation = true;
                if (txtPhoneNo.HasValidationError)
                {
                    txtPhoneNo.Focus();
                    return;
                }
                mobile = txtPhoneNo.Text;
            }
            else
            {
                txtCompanyPhone.IsStartValidation = true;
                if (txtCompanyPhone.HasValidationError)
                {
                    txtCompanyPhone.Focus();
                    return;
                }
                mobile = txtCompanyPhone.Text;
            }
             
            this.BtnEnable = false;
            COM.T2.MembershipBiz.GetRegistorCheckCode(mobile, OnSendCheckCodeReturn);
        }
        void OnSendCheckCodeReturn(HSUCF.Communication.IT2ESBMessage result, DataTable table)
        {
            // A null or empty table counts as failure: the button is re-enabled silently so the
            // user can try again.
            if (table == null || table.Rows.Count <= 0)
            {
                //获取手机验证码失败
                this.BtnEnable = true;
                return;
            }
            // The first row's approveResultFlag must equal "1" for success; a missing column or
            // any other value falls through to the error branch.
            if (table.Columns.Contains("approveResultFlag") && table.Rows[0]["approveResultFlag"].ToString() == "1")
            {
                //成功发送验证码
                showMsgContent(strSendOk);
                // The window may have closed, and disposed the timer, before the reply came.
                try
                {
                    // Due time 0 with period -1 fires DoTimerImpl once right away; from then on
                    // DoTimerImpl re-arms itself. BtnEnable stays false until the countdown ends.
                    currentTimer.Change(0, -1);
                }
                catch (ObjectDisposedException)
                {
                }
            }
            else
            {
                // The failure branch reads approveResultMessage from the first row and shows it.
                string sErrMsg = table.Rows[0]["approveResultMessage"].ToString();
                showMsgContent(sErrMsg);
                this.BtnEnable = true;
            }
        }
        /// <summary>
        /// 个人注册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order: market chosen, each field in lstTxtBoxs, agreement checked,
            // password present, passwords equal, password format. The first failing check shows a
            // warning or sets focus and returns.
            e.Handled = true;
            AccountInfo info = this.cmbMarket.SelectedItem as AccountInfo;
            if (info == null)
            {
                UIElementHelper.ShowWarning("请选择游戏城！", this);
                return;
            }

            foreach (var tb in lstTxtBoxs)
            {
                tb.StartValidation();
                if (tb.HasValidationError)
                {
                    tb.Focus();
                    return;
                }
            }

            if (this.chkAgree.IsChecked == false)
            {
                UIElementHelper.ShowWarning(XMLForTxtHelper.GetMainContent("RegistorWnd", "txtMustAgree"), this);
                return;
            }
            // Value holds the secure box's encoded form. Emptiness and equality are checked on
            // that form; only the later format check decodes it.
            string pwd = this.txtPwd.Value;
            string pwd2 = this.txtConfirmPwd.Value;
            if (String.IsNullOrEmpty(pwd))
            {
                UIElementHelper.ShowWarning(XMLForTxtHelper.GetMainContent("RegistorWnd", "txtMustCmid"), this);
                return;
            }
            if (pwd != pwd2)
            {
                UIElementHelper.ShowWarning(XMLForTxtHelper.GetMainContent("RegistorWnd", "txtPasswordMismatch"), this);
                return;
            }

            // The decoded plain password is what IsPasswordValid checks and what RegistorSys
            // receives.
            string deValue = HsSecureTextBox.Decode(pwd);
            if (!IsPasswordValid(deValue))
            {
                UIElementHelper.ShowWarning("密码最少6位至20位数字和字母组合！", this);
                return;
            }
            // Disabled before the call and re-enabled as the first step of OnRegistorReturn,
            // whatever the reply.
            this.BtnNextEnable = false;
            // certTypes is indexed by the combo's SelectedIndex, so index 0 sends the first entry.
            // The chosen market's GetUserName value goes last, before the callback.
            COM.T2.MembershipBiz.RegistorSys( this.txtAccount.Text,
                                              this.txtName.Text,
                                              deValue,
                                              certTypes[this.cmdCertType.SelectedIndex],
                                              this.txtCertNo.Text,
                                              this.txtZipCode.Text,
                                              this.txtPhoneNo.Text,
                                              this.txtEmail.Text,
                                              this.txtCheckCode.Text
                                              , info.GetUserName()
                                              , OnRegistorReturn);
        }

        void OnRegistorReturn(HSUCF.Communication.IT2ESBMessage result, DataTable table)
        {
            // An empty or missing table counts as an error; the text shown then comes from
            // T2Operate.GetErrorInfo on the message, not from the table.
            bool errorFlag = (table == null || table.Rows.Count <= 0);
            this.BtnNextEnable = true;
            if (errorFlag)
            {
                //返回信息
                string errStr = COM.T2.T2Operate.GetErrorInfo(result);
                showMsgContent(errStr);
                return;
            }
            if (table.Columns.Contains("approveResultFlag") && table.Rows[0]["approveResultFlag"].ToString() == "1")
            {
                showMsgContent(strSendOkFail);
                // Close is marshalled onto the window's dispatcher thread with Invoke, so it
                // completes before this callback returns.
                this.Dispatcher.Invoke(new Action(CloseRegistor), new object[]{});
            }
            else
            {
                String sErrMsg = table.Rows[0]["approveResultMessage"].ToString();
                showMsgContent(sErrMsg);
            }
        }
        private void showMsgContent(String content)
        {
            UIElementHelper.ShowWarning(content, this);
        }
        /// <summary>
        /// 加载市场列表
        /// </summary>
        private void LoadMarket()
        {
            HSUCF.Communication.T2Exception ex = null;
            // Sends one parameter, "mk", with an empty string as its value; the rows come back to
            // LoadMarketReturn.
            T2Operate.AsyncSendT2(314365, "sys", new List<string> { { "mk" } }, new List<object> { "" }, LoadMarketReturn, ref ex);
        }
        void LoadMarketReturn(HSUCF.Communication.IT2ESBMessage result, DataTable table)
        {
            // Each row becomes an AccountInfo whose user name is Park_Code and display name is
            // Park_Name. A null or empty table yields an empty list.
            List<AccountInfo> lstmarkets = new List<AccountInfo>();
            if (table != null && table.Rows.Count > 0)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    AccountInfo item = new AccountInfo();

                    item.SetUserName(table.Rows[i]["Park_Code"].ToString());
                    item.SetDisplayName(table.Rows[i]["Park_Name"].ToString());
                    lstmarkets.Add(item);
                }
            }
            // Control updates are queued to the dispatcher because this callback may not run on
            // the UI thread.
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                // Both combo boxes share one list instance. The first item is preselected only
                // when the list is non-empty; otherwise both submits stop at the "choose market"
                // warning.
                this.cmbMarket1.ItemsSource = lstmarkets;
                this.cmbMarket.ItemsSource = lstmarkets;
                if (lstmarkets != null && lstmarkets.Count > 0)
                {
                    this.cmbMarket.SelectedIndex = 0;
                    this.cmbMarket1.SelectedIndex = 0;
                }
            }));
        }
        /// <summary>
        /// 协议书事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txtAgree_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Modal agreement dialog owned by this window, so it stays above it and blocks input
            // until closed.
            System.Windows.Window wnd = new AgreementWnd();
            wnd.Owner = this;
            wnd.ShowDialog();
        }
        /// <summary>
        /// Runs on a thread-pool thread. Each tick decrements the count and re-arms the timer for
        /// one more second. Tracing from 120: the immediate first tick gives 119, and each
        /// following second takes one more until 0.
        /// </summary>
        void DoTimerImpl(object state)
        {
            RestSeconds = RestSeconds - 1;
            // At 0 the count is reset to 120 through the field, so no change notification is
            // raised for the reset. The 0 set just before already made RestTime show the bare
            // label. The send button is then enabled again.
            if (restTime == 0)
            {
                restTime = 120;
                this.BtnEnable = true;
            }
            else
            {
                try
                {
                    // One-shot re-arm; after OnClosed disposes the timer, this throws
                    // ObjectDisposedException, which is swallowed so the tick ends quietly.
                    currentTimer.Change(1000, -1);
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
        #region 密码限制格式
        //只能是6-20位数字和字母的组合
        private bool IsPasswordValid(string str)
        {
            // Whole-string match of 6 to 20 ASCII letters or digits. For example, "abc12" (5
            // characters) fails, "abc123" passes, and "abc_123" fails on the underscore.
            return Regex.IsMatch(str, @"^[0-9a-zA-Z]{6,20}$");
        }
        #endregion
        #region 注销,关闭事件
        private void CloseRegistor()
        {
            this.Close();
        }
        #endregion

        #region 重写事件
        /// <summary>
        /// Enter moves focus to the next element, like Tab. The exception is when chkAgree has
        /// focus: the key is then left unhandled there. Escape closes the window.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //光标下移
                UIElement focusObj = e.OriginalSource as UIElement;
                // Only a UIElement source can move focus, so other sources are left alone.
                if (focusObj == null)
                {
                    return;
                }
                if (!this.chkAgree.IsFocused)
                {
                    e.Handled = true;
                    focusObj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }

            }
            else if (e.Key == Key.Escape)
            {
                //自动关闭窗体
                this.Close();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Clears the selected image and disposes the countdown timer. Any timer tick or code reply
        /// arriving afterwards hits the ObjectDisposedException handlers.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.SelectedImage = null;
            currentTimer.Dispose();
            base.OnClosed(e);
        }
        #endregion
        #region 商户注册
        /// <summary>
        /// Checks run in order: market chosen in cmbMarket1, then each txtBxs field, the chkCompany
        /// agreement, a non-empty password, and matching password boxes. Then the fields are packed
        /// into parallel name and value lists.
        /// </summary>
        private void btnCompanySubmit_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            AccountInfo info = this.cmbMarket1.SelectedItem as AccountInfo;
            if (info == null)
            {
                UIElementHelper.ShowWarning("请选择游戏城！", this);
                return;
            }

            foreach (var tb in txtBxs)
            {
                tb.StartValidation();
                if (tb.HasValidationError)
                {
                    tb.Focus();
                    return;
                }
            }
            if (this.chkCompany.IsChecked == false)
            {
                UIElementHelper.ShowWarning(XMLForTxtHelper.GetMainContent("RegistorWnd", "txtMustAgree"), this);
                return;
            }
            string pwd = this.txtCompanyConfirmPwd.Value;
            string pwd2 = this.txtCompanyPwd.Value;
            if (String.IsNullOrEmpty(pwd))
            {
                UIElementHelper.ShowWarning(XMLForTxtHelper.GetMainContent("RegistorWnd", "txtMustCmid"), this);
                return;
            }
            if (pwd != pwd2)
            {
                UIElementHelper.ShowWarning(XMLForTxtHelper.GetMainContent("RegistorWnd", "txtPasswordMismatch"), this);
                return;
            }
            // Cleared before sending and set again at the start of RegistorOpenAccCom1.
            this.EnableCompany = false;
            // Names pair with emCompanyParamValues by position, so both lists must keep the same
            // order and count (25 each). For example, registeredCapital takes type, orgCode takes
            // txtCompanyContactorNo, and linkman_identity takes txtcardno.
            List<string> emCompanyParamNames = new List<string> { "entParamsFlag",
                                                         "loginId",
                                                         "approveMount",
                                                         "userInfo",
                                                         "clientName",
                                                         "userPassword",
                                                         "mobilePhone",
                                                         "checkCode",
                                                         "email",
                                                         "entName",
                                                         "enterpriseAddress",
                                                         "postCode",
                                                         "legalMan",
                                                         "linkManName",
                                                         "phoneNo",
                                                         "mobileNo",
                                                         "entmailAddress",
                                                         "registeredCapital",
                                                         "clientIdentityNo",
                                                         "orgCode",
                                                         "userAppIdentityNo",
                                                         //是否加密
                                                         "isEncrypt",
                                                         "institution_code",
                                                         "parkCode",
                                                         "linkman_identity"
                                                      };
            string clientname = this.txtCompanyAccount.Text;
            // The password is decoded from the secure box and then passed through
            // T2Operate.MD5Encrypt32. It is sent in that form along with isEncrypt "1".
            string userpassword = HSUCF.WPF.Controls.HsSecureTextBox.Decode(this.txtCompanyConfirmPwd.Value);
            string mobileno = this.txtCompanyPhone.Text;
            string checkcode = this.txtCompanyCheckCode.Text;
            string email = this.txtCompanyEmail.Text;
            string entName = this.txtCompanyName.Text;
            string address = this.txtCompanyAddress.Text;
            string postCode = this.txtCompanyZipcode.Text;
            string legalMan = this.txtCompanyLegalRepr.Text;
            string linkManName = this.txtCompanyContactor.Text;
            string phoneno = this.txtCompanyContactorPhone.Text;
            string mobileNo = this.txtCompanyContactorMobie.Text;
            string linkEmail = this.txtCompanyContactorEmail.Text;
            // The fixed value sent in the registeredCapital slot.
            int type = 1;
            string orgCode = this.txtCompanyContactorNo.Text;
            string identity = this.txtcardno.Text;
            string newUserPassword = T2Operate.MD5Encrypt32(userpassword);

            // Empty strings fill the loginId, approveMount, clientIdentityNo, userAppIdentityNo
            // and institution_code slots. parkCode carries the selected market's user name.
            List<object> emCompanyParamValues = new List<object>         {
                                                         "1"    
                                                        ,""
                                                        ,""
                                                        ,"1"
                                                        ,clientname
                                                        ,newUserPassword
                                                        ,mobileno
                                                        ,checkcode
                                                        ,email
                                                        ,entName
                                                        ,address
                                                        ,postCode
                                                        ,legalMan
                                                        ,linkManName
                                                        ,phoneno
                                                        ,mobileNo
                                                        ,linkEmail
                                                        ,type
                                                        ,""      //客户身份证
                                                        ,orgCode
                                                        ,""
                                                        //外部调用需要加密
                                                        ,"1"  //需要进行MD5加密
                                                        ,""
                                                        ,info.GetUserName()
                                                        ,identity
                                                       };
            HSUCF.Communication.T2Exception ex = null;
            // The reply goes to RegistorOpenAccCom1.
            T2Operate.AsyncSendT2(305835, "BrokerAccount", emCompanyParamNames, emCompanyParamValues, RegistorOpenAccCom1, ref ex);

        }
        /// <summary>
        /// Mirrors OnRegistorReturn for the company form. EnableCompany is restored first, so the
        /// company submit works again after any reply.
        /// </summary>
        void RegistorOpenAccCom1(HSUCF.Communication.IT2ESBMessage result, DataTable table)
        {
            EnableCompany = true;
            bool errorFlag = (table == null || table.Rows.Count <= 0);
            if (errorFlag)
            {
                //返回信息
                string errStr = COM.T2.T2Operate.GetErrorInfo(result);
                showMsgContent(errStr);
                return;
            }
            // Success needs approveResultFlag "1" in the first row. It shows strSendOkFail and
            // closes the window on the dispatcher; otherwise approveResultMessage is shown and the
            // window stays open.
            if (table.Columns.Contains("approveResultFlag") && table.Rows[0]["approveResultFlag"].ToString() == "1")
            {
                showMsgContent(strSendOkFail);
                this.Dispatcher.Invoke(new Action(CloseRegistorCompany), new object[] { });
            }
            else
            {
                string sErrMsg = table.Rows[0]["approveResultMessage"].ToString();
                showMsgContent(sErrMsg);
            }
        }
        private void CloseRegistorCompany()
        {
            this.Close();
        }
        //文件导入
        void btnCreditFile_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // Single-file picker limited to JPG, PNG, BMP and GIF extensions.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "选择文件";
            dlg.Filter = "JPG图像|*.jpg|PNG图像|*.png|BMP图像|*.bmp|GIF图像|*.gif";
            dlg.Multiselect = false;
            bool? result = dlg.ShowDialog();
            if (result.HasValue && result.Value)
            {
                string filename = dlg.FileName;
                FileInfo fileinfo = new FileInfo(filename);
                // The limit is 1024*1024*2 = 2,097,152 bytes. A file of exactly that size is
                // accepted; one byte more is rejected and nothing is selected.
                if (fileinfo.Length > 1024 * 1024 * 2)
                {
                    showMsgContent("文件大小不能大于2M");
                    return;
                }
                // Stores the path through SelectedImage, which notifies bindings, then shows img1.
                this.SelectedImage = filename;
                this.img1.Visibility = Visibility.Visible;
            }

        }
        #endregion

    }

}
