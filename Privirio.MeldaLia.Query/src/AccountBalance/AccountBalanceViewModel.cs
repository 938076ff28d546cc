/*
 * Fetches an account's fund figures from the trading server and exposes them as preformatted
 * strings for data binding. LoadPage and Refresh both call QueryManageFund. It picks a parameter
 * set from the current user's IsOperate flag and sends one asynchronous request, whose reply comes
 * back into OnRcvDtalAction. That handler unwraps the reply through GetRcvDtaSucc and reads only
 * its first row. It writes each figure through a property setter that raises a change notification
 * only when the text differs. The same IsOperate flag decides whether all eighteen figures are
 * filled or only two, with the rest shown as dashes.
 */
using COM.Model;
using COM.T2;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using System;
using System.Collections.Generic;
using System.Data;
using COM.Interface;

namespace AccountBalance
{
	/// <summary>
	/// Filtering and extra buttons are not offered by this page: CanFilter always reports false and
	/// GetExButtons returns null.
	/// </summary>
	internal class AccountBalanceViewModel : ViewModelBase, ITradeFunc, IFilter, IEPage
	{
		/// <summary>
		/// Backing fields start as empty strings, so bound views show blanks until the first
		/// successful reply. Each field is written only from OnRcvDtalAction through its property.
		/// </summary>
		private string canUseBalance = string.Empty;

		private string canGetBalance = string.Empty;

		private string fundInSum = string.Empty;

		private string currentBalance = string.Empty;

		private string fundOutSum = string.Empty;

		private string forbidBalance = string.Empty;

		private string predictDailyClaim = string.Empty;

		private string lXPreDepositBanlance = string.Empty;

		private string payFee = string.Empty;

		private string lXExDepositBanlance = string.Empty;

		private string payFeeGP = string.Empty;

		private string lXDeDepositBalanceAdv = string.Empty;

		private string lXOpenProfit = string.Empty;

		private string lXDeDepositBanlance = string.Empty;

		private string deliveryProfitAdvance = string.Empty;

		private string gPExDepositBanlance = string.Empty;

		private string deliveryProfitDelistFreeze = string.Empty;

		private string deliveryProfitDelist = string.Empty;

		/// <summary>
		/// Every property follows one pattern. The setter compares strings by value and calls
		/// OnPropertyChanged with the property's own name only on a change, so applying an
		/// identical reply again raises no notifications. The name passed must match the property
		/// name exactly, or bindings will not update.
		/// </summary>
		public string CanUseBalance
		{
			get
			{
				return this.canUseBalance;
			}
			set
			{
				if (this.canUseBalance != value)
				{
                    this.canUseBalance = value;
					base.OnPropertyChanged("CanUseBalance");
				}
			}
		}

		public string CanGetBalance
		{
			get
			{
				return this.canGetBalance;
			}
			set
			{
				if (this.canGetBalance != value)
				{
                    this.canGetBalance = value;
					base.OnPropertyChanged("CanGetBalance");
				}
			}
		}

		public string FundInSum
		{
			get
			{
				return this.fundInSum;
			}
			set
			{
				if (this.fundInSum != value)
				{
                    this.fundInSum = value;
					base.OnPropertyChanged("FundInSum");
				}
			}
		}

		public string CurrentBalance
		{
			get
			{
				return this.currentBalance;
			}
			set
			{
				if (this.currentBalance != value)
				{
                    this.currentBalance = value;
					base.OnPropertyChanged("CurrentBalance");
				}
			}
		}

		public string FundOutSum
		{
			get
			{
				return this.fundOutSum;
			}
			set
			{
				if (this.fundOutSum != value)
				{
                    this.fundOutSum = value;
					base.OnPropertyChanged("FundOutSum");
				}
			}
		}

		public string ForbidBalance
		{
			get
			{
				return this.forbidBalance;
			}
			set
			{
				if (this.forbidBalance != value)
				{
                    this.forbidBalance = value;
					base.OnPropertyChanged("ForbidBalance");
				}
			}
		}

		public string PredictDailyClaim
		{
			get
			{
				return this.predictDailyClaim;
			}
			set
			{
				if (this.predictDailyClaim != value)
				{
                    this.predictDailyClaim = value;
					base.OnPropertyChanged("PredictDailyClaim");
				}
			}
		}

		public string LXPreDepositBanlance
		{
			get
			{
				return this.lXPreDepositBanlance;
			}
			set
			{
				if (this.lXPreDepositBanlance != value)
				{
                    this.lXPreDepositBanlance = value;
					base.OnPropertyChanged("LXPreDepositBanlance");
				}
			}
		}

