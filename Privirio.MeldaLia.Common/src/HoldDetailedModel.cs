/*
 * Screen row for a holding detail, holding its id and the amount that can still be frozen; both
 * values are stored by the ViewModelBase base class through GetValue and SetValue rather than in
 * fields here.
 */
using System.Runtime.CompilerServices;
using HSUCF.WPF.Core;

namespace Privirio.MeldaLia.Common
{
    public class HoldDetailedModel : ViewModelBase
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
        /// 可冻结仓量
        /// </summary>
        public decimal LockedAmount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => LockedAmount); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => LockedAmount, value); }
        }
    }
}
