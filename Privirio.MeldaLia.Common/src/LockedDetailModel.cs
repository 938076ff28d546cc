/*
 * Screen row for a frozen holding detail, holding its id and the amount that can be released, both
 * kept through the ViewModelBase GetValue and SetValue calls instead of fields here.
 */
using System.Runtime.CompilerServices;
using HSUCF.WPF.Core;

namespace Privirio.MeldaLia.Common
{
    public class LockedDetailModel : ViewModelBase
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
        /// 可解冻仓量
        /// </summary>
        public decimal UnLockedAmount
        {
            // Mirrors LockedAmount on HoldDetailedModel, but counts what can be unfrozen.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(() => UnLockedAmount); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(() => UnLockedAmount, value); }
        }
    }
}