		public string PayFee
		{
			get
			{
				return this.payFee;
			}
			set
			{
				if (this.payFee != value)
				{
                    this.payFee = value;
					base.OnPropertyChanged("PayFee");
				}
			}
		}

		public string LXExDepositBanlance
		{
			get
			{
				return this.lXExDepositBanlance;
			}
			set
			{
				if (this.lXExDepositBanlance != value)
				{
                    this.lXExDepositBanlance = value;
					base.OnPropertyChanged("LXExDepositBanlance");
				}
			}
		}

		public string PayFeeGP
		{
			get
			{
				return this.payFeeGP;
			}
			set
			{
				if (this.payFeeGP != value)
				{
                    this.payFeeGP = value;
					base.OnPropertyChanged("PayFeeGP");
				}
			}
		}

		public string LXDeDepositBalanceAdv
		{
			get
			{
				return this.lXDeDepositBalanceAdv;
			}
			set
			{
				if (this.lXDeDepositBalanceAdv != value)
				{
                    this.lXDeDepositBalanceAdv = value;
					base.OnPropertyChanged("LXDeDepositBalanceAdv");
				}
			}
		}

		public string LXOpenProfit
		{
			get
			{
				return this.lXOpenProfit;
			}
			set
			{
				if (this.lXOpenProfit != value)
				{
                    this.lXOpenProfit = value;
					base.OnPropertyChanged("LXOpenProfit");
				}
			}
		}

		public string LXDeDepositBanlance
		{
			get
			{
				return this.lXDeDepositBanlance;
			}
			set
			{
				if (this.lXDeDepositBanlance != value)
				{
                    this.lXDeDepositBanlance = value;
					base.OnPropertyChanged("LXDeDepositBanlance");
				}
			}
		}

		public string DeliveryProfitAdvance
		{
			get
			{
				return this.deliveryProfitAdvance;
			}
			set
			{
				if (this.deliveryProfitAdvance != value)
				{
                    this.deliveryProfitAdvance = value;
					base.OnPropertyChanged("DeliveryProfitAdvance");
				}
			}
		}

		public string GPExDepositBanlance
		{
			get
			{
				return this.gPExDepositBanlance;
			}
			set
			{
				if (this.gPExDepositBanlance != value)
				{
                    this.gPExDepositBanlance = value;
					base.OnPropertyChanged("GPExDepositBanlance");
				}
			}
		}

		public string DeliveryProfitDelistFreeze
		{
			get
			{
				return this.deliveryProfitDelistFreeze;
			}
			set
			{
				if (this.deliveryProfitDelistFreeze != value)
				{
                    this.deliveryProfitDelistFreeze = value;
					base.OnPropertyChanged("DeliveryProfitDelistFreeze");
				}
			}
		}

		public string DeliveryProfitDelist
		{
			get
			{
				return this.deliveryProfitDelist;
			}
			set
			{
				if (this.deliveryProfitDelist != value)
				{
                    this.deliveryProfitDelist = value;
					base.OnPropertyChanged("DeliveryProfitDelist");
				}
			}
		}

		public object GetAdapter()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Always false; this page has no filters.
		/// </summary>
		public bool CanFilter()
		{
			return false;
		}

		public Dictionary<string, string> GetFilters()
		{
			throw new NotImplementedException();
		}

		public void SetFilterValue(Dictionary<string, string> filters)
		{
			throw new NotImplementedException();
		}

		public void ButtonClick(int tagIndex)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Refresh and LoadPage share one path. Each sends a fresh query, and the figures change
		/// only when its reply arrives, so the previous values stay on screen until then.
		/// </summary>
		public void Refresh()
		{
			this.QueryManageFund();
		}

		public void LoadPage()
		{
			this.QueryManageFund();
		}

		public void UnLoadPage()
		{
		}

		public Dictionary<string, string> GetExButtons()
		{
            return null;
		}

