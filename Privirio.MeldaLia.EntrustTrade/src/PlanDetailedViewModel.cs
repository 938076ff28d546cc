/*
 * Shows two holding grids for one market, buy plan and sell plan, and locks matching long and
 * short positions. QueryInfo sends two HoldDetailQuery requests that differ only in a direction
 * code and in the goods code taken from PurchasePlan or SalePlan. Each reply has its own callback,
 * which fills only its own list and then sets one flag column to false on every row. A single
 * shared instance comes from Current(). LockHold passes a lock request and the chosen long and
 * short holding details straight to T2Operate.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq.Expressions;
using COM.Interface;
using COM.Model;
using COM.T2;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using HSUCF.Communication;
using System.Runtime.CompilerServices;
namespace Privirio.MeldaLia.EntrustTrade
{
	public partial class PlanDetailedViewModel : QueryBase, ITradeFunc, IFilter, IEPage
	{
		public PlanDetailedViewModel()
			: base(T2FunctionID.HoldDetailQuery, "PurchasePlanGridDisplayID")
		{
		}

		/// <summary>
		/// Sent with both plan queries, so it must be set before Refresh or QueryInfo runs.
		/// </summary>
		public string MarketId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(() => MarketId);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(() => MarketId, value);
			}
		}

		/// <summary>
		/// Goods code passed to the buy plan query, and SalePlan's code goes to the sell plan
		/// query; the setters notify on every assignment.
		/// </summary>
		public string PurchasePlan
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return purchasePlan;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				purchasePlan = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6186));
			}
		}

		public string SalePlan
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return salePlan;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				salePlan = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6214));
			}
		}

		/// <summary>
		/// Both list setters notify only when a different instance is assigned. Null is assigned on
		/// unload, on a failed send and on an empty reply.
		/// </summary>
		public ObservableCollection<DatagridViewModel> ListPurchasePlan
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return listPurchasePlan;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (listPurchasePlan != value)
				{
					listPurchasePlan = value;
					base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6546));
					return;
				}
			}
		}

		public ObservableCollection<DatagridViewModel> ListSalePlan
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return listSalePlan;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (listSalePlan != value)
				{
					listSalePlan = value;
					base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6582));
					return;
				}
			}
		}

		/// <summary>
		/// These amounts use backing fields with manual notification. Refresh zeroes four of them,
		/// but BailBalance is never reset in the code here.
		/// </summary>
		public decimal PurchaseBailBalance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return purchaseBailBalance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				purchaseBailBalance = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6610));
			}
		}

		public decimal PurchaseLockAmount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return purchaseLockAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				purchaseLockAmount = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6652));
			}
		}

		public decimal SaleBailBalance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return saleBailBalance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				saleBailBalance = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6692));
			}
		}

		public decimal BailBalance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return bailBalance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				bailBalance = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6726));
			}
		}

		public decimal SaleLockAmount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return saleLockAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				saleLockAmount = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6752));
			}
		}

		private string purchasePlan;

		private string salePlan;

		private ObservableCollection<DatagridViewModel> listPurchasePlan;

		private ObservableCollection<DatagridViewModel> listSalePlan;

		private decimal purchaseBailBalance;

		private decimal purchaseLockAmount;

		private decimal saleBailBalance;

		private decimal bailBalance;

		private decimal saleLockAmount;

		/// <summary>
		/// Created on the first Current() call and reused from then on.
		/// </summary>
		private static PlanDetailedViewModel current;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PlanDetailedViewModel Current()
		{
			if (current == null)
			{
				current = new PlanDetailedViewModel();
			}
			return current;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadPage()
		{
			Refresh();
		}

		/// <summary>
		/// Zeroes the buy and sell amounts before re-querying, so old totals do not stay on screen
		/// while the replies are pending.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Refresh()
		{
			PurchaseBailBalance = default(decimal);
			PurchaseLockAmount = default(decimal);
			SaleLockAmount = default(decimal);
			SaleBailBalance = default(decimal);
			QueryInfo();
		}

		/// <summary>
		/// Drops both grids. The next load rebuilds them from fresh replies.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UnLoadPage()
		{
			ListPurchasePlan = null;
			ListSalePlan = null;
		}

		/// <summary>
		/// Both requests go out back to back, and their replies may arrive in either order because
		/// each callback owns a separate list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void QueryInfo()
		{
			PurchasePlanQuery(PurchasePlan);
			SalePlanQuery(SalePlan);
		}

		/// <summary>
		/// A false return means nothing was sent and no reply will come, so the buy grid is emptied
		/// right away.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PurchasePlanQuery(string goodsCode)
		{
			if (!T2Operate.HoldDetailQuery(MarketId, fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(224), goodsCode, OnPurchasePlanReceived))
			{
				ListPurchasePlan = null;
			}
		}

		/// <summary>
		/// After adaptation, every row gets the same column's Field set to false. If the adapted
		/// collection is null or empty, no rows are touched.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPurchasePlanReceived(IT2ESBMessage message, DataTable table)
		{
			if (table != null && table.Rows.Count > 0)
			{
				ListPurchasePlan = base.Adapter.GetObserveCollection(table);
				if (ListPurchasePlan != null && ListPurchasePlan.Count > 0)
				{
					{
						foreach (DatagridViewModel item in ListPurchasePlan)
						{
							// Looked up again on every pass, but the index depends only on the
							// fixed column name, so it is the same for every row.
							int index = base.Adapter.IndexOf(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6142), false);
							item.DatagridColFileds[index].Field = false;
						}
						return;
					}
				}
			}
			else
			{
				ListPurchasePlan = null;
			}
		}

		/// <summary>
		/// Identical to PurchasePlanQuery except for the direction code and the callback, which
		/// fills ListSalePlan.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SalePlanQuery(string goodsCode)
		{
			if (!T2Operate.HoldDetailQuery(MarketId, fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(230), goodsCode, OnSalePlanReceived))
			{
				ListSalePlan = null;
			}
		}

		/// <summary>
		/// Mirrors OnPurchasePlanReceived for the sell side. It clears the same flag column on each
		/// row, or empties the grid when the reply is null or has no rows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSalePlanReceived(IT2ESBMessage message, DataTable table)
		{
			if (table != null && table.Rows.Count > 0)
			{
				ListSalePlan = base.Adapter.GetObserveCollection(table);
				if (ListSalePlan != null && ListSalePlan.Count > 0)
				{
					{
						foreach (DatagridViewModel item in ListSalePlan)
						{
							int index = base.Adapter.IndexOf(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6142), false);
							item.DatagridColFileds[index].Field = false;
						}
						return;
					}
				}
			}
			else
			{
				ListSalePlan = null;
			}
		}

		/// <summary>
		/// Forwards the lock to T2Operate.LockPosition with both goods codes, the amount and the
		/// chosen holding details for each side. The message is returned on both success and
		/// failure.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool LockHold(string marketId, string tradeAccount, string userAccount, string longGoodsCode, string shortGoodsCode, decimal lockedAmount, List<HoldDetailedModel> longLockPositionDetail, List<HoldDetailedModel> shortLockPositionDetail, out string strMsg)
		{
			string errMsg = string.Empty;
			bool isSuccess = T2Operate.LockPosition(marketId, tradeAccount, userAccount, longGoodsCode, shortGoodsCode, lockedAmount, longLockPositionDetail, shortLockPositionDetail, ref errMsg);
			if (isSuccess)
			{
				strMsg = errMsg;
				return isSuccess;
			}
			strMsg = errMsg;
			return isSuccess;
		}

		/// <summary>
		/// Always false, so this page offers no filter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CanFilter()
		{
			return false;
		}

		public object GetAdapter()
		{
			return null;
		}

		public Dictionary<string, string> GetFilters()
		{
			return null;
		}

		public void SetFilterValue(Dictionary<string, string> dic)
		{
		}

		public void ButtonClick(int buttonID)
		{
		}

		public void ExButtonClick(string key)
		{
		}

		/// <summary>
		/// Returns null, so no extra buttons are added for this page.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Dictionary<string, string> GetExButtons()
		{
			return null;
		}
	}
}
