/*
 * Defines a quantity-setting user control whose constructor only loads its markup, and an internal
 * ValidationRule subclass that bindings can attach for number checks.
 */
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.VMBase;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// ucAmuntSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucAmuntSet : UserControl
    {
        public ucAmuntSet()
        {
            // Loads the markup from ucAmuntSet.xaml, which declares no child elements, so the
            // control starts empty.
            InitializeComponent();
        }
    }
    /// <summary>
    /// 数字验证实现类
    /// </summary>
    internal class NumberValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return null;
        }
    }
}
