/*
 * Loads a risk list through request 301635 and shows it in the buy list, which also backs the
 * Excel export. The reply's first row carries the whole list packed into its risk_list column.
 * That column is unpacked into a table and turned into rows by the adapter. Loading, refreshing
 * and any trade button all re-run the same query. Filtering and extra buttons are switched off.
 */
using System.Collections.Generic;
using COM.Model;
using Privirio.MeldaLia.Common;
using COM.T2;
using COM.XmlOperate;
using COM.Interface;
using App.Query.Core;
using HSUCF.Communication;
using EControl.Util;
using Privirio.MeldaLia.T2;


namespace QueryPage
{
    /// <summary>
    /// Implements the page, filter, export and trade-function interfaces directly on the
    /// query-criteria base. Most filter and button members return fixed answers.
    /// </summary>
    class QueryPageViewModel : QueryCriteriaBase, ITradeFunc, IFilter, IEPage, IExport2FileWithName, IExport2File
    {
        public QueryPageViewModel()
            : base(T2FuncConts.IDHisDeal, T2FuncConts.DGHisDeal)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void QueryInfo()
        {
            // LstBuyData is cleared when the request cannot be sent. Otherwise the callback sets
            // LstBuyData when the reply arrives.
            if (!SendT2Msg.AsyncSendT2Adapter
                         (T2FuncConts.IDHisDeal,
                         "301635",
                         this,
                         (msg, dt) =>
                         {
                             // Only the first reply row is read. An empty or null reply clears the
                             // list, so rows from an earlier query are not left on screen.
                             if (dt != null && dt.Rows.Count > 0)
                             {
                                 // The column holds a packed table rather than plain values, which
                                 // is why it is unpacked before the adapter builds the rows.
                                 LstBuyData =Adapter.GetObserveCollection(T2Operate.GetDtFromByteArray(dt.Rows[0]["risk_list"]));
                                 
                             }
                             else
                             {
                                 LstBuyData = null;
                             }

                         }, true))
            {
                LstBuyData = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetField(string fieldName)
        {
            // Resolves field names to values. The dates go under the history queries' date fields
            // as yyyyMMdd, Side is a fixed value, and ProdCode comes from GoodsCode. These fixed names are
            // checked before filter values, so a filter entry with the same name never wins.
            if (fieldName == "A26064")
            {
                return StartTime.ToString("yyyyMMdd");
            }
            else if (fieldName == "A26065")
            {
                return EndTime.ToString("yyyyMMdd");
            }
            else if (fieldName == "Side")
            {
                return $"{Chinese.QUAN}{Chinese.BU}";
            }
            else if (fieldName == "ProdCode")
            {
                return GoodsCode;
            }
            else if (fitlerValue != null && fitlerValue.ContainsKey(fieldName))
            {
                return fitlerValue[fieldName];
            }
            else return string.Empty;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Export2Excel(string fileName, out string errorInfo)
        {
            // Exports exactly what LstBuyData holds at the moment of the call, under the page's
            // funcID and grid name.
            return ExcelHelper.GetExprotLst(funcID, dgvName, LstBuyData, fileName, null, out errorInfo);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanExport()
        {
            // Export is offered only after a load that produced at least one row. A null list and
            // an empty list both give false.
            return LstBuyData != null && LstBuyData.Count > 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FileDefaulName()
        {
            // The default export file name is the request number used by QueryInfo.
            return "301635";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadPage()
        {
            // Loading, Refresh and ButtonClick all run the same query with no extra state, so each
            // call simply replaces the list.
            QueryInfo();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Refresh()
        {
            QueryInfo();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UnLoadPage()
        {
           
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanFilter()
        {
            // Filtering is off, so GetFilters returns null and SetFilterValue ignores its values.
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetFilterValue(Dictionary<string, string> values)
        {
            
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetAdapter()
        {
            return this.Adapter;
        }   
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ButtonClick(int index)
        {
            // The index is not read, so every trade button re-runs the query.
            QueryInfo();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ExButtonClick(string btnName)
        {
        }
    }
}
