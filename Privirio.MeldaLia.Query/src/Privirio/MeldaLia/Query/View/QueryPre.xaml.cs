/*
 * Sets up the buy and sell pre-set order grids, formatting both from the same formatter resource
 * with identical arguments so the two tabs show matching columns; there is no data or event wiring
 * here.
 */
using System.Windows;
using System.Windows.Controls;
using Privirio.MeldaLia.T2;

namespace Privirio.MeldaLia.Query.View
{
    /// <summary>
    /// QueryPre.xaml 的交互逻辑
    /// </summary>
    public partial class QueryPre
    {
        public QueryPre()
        {
            InitializeComponent();
            //表格中数据显示
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(dgBuy.Columns, Privirio.MeldaLia.Query.CustomResource.QueryPreFormatter, T2FuncConts.IDQueryPre, null);
            COM.XmlOperate.FormatterHelper.DisplayDatagrid(dgSell.Columns, Privirio.MeldaLia.Query.CustomResource.QueryPreFormatter, T2FuncConts.IDQueryPre, null);
        }
    }
}