		public void ExButtonClick(string tag)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Builds two lists for the request: parameter values in paramValues and name strings in
		/// paramNames. When IsOperate is true, the root user id and market id are sent. Other users
		/// also send their own UserID, and paramNames gets one extra entry to match. Only the first
		/// logged-in market is used, so LoginMarkets must hold at least one entry.
		/// </summary>
		private void QueryManageFund()
		{
			List<object> paramValues;
			List<string> paramNames;
			if (GlobalData.CurrentUser.IsOperate())
			{
				paramValues = new List<object>
				{
					GlobalData.CurrentUser.RootUserId,
					GlobalData.LoginMarkets[0].MarketID
				};
				paramNames = new List<string>
				{
					"OQueryUserBalanceByUserID",
					"FirstJSCD"
				};
			}
			else
			{
				paramValues = new List<object>
				{
					GlobalData.CurrentUser.RootUserId,
					GlobalData.CurrentUser.UserID,
					GlobalData.LoginMarkets[0].MarketID
				};
				paramNames = new List<string>
				{
					"OQueryUserBalanceByUserID",
					"OQueryUserBalanceHoldback",
					"FirstJSCD"
				};
			}
			// The call returns without waiting, and the reply is delivered to OnRcvDtalAction.
			// Nothing here tracks or cancels an earlier request, so each refresh produces its own
			// reply that overwrites the figures when it lands.
			SendT2Msg.AsyncSendT2(306296, paramNames, paramValues, new OnReceivedDataTableDelegate(this.OnRcvDtalAction), "ECS_TM", true, null);
		}

