/*
 * Represents one selectable security entry with a name, code, checkbox state, market code and
 * trading lot size. Name, Code and IsCheck are kept in the base class's storage through GetValue
 * and SetValue, keyed by the property expression. CodeType and SharesPerHand are plain fields that
 * bypass that path.
 */
using HSUCF.WPF.Core;

namespace COM.Model
{
    public class CacheUI : ViewModelBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return GetValue<string>(() => Name); }
            set
            {
                SetValue(() => Name, value);
            }
        }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get
            {
                return GetValue<string>(() => Code);
            }
            set
            {
                SetValue(() => Code, value);
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsCheck
        {
            get { return GetValue<bool>(() => IsCheck); }
            set { SetValue(() => IsCheck, value); }
        }

        /// <summary>
        /// 市场代码
        /// </summary>
        private string codeType;
        public string CodeType
        {
            get { return codeType; }
            set { codeType = value; }
        }

        /// <summary>
        /// 股票参加交易时的交易单位 1：1股；100：1手；例：2330：台积电，1股
        /// </summary>
        private int sharesPerHand;
        /// <summary>
        /// Any int is accepted, including zero or a negative number. Following the note above, 100
        /// means one lot of 100 shares and 1 means a single share.
        /// </summary>
        public int SharesPerHand
        {
            get
            {
                return sharesPerHand;
            }
            set
            {
                sharesPerHand = value;
            }
        }
    }
}
