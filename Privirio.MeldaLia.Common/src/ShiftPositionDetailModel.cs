/*
 * Screen row for moving part of a holding: the holding detail id, the amount held, the amount to
 * move, a delivery unit price and the latest price. Every value is kept by the ViewModelBase base
 * class through GetValue and SetValue, keyed by a lambda that names the property.
 */
using System.Runtime.CompilerServices;
using HSUCF.WPF.Core;
using COM.Model;

namespace Privirio.MeldaLia.Common
{
    public class ShiftPositionDetailModel : ViewModelBase
    {
         /// <summary>
        /// 持仓明细编号
        /// </summary>
        public string HoldDetailNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => HoldDetailNo); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => HoldDetailNo, value); }
        }

        /// <summary>
        /// 持仓量
        /// </summary>
        public decimal HoldAmount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => HoldAmount); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => HoldAmount, value); }
        }

        /// <summary>
        /// 转移量
        /// </summary>
        public decimal ShiftAmount
        {
            // Nothing in this class ties ShiftAmount to HoldAmount; either can be set to any
            // decimal, including a value above the other or below zero.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => ShiftAmount); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => ShiftAmount, value); }
        }

        /// <summary>
        /// 实物交割单价
        /// </summary>
        public decimal DeliveryPrice
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => DeliveryPrice); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => DeliveryPrice, value); }
        }
        /// <summary>
        /// 最新价
        /// </summary>
        public decimal LastPrice
        {
            // Held apart from DeliveryPrice, so the two prices can differ on the same row.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => LastPrice); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => LastPrice, value); }
        }
    }
}
