/*
 * Query page that asks the trading server for order statistics over a date range and keeps the
 * result in LstBuyData for display and Excel export. QueryInfo sends an asynchronous request whose
 * parameters are pulled through GetField, and the reply arrives in TransformT2Data, which replaces
 * LstBuyData. Load, refresh and any button click all rerun the same query, and export is allowed
 * only when the last reply held rows.
 */
using System.Collections.Generic;
using App.Query.Core;
using System.Data;
using COM.T2;
using HSUCF.Communication;
using HSUCF.WPF.Controls;
using Privirio.MeldaLia.T2;

/// <summary>
/// 计划上网-委托统计-ADAPTER
/// </summary>
partial class EntrustQueryPage : QueryCriteriaBase, COM.Interface.ITradeFunc, COM.Interface.IFilter, COM.Interface.IEPage, COM.Interface.IExport2FileWithName, COM.Interface.IExport2File
{
    public EntrustQueryPage()
        : base(T2FuncConts.IDHisOrder, T2FuncConts.DGArbHisOrder)
    {
    }

    protected override void QueryInfo()
    {
        //使用方法调用
        // Only a failed send clears the list here; after a successful send the old data stays
        // until the reply arrives.
        if (!COM.T2.SendT2Msg.AsyncSendT2Adapter(T2FuncConts.IDHisOrder, "A21", this, new OnReceivedDataTableDelegate(TransformT2Data), true))
        {
            LstBuyData = null;
        }
    }

    private void TransformT2Data(IT2ESBMessage received, System.Data.DataTable backTable)
    {
        if (backTable != null && backTable.Rows.Count > 0)
        {
            // The reply's first row carries the result as packed bytes in column F00000, which are
            // unpacked into the table that is shown.
            System.Data.DataTable showTable = COM.T2.T2Operate.GetDtFromByteArray(backTable.Rows[0][BfOutData.F00000]);

            LstBuyData = Adapter.GetObserveCollection(showTable);
        }
        else
        {
            LstBuyData = null;
        }
    }

    public override object GetField(string fieldCode)
    {
        // Called once per request field; unrecognized codes get an empty string, and both dates go
        // out as eight-digit year-month-day text.
        switch (fieldCode)
        {
            case "A26064"://起始时间
                return StartTime.ToString("yyyyMMdd");
            case "A26065"://结束时间
                return EndTime.ToString("yyyyMMdd");
            case "A27043"://用户状态
                return "1";
            default:
                return string.Empty;
        }
    }

    public void LoadPage()
    {
        this.QueryInfo();
    }

    public void Refresh()
    {
        this.QueryInfo();
    }

    public void UnLoadPage()
    {

    }

    public bool CanFilter()
    {
        return false;
    }

    public System.Collections.Generic.Dictionary<string, string> GetFilters()
    {
        return null;
    }

    public void SetFilterValue(System.Collections.Generic.Dictionary<string, string> filters)
    {
        
    }

    public object GetAdapter()
    {
        return Adapter;
    }

    public void ButtonClick(int btnIndex)
    {
        // btnIndex is not used; every button reruns the query.
        this.QueryInfo();
    }

    public System.Collections.Generic.Dictionary<string, string> GetExButtons()
    {
        return null;
    }

    public void ExButtonClick(string btnName)
    {
    }

    public bool Export2Excel(string fileName, out string retMessage)
    {
        return COM.XmlOperate.ExcelHelper.GetExprotLst(funcID, dgvName, this.LstBuyData, fileName, null, out retMessage);
    }

    public bool CanExport()
    {
        // Exporting needs at least one row from the last reply, so a null or empty result disables
        // it.
        return this.LstBuyData != null && this.LstBuyData.Count > 0;
    }

    public string FileDefaulName()
    {
        return "计划上网-委托统计";
    }
}
