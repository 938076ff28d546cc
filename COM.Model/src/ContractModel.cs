/*
 * Carries the details of one option contract: market and seller identity, option and variety codes
 * and names, prices, issued and available amounts, key dates, weighting coefficients and the
 * linked futures contract. Every property is a plain field wrapper with no validation. Strings
 * default to null and decimals to zero, so an unset price, amount or date reads as 0 rather than
 * showing that it is missing. No field is derived from another, and any rule between them is left
 * to the code that fills and reads the model.
 */
using HSUCF.WPF.Core;

namespace COM.Model
{
    public class ContractModel
    {
        ///<summary>
        ///市场代码
        ///</summary>
        private string market_id;
        public string Market_id
        {
            set { market_id = value; }
            get { return market_id; }
        }
        ///<summary>
        ///卖方用户ID
        ///</summary>
        private string seller_user_id;
        /// <summary>
        /// Seller_user_id and Seller_trade_account are stored independently, and nothing here ties
        /// the account to the user.
        /// </summary>
        public string Seller_user_id
        {
            set { seller_user_id = value; }
            get { return seller_user_id; }
        }

        ///<summary>
        ///卖方资金账户
        ///</summary>
        private string seller_trade_account;
        public string Seller_trade_account
        {
            set { seller_trade_account = value; }
            get { return seller_trade_account; }
        }

        ///<summary>
        ///期权代码
        ///</summary>
        private string option_code;
        public string Option_code
        {
            set { option_code = value; }
            get { return option_code; }
        }

        ///<summary>
        ///期权名称
        ///</summary>
        private string option_name;
        public string Option_name
        {
            set { option_name = value; }
            get { return option_name; }
        }

        ///<summary>
        ///期权品种代码
        ///</summary>
        private string variety_code;
        /// <summary>
        /// Variety_code and Variety_name are kept separately, so changing a variety means setting
        /// both.
        /// </summary>
        public string Variety_code
        {
            set { variety_code = value; }
            get { return variety_code; }
        }

        ///<summary>
        ///期权品种名称
        ///</summary>
        private string variety_name;
        public string Variety_name
        {
            set { variety_name = value; }
            get { return variety_name; }
        }

        ///<summary>
        ///期权类型
        ///</summary>
        private string option_bs;
        /// <summary>
        /// Option_bs is a free string with no allowed values enforced here, so its encoding is
        /// whatever the callers agree on.
        /// </summary>
        public string Option_bs
        {
            set { option_bs = value; }
            get { return option_bs; }
        }

        ///<summary>
        ///行权价格
        ///</summary>
        private decimal option_price;
        /// <summary>
        /// Option_price and Apply_price are separate fields, and setting one never updates the
        /// other.
        /// </summary>
        public decimal Option_price
        {
            set { option_price = value; }
            get { return option_price; }
        }

        ///<summary>
        ///履约价格
        ///</summary>
        private decimal apply_price;
        public decimal Apply_price
        {
            set { apply_price = value; }
            get { return apply_price; }
        }

        ///<summary>
        ///期权发行张数
        ///</summary>
        private decimal total_circulation;
        /// <summary>
        /// Amounts are decimal, so fractional counts are accepted, and nothing rejects negative
        /// values.
        /// </summary>
        public decimal Total_circulation
        {
            set { total_circulation = value; }
            get { return total_circulation; }
        }

        ///<summary>
        ///期权可用张数
        ///</summary>
        private decimal option_available_amount;
        public decimal Option_available_amount
        {
            set { option_available_amount = value; }
            get { return option_available_amount; }
        }

        ///<summary>
        ///放出的数量
        ///</summary>
        private decimal max_entrust_amount;
        /// <summary>
        /// Max_entrust_amount is independent of Option_available_amount and Total_circulation, and
        /// no bound between them is enforced.
        /// </summary>
        public decimal Max_entrust_amount
        {
            set { max_entrust_amount = value; }
            get { return max_entrust_amount; }
        }

        ///<summary>
        ///期权最小变动单位
        ///</summary>
        private decimal min_change_unit;
        /// <summary>
        /// Min_change_unit is only stored. No price here is rounded to it, and zero is accepted.
        /// </summary>
        public decimal Min_change_unit
        {
            set { min_change_unit = value; }
            get { return min_change_unit; }
        }

        ///<summary>
        ///交易截止日
        ///</summary>
        private decimal trading_date;
        /// <summary>
        /// Dates are decimal rather than DateTime. Their format, and any order among Trading_date,
        /// Closing_date and the apply window, is up to the code that fills them. An unset date
        /// reads as 0.
        /// </summary>
        public decimal Trading_date
        {
            set { trading_date = value; }
            get { return trading_date; }
        }

        ///<summary>
        ///收盘截止日
        ///</summary>
        private decimal closing_date;
        public decimal Closing_date
        {
            set { closing_date = value; }
            get { return closing_date; }
        }

        ///<summary>
        ///行权申请开始日
        ///</summary>
        private decimal apply_begin_date;
        public decimal Apply_begin_date
        {
            set { apply_begin_date = value; }
            get { return apply_begin_date; }
        }

        ///<summary>
        ///行权申请结束日
        ///</summary>
        private decimal apply_end_date;
        /// <summary>
        /// Nothing checks that Apply_end_date falls on or after Apply_begin_date.
        /// </summary>
        public decimal Apply_end_date
        {
            set { apply_end_date = value; }
            get { return apply_end_date; }
        }

        ///<summary>
        ///定档系数(期权系数)
        ///</summary>
        private decimal weight_per_options;
        /// <summary>
        /// Weight_per_options and Weight_per_futures are held side by side, and no ratio between
        /// them is computed here.
        /// </summary>
        public decimal Weight_per_options
        {
            set { weight_per_options = value; }
            get { return weight_per_options; }
        }

        ///<summary>
        ///定档系数(期货系数)
        ///</summary>
        private decimal weight_per_futures;
        public decimal Weight_per_futures
        {
            set { weight_per_futures = value; }
            get { return weight_per_futures; }
        }

        ///<summary>
        ///期货交易所
        ///</summary>
        private string futures_exchange;
        public string Futures_exchange
        {
            set { futures_exchange = value; }
            get { return futures_exchange; }
        }

        ///<summary>
        ///关联的期货合约
        ///</summary>
        private string futures_option_code;
        /// <summary>
        /// Futures_option_code and Futures_exchange are plain strings, and the linked futures
        /// contract is never looked up or checked.
        /// </summary>
        public string Futures_option_code
        {
            set { futures_option_code = value; }
            get { return futures_option_code; }
        }

        ///<summary>
        ///期权状态
        ///</summary>
        private string option_status;
        /// <summary>
        /// Option_status, Option_period and Seller_type are free strings, with no set of allowed
        /// values defined here.
        /// </summary>
        public string Option_status
        {
            set { option_status = value; }
            get { return option_status; }
        }

        ///<summary>
        ///期权期数
        ///</summary>
        private string option_period;
        public string Option_period
        {
            set { option_period = value; }
            get { return option_period; }
        }

        ///<summary>
        ///卖方类型
        ///</summary>
        private string seller_type;
        public string Seller_type
        {
            set { seller_type = value; }
            get { return seller_type; }
        }
    }
}
