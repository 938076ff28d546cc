/*
 * Holds one order price-type option for the order-entry settings: its EnumPriceType ID, display
 * name, list index and selection flag. It also holds the values a price type may need: an
 * automatic price offset and upper and lower price limits. Every property reads and writes through
 * the base class's GetValue and SetValue, with a lambda naming the property itself. The two
 * Visibility properties let a view show or hide the row and the offset input box by direct
 * binding. The class has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 委托价格类型
    /// </summary>
    public class PriceTypeModel : HSUCF.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 类型ID
        /// </summary>
        public EnumPriceType TypeID
        {
            // TypeID is typed as EnumPriceType, so it can only be set to a member of that enum,
            // unlike AmountSetModel's int TypeID.
            get { return this.GetValue(() => this.TypeID); }
            set { this.SetValue(() => this.TypeID, value); }
        }

        /// <summary>
        /// 类型名称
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
        public Visibility IsVisible
        {
            // The property is spelled IsVisible here, while AmountSetModel's matching property is
            // IsVisble, so one template cannot bind both by the same path.
            get { return this.GetValue(() => this.IsVisible); }
            set { this.SetValue(() => this.IsVisible, value); }
        }

        /// <summary>
        /// 控制输入框的可见性（自动行情加点）
        /// </summary>
        public Visibility IsSetAutoPrice
        {
            get { return this.GetValue(() => this.IsSetAutoPrice); }
            set { this.SetValue(() => this.IsSetAutoPrice, value); }
        }

        /// <summary>
        /// 自动行情加点
        /// </summary>
        public decimal AutoPrice
        {
            // AutoPrice is only a stored decimal; this class does not apply it to any price.
            get { return this.GetValue(() => this.AutoPrice); }
            set { this.SetValue(() => this.AutoPrice, value); }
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
        /// 上限价格
        /// </summary>
        public decimal UpPrice
        {
            // UpPrice and DownPrice are set independently, and nothing here checks that DownPrice
            // does not exceed UpPrice.
            get { return this.GetValue(() => this.UpPrice); }
            set { this.SetValue(() => this.UpPrice, value); }
        }

        /// <summary>
        /// 下限价格
        /// </summary>
        public decimal DownPrice
        {
            get { return this.GetValue(() => this.DownPrice); }
            set { this.SetValue(() => this.DownPrice, value); }
        }

        /// <summary>
        /// 索引
        /// </summary>
        public int TypeIndex
        {
            // TypeIndex is stored apart from TypeID, so a position can change without changing the
            // enum value.
            get { return this.GetValue(() => this.TypeIndex); }
            set { this.SetValue(() => this.TypeIndex, value); }
        }
    }
}
