/*
 * Shows the trader's locked positions in a grid, filters them by lock number and status, unlocks
 * part of a lock and exports the grid to Excel. A query is sent through T2Operate, and its reply
 * arrives later in OnLockPositionReceived. That callback filters the returned table on the client,
 * using the filter values stored when the query was sent, and then replaces ListLock. One shared
 * instance from Current() serves the page. Clearing ListLock on unload or on an empty reply also
 * turns export off.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using HSUCF.Communication;
using System.Runtime.CompilerServices;
namespace Privirio.MeldaLia.EntrustTrade
{
	public partial class LockRecordViewModel : QueryBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
	{
		public LockRecordViewModel()
			: base(T2FunctionID.LockQuery, T2ID.T22316)
		{
		}

		/// <summary>
		/// Stored in a backing field, and the setter always raises the change notification, even
		/// when the value is unchanged; RefreshPanel and Refresh blank it with "".
		/// </summary>
		public string LockedNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return lockedNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				lockedNo = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(5940));
			}
		}

		public string LockedCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(() => LockedCode);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(() => LockedCode, value);
			}
		}

		/// <summary>
		/// Kept as text rather than a number so the unlock panel can be blanked with "" instead of
		/// showing zero.
		/// </summary>
		public string CanUnLockAmount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return canUnLockAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				canUnLockAmount = value;
				base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6280));
			}
		}

		public int UnLockAmount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(() => UnLockAmount);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(() => UnLockAmount, value);
			}
		}

		public string LockedNum
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(() => LockedNum);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(() => LockedNum, value);
			}
		}

		public List<string> ListLockedStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(() => ListLockedStatus);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(() => ListLockedStatus, value);
			}
		}

		public int Index
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(() => Index);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(() => Index, value);
			}
		}

		/// <summary>
		/// Notifies only when a different instance is assigned. Null is assigned on unload, on a
		/// failed send and on an empty reply, and null is what CanExport tests.
		/// </summary>
		public ObservableCollection<DatagridViewModel> ListLock
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return listLock;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (listLock != value)
				{
					listLock = value;
					base.OnPropertyChanged(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6314));
					return;
				}
			}
		}

		/// <summary>
		/// Set by LockPositionQuery before the request goes out and read by OnLockPositionReceived,
		/// so a reply is filtered with whatever values are stored when it arrives.
		/// </summary>
		private string lockedNoFilter;

		private string lockedStatusFilter;

		private string lockedNo;

		public string canUnLockAmount;

		private ObservableCollection<DatagridViewModel> listLock;

		/// <summary>
		/// Created lazily by Current() and shared by every caller afterwards.
		/// </summary>
		private static LockRecordViewModel current;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static LockRecordViewModel Current()
		{
			if (current == null)
			{
				current = new LockRecordViewModel();
			}
			return current;
		}

		/// <summary>
		/// Fills the status list first, then queries. Refresh also clears the inputs and issues its
		/// own query, so the load sends two requests.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadPage()
		{
			LockedStatusLoad();
			QueryInfo();
			Refresh();
		}

		/// <summary>
		/// Clears only the unlock inputs and leaves the grid and its data as they are.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RefreshPanel()
		{
			LockedNo = "";
			CanUnLockAmount = "";
			UnLockAmount = 0;
		}

		/// <summary>
		/// Clears the code and index, then re-queries without touching the unlock inputs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RefreshData()
		{
			LockedCode = "";
			Index = -1;
			QueryInfo();
		}

		/// <summary>
		/// Combines RefreshPanel and RefreshData: it blanks every input, resets the index and
		/// issues one new query.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Refresh()
		{
			LockedNo = "";
			CanUnLockAmount = "";
			UnLockAmount = 0;
			LockedCode = "";
			Index = -1;
			QueryInfo();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UnLoadPage()
		{
			ListLock = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void QueryInfo()
		{
			LockPositionQuery("", "");
		}

		/// <summary>
		/// All four entries come from the same dictionary group, each with a different key. An
		/// existing list is cleared and refilled in place rather than replaced.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LockedStatusLoad()
		{
			if (ListLockedStatus != null)
			{
				ListLockedStatus.Clear();
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6362)));
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6368)));
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6374)));
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6380)));
			}
			else
			{
				ListLockedStatus = new List<string>();
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6362)));
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6368)));
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6374)));
				ListLockedStatus.Add(TradeKeyValues.GetDictionValue(fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6334), fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6380)));
			}
		}

		/// <summary>
		/// The filters are not sent to the server. The request always asks for all locks, and the
		/// stored filters are applied to the reply.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LockPositionQuery(string lockedNo, string lockedStatus)
		{
			lockedNoFilter = lockedNo;
			lockedStatusFilter = lockedStatus;
			// A false return means the request was not sent and no callback will follow, so the
			// grid is emptied here.
			if (!T2Operate.LockPositionQuery("", "", OnLockPositionReceived))
			{
				ListLock = null;
			}
		}

		/// <summary>
		/// Runs when the lock query reply arrives and turns the returned table into the grid rows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnLockPositionReceived(IT2ESBMessage message, DataTable table)
		{
			if (table != null && table.Rows.Count > 0)
			{
				string filter = "";
				// Builds a DataTable row-filter expression from fixed fragments around the stored
				// values. There are three forms: both filters, lock number only, or status only.
				// An empty string on either side means that filter is not set.
				if (lockedNoFilter != "" && lockedStatusFilter != "")
				{
					filter = fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6386) + lockedNoFilter + fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6412) + lockedStatusFilter + fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6458);
				}
				else if (lockedNoFilter != "" && lockedStatusFilter == "")
				{
					filter = fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6386) + lockedNoFilter + fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6458);
				}
				else if (lockedNoFilter == "" && lockedStatusFilter != "")
				{
					filter = fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6464) + lockedStatusFilter + fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6458);
				}
				else
				{
					filter = "";
				}
				// With no filter the whole reply table is adapted directly.
				if (filter == "")
				{
					ListLock = base.Adapter.GetObserveCollection(table);
				}
				else
				{
					DataRow[] matchedRows = table.Select(filter);
					// Clone copies only the column layout. Each matching row is imported because a
					// DataRow that belongs to one table cannot be added to another. If nothing
					// matches, the grid is built from an empty table.
					DataTable filteredTable = table.Clone();
					foreach (DataRow row in matchedRows)
					{
						filteredTable.ImportRow(row);
					}
					ListLock = base.Adapter.GetObserveCollection(filteredTable);
				}
			}
			else
			{
				// A null or zero-row reply empties the grid instead of leaving stale rows.
				ListLock = null;
			}
		}

		/// <summary>
		/// Passes the unlock request straight to T2Operate.UnLockPosition. The message filled in by
		/// that call is returned unchanged whether the call succeeds or fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool UnLockHold(string marketId, string tradeAccount, string userAccount, decimal lockedAmount, string lockedNo, out string strMsg)
		{
			string errMsg = string.Empty;
			bool isSuccess = T2Operate.UnLockPosition(marketId, tradeAccount, userAccount, lockedAmount, lockedNo, null, null, ref errMsg);
			if (isSuccess)
			{
				strMsg = errMsg;
				return isSuccess;
			}
			strMsg = errMsg;
			return isSuccess;
		}

		/// <summary>
		/// Export is offered only while a grid collection exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CanExport()
		{
			if (ListLock != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Always false, so no filter option is offered for this page.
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
		/// Writes the current ListLock to the given file under the LockQuery function id. The
		/// outcome text comes back through result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Export2Excel(string file, out string result)
		{
			return ExcelHelper.GetExprotLst(T2FunctionID.LockQuery, fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6264), ListLock, file, null, out result);
		}

		/// <summary>
		/// Null means the export dialog gets no extra buttons from this page.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Dictionary<string, string> GetExButtons()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string FileDefaulName()
		{
			return fosOeHHptlV2QgNqng.lxfqD4CMM37L8bNFmm.YOBIGCdTaP(6498);
		}
	}
}
