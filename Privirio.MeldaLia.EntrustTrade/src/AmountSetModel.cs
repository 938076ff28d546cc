/*
 * Holds one order-quantity option for the order-entry settings: its integer type ID, display name,
 * selection flag, the values it carries and how its row should look. Every property reads and
 * writes through the base class's GetValue and SetValue. Each call passes a lambda that names the
 * property itself, so this class declares no backing fields. Three Visibility properties let a
 * view bind the row and its two input boxes directly, without a converter. The class has no logic
 * of its own; whoever fills it decides which boxes show and which values apply.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 委托下单数量
    /// </summary>
    public class AmountSetModel : HSUCF.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 数量类型ID
        /// </summary>
        public int TypeID
        {
            // TypeID is a plain int here, unlike PriceTypeModel, which uses EnumPriceType, so
            // nothing limits it to a known set of values.
            get { return this.GetValue(() => this.TypeID); }
            set { this.SetValue(() => this.TypeID, value); }
        }

        /// <summary>
        /// 数量类型名称
        /// </summary>
        public string TypeName
        {
            get { return this.GetValue(() => this.TypeName); }
            set { this.SetValue(() => this.TypeName, value); }
        }

        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsSelected
        {
            get { return this.GetValue(() => this.IsSelected); }
            set { this.SetValue(() => this.IsSelected, value); }
        }

        /// <summary>
        /// 能控制的IU可见性
        /// </summary>
        public Visibility IsVisble
        {
            // The property is spelled IsVisble, so a binding path must use that exact spelling.
            // PriceTypeModel's IsVisible therefore cannot share one binding path with it.
            get { return this.GetValue(() => this.IsVisble); }
            set { this.SetValue(() => this.IsVisble, value); }
        }

        /// <summary>
        /// 控制输入框的可见性（自动手数）
        /// </summary>
        public Visibility IsSetAutoAmount
        {
            // IsSetAutoAmount and IsSetComAmount are set independently, and nothing here stops
            // both boxes from showing at once.
            get { return this.GetValue(() => this.IsSetAutoAmount); }
            set { this.SetValue(() => this.IsSetAutoAmount, value); }
        }

        /// <summary>
        /// 控制输入框的可见性（手数/把数）
        /// </summary>
        public Visibility IsSetComAmount
        {
            get { return this.GetValue(() => this.IsSetComAmount); }
            set { this.SetValue(() => this.IsSetComAmount, value); }
        }

        /// <summary>
        /// 自动手数
        /// </summary>
        public decimal AutoAmout
        {
            // AutoAmout is a decimal, so it can carry a fractional value, while Number1 to Number4
            // are int.
            get { return this.GetValue(() => this.AutoAmout); }
            set { this.SetValue(() => this.AutoAmout, value); }
        }

        /// <summary>
        /// 行高
        /// </summary>
        public int RowHeight
        {
            get { return this.GetValue(() => this.RowHeight); }
            set { this.SetValue(() => this.RowHeight, value); }
        }



        /// <summary>
        /// 数量1
        /// </summary>
        public int Number1
        {
            // Number1 to Number4 are four separate int slots rather than a collection, so a view
            // binds each one by name.
            get { return this.GetValue(() => this.Number1); }
            set { this.SetValue(() => this.Number1, value); }
        }

        /// <summary>
        /// 数量2
        /// </summary>
        public int Number2
        {
            get { return this.GetValue(() => this.Number2); }
            set { this.SetValue(() => this.Number2, value); }
        }

        /// <summary>
        /// 数量3
        /// </summary>
        public int Number3
        {
            get { return this.GetValue(() => this.Number3); }
            set { this.SetValue(() => this.Number3, value); }
        }

        /// <summary>
        /// 数量4
        /// </summary>
        public int Number4
        {
            get { return this.GetValue(() => this.Number4); }
            set { this.SetValue(() => this.Number4, value); }
        }
    }
}
