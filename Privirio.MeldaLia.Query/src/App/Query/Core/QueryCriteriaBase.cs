/*
 * Adds the query criteria: a date range plus two text codes, each raising a change notification
 * only when its value actually changes.
 */
using System;
using System.Windows;
using COM.Interface;
using COM.Model;
using COM.T2;
using Privirio.MeldaLia.Query;
using HSUCF.WPF.Core;

namespace App.Query.Core {
	internal abstract class QueryCriteriaBase : QueryBase {
		public QueryCriteriaBase(int funcID, string dgvName) : base(funcID, dgvName) {
			// Whatever the time of day, this sets EndTime to today at 00:00 and StartTime to 00:00
			// seven days earlier.
			endTime = DateTime.Now.Date;
			startTime = endTime.AddDays(-7.0);
		}
		public DateTime StartTime {
			get {
				return startTime;
			}
			set {
				// Returning early on an equal value skips a needless notification and rebinding.
				if (startTime == value) {
					return;
				}
				startTime = value;
				base.OnPropertyChanged("StartTime");
			}
		}
		public DateTime EndTime {
			get {
				return endTime;
			}
			set {
				if (endTime == value) {
					return;
				}
				endTime = value;
				base.OnPropertyChanged("EndTime");
			}
		}
		public string EntrustNo {
			get {
				return entrustNo;
			}
			set {
				if (entrustNo == value) {
					return;
				}
				entrustNo = value;
				base.OnPropertyChanged("EntrustNo");
			}
		}
		public string GoodsCode {
			get {
				return goodsCode;
			}
			set {
				if (goodsCode == value) {
					return;
				}
				goodsCode = value;
				base.OnPropertyChanged("GoodsCode");
			}
		}
		private DateTime startTime;
		private DateTime endTime;
		private string entrustNo;
		private string goodsCode;
	}
}