		/// <summary>
		/// Handles the reply. If GetRcvDtaSucc yields null, no property is touched and the last
		/// shown figures remain. Only row 0 of the decoded table is read, and any further rows are
		/// ignored.
		/// </summary>
		private void OnRcvDtalAction(IT2ESBMessage msg, DataTable rcvDt)
		{
			DataTable rcvDtaSucc = this.GetRcvDtaSucc(rcvDt);
			if (rcvDtaSucc != null && rcvDtaSucc.Rows.Count > 0)
			{
				DataRow dataRow = rcvDtaSucc.Rows[0];
				// IsOperate is checked again when the reply arrives rather than carried over from
				// the request.
				if (GlobalData.CurrentUser.IsOperate())
				{
					decimal value;
					// Each figure follows one recipe. An empty cell, including DBNull since its
					// ToString is empty, shows as the plain text "0" rather than "0.00". Otherwise
					// the raw number is divided by 100 and formatted with two decimals and group
					// separators: 123456 becomes 1234.56, shown as 1,234.56 under a culture that
					// groups with commas. Convert.ToDecimal throws on non-numeric text, which ends
					// the handler with the remaining figures unchanged.
					if (dataRow["Balance"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["Balance"]) / 100m;
						this.CanUseBalance = value.ToString("N2");
					}
					else
					{
						this.CanUseBalance = "0";
					}
					if (dataRow["MaxWithdraw"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["MaxWithdraw"]) / 100m;
						this.CanGetBalance = value.ToString("N2");
					}
					else
					{
						this.CanGetBalance = "0";
					}
					if (dataRow["FundInSum"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["FundInSum"]) / 100m;
						this.FundInSum = value.ToString("N2");
					}
					else
					{
						this.FundInSum = "0";
					}
					if (dataRow["CurrentBalance"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["CurrentBalance"]) / 100m;
						this.CurrentBalance = value.ToString("N2");
					}
					else
					{
						this.CurrentBalance = "0";
					}
					if (dataRow["FundOutSum"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["FundOutSum"]) / 100m;
						this.FundOutSum = value.ToString("N2");
					}
					else
					{
						this.FundOutSum = "0";
					}
					if (dataRow["Freeze"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["Freeze"]) / 100m;
						this.ForbidBalance = value.ToString("N2");
					}
					else
					{
						this.ForbidBalance = "0";
					}
					if (dataRow["MarginsProfitOrLossTotal"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["MarginsProfitOrLossTotal"]) / 100m;
						this.PredictDailyClaim = value.ToString("N2");
					}
					else
					{
						this.PredictDailyClaim = "0";
					}
					// From here on, the column read does not always share a name with the property
					// it fills. When tracing a figure back to server data, follow the column name
					// in the indexer rather than the property name.
					if (dataRow["ConExDepositBanlance"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["ConExDepositBanlance"]) / 100m;
						this.LXPreDepositBanlance = value.ToString("N2");
					}
					else
					{
						this.LXPreDepositBanlance = "0";
					}
					if (dataRow["ChargeSum"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["ChargeSum"]) / 100m;
						this.PayFee = value.ToString("N2");
					}
					else
					{
						this.PayFee = "0";
					}
					if (dataRow["ConPreDepositBanlance"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["ConPreDepositBanlance"]) / 100m;
						this.LXExDepositBanlance = value.ToString("N2");
					}
					else
					{
						this.LXExDepositBanlance = "0";
					}
					if (dataRow["GConPreDepositBanlance"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["GConPreDepositBanlance"]) / 100m;
						this.PayFeeGP = value.ToString("N2");
					}
					else
					{
						this.PayFeeGP = "0";
					}
					if (dataRow["AdvancedBalance"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["AdvancedBalance"]) / 100m;
						this.LXDeDepositBalanceAdv = value.ToString("N2");
					}
					else
					{
						this.LXDeDepositBalanceAdv = "0";
					}
					if (dataRow["ConExDepositProfitOrLossTotal"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["ConExDepositProfitOrLossTotal"]) / 100m;
						this.LXOpenProfit = value.ToString("N2");
					}
					else
					{
						this.LXOpenProfit = "0";
					}
					if (dataRow["DeliveryProfitDelist"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["DeliveryProfitDelist"]) / 100m;
						this.LXDeDepositBanlance = value.ToString("N2");
					}
					else
					{
						this.LXDeDepositBanlance = "0";
					}
					if (dataRow["GMarginsProfitOrLossTotal"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["GMarginsProfitOrLossTotal"]) / 100m;
						this.DeliveryProfitAdvance = value.ToString("N2");
					}
					else
					{
						this.DeliveryProfitAdvance = "0";
					}
					if (dataRow["DeliveryCollectAndPayMoney"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["DeliveryCollectAndPayMoney"]) / 100m;
						this.GPExDepositBanlance = value.ToString("N2");
					}
					else
					{
						this.GPExDepositBanlance = "0";
					}
					if (dataRow["DeliveryProfitDelist"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["DeliveryProfitDelist"]) / 100m;
						this.DeliveryProfitDelistFreeze = value.ToString("N2");
					}
					else
					{
						this.DeliveryProfitDelistFreeze = "0";
					}
					if (dataRow["DeliveryProfitDelist"].ToString() != "")
					{
						value = Convert.ToDecimal(dataRow["DeliveryProfitDelist"]) / 100m;
						this.DeliveryProfitDelist = value.ToString("N2");
						// This return, and the one just below it, end the handler once the last
						// figure of the full set has been written.
						return;
					}
					this.DeliveryProfitDelist = "0";
					return;
				}
				else
				{
					// Users without operating rights get "--" for every figure except
					// PredictDailyClaim and LXOpenProfit. Those two still use the same
					// divide-by-100 recipe and the "0" fallback for empty cells.
					string text = "--";
					this.CanUseBalance = text;
					this.CanGetBalance = text;
					this.FundInSum = text;
					this.CurrentBalance = text;
					this.FundOutSum = text;
					this.ForbidBalance = text;
					if (dataRow["MarginsProfitOrLossTotal"].ToString() != "")
					{
						decimal value = Convert.ToDecimal(dataRow["MarginsProfitOrLossTotal"]) / 100m;
						this.PredictDailyClaim = value.ToString("N2");
					}
					else
					{
						this.PredictDailyClaim = "0";
					}
					this.LXPreDepositBanlance = text;
					this.PayFee = text;
					this.LXExDepositBanlance = text;
					this.PayFeeGP = text;
					this.LXDeDepositBalanceAdv = text;
					if (dataRow["ConExDepositProfitOrLossTotal"].ToString() != "")
					{
						decimal value = Convert.ToDecimal(dataRow["ConExDepositProfitOrLossTotal"]) / 100m;
						this.LXOpenProfit = value.ToString("N2");
					}
					else
					{
						this.LXOpenProfit = "0";
					}
					this.LXDeDepositBanlance = text;
					this.DeliveryProfitAdvance = text;
					this.GPExDepositBanlance = text;
					this.DeliveryProfitDelistFreeze = text;
					this.DeliveryProfitDelist = text;
				}
			}
		}

		/// <summary>
		/// Unwraps the reply envelope. The outer table needs at least one row, a ReturnResult
		/// column, and the exact text "Y" in row 0 of that column. Anything else returns null,
		/// including a lowercase "y" or a missing column.
		/// </summary>
		private DataTable GetRcvDtaSucc(DataTable dt)
		{
			if (dt == null)
			{
				return null;
			}
			if (dt.Rows.Count < 1)
			{
				return null;
			}
			if (dt.Columns.Contains("ReturnResult") && dt.Rows[0]["ReturnResult"].ToString() == "Y")
			{
				// ResultDataSet in row 0 holds the actual result as a byte array, which
				// T2Operate.GetDtFromByteArray turns back into a table. A null or empty decoded
				// table is also reported as null, so the caller only ever receives a table with at
				// least one row.
				DataTable dtFromByteArray = T2Operate.GetDtFromByteArray(dt.Rows[0]["ResultDataSet"]);
				if (dtFromByteArray != null && dtFromByteArray.Rows.Count > 0)
				{
					return dtFromByteArray;
				}
				return null;
			}
			else
			{
				return null;
			}
		}
	}
}
