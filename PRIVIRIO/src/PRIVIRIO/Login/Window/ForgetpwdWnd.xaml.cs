/*
 * Runs a forgotten-password dialog. The user enters an account and phone, requests a verification
 * code, then submits the account and code to reset the password. Both requests go through
 * MembershipBiz, and their callbacks read a DataTable whose first row carries returncode ("1"
 * means success) and errormessage. After a code is sent, a one-shot System.Threading.Timer re-arms
 * itself every second to count the send button down from 120. The window is its own DataContext,
 * so the button text and enabled states follow the bound properties through PropertyChanged.
 */
using EControl.Util;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;

using COM.T2;
using COM.Model;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;
using COM.XmlOperate;


namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// ForgetpwdWnd.xaml 的交互逻辑
    /// </summary>
    public partial class ForgetpwdWnd :  HsWindow , INotifyPropertyChanged
    {
        /// <summary>
        /// Boxes checked by the Next button, in this order; the first one that fails validation
        /// gets focus and stops the check.
        /// </summary>
        private  HsTextBox []_txts;
        private Timer _timer;
        private string _MessageNotify;
        private string _OtherTime;
        private string  _sendNotify;
        /// <summary>
        /// Seconds left on the resend countdown; 120 doubles as the idle value, for which RestTime
        /// shows no number.
        /// </summary>
        private int _interVal = 120;
        private bool _btnEnable = true;
        private bool _btnNextEnable = true;

        public ForgetpwdWnd()
        {
            _interVal = 120;///计时器间隔
            InitializeComponent();      
            // Sets texts on controls that InitializeComponent creates, so it has to run after that
            // call.
            InitWndMess();
            _txts = new HsTextBox[]{txtAccount,txtPhone,txtCheckCode};
            // Built without a due time, so the timer stays idle until OnGetResult starts it with
            // Change.
            _timer = new Timer(new TimerCallback(TimerTick));
            // Lets the XAML bindings to RestTime, BtnEnable and BtnNextEnable resolve against this
            // window.
            this.DataContext = this;
        }

        #region 初始化XML配置数据
        /// <summary>
        /// 初始化XML配置数据
        /// </summary>
        private void InitWndMess()
        {
            // Every text comes from the FORGETPWDWND section of the XML, picked by a numbered key.
            this.Title = XMLForTxtHelper.GetMainContent("FORGETPWDWND","1");
            this.txtAccount.Watermark = XMLForTxtHelper.GetMainContent("FORGETPWDWND", "2");
            this.txtPhone.Watermark = XMLForTxtHelper.GetMainContent("FORGETPWDWND", "3");
            this.txtCheckCode.Watermark = XMLForTxtHelper.GetMainContent("FORGETPWDWND", "4");
            this.btnNext.Content = XMLForTxtHelper.GetMainContent("FORGETPWDWND", "5");

            _MessageNotify = XMLForTxtHelper.GetMainContent("FORGETPWDWND", "7");
            _sendNotify = XMLForTxtHelper.GetMainContent("FORGETPWDWND", "6");
            _OtherTime = XMLForTxtHelper.GetMainContent("FORGETPWDWND", "9");
        }
        #endregion
        #region 事件处理

         /// <summary>
        /// 下一步按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            foreach (var txt in _txts)
            {
                txt.StartValidation();
                if (txt.HasValidationError)
                {
                    txt.Focus();
                    return;
                }
            }

            // Blocks repeat submits while the request is outstanding; OnGetReseltPassResult turns
            // the button back on.
            BtnNextEnable = false;

            // A false return means no callback will arrive, so the button is re-enabled here
            // instead.
            if (!MembershipBiz.ResetPwd(txtAccount.Text, txtCheckCode.Text, OnGetReseltPassResult))
            {
                BtnNextEnable = true;
            }
        }

        #region 重置密码回调
        /// <summary>
        /// 重置密码回调
        /// </summary>
        /// <param name="message"></param>
        /// <param name="result"></param>
        private   void OnGetReseltPassResult(HSUCF.Communication.IT2ESBMessage message, DataTable result)
        {
            // True when the reply is null or has no rows; that case shows the generic empty-reply
            // warning.
            bool noReply = result == null || result.Rows.Count <= 0;
            BtnNextEnable = true;
            if (noReply)
            {
                FormMessageBox( PrivirioConfig.T2ReturnNull);
                return;
            }           
            if (result.Columns.Contains("returncode") && result.Rows[0]["returncode"].ToString() == "1")
            {
                FormMessageBox( _MessageNotify);
                // Dispatcher.Invoke runs the close on the window's UI thread, whichever thread
                // delivers the callback.
                Dispatcher.Invoke(new Action(delegate(){
                    this.Close();
                }),null);
                return;
            }
            else
            {
                // Any reply without returncode "1", including one that lacks that column, is
                // treated as failure, and the first row's errormessage is shown.
                string errmess = result.Rows[0]["errormessage"].ToString();
                FormMessageBox( errmess);
            }
        }
        #endregion


        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // Only account and phone are needed to request a code, so the check code box is not
            // validated here.
            txtAccount.StartValidation();
            if (txtAccount.HasValidationError)
            {
                txtAccount.Focus();
                return;
            }
            txtPhone.StartValidation();
            if (txtPhone.HasValidationError)
            {
                txtPhone.Focus();
                return;
            }
            // The return value of the request is not checked, so the button stays disabled until
            // OnGetResult re-enables it or the countdown ends.
            BtnEnable = false;

            MembershipBiz.GetForgetPWDCheckcode(txtAccount.Text, txtPhone.Text, OnGetResult);

        }
        #region 重置密码中获取验证码回调

        /// <summary>
        /// 重置密码中获取验证码回调
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dt"></param>
        private void OnGetResult(HSUCF.Communication.IT2ESBMessage message, DataTable dt)
        {
            bool noReply = dt == null || dt.Rows.Count <= 0;
            if (noReply)
            {
                BtnEnable = true;
                return;
            }
            if (dt.Columns.Contains("returncode") && dt.Rows[0]["returncode"].ToString() == "1")
            {
               FormMessageBox(_sendNotify);
                // Fires TimerTick at once as a one-shot; each tick re-arms itself, so the send
                // button stays off for the whole countdown.
                try
                {
                    _timer.Change(0, -1);
                }
                catch (ObjectDisposedException)
                {
                }
            }
            else
            {
                FormMessageBox( dt.Rows[0]["errormessage"].ToString());
                BtnEnable = true;
            }
        }
        #endregion

        #endregion


        private void FormMessageBox(string errmess)
        {
            EControl.Util.UIElementHelper.ShowWarning(errmess, this);
        }

        /// <summary>
        /// 获取验证码计时器时钟
        /// </summary>
        /// <param name="state"></param>
        private void TimerTick(object state)
        {
            // Example: the first tick turns 120 into 119, so the button shows the label followed
            // by "(119)"; after 119 more ticks the value reaches 0.
            int closeTime = RestSeconds;
            --closeTime;
            RestSeconds = closeTime;
            // At 0 the value goes back to 120 without raising a change, the button is re-enabled
            // and the timer is not re-armed; RestTime already shows the plain label at 0.
            if (_interVal == 0)
            {
                _interVal = 120;
                BtnEnable = true;
                return;
            }
            // A period of -1 keeps each schedule one-shot, so the next tick is only queued after
            // this one has finished.
            try
            {
                _timer.Change(1000, -1);
            }
            catch (ObjectDisposedException)
            {
            }
        }
        #region 数据绑定

        /// <summary>
        /// 剩余秒数
        /// </summary>
        private int RestSeconds
        {
            get { return _interVal; }
            set
            {
                if (_interVal == value)
                {
                    return;
                }
                _interVal = value;
                // Raises RestTime rather than RestSeconds, because the button's content binds to
                // RestTime.
                NotifyPropertyChanged("RestTime");
            }
        }

        /// <summary>
        /// 剩余时间
        /// </summary>
        public string RestTime
        {
            get
            {
                // Example: with 57 seconds left, the result is the label followed by "(57)".
                if (_interVal == 120 || _interVal == 0)
                    return _OtherTime;
                return string.Format("{0}({1})", _OtherTime, _interVal);
            }
        }

        /// <summary>
        /// 获取验证码按钮状态
        /// </summary>
        public bool BtnEnable
        {
            get { return _btnEnable; }
            set
            {
                if (_btnEnable == value)
                {
                    return;
                }
                _btnEnable = value;
                NotifyPropertyChanged("BtnEnable");
            }
        }

        public bool BtnNextEnable
        {
            get { return _btnNextEnable; }
            set
            {
                if (_btnNextEnable == value)
                {
                    return;
                }
                _btnNextEnable = value;
                NotifyPropertyChanged("BtnNextEnable");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion
        #region 关闭和快捷键
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                _timer.Dispose();
            }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                UIElement element = e.OriginalSource as UIElement;
                if (element == null)
                {
                    return;
                }
                // Enter moves focus to the next control, except in the check code box, where the
                // key is left unhandled and passed on to the base handler.
                if (!txtCheckCode.IsFocused)
                {
                    e.Handled = true;
                    element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else if (e.Key == Key.Escape)
            {
                e.Handled = true;
                // Escape closes the dialog from any control.
                this.Close();
            }
            base.OnKeyDown(e);
        }
        #endregion
    }
}
