/*
 * Shows a given piece of agreement HTML in the wb browser: the text constructor escapes every
 * non-ASCII character as a numeric entity and navigates to the result, and the button closes the
 * window.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO.Login.Window
{
    /// <summary>
    /// AgreeDetail.xaml 的交互逻辑
    /// </summary>
    public partial class AgreeDetail : HSUCF.WPF.Controls.HsWindow
    {
        #region 构造函数

        public AgreeDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to the parameterless constructor creates wb before navigation; a null argument
        /// throws in the escape loop.
        /// </summary>
        public AgreeDetail(string contetn) : this()
        {
            wb.NavigateToString(ConvertExtendedASCII(contetn));
        }
        #endregion

        #region private method
        public string ConvertExtendedASCII(string HTML)
        {
            System.Text.StringBuilder retval = new System.Text.StringBuilder();
            foreach (char thisChar in HTML)
            {
                // Example: 'é' (code 233) becomes "&#233;", while 'A' (65) is copied unchanged.
                if (System.Convert.ToInt32(thisChar) > 127)
                    retval.Append("&#" + System.Convert.ToInt32(thisChar) + ";");
                else
                    retval.Append(thisChar);
            }
            return retval.ToString();
        }
        #endregion
        #region event
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
