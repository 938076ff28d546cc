/*
 * Confirmation window for a single limit order. The caller fills it through InitData, and the user
 * may adjust amount and price. OK builds an order model from the fields and the current quote's
 * contract attributes, then submits it through the trading service. After every submission
 * attempt, the caller's refreshHold callback is invoked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privirio.MeldaLia.Query.View
{
    /// <summary>
    /// TransConfirm.xaml 的交互逻辑
    /// </summary>
    public partial class TransConfirm
    {
        string transBS = string.Empty;

        public RefreshHoldDelegate refreshHold;

        public TransConfirm()
        {
            InitializeComponent();
        }

        public void InitData(string customer, string stockcode, string entrstDirection, decimal amount, decimal price)
        {
            txtCustorm.Text = customer;
            txtStockCode.Text = stockcode;
            txtEntrustType.Text = entrstDirection;
            nudAmount.Value = amount;
            nudPrice.Value = price;

            // The direction text is mapped to a buy/sell code by comparison with the display
            // constants; if it matches neither, transBS keeps its previous value.
            if (entrstDirection == COM.Model.TradeDirection.cBuyText)
            {
                transBS = COM.Model.BuySell.cBuy;
            }
            else if (entrstDirection == COM.Model.TradeDirection.cSellText)
            {
                transBS = COM.Model.BuySell.cSell;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // HasValue is tested first because a null value compares false with 0 and would pass
            // the <= tests; e.g. price 0 or an empty amount is rejected, while amount 5 and price
            // 12.5 pass.
            if (!nudPrice.Value.HasValue || !nudAmount.Value.HasValue || nudPrice.Value <= 0 || nudAmount.Value <= 0)
            {
                MessageBox.Show("请输入数字！");
                return;
            }

            //提交订单
            COM.Model.EntrustModel model = new COM.Model.EntrustModel();
            model.StockCode = txtStockCode.Text;
            model.EntrustPrice = nudPrice.Value.Value;
            model.EntrustAmount = nudAmount.Value.Value;
            // Contract attributes come from the shared current quote, not from this window, so
            // they follow whatever quote is current when OK is pressed.
            model.Brand = DB.Database.Database.QuoteStock.Brand;
            model.DeliveryDate = DB.Database.Database.QuoteStock.DeliveryDate;
            model.DliveryPlace = DB.Database.Database.QuoteStock.DeliveryPlace;
            model.Level = DB.Database.Database.QuoteStock.Grade;
            model.Warehouse = DB.Database.Database.QuoteStock.Warehouse;
            model.UserTradeAccount = txtCustorm.Text;
            model.EntrustBS = transBS;
            model.EntrustTS = COM.Model.TransType.cOffset;
            model.CloseOrder = COM.Model.WhereClose.cCloseNO;
            model.EntrustPro = COM.Model.ApplyPricetype.cOption_Limit;
            model.StockCodeFar = "";
            string message = "";
            string entrustNo = "";
            if (!Privirio.MeldaLia.T2.T2Service.SubmitEntrust(model, out message, out entrustNo))
            {
                MessageBox.Show(message, "委托失败！");
            }

            //刷新持仓
            refreshHold();
        }
    }
}
