/*
 * Query page that fetches transaction records for a date range from the trading server and holds
 * them in LstBuyData for the grid and for Excel export. A call to QueryInfo sends the request
 * asynchronously, reading its parameters back through GetField, and TransformT2Data later
 * overwrites LstBuyData with the reply. Every trigger, whether loading, refreshing or a button,
 * reruns that same query.
 */
using System.Collections.Generic;
using App.Query.Core;
using System.Data;
using COM.T2;
using HSUCF.Communication;
using HSUCF.WPF.Controls;
using Privirio.MeldaLia.T2;

partial class TransactionQueryPage : QueryCriteriaBase, COM.Interface.ITradeFunc, COM.Interface.IFilter, COM.Interface.IEPage, COM.Interface.IExport2FileWithName, COM.Interface.IExport2File
{
    public TransactionQueryPage()
        : base(T2FuncConts.IDHisDeal, T2FuncConts.DGArbHisDeal)
    {
    }

    protected override void QueryInfo()
    {
        //使用方法调用
        // A failed send empties the list at once; a successful send changes nothing until the
        // reply callback runs.
        if (!COM.T2.SendT2Msg.AsyncSendT2Adapter(T2FuncConts.IDHisDeal, "A29", this, new OnReceivedDataTableDelegate(TransformT2Data), true))
        {
            LstBuyData = null;
        }
    }

    private void TransformT2Data(IT2ESBMessage received, System.Data.DataTable backTable)
    {
        if (backTable != null && backTable.Rows.Count > 0)
        {
            // Only the first returned row is read: its F00000 column holds the packed result
            // table, which is unpacked before being wrapped for display.
            System.Data.DataTable showTable = COM.T2.T2Operate.GetDtFromByteArray(backTable.Rows[0][BfOutData.F00000]);

            LstBuyData = Adapter.GetObserveCollection(showTable);
        }
        else
        {
            // A null or empty reply clears the list, which also makes CanExport return false.
            LstBuyData = null;
        }
    }

    public override object GetField(string fieldCode)
    {
        // Supplies each request parameter by code; any code not listed returns an empty string,
        // and the dates are formatted as yyyyMMdd text.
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
        // The button index is ignored, so all buttons behave alike.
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
        return this.LstBuyData != null && this.LstBuyData.Count > 0;
    }

    public string FileDefaulName()
    {
        return "A29";
    }
}
