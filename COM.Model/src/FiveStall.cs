/*
 * Holds one quote row: a title plus a price and an amount as doubles that go through GetValue and
 * SetValue.
 */
using HSUCF.WPF.Core;

namespace COM.Model
{
    public class FiveStall : ViewModelBase
    {
        private string _title;

        /// <summary>
        /// Title sits in a plain field, so setting it skips SetValue, unlike Price and Amount.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// 价格
        /// </summary>
        public double Price
        {
            get { return GetValue(() => Price); }
            set { SetValue(() => Price, value); }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public double Amount
        {
            get { return GetValue(() => Amount); }
            set { SetValue(() => Amount, value); }
        }
    }
}
