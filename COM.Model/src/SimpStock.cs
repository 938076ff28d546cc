/*
 * Holds one quote line: product code and name, last trade price, price change rate and a special
 * value. Most properties store their values through the ViewModelBase GetValue and SetValue
 * helpers, keyed by a lambda naming the property itself. CodeType instead uses a plain field and
 * never passes through SetValue.
 */
using System.Windows;
using HSUCF.WPF.Core;
namespace COM.Model
{
    public class SimpStock : ViewModelBase
    {
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProdCode
        {
            get 
            {
                return GetValue(() => ProdCode);
            }
            set
            {
                SetValue(() => ProdCode, value);
            }
        }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProdName
        {
            get
            {
                return GetValue(() => ProdName);
            }
            set
            {
                SetValue(() => ProdName, value);
            }
        }

        /// <summary>
        /// 代码类型
        /// </summary>
        private string _CodeType;

        /// <summary>
        /// Because this bypasses SetValue, whatever the base class does on a change does not happen
        /// for CodeType.
        /// </summary>
        public string CodeType
        {
            get { return _CodeType; }
            set { _CodeType = value; }
        }

        /// <summary>
        /// 成交价格
        /// </summary>
        public decimal LastPx
        {
            // A decimal, so prices keep exact decimal digits instead of binary floating-point
            // rounding.
            get
            {
                return GetValue(() => LastPx);
            }
            set
            {
                SetValue(() => LastPx, value);
            }
        }

        /// <summary>
        /// 涨跌幅
        /// </summary>
        public decimal PxChangeRate
        {
            get
            {
                return GetValue(() => PxChangeRate);
            }
            set
            {
                SetValue(() => PxChangeRate, value);
            }
        }

        /// <summary>
        /// 特殊值
        /// </summary>
        public decimal SpecialValue
        {
            get
            {
                return GetValue(() => SpecialValue);
            }
            set
            {
                SetValue(() => SpecialValue, value);
            }
        }
    }
}
