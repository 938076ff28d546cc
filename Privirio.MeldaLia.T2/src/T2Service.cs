/*
 * Builds request messages for the exchange's T2 bus and turns the result tables it returns into
 * values the screens can use. Order submission and cancellation are sent synchronously and report
 * success through a bool plus an out or ref text. The Query methods only dispatch an asynchronous
 * request and hand the caller's callback to SendT2Msg, so their bool says only whether dispatch
 * raised no exception. The Deal methods and RecordListDt take a returned table, decode the
 * byte_buffer cell of its first row into the real result set, and reshape it. Account names pass
 * through getTradeUserAccount before some requests. Prices are multiplied by priceRat1 on the way
 * out and divided by 100 when results are formatted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using COM.Model;
using HSUCF.Communication;
using HSUCF.WPF.Core;
using COM.T2;
using System.Runtime.CompilerServices;
using COM.XmlOperate;

namespace Privirio.MeldaLia.T2
{
    /// <summary>
    /// Has no fields of its own; every method reads shared login and connection state from
    /// GlobalData, UcfContext and LocalData, so GlobalData.CurrentUser must be set before calling
    /// any method that reads it.
    /// </summary>
    public static class T2Service
    {
        ///委托交易
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SubmitEntrust(EntrustModel entrstInfo, out string result, out string entrustNO)
        {
            // Sends one arbitrage order synchronously and reports three outcomes. A bus exception
            // puts its ErrorInfo into result. A reply row with a position_str other than
            // ZERO_INT_STR counts as success. Anything else fails. result is assigned on every
            // path, and entrustNO carries the order number only on success and an empty string
            // otherwise.
            bool isSucceed = false;
            string msgError = "";
            string msgSuccess = "";
            // The new instance filled here is what gets completed and published on success, so
            // subscribers never receive the caller's entrstInfo object itself.
            EntrustModel entrust = new COM.Model.EntrustModel();
            COM.T2.TradeHelper.CopyEntrustInfo(entrstInfo, entrust);
            int functionSubmitEntrust = COM.T2.T2FunctionID.ArbitrageEntrust;
            // The resolved account is both sent as USERID and written back onto the published
            // model, so subscribers see the same account the exchange received.
            string userTradeAccount = getTradeUserAccount(entrust.UserTradeAccount);
            // Field names and the value list below are positional: the Nth value belongs to the
            // Nth field, and both lists hold 23 entries. Adding, removing or moving a field needs
            // the matching change at the same index in lstValue.
            List<string> lstFields = new List<string> { 
            COM.T2.TradeHelper.Constant.FUNCTION,
            COM.T2.TradeHelper.Constant.USERID,
            COM.T2.TradeHelper.Constant.BRANCHNO,
            COM.T2.TradeHelper.Constant.StockCode,
            "stock_code_1",
            COM.T2.TradeHelper.Constant.EntrustTS,
            COM.T2.TradeHelper.Constant.ENTRUST_BS,
            COM.T2.TradeHelper.Constant.ENTRUST_PROP,
            COM.T2.TradeHelper.Constant.EntrustPrice,
            COM.T2.TradeHelper.Constant.EntrustAmount,
            COM.T2.TradeHelper.Constant.REQUEST_NUM,
            COM.T2.TradeHelper.Constant.CLOSEORDER,
            COM.T2.TradeHelper.Constant.ADDR,
            COM.T2.TradeHelper.Constant.MAC,
            COM.T2.TradeHelper.Constant.BRIGHT,
            COM.T2.TradeHelper.Constant.BDESC,
            COM.T2.TradeHelper.Constant.HLEVEL,
            COM.T2.TradeHelper.Constant.LEVEL,
            COM.T2.TradeHelper.Constant.HDELIVERY_PLACE,
            COM.T2.TradeHelper.Constant.DELIVERY_PLACE,
            COM.T2.TradeHelper.Constant.HWAREHOUSE,
            COM.T2.TradeHelper.Constant.WAREHOUSE,
            COM.T2.TradeHelper.Constant.ENTRUST_STYLE
             };

            List<object> lstValue = new List<object>();
            lstValue.Add(GlobalData.CurrentUser.RootUserAccount);
            lstValue.Add(userTradeAccount);
            lstValue.Add("");
            lstValue.Add(entrust.StockCode);
            lstValue.Add(entrust.StockCodeFar);
            lstValue.Add(entrust.EntrustTS);
            lstValue.Add(entrust.EntrustBS);
            lstValue.Add(entrust.EntrustPro);
            // Only the price is scaled, by LocalData.priceRat1; codes, amounts and flags are sent
            // exactly as they sit on the copy.
            lstValue.Add(Privirio.MeldaLia.Common.LocalData.priceRat1 * entrust.EntrustPrice);
            lstValue.Add(entrust.EntrustAmount);
            lstValue.Add("localEntrustNO");
            lstValue.Add(entrust.CloseOrder);
            lstValue.Add(GlobalData.IpAddress);
            lstValue.Add(GlobalData.MacAddress);
            // Brand, level, delivery place and warehouse are each sent twice, filling a pair of
            // adjacent fields with the same value.
            lstValue.Add(entrust.Brand);
            lstValue.Add(entrust.Brand);
            lstValue.Add(entrust.Level);
            lstValue.Add(entrust.Level);
            lstValue.Add(entrust.DliveryPlace);
            lstValue.Add(entrust.DliveryPlace);
            lstValue.Add(entrust.Warehouse);
            lstValue.Add(entrust.Warehouse);
            // EntrustStyle is read from the caller's entrstInfo rather than from the copy, so it
            // reaches the request whether or not CopyEntrustInfo carries it over.
            lstValue.Add(entrstInfo.EntrustStyle); //委托类型 0-指令 1-条件单2-存量

            string servName = "TRADECOMMIT";

            T2Exception excT2 = null;
            // A bus failure is reported through excT2, which is checked first; the reply table is
            // read only when excT2 is still null.
            DataTable sendResult = SendT2Msg.SyncSendT2(functionSubmitEntrust, lstFields, lstValue, servName, ref excT2, true, null, 10000);
            string strError = string.Empty;
            if (null != excT2)
            {
                strError = excT2.ErrorInfo;
                isSucceed = false;
                result = strError;
                UcfContext.LogError(strError);
            }
            else if (null != sendResult && sendResult.Rows.Count > 0)
            {
                DataRow dataRow = sendResult.Rows[0];
                string entrustTime = "";
                // Success needs a position_str column whose text differs from
                // PrivirioConfig.ZERO_INT_STR; a missing column and a zero number both fall to the
                // failure branch. For example, position_str 1057 yields result 报单编号：1057 and
                // entrustNO 1057.
                if (dataRow.Table.Columns.Contains("position_str") && dataRow["position_str"].ToString() != COM.Model.PrivirioConfig.ZERO_INT_STR)
                {
                    // reserve_1 supplies the order time through FormatterHelper.DealTime; when the
                    // column is absent or empty, EntrustTime is published as an empty string.
                    if (dataRow.Table.Columns.Contains("reserve_1") && dataRow["reserve_1"].ToString() != "")
                    {
                        entrustTime = FormatterHelper.DealTime(dataRow["reserve_1"].ToString());
                    }
                    result = "报单编号：" + dataRow["position_str"];
                    string tmpEntrustNo = dataRow["position_str"].ToString();
                    msgSuccess = tmpEntrustNo;
                    isSucceed = true;
                    entrust.UserTradeAccount = userTradeAccount;
                    entrust.EntrustNo = tmpEntrustNo;
                    entrust.EntrustTime = entrustTime;
                    // The copy, now holding the resolved account, order number and time, is
                    // published to EventAggregator subscribers before the method returns true.
                    UcfContext.EventAggregator.Publish<EntrustModel>(entrust);
                    UcfContext.LogError("提交委托成功：" + result.ToString() + "委托编号：" + msgSuccess);
                }
                else
                {
                    msgError = "提交委托失败";
                    result = msgError;
                    isSucceed = false;
                    UcfContext.LogError(msgError);
                }
            }
            else
            {
                // No exception and no rows: result takes the shared T2ReturnNull text and
                // isSucceed stays false.
                result = COM.Model.PrivirioConfig.T2ReturnNull;
            }
            entrustNO = msgSuccess;
            return isSucceed;
        }

        ///处理列表
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable DealAccountListDt(DataTable dt)
        {
            // Returns null for a null or empty reply. Otherwise it decodes the byte_buffer cell of
            // the first row into a table, and returns an empty new DataTable when decoding yields
            // null or no rows. Only row 0 is decoded, so any later rows of dt are ignored.
            DataTable resDt = new DataTable();
            if (null == dt || dt.Rows.Count == 0)
            {
                return null;
            }
            DataTable accountDt = COM.T2.T2Operate.GetDtFromByteArray(dt.Rows[0]["byte_buffer"]);
            if (null != accountDt && accountDt.Rows.Count > 0)
            {
                resDt = accountDt;
            }
            return resDt;
        }
        /// <summary>
        /// 获取交易账号
        /// </summary>
        /// <param name="tradeUserAccount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getTradeUserAccount(string tradeUserAccount)
        {
            // Normalises an account name to the form sent to the exchange. Null or empty input
            // becomes CurrentUser.Account. A name found in LstTradeAccout, equal to the root
            // account, or already containing it is kept. Any other name gets the root account
            // prefixed. With root 8001, input 23 becomes 800123, while 800123 and a listed account
            // stay as given.
            string tradeAccount = tradeUserAccount;
            try
            {
                if (string.IsNullOrEmpty(tradeUserAccount))
                {
                    tradeAccount = GlobalData.CurrentUser.Account;
                }
                else
                {
                    bool isTradeAccount = false;
                    if (GlobalData.LstTradeAccout == null)
                    {
                        isTradeAccount = false;
                    }
                    else
                    {
                        foreach (var tAcccount in GlobalData.LstTradeAccout)
                        {
                            // The match is exact and case-sensitive; a null LstTradeAccout simply
                            // leaves isTradeAccount false.
                            if (tAcccount.Account.Equals(tradeAccount))
                            {
                                isTradeAccount = true;
                                break;
                            }
                        }
                    }
                    if (!isTradeAccount)
                    {
                        string rootAccount = GlobalData.CurrentUser.RootUserAccount;
                        if (tradeAccount == rootAccount)
                        {
                            return tradeAccount;
                        }
                        // Contains looks anywhere in the string, not only at the start, so with
                        // root 8001 a name such as 188001 is also returned unchanged.
                        if (tradeAccount.Contains(rootAccount))
                        {
                            return tradeAccount;
                        }
                        // Prefixing happens only here and only after both checks above fail, so a
                        // name that already holds the root account is never prefixed a second
                        // time.
                        tradeAccount = GlobalData.CurrentUser.RootUserAccount + tradeAccount;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the method logs and falls through to return tradeAccount, which
                // at that point is always the input as given, because every statement that
                // reassigns it comes after the last one in its branch that can throw.
                UcfContext.LogError("获取交易账号：" + ex.Message);
            }
            return tradeAccount;
        }

        /// <summary>
        /// 查询易损耗数量和交收额度
        /// </summary>
        /// <param name="stockCode"></param>
        /// <param name="tradeUserAccount"></param>
        /// <param name="tradeAccount"></param>
        /// <param name="callback"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryEnabledAmount(string stockCode, string tradeUserAccount, string tradeAccount, string entrustBs, decimal price, OnReceivedDataTableDelegate callback)
        {
            // Follows the pattern shared by every Query method. It returns false at once when
            // UcfContext.T2 is not connected. Otherwise it builds parallel field and value lists,
            // dispatches them with SendT2Msg.AsyncSendT2, and leaves the reply to callback. true
            // means only that dispatch raised no exception; the data, or any failure the exchange
            // reports, arrives later through the callback.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.EnabledAmount;
                string userTradeAccount = getTradeUserAccount(tradeUserAccount);
                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.FUNCTION,
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.StockCode,
                    TradeHelper.Constant.BRANCHNO,
                    TradeHelper.Constant.ENTRUST_BS,
                    TradeHelper.Constant.EntrustPrice
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.CurrentUser.RootUserAccount);
                lstValue.Add(userTradeAccount);
                lstValue.Add(stockCode);
                lstValue.Add("");
                lstValue.Add(entrustBs);
                // The price is scaled by LocalData.priceRat1 exactly as in SubmitEntrust, so both
                // requests send prices the same way.
                lstValue.Add(Privirio.MeldaLia.Common.LocalData.priceRat1 * price);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "GETENABLEAMOUNT");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    // Release runs whether dispatch succeeded or threw, so the message taken from
                    // UcfContext.T2 above is always handed back.
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

        /// <summary>
        /// 最大交易额度
        /// </summary>
        /// <param name="stockCode"></param>
        /// <param name="stockCodeFar"></param>
        /// <param name="tradeUserAccount"></param>
        /// <param name="tradeAccount"></param>
        /// <param name="entrustBs"></param>
        /// <param name="price"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryArbitrageEnabledAmount(string stockCode, string stockCodeFar, string tradeUserAccount, string tradeAccount, string entrustBs, decimal price, OnReceivedDataTableDelegate callback)
        {
            // Same dispatch as QueryEnabledAmount but for a pair of contracts: stockCode goes in
            // StockCode and stockCodeFar in stock_code_1, matching how SubmitEntrust fills those
            // two fields, and no price is sent.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.ArbEnabledAmount;
                string userTradeAccount = getTradeUserAccount(tradeUserAccount);
                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.FUNCTION,
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.StockCode,
                    TradeHelper.Constant.BRANCHNO,
                    TradeHelper.Constant.ENTRUST_BS,
                    "stock_code_1"
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.CurrentUser.RootUserAccount);
                lstValue.Add(userTradeAccount);
                lstValue.Add(stockCode);
                lstValue.Add("");
                lstValue.Add(entrustBs);
                lstValue.Add(stockCodeFar);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "GETARBAMOUNT");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

        /// <summary>
        /// 查询套利价差
        /// </summary>
        /// <param name="stockCode"></param>
        /// <param name="goodType"></param>
        /// <param name="tradeAccount"></param>
        /// <param name="marketId"></param>
        /// <param name="callback"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryArbitragePrice(string stockCode, string goodType, string tradeAccount, string marketId, OnReceivedDataTableDelegate callback)
        {
            // Unlike the account-bound queries, this request carries no user or account field; it
            // is keyed by market, contract code and goodType only.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.ArbitragePriceQuery;

                //固定格式
                List<string> lstFields = new List<string>
                {
                   "occur_area_flag",
                   TradeHelper.Constant.StockCode,
                   "Position_str",
                   TradeHelper.Constant.ENTRUST_BS
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(marketId);
                lstValue.Add(stockCode);
                lstValue.Add(goodType);
                lstValue.Add(marketId);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYARBPRICE");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }
        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="stockCode"></param>
        /// <param name="tradeUserId"></param>
        /// <param name="tradeAccount"></param>
        /// <param name="actionIn"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryStockInfo(string stockCode, string tradeUserId, string tradeAccount, int actionIn, OnReceivedDataTableDelegate callback)
        {
            // tradeUserId is sent as given and not passed through getTradeUserAccount, so the
            // caller must supply the form the exchange expects; actionIn is forwarded unchanged as
            // the ACTIONIN field.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.StockInfoQuery;

                List<string> fields = new List<string>() { TradeHelper.Constant.USERID, TradeHelper.Constant.StockCode, TradeHelper.Constant.BRANCHNO, TradeHelper.Constant.ACTIONIN };
                List<object> values = new List<object>() { tradeUserId, stockCode, "", actionIn };

                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, fields, values, callback, "QUERYSTOCKINFO");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

        /// <summary>
        /// 处理币种列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DealBanlaceListDt(DataTable dt)
        {
            // Reads only the first row. When occur_area_flag is O, PrinCurrentBalance is divided
            // by 100 and formatted with PRICE_FORMAT_STR, so 123456 becomes 1234.56 in value. A
            // missing flag column, any other flag, or an empty table gives ZERO_INT_STR. A
            // non-numeric balance makes Decimal.Parse throw, and that is not caught here.
            string resDt = "";
            if (null == dt || dt.Rows.Count == 0)
            {
                return PrivirioConfig.ZERO_INT_STR;
            }
            DataRow dr = dt.Rows[0];
            if (dr.Table.Columns.Contains("occur_area_flag") && dr["occur_area_flag"].ToString() == "O")
            {
                resDt = (Decimal.Parse(dr["PrinCurrentBalance"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
            }
            else
            {
                resDt = PrivirioConfig.ZERO_INT_STR;
            }
            return resDt;
        }

        /// <summary>
        /// 处理账户余额查询列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DealBalanceDt(DataTable dt)
        {
            // Same rule as DealBanlaceListDt but reads enable_bail instead of PrinCurrentBalance.
            // For example, enable_bail 500000 with flag O gives 5000 in value before formatting; a
            // missing enable_bail column throws.
            string resDt = "";
            if (null == dt || dt.Rows.Count == 0)
            {
                return PrivirioConfig.ZERO_INT_STR;
            }
            DataRow dr = dt.Rows[0];
            if (dr.Table.Columns.Contains("occur_area_flag") && dr["occur_area_flag"].ToString() == "O")
            {
                resDt = (Decimal.Parse(dr["enable_bail"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
            }
            else
            {
                resDt = PrivirioConfig.ZERO_INT_STR;
            }
            return resDt;
        }

        /// <summary>
        /// 处理资金账号查询列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> DealFundAccountListDt(DataTable dt)
        {
            // Returns null when the reply is null or empty. Otherwise it returns a list, possibly
            // empty, holding str_field9 of every decoded row in row order, duplicates included.
            List<string> lstAccount = new List<string>();
            if (null == dt || dt.Rows.Count == 0)
            {
                return null;
            }
            DataTable accountDt = COM.T2.T2Operate.GetDtFromByteArray(dt.Rows[0]["byte_buffer"]);
            if (null != accountDt && accountDt.Rows.Count > 0)
            {
                foreach (DataRow dr in accountDt.Rows)
                {
                    lstAccount.Add(dr["str_field9"].ToString());
                }
            }
            return lstAccount;
        }
        //通过组合条件查询合约代码信息
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable DealItemsListDt(DataTable dt)
        {
            // Decodes the first row's byte_buffer like DealAccountListDt and keeps the same return
            // rules: null for no reply, an empty table when nothing decodes.
            DataTable resDt = new DataTable();
            if (null == dt || dt.Rows.Count == 0)
            {
                return null;
            }
            DataTable accountDt = COM.T2.T2Operate.GetDtFromByteArray(dt.Rows[0]["byte_buffer"]);
            if (null != accountDt && accountDt.Rows.Count > 0)
            {
                resDt = accountDt;
            }
            return resDt;
        }
        /// <summary>
        /// 查询资金账户信息
        /// </summary>
        /// <param name="dt">数据</param>
        /// <returns>string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DealFundAccountBanlace(DataTable dt)
        {
            // Every decoded row overwrites resBanlance, so the balance of the last row is what
            // gets returned. Null comes back for no reply and an empty string when the decoded
            // table is empty. Each PrinCurrentBalance is divided by 100 before formatting, as in
            // DealBanlaceListDt, but no occur_area_flag check is made.
            string resBanlance = "";
            if (null == dt || dt.Rows.Count == 0)
            {
                return null;
            }
            DataTable accountDt = COM.T2.T2Operate.GetDtFromByteArray(dt.Rows[0]["byte_buffer"]);
            if (null != accountDt && accountDt.Rows.Count > 0)
            {
                foreach (object dr in accountDt.Rows)
                {
                    resBanlance = (Decimal.Parse(((DataRow)dr)["PrinCurrentBalance"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
                }
            }
            return resBanlance;
        }
        //通用查询(持仓、套利明细等)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable RecordListDt(int funId, DataTable dt)
        {
            // Decodes the first row's byte_buffer and then adds or fills display columns according
            // to funId. Each branch below is a separate if rather than else-if, and a funId
            // matching none of them returns the decoded table unchanged. Null comes back for no
            // reply and an empty table when nothing decodes.
            DataTable resDt = new DataTable();
            if (null == dt || dt.Rows.Count == 0)
            {
                return null;
            }
            DataTable accountDt = COM.T2.T2Operate.GetDtFromByteArray(dt.Rows[0]["byte_buffer"]);
            if (null != accountDt && accountDt.Rows.Count > 0)
            {
                //成交汇总查询
                if (funId == T2FunctionID.ArbitrageDealSummaryQuery || funId == T2FunctionID.ArbitrageDealQuery)
                {
                    // Columns.Add throws DuplicateNameException if the decoded table already has a
                    // price_str column.
                    DataColumn newPriceStr = new DataColumn("price_str", typeof(string));
                    accountDt.Columns.Add(newPriceStr);

                    for (int i = 0; i < accountDt.Rows.Count; i++)
                    {
                        // Each price is divided by 100 and formatted; an empty cell becomes the
                        // literal 0 with no formatting. With price 350050 and price_1 349800,
                        // price_str holds 3500.50 and 3498.00 in value, as formatted by
                        // PRICE_FORMAT_STR, joined by a vertical bar.
                        string price1 = string.IsNullOrEmpty(accountDt.Rows[i]["price"].ToString()) ? "0" : (Decimal.Parse(accountDt.Rows[i]["price"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
                        string price2 = string.IsNullOrEmpty(accountDt.Rows[i]["price_1"].ToString()) ? "0" : (Decimal.Parse(accountDt.Rows[i]["price_1"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
                        accountDt.Rows[i]["price_str"] = price1 + "|" + price2;
                    }
                }
                //成交明细查询
                if (funId == T2FunctionID.ArbitrageDealDetailQuery)
                {
                    // This branch writes to pricestr and stockcodestr without adding them, so the
                    // decoded table must already carry both columns; setting a column that does
                    // not exist throws ArgumentException.
                    for (int i = 0; i < accountDt.Rows.Count; i++)
                    {
                        string price1 = string.IsNullOrEmpty(accountDt.Rows[i]["price"].ToString()) ? "0" : (Decimal.Parse(accountDt.Rows[i]["price"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
                        string price2 = string.IsNullOrEmpty(accountDt.Rows[i]["price_1"].ToString()) ? "0" : (Decimal.Parse(accountDt.Rows[i]["price_1"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
                        accountDt.Rows[i]["pricestr"] = price1 + "|" + price2;

                        // stockcodestr joins the two leg codes, stock_code first and stock_code_1
                        // second, with a vertical bar; empty codes are joined as they are.
                        string stockcode1 = accountDt.Rows[i]["stock_code"].ToString();
                        string stockcode2 = accountDt.Rows[i]["stock_code_1"].ToString();
                        accountDt.Rows[i]["stockcodestr"] = stockcode1 + "|" + stockcode2;
                    }
                }
                //持仓汇总查询和套利持仓和套利计划
                if (funId == T2FunctionID.ArbitrageHoldSummaryQuery || funId == T2FunctionID.ArbitragePlanSummaryQuery || funId == T2FunctionID.ArbitragePlanDetailQuery)
                {
                    DataColumn newPriceStr = new DataColumn("price_str", typeof(string));
                    accountDt.Columns.Add(newPriceStr);

                    for (int i = 0; i < accountDt.Rows.Count; i++)
                    {
                        // Combines price_init and price_init1 with the same empty-to-0 and
                        // divide-by-100 rule as the deal branch, into a price_str column added
                        // just above.
                        string price1 = string.IsNullOrEmpty(accountDt.Rows[i]["price_init"].ToString()) ? "0" : (Decimal.Parse(accountDt.Rows[i]["price_init"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
                        string price2 = string.IsNullOrEmpty(accountDt.Rows[i]["price_init1"].ToString()) ? "0" : (Decimal.Parse(accountDt.Rows[i]["price_init1"].ToString()) / 100.00m).ToString(COM.Model.PrivirioConfig.PRICE_FORMAT_STR);
                        accountDt.Rows[i]["price_str"] = price1 + "|" + price2;
                    }
                }
                //持仓查询和计划查询
                if (funId == T2FunctionID.HoldSummaryQuery || funId == T2FunctionID.PlanSummaryQuery)
                {
                    // all_Qty and all_Available_Qty copy num and out_num into int-typed columns.
                    // Unlike the price branches there is no empty check. An empty or non-integer
                    // num or out_num throws FormatException, and a value beyond Int32 range throws
                    // OverflowException.
                    DataColumn newall_Qty = new DataColumn("all_Qty", typeof(int));
                    DataColumn newall_Available_Qty = new DataColumn("all_Available_Qty", typeof(int));
                    accountDt.Columns.Add(newall_Qty);
                    accountDt.Columns.Add(newall_Available_Qty);

                    for (int i = 0; i < accountDt.Rows.Count; i++)
                    {
                        int inNumAll = Int32.Parse(accountDt.Rows[i]["num"].ToString());
                        int outNumAll = Int32.Parse(accountDt.Rows[i]["out_num"].ToString());
                        accountDt.Rows[i]["all_Qty"] = inNumAll;
                        accountDt.Rows[i]["all_Available_Qty"] = outNumAll;
                    }
                }
                //公共部分
                resDt = accountDt;
            }
            return resDt;
        }
        //处理对话框中的持仓明细
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable DealRecordListDt(DataTable dt)
        {
            // Same decode and return rules as DealAccountListDt: null for no reply, the decoded
            // table when it has rows, an empty table otherwise.
            DataTable resDt = new DataTable();
            if (null == dt || dt.Rows.Count == 0)
            {
                return null;
            }
            DataTable accountDt = COM.T2.T2Operate.GetDtFromByteArray(dt.Rows[0]["byte_buffer"]);
            if (null != accountDt && accountDt.Rows.Count > 0)
            {
                resDt = accountDt;
            }
            return resDt;
        }
        //查询出入金流水
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable DealTransFlowListDt(DataTable dt)
        {
            // Keeps only rows whose business_car_no equals one of the two codes in the filter.
            // Clone copies the schema without rows and ImportRow copies each match, so when
            // nothing matches the result is an empty table that still has every column. Null is
            // returned for no reply.
            DataTable resDt = new DataTable();
            if (null == dt || dt.Rows.Count == 0)
            {
                return null;
            }
            DataTable accountDt = COM.T2.T2Operate.GetDtFromByteArray(dt.Rows[0]["byte_buffer"]);
            if (null != accountDt && accountDt.Rows.Count > 0)
            {
                DataRow[] drAllCollection = accountDt.Select(" (business_car_no = '1020' or business_car_no = '2030') ");
                DataTable tbFilt = accountDt.Clone();
                foreach (DataRow rowFilt in drAllCollection)
                {
                    tbFilt.ImportRow(rowFilt);
                }
                resDt = tbFilt;
            }
            return resDt;
        }
        //撤销
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CancelArbEntrust(COM.T2.IGetClassField getter, ref string result)
        {
            // Sends the cancel synchronously, with request fields supplied by getter through
            // SyncSendT2Adapter. A bus exception puts ErrorInfo in result. A reply whose error_no
            // differs from ZERO_INT_STR fails with error_info. A reply with zero, or with no
            // error_no column, counts as success. For example, error_no 0 with position_str 1057
            // gives 撤单成功,报单编号：1057.
            T2Exception excT2 = null;
            bool isSucceed = false;
            DataTable sendResult = SendT2Msg.SyncSendT2Adapter(COM.T2.T2FunctionID.ArbitrageEntrustCancel, "CANCELARB", getter, ref excT2, true);
            if (null != excT2)
            {
                result = excT2.ErrorInfo;
            }
            else if (null != sendResult && sendResult.Rows.Count >= 1)
            {
                DataRow dataRow = sendResult.Rows[0];
                if (dataRow.Table.Columns.Contains("error_no") && dataRow["error_no"].ToString() != COM.Model.PrivirioConfig.ZERO_INT_STR)
                {
                    result = string.Format("{0}失败," + "错误信息：" + "{1}", "撤单", dataRow["error_info"].ToString());
                }
                else
                {
                    result = string.Format("{0}成功," + "{1}" + "{2}", "撤单", "报单编号：", dataRow["position_str"].ToString());
                    isSucceed = true;
                }
            }
            else
            {
                result = COM.Model.PrivirioConfig.T2ReturnNull;
            }
            return isSucceed;
        }
        //拆分卖出
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryAbrSplitDetail(string entrustBS, uint requestNum, string stockcode, int positonint, OnReceivedDataTableDelegate callback)
        {
            // Sends the paged form of function 305643 under tag QUERYSPLITDETAIL, with paging and
            // direction values after the account. QueryAbrSplitDetailSummery sends the same
            // function id with only the account and a 1 in the OFFset slot.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = 305643;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.BRANCHNO,
                    TradeHelper.Constant.OFFset,//从库存明细查找哪里行开始 
                    TradeHelper.Constant.LENGTH,//从库存明细查找几行
                    TradeHelper.Constant.PositionStr,
                    TradeHelper.Constant.ENTRUST_BS,
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.CurrentUser.Account);
                lstValue.Add(0);
                lstValue.Add(positonint);
                lstValue.Add(requestNum);
                lstValue.Add(entrustBS);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYSPLITDETAIL");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }
        //库存明细信息查询
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryAbrSplitDetailSummery(string stockcode, OnReceivedDataTableDelegate callback)
        {
            // Shares function id 305643 with QueryAbrSplitDetail. It differs in sending 1 rather
            // than 0 in the OFFset slot, in carrying only the account besides that, and in its tag
            // QUERYSPLITDETAILNUM.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = 305643;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.BRANCHNO,
                    TradeHelper.Constant.OFFset,//从库存明细查找哪里行开始 
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.CurrentUser.Account);
                lstValue.Add(1);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYSPLITDETAILNUM");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

        //异地调货成交
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryAbrDealDetail(string entrustBS, uint requestNum, string stockcode, int positonint, OnReceivedDataTableDelegate callback)
        {
            // Paged form of function 307064. The first entry of GlobalData.LoginMarkets fills
            // USERID and CurrentUser.UserID fills KhCode. That index is read outside the try
            // block, so an empty LoginMarkets list throws to the caller instead of returning
            // false. OCCUR_AREA_FLAG is the string 0, followed by positonint and requestNum in the
            // offset and length slots.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = 307064;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.OFFset,//从库存明细查找哪里行开始 
                    TradeHelper.Constant.LENGTH,//从库存明细查找几行
                    TradeHelper.Constant.ENTRUST_BS,
                    TradeHelper.Constant.StockCode,
                    TradeHelper.Constant.KhCode
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.LoginMarkets[0].MarketID);
                lstValue.Add("0");
                lstValue.Add(positonint);
                lstValue.Add(requestNum);
                lstValue.Add(entrustBS);
                lstValue.Add(stockcode);
                lstValue.Add(GlobalData.CurrentUser.UserID);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYDEALDETAIL");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }
        //异地调货成交信息查询
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryAbrDealDetailSummery(string stockcode, OnReceivedDataTableDelegate callback)
        {
            // Summary partner of QueryAbrDealDetail on the same function id. OCCUR_AREA_FLAG is 1
            // instead of 0, there are no offset, length or direction fields, and the tag ends in
            // NUM. It indexes LoginMarkets[0] outside the try block in the same way.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = 307064;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.StockCode,
                    TradeHelper.Constant.KhCode
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.LoginMarkets[0].MarketID);
                lstValue.Add("1");
                lstValue.Add(stockcode);
                lstValue.Add(GlobalData.CurrentUser.UserID);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYDEALDETAILNUM");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }
        //库存计划查询 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryAbrPlanDetail(string entrustBS, uint requestNum, string stockcode, int positonint, OnReceivedDataTableDelegate callback)
        {
            // Builds the same request shape as QueryAbrDealDetail, including OCCUR_AREA_FLAG 0 and
            // the QUERYDEALDETAIL tag, but against function id 307070. It needs a non-empty
            // LoginMarkets list in the same way.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = 307070;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.OFFset,//从库存明细查找哪里行开始 
                    TradeHelper.Constant.LENGTH,//从库存明细查找几行
                    TradeHelper.Constant.ENTRUST_BS,
                    TradeHelper.Constant.StockCode,
                    TradeHelper.Constant.KhCode
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.LoginMarkets[0].MarketID);
                lstValue.Add("0");
                lstValue.Add(positonint);
                lstValue.Add(requestNum);
                lstValue.Add(entrustBS);
                lstValue.Add(stockcode);
                lstValue.Add(GlobalData.CurrentUser.UserID);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYDEALDETAIL");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

        /// <summary>
        /// Summary partner of QueryAbrPlanDetail on function id 307070, built like
        /// QueryAbrDealDetailSummery: first market, flag 1, contract code and user id, sent under
        /// tag QUERYDEALDETAILNUM.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryAbrPlaDetailSummery(string stockcode, OnReceivedDataTableDelegate callback)
        {
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = 307070;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.StockCode,
                    TradeHelper.Constant.KhCode
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.LoginMarkets[0].MarketID);
                lstValue.Add("1");
                lstValue.Add(stockcode);
                lstValue.Add(GlobalData.CurrentUser.UserID);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYDEALDETAILNUM");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }
        //交易所查询成交记录 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryDealDetail(string entrustBS, uint requestNum, string stockcode, int positonint, OnReceivedDataTableDelegate callback)
        {
            // Unlike the 307064 and 307070 requests, this one puts CurrentUser.Account in
            // BRANCHNO, sends no KhCode, and passes the area flag as the integer 0 rather than the
            // string "0". It reads no LoginMarkets entry.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.IDQueryDeal;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.BRANCHNO,
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.OFFset,//从库存明细查找哪里行开始 
                    TradeHelper.Constant.LENGTH,//从库存明细查找几行
                    TradeHelper.Constant.ENTRUST_BS,
                    TradeHelper.Constant.StockCode
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.CurrentUser.Account);
                lstValue.Add(0);
                lstValue.Add(positonint);
                lstValue.Add(requestNum);
                lstValue.Add(entrustBS);
                lstValue.Add(stockcode);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYDEALDETAIL");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }
        //交易所查询成交信息记录 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryDealDetailSummery(string stockcode, OnReceivedDataTableDelegate callback)
        {
            // Summary partner of QueryDealDetail on function id 305634. It sends flag 1 as an
            // integer and the contract code, with no paging or direction fields, under tag
            // QUERYDEALDETAILNUM.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.IDQueryDeal;

                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.BRANCHNO,
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.StockCode,
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(GlobalData.CurrentUser.Account);
                lstValue.Add(1);
                lstValue.Add(stockcode);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYDEALDETAILNUM");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

        /// <summary>
        /// Paged holding request on function 307067. Unlike the other market-keyed queries, it
        /// tolerates an empty LoginMarkets list: USERID is then sent as an empty string instead of
        /// throwing. useraccount goes into ACCOUNTID as given, without passing through
        /// getTradeUserAccount.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        //查询持仓
        public static bool QueryHoldDetail(string entrustBS, string useraccount, uint requestNum, string stockcode, int positonint, OnReceivedDataTableDelegate callback)
        {
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.IDQueryHoldDetailed;

                string branchid = "";
                if (GlobalData.LoginMarkets.Count > 0)
                {
                    branchid = GlobalData.LoginMarkets[0].MarketID;
                }
                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.ACCOUNTID,
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.OFFset,//从库存明细查找哪里行开始 
                    TradeHelper.Constant.LENGTH,//从库存明细查找几行
                    TradeHelper.Constant.ENTRUST_BS,
                    TradeHelper.Constant.StockCode,
                    TradeHelper.Constant.KhCode
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(branchid);
                lstValue.Add(useraccount);
                lstValue.Add("0");
                lstValue.Add(positonint);
                lstValue.Add(requestNum);
                lstValue.Add(entrustBS);
                lstValue.Add(stockcode);
                lstValue.Add(GlobalData.CurrentUser.UserID);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYHOLDDETAIL");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }
        //查询持仓
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueryHoldDetailSummery(string useraccount, string stockcode, OnReceivedDataTableDelegate callback)
        {
            // Summary partner of QueryHoldDetail on function 307067, sent under tag
            // QUERYHOLDDETAILNUM, with the same guard on an empty LoginMarkets list. Its field
            // list is ordered differently from QueryHoldDetail's, so any value added here must
            // follow this list's own order.
            bool isCorrect = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage msgIn = null;
                int functionid = T2FuncConts.IDQueryHoldDetailed;

                string branchid = "";
                if (GlobalData.LoginMarkets.Count > 0)
                {
                    branchid = GlobalData.LoginMarkets[0].MarketID;
                }
                List<string> lstFields = new List<string>
                {
                    TradeHelper.Constant.BRANCHNO,
                    TradeHelper.Constant.OFFset,//从库存明细查找哪里行开始  
                    TradeHelper.Constant.OCCUR_AREA_FLAG,
                    TradeHelper.Constant.USERID,
                    TradeHelper.Constant.StockCode
                };
                List<object> lstValue = new List<object>();
                lstValue.Add(useraccount);
                lstValue.Add("1");
                lstValue.Add(branchid);
                lstValue.Add(GlobalData.CurrentUser.UserID);
                lstValue.Add(stockcode);
                try
                {
                    msgIn = UcfContext.T2.GetT2Esbmsg(functionid, -1, -1, -1, -1);
                    msgIn.SystemNo = 2;
                    SendT2Msg.AsyncSendT2(functionid, lstFields, lstValue, callback, "QUERYHOLDDETAILNUM");
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    isCorrect = false;
                }
                finally
                {
                    UcfContext.T2.ReleaseT2Esbmsg(msgIn);
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

    }
}
