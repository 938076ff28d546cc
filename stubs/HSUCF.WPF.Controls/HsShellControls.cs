// Stand-in for the outside UI framework's styled controls (HSUCF.WPF.Controls) that the main and
// login windows and their dialogs use: radio button, context menu with a bottom offset, busy ring,
// status-bar marquee; the text and password boxes' watermark, the text box's validation, the combo
// box's key, the progress bar's corner radius and the message box's exception form, on the plain
// WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace HSUCF.WPF.Controls
{
    public class HsRadioButton : RadioButton
    {
    }

    public class HsContextMenu : ContextMenu
    {
        /// <summary>
        /// 菜单与放置目标底边的距离
        /// </summary>
        public double BottomOffset
        {
            get { return VerticalOffset; }
            set { VerticalOffset = value; }
        }
    }

    /// <summary>
    /// 忙碌指示：不确定进度的进度条
    /// </summary>
    public class HsProgressRing : ProgressBar
    {
        public HsProgressRing()
        {
            IsIndeterminate = true;
        }
    }

    /// <summary>
    /// 状态栏滚动提示：显示 Content
    /// </summary>
    public class HsMarquee : ContentControl
    {
        public HsMarquee()
        {
            ClipToBounds = true;
        }
    }

    public partial class HsTextBox
    {
        /// <summary>
        /// 空白时的提示文字
        /// </summary>
        public string Watermark { get; set; }

        /// <summary>
        /// 是否已开始校验
        /// </summary>
        public bool IsStartValidation { get; set; }

        /// <summary>
        /// 校验是否有错：Text 绑定的校验规则未通过
        /// </summary>
        public bool HasValidationError
        {
            get { return Validation.GetHasError(this); }
        }

        /// <summary>
        /// 开始校验：把 Text 提交给其绑定，执行绑定的校验规则
        /// </summary>
        public void StartValidation()
        {
            IsStartValidation = true;
            BindingExpression binding = GetBindingExpression(TextProperty);
            if (binding != null)
            {
                binding.UpdateSource();
            }
        }
    }

    public partial class HsSecureTextBox
    {
        /// <summary>
        /// 空白时的提示文字
        /// </summary>
        public string Watermark { get; set; }
    }

    public partial class HsComboBox
    {
        /// <summary>
        /// 键值分隔符
        /// </summary>
        public string Key { get; set; }
    }

    public partial class HsProgressBar
    {
        public CornerRadius BorderCornerRadius { get; set; }
    }

    public static partial class HsMessageBox
    {
        /// <summary>
        /// 显示异常信息
        /// </summary>
        public static MessageBoxResult ShowException(string caption, string message)
        {
            return MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
