// Stand-in for the trading server (see TradeServer.cs): funds, bank transfers, withdrawals,
// balances, sub-accounts, deliveries and position locks. Amounts are in cents.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TradeServerStandIn
{
    public partial class TradeServer
    {
        private const string FundInCode = "1020";
        private const string FundOutCode = "2030";
        private const string WithdrawCode = "2040";

        private void RegisterFunctions()
        {
            RegisterLoginFunctions();
            RegisterTradeFunctions();
            functions[306281] = (s, r) => Transfer(s, r, FundInCode);
            functions[306282] = (s, r) => Transfer(s, r, FundOutCode);
            functions[306283] = (s, r) => Transfer(s, r, WithdrawCode);
            functions[306284] = (s, r) => Packed("byte_buffer", Table(new[] { "str_field9", "PrinCurrentBalance" }, FindUser(s, r.Str("user_id")).Funds.Select(f => new object[] { f.FundAccount, f.Balance - f.Frozen }).ToArray()));
            functions[306286] = functions[306284];
            functions[306287] = (s, r) => Packed("byte_buffer", Table(new[] { "str_field9", "PrinCurrentBalance" }, users.SelectMany(u => u.Funds).Where(f => f.FundAccount == r.Str("fund_account")).Select(f => new object[] { f.FundAccount, f.Balance - f.Frozen }).ToArray()));
            functions[306288] = (s, r) => Balance(s, r, "occur_area_flag", "O");
            functions[306291] = (s, r) => Balance(s, r, "status", "10");
            functions[306285] = (s, r) => Packed("byte_buffer", BankRows(s, r));
            functions[306292] = (s, r) => Packed("byte_buffer", BankRows(s, r));
            functions[306293] = (s, r) => Packed("byte_buffer", BankRows(s, r));
            functions[306294] = (s, r) => Packed("byte_buffer", FlowRows(s, r, r.Str("trade_code")));
            functions[306295] = (s, r) => Packed("byte_buffer", FlowRows(s, r, r.Str("trans_type")));
            functions[306297] = (s, r) => Packed("byte_buffer", FlowRows(s, r, string.Empty));
            functions[301464] = (s, r) => Table(new[] { "max_amount" }, new object[] { DearestLot(r.Str("market_no")) });
            functions[305637] = (s, r) => Table(new[] { "hold_amount", "column0007" }, new object[] { HeldLots(s, r.Str("pas_id")), FreeBalance(s, r.Str("pas_id"), r.Str("market_no")) });
            functions[305645] = SubAccounts;
            functions[305623] = AssignLots;
            functions[305624] = (s, r) => Table(new[] { "result" }, new object[] { "0" });
            functions[307101] = LockPosition;
            functions[307103] = UnlockPosition;
            functions[307102] = LockRows;
            functions[307081] = DeliveryApply;
            functions[307082] = DeliveryRevoke;
            functions[307083] = (s, r) => PackedAll(DeliveryRows(s, r, true), "result", "CursorData");
            functions[307084] = (s, r) => PackedAll(DeliveryRows(s, r, false), "WEI_TUO_LIE_BIAO");
        }

        /// <summary>
        /// Moves money between the bank and the market account (withdrawal: out to the named
        /// bank); a payment out needs the free balance.
        /// </summary>
        private DataTable Transfer(ServerSession s, Request r, string kind)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            FundState fund = FundOf(user, r.Str("market_id"));
            decimal amount = r.Dec("occur_balance");
            string[] columns = { "status", "message", "serial_no" };
            if (Hash(user.PayPassword) != r.Str("pay_password"))
            {
                return Table(columns, new object[] { "4", "资金密码错误", string.Empty });
            }
            if (amount <= 0)
            {
                return Table(columns, new object[] { "4", "金额无效", string.Empty });
            }
            if (kind == WithdrawCode && r.Str("bank_code").Length > 0 && r.Str("bank_code") != fund.BankId)
            {
                return Table(columns, new object[] { "4", "银行不存在", string.Empty });
            }
            if (kind != FundInCode && fund.Balance - fund.Frozen < amount)
            {
                return Table(columns, new object[] { "4", "可用资金不足", string.Empty });
            }
            fund.Balance += kind == FundInCode ? amount : -amount;
            // A withdrawal is booked as a payment out to the bank.
            FlowState flow = new FlowState { No = NextNo(), UserId = user.UserId, Market = fund.Market, Kind = kind == WithdrawCode ? FundOutCode : kind, Status = "10", Time = Now(), Amount = amount, BalanceAfter = fund.Balance, Remark = kind == FundInCode ? "入金" : kind == FundOutCode ? "出金" : "提现" };
            flows.Add(flow);
            return Table(columns, new object[] { "10", string.Empty, flow.No });
        }

        private DataTable Balance(ServerSession s, Request r, string flagColumn, string flag)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            FundState fund = FundOf(user, r.Str("market_id"));
            return Table(new[] { flagColumn, "availableAmount", "enable_bail", "PrinCurrentBalance", "current_balance", "frozen_balance", "message" },
                new object[] { flag, fund.Balance - fund.Frozen, fund.Balance - fund.Frozen, fund.Balance, fund.Balance, fund.Frozen, string.Empty });
        }

        /// <summary>
        /// The market accounts with their banks, under every column name the screens read.
        /// </summary>
        private DataTable BankRows(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            string market = r.Str("market_id");
            return Table(new[] { "F3769V", "F0260V", "F0292V", "F1430V", "fund_account", "BANK_NAME", "FUND_SYSTEM_ID", "free_no", "bank_name", "bank_id", "valid_mean", "CLTBANKNO", "CLTBANKNAME", "chk_flag", "service_option", "bankaccount", "market_id" },
                user.Funds.Where(f => market.Length == 0 || f.Market == market || r.Str("fund_account") == f.FundAccount).Select(f => new object[]
                {
                    f.FundAccount, f.BankName, f.BankId, "1", f.FundAccount, f.BankName, f.BankId, f.BankAccount, f.BankName, f.BankId, "1", f.BankAccount, f.BankName, "1", "1", f.BankAccount, f.Market
                }).ToArray());
        }

        /// <summary>
        /// The bank flows of the user in the market, of one kind: a business code, a transfer type
        /// (期入银 in from the bank, 期取银 out to it) or a record code ("0" in, "1" out); empty for all.
        /// </summary>
        private DataTable FlowRows(ServerSession s, Request r, string kind)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            string market = r.Str("market_id");
            Func<FlowState, string> transType = f => f.Kind == FundInCode ? "期入银" : "期取银";
            Func<FlowState, string> recordCode = f => f.Kind == FundInCode ? "0" : "1";
            return Table(new[] { "serial_no", "market_id", "business_car_no", "trans_type", "occur_balance", "post_balance", "trans_status", "remark", "init_date", "occur_time" },
                flows.Where(f => f.UserId == user.UserId && (market.Length == 0 || f.Market == market) && (kind.Length == 0 || f.Kind == kind || transType(f) == kind || recordCode(f) == kind))
                    .Select(f => new object[] { f.No, f.Market, f.Kind, transType(f), f.Amount, f.BalanceAfter, f.Status, f.Remark, f.Time.Substring(0, 8), f.Time.Substring(8) }).ToArray());
        }

        private decimal FreeBalance(ServerSession s, string user, string market)
        {
            FundState fund = FundOf(FindUser(s, user), market);
            return fund.Balance - fund.Frozen;
        }

        /// <summary>
        /// Lots held by the account (by the whole user for its login name).
        /// </summary>
        private decimal HeldLots(ServerSession s, string account)
        {
            UserState user = FindUser(s, account);
            return holds.Where(h => h.UserId == user.UserId && (h.Account == account || account == user.Login)).Sum(h => h.Amount);
        }

        /// <summary>
        /// The value of one lot of the market's dearest product: the free balance divided by it
        /// gives the lots an account can surely open.
        /// </summary>
        private decimal DearestLot(string market)
        {
            return products.Where(p => p.Market == market).Select(p => p.Price * p.Unit).DefaultIfEmpty(0m).Max();
        }

        /// <summary>
        /// The user's trade accounts: lots held, lots assigned (max_amount, 0: no limit) and lots in
        /// resting orders.
        /// </summary>
        private DataTable SubAccounts(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("pas_id"));
            string market = r.Str("market_no");
            return Table(new[] { "user_account", "user_id", "hold_amount", "market_no", "max_amount", "unbusi_amount" },
                user.TradeAccounts.Where(t => market.Length == 0 || t.Market == market).Select(t => new object[]
                {
                    t.Login, t.UserId, HeldLots(s, t.Login), t.Market, t.Quota,
                    orders.Where(o => o.UserId == user.UserId && o.Account == t.Login && o.Status == "2").Sum(o => o.Amount - o.DealAmount)
                }).ToArray());
        }

        /// <summary>
        /// The member (user_id) assigns lots (UserBalance) to one of its trade accounts (pas_id).
        /// </summary>
        private DataTable AssignLots(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            TradeAccountState account = user.TradeAccounts.FirstOrDefault(t => t.Login == r.Str("pas_id") && t.Market == r.Str("market_no"));
            decimal lots = r.Dec("UserBalance");
            if (account == null)
            {
                throw new ServerError(-81, "交易账户不存在");
            }
            if (lots <= 0)
            {
                throw new ServerError(-82, "划转数量无效");
            }
            account.Quota += lots;
            return Table(new[] { "error_no", "error_info" }, new object[] { string.Empty, string.Empty });
        }

        /// <summary>
        /// The holdings named in a packed detail list (hold number and amount), or the oldest free
        /// holdings of the product and side for the amount.
        /// </summary>
        private List<KeyValuePair<HoldState, decimal>> PickHolds(UserState user, byte[] detail, string amountField, string code, string bs, decimal amount)
        {
            List<KeyValuePair<HoldState, decimal>> picked = new List<KeyValuePair<HoldState, decimal>>();
            if (detail != null)
            {
                DataTable rows = new HSUCF.Communication.T2UnPacker(detail).ToDataTable();
                foreach (DataRow row in rows.Rows)
                {
                    HoldState hold = holds.FirstOrDefault(h => h.No == Convert.ToString(row["pHoldDetailNo"]) && h.UserId == user.UserId);
                    decimal take = Convert.ToDecimal(row[amountField]);
                    if (hold == null || take <= 0)
                    {
                        throw new ServerError(-70, "持仓明细[" + row["pHoldDetailNo"] + "]无效");
                    }
                    if (hold.Free < take)
                    {
                        throw new ServerError(-71, "可用持仓不足");
                    }
                    picked.Add(new KeyValuePair<HoldState, decimal>(hold, take));
                }
                return picked;
            }
            foreach (HoldState hold in holds.Where(h => h.UserId == user.UserId && h.StockCode == code && h.Bs == bs).OrderBy(h => h.Time))
            {
                decimal take = Math.Min(amount, hold.Free);
                if (take > 0)
                {
                    picked.Add(new KeyValuePair<HoldState, decimal>(hold, take));
                    amount -= take;
                }
            }
            if (amount > 0)
            {
                throw new ServerError(-71, "可用持仓不足");
            }
            return picked;
        }

        /// <summary>
        /// Locks equal amounts of a buy holding and a sell holding against each other.
        /// </summary>
        private DataTable LockPosition(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            decimal amount = r.Dec("locked_amount");
            List<KeyValuePair<HoldState, decimal>> picked = PickHolds(user, r.Raw("long_detail"), "pLockedAmount", r.Str("long_stock_code"), "0", amount);
            picked.AddRange(PickHolds(user, r.Raw("short_detail"), "pLockedAmount", r.Str("short_stock_code"), "1", amount));
            LockState lockState = new LockState { No = NextNo(), UserId = user.UserId, Account = r.Str("trade_account"), Market = r.Str("market_id"), LongCode = r.Str("long_stock_code"), ShortCode = r.Str("short_stock_code"), Status = "0", Time = Now(), Amount = amount };
            foreach (KeyValuePair<HoldState, decimal> p in picked)
            {
                p.Key.Locked += p.Value;
                lockState.Details.Add(new KeyValuePair<string, decimal>(p.Key.No, p.Value));
            }
            locks.Add(lockState);
            return Table(new[] { "status", "locked_no" }, new object[] { string.Empty, lockState.No });
        }

        private DataTable UnlockPosition(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            LockState lockState = locks.FirstOrDefault(l => l.No == r.Str("locked_no") && l.UserId == user.UserId && l.Amount > 0);
            if (lockState == null)
            {
                throw new ServerError(-72, "锁仓记录不存在");
            }
            decimal amount = Math.Min(r.Dec("unlocked_amount") > 0 ? r.Dec("unlocked_amount") : lockState.Amount, lockState.Amount);
            foreach (string side in new[] { "0", "1" })
            {
                decimal left = amount;
                foreach (KeyValuePair<string, decimal> d in lockState.Details)
                {
                    HoldState hold = holds.First(h => h.No == d.Key);
                    if (hold.Bs != side || left == 0)
                    {
                        continue;
                    }
                    decimal take = Math.Min(left, hold.Locked);
                    hold.Locked -= take;
                    left -= take;
                }
            }
            lockState.Amount -= amount;
            lockState.Status = lockState.Amount == 0 ? "1" : "0";
            return Table(new[] { "status" }, new object[] { string.Empty });
        }

        private DataTable LockRows(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("fund_account"));
            string no = r.Str("locked_no");
            List<object[]> rows = new List<object[]>();
            foreach (LockState l in locks.Where(x => x.UserId == user.UserId && (no.Length == 0 || x.No == no)))
            {
                foreach (KeyValuePair<string, decimal> d in l.Details)
                {
                    HoldState hold = holds.First(h => h.No == d.Key);
                    rows.Add(new object[] { l.No, l.No, hold.No, hold.Bs, hold.StockCode, ProductOf(hold.StockCode).Name, l.Amount, hold.Locked, l.Status, l.Time, l.Market, l.Account });
                }
            }
            return Table(new[] { "locked_no", "HtId", "HoldDetailNo", "BS", "stock_code", "stock_name", "locked_amount", "hold_locked_amount", "locked_status", "locked_time", "market_id", "fund_account" }, rows.ToArray());
        }

        /// <summary>
        /// Sets holdings of the product and side aside for delivery.
        /// </summary>
        private DataTable DeliveryApply(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            ProductState product = ProductOf(r.Str("stock_code"));
            string bs = r.Str("entrust_bs");
            decimal amount = r.Dec("delivery_amount");
            if (amount <= 0)
            {
                throw new ServerError(-73, "交割数量无效");
            }
            List<KeyValuePair<HoldState, decimal>> picked = PickHolds(user, r.Raw("shift_detail"), "pShiftAmount", product.Code, bs, amount);
            DeliveryState delivery = new DeliveryState { No = NextNo(), UserId = user.UserId, Account = r.Str("trade_account"), Market = product.Market, StockCode = product.Code, Bs = bs, Status = "0", Time = Now(), Amount = picked.Sum(p => p.Value), Price = product.Price };
            foreach (KeyValuePair<HoldState, decimal> p in picked)
            {
                p.Key.Delivering += p.Value;
                delivery.Details.Add(new KeyValuePair<string, decimal>(p.Key.No, p.Value));
            }
            deliveries.Add(delivery);
            return Table(new[] { "status", "errinfo", "delivery_no" }, new object[] { "0", string.Empty, delivery.No });
        }

        private DataTable DeliveryRevoke(ServerSession s, Request r)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            DeliveryState delivery = deliveries.FirstOrDefault(d => d.No == r.Str("delivery_no") && d.UserId == user.UserId);
            if (delivery == null || delivery.Cancelled)
            {
                throw new ServerError(-74, "交割申请不存在或已撤销");
            }
            delivery.Cancelled = true;
            delivery.Status = "9";
            foreach (KeyValuePair<string, decimal> d in delivery.Details)
            {
                holds.First(h => h.No == d.Key).Delivering -= d.Value;
            }
            return Table(new[] { "status" }, new object[] { "0" });
        }

        private DataTable DeliveryRows(ServerSession s, Request r, bool today)
        {
            UserState user = FindUser(s, r.Str("user_id"));
            string code = r.Str("stock_code");
            string status = r.Str("delivery_status");
            string cancel = r.Str("is_cancel");
            string day = DateTime.Now.ToString("yyyyMMdd");
            string begin = r.Str("begin_date");
            string end = r.Str("end_date");
            return Table(new[] { "delivery_no", "market_id", "fund_account", "stock_code", "stock_name", "entrust_bs", "delivery_amount", "delivery_price", "delivery_status", "is_cancel", "apply_date", "apply_time", "bs_name" },
                deliveries.Where(d => d.UserId == user.UserId && (code.Length == 0 || d.StockCode == code) && (status.Length == 0 || d.Status == status)
                        && (cancel.Length == 0 || (cancel == "1") == d.Cancelled)
                        && (today ? d.Time.StartsWith(day, StringComparison.Ordinal) : (begin.Length == 0 || begin == "0" || string.CompareOrdinal(d.Time.Substring(0, 8), begin) >= 0) && (end.Length == 0 || end == "0" || string.CompareOrdinal(d.Time.Substring(0, 8), end) <= 0)))
                    .Select(d => new object[] { d.No, d.Market, d.Account, d.StockCode, ProductOf(d.StockCode).Name, d.Bs, d.Amount, d.Price, d.Status, d.Cancelled ? "1" : "0", d.Time.Substring(0, 8), d.Time.Substring(8), d.Bs == "0" ? "买" : "卖" }).ToArray());
        }
    }
}
