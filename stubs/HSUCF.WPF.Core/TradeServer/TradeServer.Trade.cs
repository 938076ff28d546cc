// Stand-in for the trading server (see TradeServer.cs): products and basic data, orders (normal
// and arbitrage), cancels, deals, holdings and their queries. Prices are in cents. An order that
// reaches the product's reference price (a pair order: the far leg's price less the near leg's)
// deals at once at that price; any other rests until it is cancelled.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace TradeServerStandIn
{
    public partial class TradeServer
    {
        /// <summary>
        /// Topic of order, deal and cancel reports (StreamID: the order number).
        /// </summary>
        public const string TradeTopic = "TRADE_INFO_PUBLISH_TANSACTOR";

        private static readonly string[] OrderColumns = { "entrust_no", "position_str", "fund_account", "market_id", "stock_code", "stock_code_1", "stock_name", "entrust_bs", "entrust_ts", "entrust_prop", "close_order", "entrust_price", "entrust_amount", "business_amount", "entrust_status", "entrust_time", "entrust_way", "Dynamic_VarietyCode", "Dynamic_Contract_Code", "stockcodestr", "pricestr", "entrust_flag" };
        private static readonly string[] DealColumns = { "business_no", "entrust_no", "fund_account", "market_id", "stock_code", "stock_code_1", "stock_name", "entrust_bs", "entrust_ts", "business_price", "price", "price_1", "business_amount", "business_balance", "business_time", "pricestr", "stockcodestr" };
        private static readonly string[] HoldColumns = { "hold_no", "HoldDetailNo", "fund_account", "market_id", "stock_code", "stock_name", "hold_bs", "hold_amount", "enable_amount", "locked_amount", "delivery_amount", "hold_price", "hold_time", "num", "out_num", "HoldAmount", "RestAmount", "price_init", "price_init1", "buy_amount", "sell_amount", "frozen_amount", "min_amount" };

        private void RegisterTradeFunctions()
        {
            functions[305600] = SubmitOrder;
            functions[305601] = (s, r) => CancelOrder(s, r.Str("entrust_no"), "status", "10");
            functions[305644] = (s, r) => CancelOrder(s, r.Str("entrust_no"), "error_no", "0");
            functions[305602] = QueryOrders;
            functions[305633] = (s, r) => OrderRows(UserOrders(s, r).Where(o => o.Status == "2" && (r.Str("stock_code").Length == 0 || o.StockCode == r.Str("stock_code"))));
            functions[305635] = (s, r) => HoldRows(UserHolds(s, r));
            functions[305640] = (s, r) => OrderRows(UserOrders(s, r).Where(o => o.Status == "2"));
            functions[301636] = (s, r) => PackedAll(OrderRows(UserOrders(s, r).Where(o => InDates(o.Time, r))), "F00000", "OUT001", "risk_list");
            functions[301635] = (s, r) => PackedAll(DealRows(UserDeals(s).Where(d => InDates(d.Time, r) && (r.Str("stock_code").Length == 0 || d.StockCode == r.Str("stock_code")))), "F00000", "OUT001", "risk_list");
            functions[305634] = DealDetail;
            functions[307064] = (s, r) => ArbitrageDetail(s, r, true);
            functions[307070] = (s, r) => ArbitrageDetail(s, r, false);
            functions[305643] = SplitDetail;
            functions[307067] = HoldDetail;
            functions[307061] = (s, r) => HoldRows(UserHolds(s, r));
            functions[307062] = (s, r) => HoldRows(UserHolds(s, r).Where(h => r.Str("market_id").Length == 0 || h.Market == r.Str("market_id")));
            functions[307071] = (s, r) => Packed("byte_buffer", DealSummary(UserDeals(s)));
            functions[307072] = (s, r) => Packed("byte_buffer", DealSummary(UserDeals(s)));
            functions[307073] = (s, r) => Packed("byte_buffer", HoldSummary(UserHolds(s, r)));
            functions[307074] = (s, r) => Packed("byte_buffer", HoldSummary(UserHolds(s, r)));
            functions[305641] = (s, r) => Packed("byte_buffer", DealRows(UserDeals(s).Where(d => d.StockCodeFar.Length > 0)));
            functions[307075] = (s, r) => Packed("byte_buffer", DealRows(UserDeals(s).Where(d => d.StockCodeFar.Length > 0)));
            functions[307076] = (s, r) => Packed("byte_buffer", HoldSummary(UserHolds(s, r)));
            functions[307077] = (s, r) => Packed("byte_buffer", HoldSummary(UserHolds(s, r)));
            functions[305632] = EnableAmount;
            functions[305648] = EnableAmount;
            functions[305532] = (s, r) => ArbitragePrice(r.Str("stock_code"), r.Str("stock_code_1"));
            functions[305630] = ProductList;
            functions[305546] = (s, r) => Table(new[] { "stockid", "stockname", "presettleprice" }, products.Where(p => r.Str("marketId").Length == 0 || p.Market == r.Str("marketId")).Select(p => new object[] { p.Code, p.Name, p.Price }).ToArray());
            functions[301292] = (s, r) => Distinct("BRAND", p => p.Brand);
            functions[301293] = (s, r) => Distinct("RAFTORID", p => p.Place);
            functions[301294] = (s, r) => Distinct("licenseplatename", p => p.Warehouse);
            functions[301295] = (s, r) => Distinct("GRADEID", p => p.Grade);
            functions[307111] = (s, r) => HoldSummary(UserHolds(s, r));
            functions[307112] = (s, r) => FlowRows(s, r, string.Empty);
            functions[307113] = (s, r) => FlowRows(s, r, string.Empty);
            functions[307114] = (s, r) => ProductList(s, r);
            functions[307115] = (s, r) => HoldSummary(UserHolds(s, r));
            functions[307116] = (s, r) => DealRows(UserDeals(s));
            functions[305574] = (s, r) => Table(new[] { "marketId", "name", "value" }, markets.Where(m => m.Id == r.Str("marketId")).Select(m => new object[] { m.Id, r.Str("name"), m.TradeOpen ? "1" : "0" }).ToArray());
        }

        private IEnumerable<OrderState> UserOrders(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("fund_account"), r.Str("user_id"));
            return orders.Where(o => o.UserId == user.UserId);
        }

        private IEnumerable<DealState> UserDeals(ServerSession s)
        {
            UserState user = FindUser(s);
            return deals.Where(d => d.UserId == user.UserId);
        }

        private IEnumerable<HoldState> UserHolds(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("fund_account"));
            string bs = r.Str("hold_bs");
            string code = r.Str("stock_code");
            return holds.Where(h => h.UserId == user.UserId && h.Amount > 0 && (bs.Length == 0 || h.Bs == bs) && (code.Length == 0 || h.StockCode == code));
        }

        private static bool InDates(string time, Request r)
        {
            string start = r.Str("StartDate");
            string end = r.Str("EndDate");
            string day = time.Substring(0, 8);
            return (start.Length == 0 || string.CompareOrdinal(day, start) >= 0) && (end.Length == 0 || string.CompareOrdinal(day, end) <= 0);
        }

        private DataTable OrderRows(IEnumerable<OrderState> list)
        {
            return Table(OrderColumns, list.Select(o => new object[]
            {
                o.No, o.No, o.Account, o.Market, o.StockCode, o.StockCodeFar, ProductOf(o.StockCode).Name, o.Bs, o.Ts, o.Prop, o.CloseOrder,
                o.Price, o.Amount, o.DealAmount, o.Status, o.Time, o.Way, ProductOf(o.StockCode).Type, o.StockCode,
                o.StockCodeFar.Length > 0 ? o.StockCode + "|" + o.StockCodeFar : o.StockCode, (o.Price / 100m).ToString("0.00", CultureInfo.InvariantCulture),
                o.StockCodeFar.Length > 0 ? "2" : "1"
            }).ToArray());
        }

        private DataTable DealRows(IEnumerable<DealState> list)
        {
            return Table(DealColumns, list.Select(d => new object[]
            {
                d.No, d.OrderNo, d.Account, d.Market, d.StockCode, d.StockCodeFar, ProductOf(d.StockCode).Name, d.Bs, d.Ts, d.Price, d.Price,
                d.StockCodeFar.Length > 0 ? ProductOf(d.StockCodeFar).Price : 0m, d.Amount, d.Price * d.Amount * ProductOf(d.StockCode).Unit, d.Time,
                d.StockCodeFar.Length > 0 ? (ProductOf(d.StockCode).Price / 100m).ToString("0.00", CultureInfo.InvariantCulture) + "|" + (ProductOf(d.StockCodeFar).Price / 100m).ToString("0.00", CultureInfo.InvariantCulture) : string.Empty,
                d.StockCodeFar.Length > 0 ? d.StockCode + "|" + d.StockCodeFar : string.Empty
            }).ToArray());
        }

        private DataTable HoldRows(IEnumerable<HoldState> list)
        {
            return Table(HoldColumns, list.Select(h => new object[]
            {
                h.No, h.No, h.Account, h.Market, h.StockCode, ProductOf(h.StockCode).Name, h.Bs, h.Amount, h.Free, h.Locked, h.Delivering,
                h.Price, h.Time, (int)h.Amount, (int)h.Free, h.Amount, h.Free, h.Price, ProductOf(h.StockCode).Price,
                h.Bs == "0" ? h.Amount : 0m, h.Bs == "1" ? h.Amount : 0m, Closing(h.UserId, h.StockCode, h.Bs), ProductOf(h.StockCode).MinAmount
            }).ToArray());
        }

        /// <summary>
        /// The amount of the user's resting orders that close holdings of this product and side.
        /// </summary>
        private decimal Closing(string userId, string code, string holdBs)
        {
            return orders.Where(o => o.UserId == userId && o.StockCode == code && o.Status == "2" && o.Ts == "1" && o.Bs != holdBs).Sum(o => o.Amount);
        }

        /// <summary>
        /// The user's free holdings of this product and side less what resting orders already close.
        /// </summary>
        private decimal FreeToClose(string userId, string code, string holdBs)
        {
            return holds.Where(h => h.UserId == userId && h.StockCode == code && h.Bs == holdBs).Sum(h => h.Free) - Closing(userId, code, holdBs);
        }

        /// <summary>
        /// One row per product and side: amounts, available amounts and the average price.
        /// </summary>
        private DataTable HoldSummary(IEnumerable<HoldState> list)
        {
            return Table(HoldColumns, list.GroupBy(h => h.StockCode + "|" + h.Bs).Select(g =>
            {
                HoldState h = g.First();
                decimal amount = g.Sum(x => x.Amount);
                decimal free = g.Sum(x => x.Free);
                decimal price = Math.Round(g.Sum(x => x.Amount * x.Price) / amount, 2);
                return new object[] { h.No, h.No, h.Account, h.Market, h.StockCode, ProductOf(h.StockCode).Name, h.Bs, amount, free, g.Sum(x => x.Locked), g.Sum(x => x.Delivering), price, h.Time, (int)amount, (int)free, amount, free, price, ProductOf(h.StockCode).Price,
                    h.Bs == "0" ? amount : 0m, h.Bs == "1" ? amount : 0m, Closing(h.UserId, h.StockCode, h.Bs), ProductOf(h.StockCode).MinAmount };
            }).ToArray());
        }

        private DataTable DealSummary(IEnumerable<DealState> list)
        {
            return Table(new[] { "stock_code", "stock_name", "entrust_bs", "BuyAmount", "SellAmount", "TransBuyAmount", "TransSellAmount", "business_amount", "business_balance", "price", "price_1" },
                list.GroupBy(d => d.StockCode).Select(g => new object[]
                {
                    g.Key, ProductOf(g.Key).Name, g.First().Bs,
                    g.Where(d => d.Bs == "0" && d.Ts != "1").Sum(d => d.Amount), g.Where(d => d.Bs == "1" && d.Ts != "1").Sum(d => d.Amount),
                    g.Where(d => d.Bs == "0" && d.Ts == "1").Sum(d => d.Amount), g.Where(d => d.Bs == "1" && d.Ts == "1").Sum(d => d.Amount),
                    g.Sum(d => d.Amount), g.Sum(d => d.Price * d.Amount * ProductOf(d.StockCode).Unit), g.First().Price,
                    g.First().StockCodeFar.Length > 0 ? ProductOf(g.First().StockCodeFar).Price : 0m
                }).ToArray());
        }

        private static DataTable PackedAll(DataTable inner, params string[] columns)
        {
            byte[] packed = HSUCF.Communication.T2Packer.Pack(inner);
            return Table(columns, columns.Select(c => (object)packed).ToArray());
        }

        private DataTable Distinct(string column, Func<ProductState, string> value)
        {
            return Table(new[] { column }, products.Select(value).Where(v => v.Length > 0).Distinct().Select(v => new object[] { v }).ToArray());
        }

        /// <summary>
        /// The contract list: the data of one product by code, or of all; the basic-data form
        /// (operateUserAccount...) answers in the lower-case columns.
        /// </summary>
        private DataTable ProductList(ServerSession s, Request r)
        {
            if (r.Has("operateUserAccount"))
            {
                return Table(new[] { "marketid", "stockid", "stockname", "minlimitaount", "pricestep", "exchangeunit", "uplimitprice", "downlimitprice", "deliveryenddate", "deliverybegindate", "deliveryplace", "brand", "grade", "warehouse", "company", "openfeefixing", "openfeeratio", "closecurrfeefixing", "closecurrfeeratio", "closehisfeefixing", "closehisfeeratio", "longmarginratio", "longmarginfixing", "longdeliveryfeefixing", "longdeliveryfeeratio", "shortmarginratio", "shortmarginfixing", "shortdeliveryfeeratio", "shortdeliveryfeefixing", "marketdate", "invaliddate", "goodsstatus", "issueprice" },
                    products.Select(p => new object[] { p.Market, p.Code, p.Name, p.MinAmount, p.Step, p.Unit, p.UpLimit, p.DownLimit, p.DeliveryEnd, p.DeliveryBegin, p.Place, p.Brand, p.Grade, p.Warehouse, p.Company, 0m, 0m, 0m, 0m, 0m, 0m, 1m, 0m, 0m, 0m, 1m, 0m, 0m, 0m, p.DeliveryBegin, p.DeliveryEnd, "0", p.IssuePrice }).ToArray());
            }
            string code = r.Str("stock_code");
            return Table(new[] { "StockCode", "GoodType", "StockName", "MarketId", "MinLimitAmount", "PriceStep", "ExchangeUnit", "UpLimitPrice", "DownLimitPrice" },
                products.Where(p => code.Length == 0 || p.Code == code).Select(p => new object[] { p.Code, p.Type, p.Name, p.Market, p.MinAmount, p.Step, p.Unit, p.UpLimit, p.DownLimit }).ToArray());
        }

        /// <summary>
        /// Opening amounts the free balance buys at the price, closing amounts the free opposite
        /// holdings, the limit prices and, for a pair, the two legs' prices.
        /// </summary>
        private DataTable EnableAmount(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"), r.Str("function"));
            ProductState product = ProductOf(r.Str("stock_code"));
            decimal price = r.Has("entrust_price") && r.Dec("entrust_price") > 0 ? r.Dec("entrust_price") : product.Price;
            FundState fund = FundOf(user, product.Market);
            decimal open = Math.Floor((fund.Balance - fund.Frozen) / (price * product.Unit));
            DataTable prices = ArbitragePrice(product.Code, r.Str("stock_code_1"));
            return Table(new[] { "CTransBuyFreeQty", "CTransSelFreeQty", "CBuyOpenQty", "CSelOpenQty", "CUpperLimitPrice", "CDownLimitPrice", "CBuyPrice", "CSelPrice", "CPriceDiff", "CCApplySelPrice", "CCApplyBuyPrice" },
                new object[] { FreeToClose(user.UserId, product.Code, "1"), FreeToClose(user.UserId, product.Code, "0"), open, open, product.UpLimit, product.DownLimit, prices.Rows[0]["CBuyPrice"], prices.Rows[0]["CSelPrice"], prices.Rows[0]["CPriceDiff"], prices.Rows[0]["CSelPrice"], prices.Rows[0]["CBuyPrice"] });
        }

        private DataTable ArbitragePrice(string code, string far)
        {
            ProductState near = ProductOf(code);
            decimal farPrice = far.Length > 0 ? ProductOf(far).Price : near.Price;
            return Table(new[] { "CBuyPrice", "CSelPrice", "CPriceDiff" }, new object[] { near.Price, farPrice, farPrice - near.Price });
        }

        /// <summary>
        /// Checks and stores an order; one that reaches the reference price (of a pair: the spread)
        /// deals at once.
        /// </summary>
        private DataTable SubmitOrder(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"), r.Str("function"));
            ProductState product = ProductOf(r.Str("stock_code"));
            string far = r.Str("stock_code_1");
            if (far.Length > 0)
            {
                ProductOf(far);
            }
            decimal price = r.Dec("entrust_price");
            decimal amount = r.Dec("entrust_amount");
            // The quick order form sends side B/S (buy/sell) and entrust_ts B (open) or S (close).
            string bs = r.Str("entrust_bs").Replace("B", "0").Replace("S", "1");
            string ts = r.Str("entrust_ts").Replace("B", "0").Replace("S", "1");
            if (amount <= 0 || amount % Math.Max(1m, product.MinAmount) != 0)
            {
                throw new ServerError(-31, "委托数量无效");
            }
            if (far.Length == 0 && (price < product.DownLimit || price > product.UpLimit))
            {
                throw new ServerError(-32, "委托价格超出涨跌停范围");
            }
            if (bs != "0" && bs != "1")
            {
                throw new ServerError(-33, "买卖方向无效");
            }
            FundState fund = FundOf(user, product.Market);
            decimal value = price * amount * product.Unit;
            if (ts == "1")
            {
                if (FreeToClose(user.UserId, product.Code, bs == "0" ? "1" : "0") < amount)
                {
                    throw new ServerError(-34, "可平仓数量不足");
                }
            }
            else if (fund.Balance - fund.Frozen < value)
            {
                throw new ServerError(-35, "可用资金不足");
            }
            TradeAccountState account = user.TradeAccounts.FirstOrDefault(t => t.Login == r.Str("user_id"));
            OrderState order = new OrderState
            {
                No = NextNo(), UserId = user.UserId, Account = account == null ? user.Login : account.Login, Market = product.Market,
                StockCode = product.Code, StockCodeFar = far, Bs = bs, Ts = ts, Prop = r.Str("entrust_prop"), CloseOrder = r.Str("close_order"),
                Style = r.Str("entrust_style"), Status = "2", Time = Now(), Way = "web", Price = price, Amount = amount
            };
            orders.Add(order);
            if (ts != "1")
            {
                fund.Frozen += value;
            }
            decimal market = far.Length > 0 ? ProductOf(far).Price - product.Price : product.Price;
            if ((bs == "0" && price >= market) || (bs == "1" && price <= market))
            {
                Fill(user, fund, order, market);
            }
            else
            {
                PublishOrder(order);
            }
            return Table(new[] { "position_str", "reserve_1", "entrust_status" }, new object[] { order.No, DateTime.Now.ToString("Hmmss", CultureInfo.InvariantCulture), order.Status });
        }

        /// <summary>
        /// Deals the whole order at the price: an opening order adds a holding and pays its
        /// value, a closing one reduces the oldest opposite holdings and is paid their value.
        /// </summary>
        private void Fill(UserState user, FundState fund, OrderState order, decimal price)
        {
            ProductState product = ProductOf(order.StockCode);
            if (order.Ts != "1")
            {
                fund.Frozen -= order.Price * order.Amount * product.Unit;
                fund.Balance -= price * order.Amount * product.Unit;
                holds.Add(new HoldState { No = NextNo(), UserId = user.UserId, Account = order.Account, Market = order.Market, StockCode = order.StockCode, Bs = order.Bs, Time = Now(), Amount = order.Amount, Price = price });
            }
            else
            {
                decimal left = order.Amount;
                string holdBs = order.Bs == "0" ? "1" : "0";
                foreach (HoldState hold in holds.Where(h => h.UserId == user.UserId && h.StockCode == order.StockCode && h.Bs == holdBs && h.Free > 0).OrderBy(h => h.Time).ToList())
                {
                    decimal take = Math.Min(left, hold.Free);
                    hold.Amount -= take;
                    left -= take;
                    decimal profit = (holdBs == "0" ? price - hold.Price : hold.Price - price) * take * product.Unit;
                    fund.Balance += hold.Price * take * product.Unit + profit;
                    if (left == 0)
                    {
                        break;
                    }
                }
            }
            order.DealAmount = order.Amount;
            order.Status = "8";
            deals.Add(new DealState { No = NextNo(), OrderNo = order.No, UserId = user.UserId, Account = order.Account, Market = order.Market, StockCode = order.StockCode, StockCodeFar = order.StockCodeFar, Bs = order.Bs, Ts = order.Ts, Time = Now(), Price = price, Amount = order.Amount });
            PublishOrder(order);
        }

        private void PublishOrder(OrderState order)
        {
            DataTable table = OrderRows(new[] { order });
            table.Columns.Add("StreamID", typeof(string));
            table.Columns.Add("RiskIndicate", typeof(string));
            table.Rows[0]["StreamID"] = order.No;
            table.Rows[0]["RiskIndicate"] = "0";
            Publish(TradeTopic, table);
        }

        /// <summary>
        /// Cancels a resting order of the user and frees its funds.
        /// </summary>
        private DataTable CancelOrder(ServerSession s, string no, string statusColumn, string done)
        {
            UserState user = FindUser(s);
            OrderState order = orders.FirstOrDefault(o => o.No == no && o.UserId == user.UserId);
            if (order == null)
            {
                throw new ServerError(-36, "委托[" + no + "]不存在");
            }
            if (order.Status != "2")
            {
                // 305601 refuses with an error reply; 305644 answers the error in its row.
                if (statusColumn == "status")
                {
                    throw new ServerError(-37, "委托已成交或已撤单");
                }
                return Table(new[] { statusColumn, "error_info", "message", "position_str" }, new object[] { "-37", "委托已成交或已撤单", "委托已成交或已撤单", no });
            }
            order.Status = "6";
            if (order.Ts != "1")
            {
                FundOf(user, order.Market).Frozen -= order.Price * order.Amount * ProductOf(order.StockCode).Unit;
            }
            PublishOrder(order);
            return Table(new[] { statusColumn, "error_info", "message", "position_str" }, new object[] { done, string.Empty, string.Empty, no });
        }

        /// <summary>
        /// Action 1: the orders that can still be cancelled; action 2: the cancelled ones.
        /// </summary>
        private DataTable QueryOrders(ServerSession s, Request r)
        {
            string status = r.Str("action_in") == "2" ? "6" : "2";
            string code = r.Str("stock_code");
            string no = r.Str("entrust_no");
            int limit = r.Dec("request_num") > 0 ? (int)r.Dec("request_num") : int.MaxValue;
            return OrderRows(UserOrders(s, r).Where(o => o.Status == status && (code.Length == 0 || o.StockCode == code) && (no.Length == 0 || o.No == no)).Take(limit));
        }

        private static IEnumerable<T> Page<T>(IEnumerable<T> list, Request r)
        {
            return list.Skip((int)r.Dec("offset")).Take(r.Dec("length") > 0 ? (int)r.Dec("length") : int.MaxValue);
        }

        private IEnumerable<DealState> FilterDeals(ServerSession s, Request r, bool arbitrage)
        {
            string bs = r.Str("entrust_bs");
            string code = r.Str("stock_code");
            return UserDeals(s).Where(d => (d.StockCodeFar.Length > 0) == arbitrage && (bs.Length == 0 || d.Bs == bs) && (code.Length == 0 || d.StockCode == code));
        }

        /// <summary>
        /// Flag 0: one page of the deals; flag 1: the buy and sell totals and counts.
        /// </summary>
        private DataTable DealDetail(ServerSession s, Request r)
        {
            if (r.Str("occur_flag") == "1")
            {
                List<DealState> all = FilterDeals(s, r, false).ToList();
                return Table(new[] { "CalcTransBuy", "CalcBuy", "CalcTransSell", "CalcSell", "BuyCount", "SellCount" }, new object[]
                {
                    all.Where(d => d.Bs == "0" && d.Ts == "1").Sum(d => d.Amount), all.Where(d => d.Bs == "0" && d.Ts != "1").Sum(d => d.Amount),
                    all.Where(d => d.Bs == "1" && d.Ts == "1").Sum(d => d.Amount), all.Where(d => d.Bs == "1" && d.Ts != "1").Sum(d => d.Amount),
                    all.Count(d => d.Bs == "0"), all.Count(d => d.Bs == "1")
                });
            }
            return DealRows(Page(FilterDeals(s, r, false), r));
        }

        private DataTable ArbitrageDetail(ServerSession s, Request r, bool deals)
        {
            if (r.Str("occur_flag") == "1")
            {
                int count = deals ? FilterDeals(s, r, true).Count() : orders.Count(o => o.StockCodeFar.Length > 0 && o.UserId == FindUser(s).UserId);
                return Packed("byte_buffer", Table(new[] { "Total", "SellCount" }, new object[] { count, deals ? FilterDeals(s, r, true).Count(d => d.Bs == "1") : 0 }));
            }
            if (deals)
            {
                return Packed("byte_buffer", DealRows(Page(FilterDeals(s, r, true), r)));
            }
            return Packed("byte_buffer", OrderRows(Page(orders.Where(o => o.StockCodeFar.Length > 0 && o.UserId == FindUser(s).UserId), r)));
        }

        private DataTable SplitDetail(ServerSession s, Request r)
        {
            List<DealState> all = FilterDeals(s, r, true).ToList();
            if (!r.Has("length"))
            {
                return Table(new[] { "BuyCount", "SellCount" }, new object[] { all.Count(d => d.Bs == "0"), all.Count(d => d.Bs == "1") });
            }
            return DealRows(all.Skip((int)r.Dec("length")).Take(r.Dec("position_str") > 0 ? (int)r.Dec("position_str") : int.MaxValue));
        }

        /// <summary>
        /// With a page length: that page of the holdings, packed in the fourth column; without:
        /// the buy and sell totals.
        /// </summary>
        private DataTable HoldDetail(ServerSession s, Request r)
        {
            UserState user = FindUser(s);
            string code = r.Str("stock_code");
            List<HoldState> all = holds.Where(h => h.UserId == user.UserId && h.Amount > 0 && (code.Length == 0 || h.StockCode == code)).ToList();
            if (!r.Has("length"))
            {
                return Packed("byte_buffer", Table(new[] { "BuyTotal", "SellTotal", "Total", "SellCount" },
                    new object[] { all.Where(h => h.Bs == "0").Sum(h => h.Amount), all.Where(h => h.Bs == "1").Sum(h => h.Amount), all.Count, all.Count(h => h.Bs == "1") }));
            }
            string bs = r.Str("entrust_bs");
            List<HoldState> page = Page(all.Where(h => bs.Length == 0 || h.Bs == bs), r).ToList();
            return Table(new[] { "error_no", "error_info", "total", "byte_buffer" }, new object[] { "0", string.Empty, all.Count, HSUCF.Communication.T2Packer.Pack(HoldRows(page)) });
        }
    }
}
