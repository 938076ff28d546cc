/*
 * Delegate types through which the query views request summary totals, grid re-indexing, hold
 * refreshes and the available amount.
 */
using System;
using Privirio.MeldaLia.Query.View;
using COM.Model;
using System.Collections.ObjectModel;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// Same signature as View's RefreshSummary but a distinct type, so one method fits both, yet
    /// their instances aren't interchangeable.
    /// </summary>
    public delegate void RefreshSummary(decimal buyAmount, decimal sellAmount, decimal transBuyAmount, decimal transSellAmount);

    /// <summary>
    /// 重置下标
    /// </summary>
    public delegate void ResetHoldIndexDelegate(ObservableCollection<DatagridViewModel> lData);

    /// <summary>
    /// Carries and returns nothing, so the handler obtains the amount itself.
    /// </summary>
    public delegate void getEnabledAmountDelegate();
}

namespace Privirio.MeldaLia.Query.View
{
    /// <summary>
    /// 刷新挂牌持仓
    /// </summary>
    public delegate void RefreshHoldDelegate();

    /// <summary>
    /// 查询汇总
    /// </summary>
    public delegate void ShowSummary(string uc);

    public delegate void RefreshSummary(Decimal buyAmount, Decimal sellAmount, Decimal transBuyAmount, Decimal transSellAmount);
}
