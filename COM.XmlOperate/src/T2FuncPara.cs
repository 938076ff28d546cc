/*
 * Loads a table of back-end function IDs and their parameter fields from an XML document obtained
 * through DESCryptoService.GetDocument, then serves lookups from it. ReadT2Para must run first. It
 * fills the private tree m_Dict, mapping each Function's ID to its ordered Field list, and copies
 * the ID of each recognized Function Name into the public static field of that name. GetT2Para and
 * GetT2ParaList read m_Dict by ID, falling back to an empty list or null when nothing was loaded
 * or the lookup fails. GetT2FunctionID folds IDs of a million or more back below a million. All
 * state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;


namespace COM.XmlOperate
{
    /// <summary>
    /// Everything here is static, so the class acts as one process-wide registry. None of its
    /// lookups return data until ReadT2Para has been called.
    /// </summary>
    public class T2FuncPara
    {
        /// <summary>
        /// Each of these int fields receives the Value of the Function element whose Name equals
        /// the field name. A name not found in the file keeps the default 0, so a 0 here means that
        /// name was never read.
        /// </summary>
        public static int QueryHangList;
        public static int HangTrade;
        public static int QueryWhreceiptToStockAmount;
        public static int QueryInfo;
        public static int FinanceMatchCancel;
        public static int QueryFinance;
        public static int SaveFinanceOrder;
        public static int FinanceMatch;
        public static int FinanceEvaluate;
        public static int SubmitApply;
        public static int QueryCanApply;
        public static int QueryGoodInfo;
        public static int GetMaxEntrust;
        public static int SubmitApplyCancel;
        public static int SubmitCancel;
        public static int SubmitIntime;
        public static int SubmitEntrustFs;
        public static int SubmitEntrust;
        public static int SubmitDeliver;
        public static int QueryLuck;
        public static int QueryMatch;
        public static int SubmitRation;
        public static int QueryArbitrageOrder;
        public static int HangQueryTodayDeal;
        public static int QueryTodayDeal;
        public static int QueryTodayOrder;
        public static int QueryConfirmAddition;
        public static int QueryDelivery;
        public static int QueryCancelApply;
        public static int QueryCancelOrder;
        public static int QueryAsset;
        public static int QueryHold;
        public static int QueryReceipt;
        public static int GetBizRole;
        public static int GetNotice;
        public static int GetMarketInfo;
        public static int GetNoticeInfoByCode;
        public static int GetNoticeInfoList;
        public static int QueryOperatorList;
        public static int Login;
        public static int AssetLogin;
        public static int Exit;
        public static int HeartBeat;
        public static int SubmitTransfer;
        public static int QueryTransfer;
        public static int QueryHistoryTransfer;
        public static int GetFundAccount;
        public static int GetSettlementAccount;
        public static int GetSubsidiaryAccount;
        public static int GetBankAccount;
        public static int BankQuery;
        public static int FundIn;
        public static int FundOut;
        public static int WithdrawCash;
        /// <summary>
        /// The field names and their case strings in the switch both carry the spelling Banlace.
        /// The case string must match the Name attribute in the XML exactly, so changing it breaks
        /// the mapping even if the field is renamed too.
        /// </summary>
        public static int FundAccountBanlaceQuery;
        public static int SettlementAccountBanlaceQuery;
        public static int SubsidiaryAccountBanlaceQuery;
        public static int QueryRevoke;
        public static int RevokeOrder;
        public static int ChangePayPwd;
        public static int FundRecordQuery;
        public static int BankFlowQuery;
        public static int HoldQuery;
        public static int HoldDetailQuery;
        public static int LockQuery;
        public static int DeliveryApply;
        public static int DeliveryRevoke;
        public static int TodayDeliveryQuery;
        public static int HisDeliveryQuery;
        public static int LockPosition;
        public static int UnLockPosition;
        public static int BillQuery;
        public static int DealSummaryQuery;
        public static int TransSummaryQuery;
        public static int HoldSummaryQuery;
        public static int PlanSummaryQuery;
        public static int PlanDetailQuery;
        public static int ArbitrageDealQuery;
        public static int ArbitrageDealSummaryQuery;
        public static int ArbitrageDealDetailQuery;
        public static int ArbitrageHoldSummaryQuery;
        public static int ArbitragePlanSummaryQuery;
        public static int ArbitragePlanDetailQuery;
        public static int ArbitrageEntrust;
        public static int ArbitrageEntrustCancel;
        public static int RealTimePosition;
        public static int SettlementProcessQuery;
        public static int SettlementProcessQueryDetail;
        public static int MarketData;
        public static int HoldPositionPortion;
        public static int TradePoundageQuery;



        /// <summary>
        /// id范围[0,1000000)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int GetT2FunctionID(int id)
        {
            // Ids below 1000000, including negative ones, pass through unchanged.
            int t = id;
            if (id >= 1000000)
            {
                // Only the last six decimal digits are kept. For example, 1330001 % 1000000 gives
                // 330001, and 2000005 gives 5.
                t = id % 1000000;
            }
            return t;
        }

        /// <summary>
        /// Maps a function ID to its parameter fields in the order they appear in the XML. It stays
        /// null until ReadT2Para runs, and being non-null is what makes ReadT2Para skip every later
        /// load.
        /// </summary>
        private static LeftLeaningRedBlackTree<int, List<T2ParaModel>> m_Dict;





        /// <summary>
        /// Returns just the Value strings of the function's fields, in file order. A fresh list is
        /// built on every call, so callers may change it without touching m_Dict.
        /// </summary>
        public static List<string> GetT2Para(int id)
        {
            List<string> lst = new List<string>();
            // Before ReadT2Para has run, an empty list is returned rather than null.
            if (m_Dict == null)
            {
                return lst;
            }

            // Any exception from the lookup or the loop is swallowed, including the one a null
            // list for this id raises in foreach. Whatever was gathered so far, normally nothing,
            // is then returned, so callers can't tell an unknown id from a function with no
            // fields.
            try
            {
                List<T2ParaModel> list = m_Dict.GetValueForKey(id);
                foreach (T2ParaModel paraModel in list)
                {
                    lst.Add(paraModel.Value);
                }
            }
            catch
            {

            }
            return lst;
        }

        /// <summary>
        /// Unlike GetT2Para, this returns the full T2ParaModel entries with Name, Value and Source.
        /// It gives null, not an empty list, when nothing is loaded or the lookup throws, so
        /// callers must check for null.
        /// </summary>
        public static List<T2ParaModel> GetT2ParaList(int id)
        {
            List<T2ParaModel> list = null;
            if (m_Dict == null)
            {
                return list;
            }

            try
            {
                list = m_Dict.GetValueForKey(id);
            }
            catch
            {

            }
            return list;
        }

        /// <summary>
        /// Loads the function table from xmlPath, resolved against the process's current working
        /// directory rather than the executable's folder. For example, working directory W and
        /// xmlPath "a.xml" give W\a.xml.
        /// </summary>
        public static void ReadT2Para(string xmlPath)
        {
            // Only the first call does any work. Later calls return at once, even with a different
            // path, so the table can't be reloaded.
            if (m_Dict != null)
            {
                return;
            }

            // The tree is assigned before the document is read. If loading returns null or a later
            // step throws, m_Dict stays empty or partly filled, and every later call still returns
            // early at the guard above.
            m_Dict = new LeftLeaningRedBlackTree<int, List<T2ParaModel>>((a, b) => a.CompareTo(b));

            // GetDocument yields the XmlDocument or null. A null ends the load here with an empty
            // table.
            XmlDocument doc = DESCryptoService.GetDocument(Directory.GetCurrentDirectory() + @"\" + xmlPath);
            if (doc == null)
            {
                return;
            }
            // 以下是一种比较方便，一次获取全部元素的方法  
            foreach (XmlNode node in doc.DocumentElement.GetElementsByTagName("Function"))
            {
                // Name and Value are required. A missing attribute makes the indexer return null
                // so the .Value access throws, and a Value that isn't an integer makes
                // Convert.ToInt32 throw. Either exception escapes this method and stops the load
                // part way.
                string key = node.Attributes["Name"].Value;
                int nFuncID = Convert.ToInt32(node.Attributes["Value"].Value);
                List<T2ParaModel> lst = new List<T2ParaModel>();
                // Fields are also gathered from every descendant depth of this Function, and their
                // order in lst follows the file.
                XmlNodeList xmlNodeList = ((XmlElement)node).GetElementsByTagName("Field");
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    T2ParaModel paraModel = new T2ParaModel();
                    paraModel.Name = xmlNode.Attributes["Name"].Value;
                    paraModel.Value = xmlNode.Attributes["Value"].Value;
                    XmlAttribute xmlAttribute = xmlNode.Attributes["Source"];
                    
                    // A Field without a Source attribute defaults to VSrouce.Class.
                    if (xmlAttribute == null)
                    {
                        paraModel.Source = VSrouce.Class;
                    }
                    else
                    {
                        // Enum.Parse is case-sensitive here and throws ArgumentException for a
                        // name not defined in VSrouce. It also accepts a numeric string.
                        paraModel.Source = (VSrouce)Enum.Parse(typeof(VSrouce), xmlAttribute.Value.ToString());
                    }

                    lst.Add(paraModel);
                }

                // The list is stored under the numeric ID, so every Function, whether or not the
                // switch below names it, becomes reachable by ID.
                m_Dict.Add(nFuncID, lst);

                // Names are compared exactly and case-sensitively. A name with no matching case,
                // since there is no default branch, lands only in m_Dict. If two Functions share a
                // name, the later one's ID overwrites the field.
                switch (key)
                {
                    case "Login":
                        Login = nFuncID;
                        break;
                    case "AssetLogin":
                        AssetLogin = nFuncID;
                        break;
                    case "Exit":
                        Exit = nFuncID;
                        break;
                    case "HeartBeat":
                        HeartBeat = nFuncID;
                        break;
                    case "QueryOperatorList":
                        QueryOperatorList = nFuncID;
                        break;
                    case "GetNoticeInfoList":
                        GetNoticeInfoList = nFuncID;
                        break;
                    case "GetNoticeInfoByCode":
                        GetNoticeInfoByCode = nFuncID;
                        break;
                    case "GetMarketInfo":
                        GetMarketInfo = nFuncID;
                        break;
                    case "GetNotice":
                        GetNotice = nFuncID;
                        break;
                    case "GetBizRole":
                        GetBizRole = nFuncID;
                        break;
                    case "QueryReceipt":
                        QueryReceipt = nFuncID;
                        break;
                    case "QueryHold":
                        QueryHold = nFuncID;
                        break;
                    case "QueryAsset":
                        QueryAsset = nFuncID;
                        break;
                    case "QueryCancelOrder":
                        QueryCancelOrder = nFuncID;
                        break;
                    case "QueryCancelApply":
                        QueryCancelApply = nFuncID;
                        break;
                    case "QueryDelivery":
                        QueryDelivery = nFuncID;
                        break;
                    case "QueryConfirmAddition":
                        QueryConfirmAddition = nFuncID;
                        break;
                    case "QueryTodayOrder":
                        QueryTodayOrder = nFuncID;
                        break;
                    case "QueryTodayDeal":
                        QueryTodayDeal = nFuncID;
                        break;
                    case "HangQueryTodayDeal":
                        HangQueryTodayDeal = nFuncID;
                        break;
                    case "QueryArbitrageOrder":
                        QueryArbitrageOrder = nFuncID;
                        break;
                    case "SubmitRation":
                        SubmitRation = nFuncID;
                        break;
                    case "QueryMatch":
                        QueryMatch = nFuncID;
                        break;
                    case "QueryLuck":
                        QueryLuck = nFuncID;
                        break;
                    case "SubmitDeliver":
                        SubmitDeliver = nFuncID;
                        break;
                    case "SubmitEntrust":
                        SubmitEntrust = nFuncID;
                        break;
                    case "SubmitEntrustFs":
                        SubmitEntrustFs = nFuncID;
                        break;
                    case "SubmitIntime":
                        SubmitIntime = nFuncID;
                        break;
                    case "SubmitCancel":
                        SubmitCancel = nFuncID;
                        break;
                    case "SubmitApplyCancel":
                        SubmitApplyCancel = nFuncID;
                        break;
                    case "GetMaxEntrust":
                        GetMaxEntrust = nFuncID;
                        break;
                    case "QueryCanApply":
                        QueryCanApply = nFuncID;
                        break;
                    case "QueryGoodInfo":
                        QueryGoodInfo = nFuncID;
                        break;
                    case "SubmitApply":
                        SubmitApply = nFuncID;
                        break;
                    case "FinanceEvaluate":
                        FinanceEvaluate = nFuncID;
                        break;
                    case "FinanceMatch":
                        FinanceMatch = nFuncID;
                        break;
                    case "SaveFinanceOrder":
                        SaveFinanceOrder = nFuncID;
                        break;
                    case "QueryFinance":
                        QueryFinance = nFuncID;
                        break;
                    case "FinanceMatchCancel":
                        FinanceMatchCancel = nFuncID;
                        break;
                    case "QueryInfo":
                        QueryInfo = nFuncID;
                        break;
                    case "QueryWhreceiptToStockAmount":
                        QueryWhreceiptToStockAmount = nFuncID;
                        break;
                    case "HangTrade":
                        HangTrade = nFuncID;
                        break;
                    case "QueryHangList":
                        QueryHangList = nFuncID;
                        break;
                    // From here on the cases cover transfers, accounts, bank and fund operations,
                    // positions, deliveries and summaries. The order of cases has no effect, since
                    // each compares one exact string.
                    case "QueryTransfer":
                        QueryTransfer = nFuncID;
                        break;
                    case "SubmitTransfer":
                        SubmitTransfer = nFuncID;
                        break;
                    case "QueryHistoryTransfer":
                        QueryHistoryTransfer = nFuncID;
                        break;
                    case "GetFundAccount":
                        GetFundAccount = nFuncID;
                        break;
                    case "GetSettlementAccount":
                        GetSettlementAccount = nFuncID;
                        break;
                    case "GetSubsidiaryAccount":
                        GetSubsidiaryAccount = nFuncID;
                        break;
                    case "GetBankAccount":
                        GetBankAccount = nFuncID;
                        break;
                    case "FundIn":
                        FundIn = nFuncID;
                        break;
                    case "FundOut":
                        FundOut = nFuncID;
                        break;
                    case "WithdrawCash":
                        WithdrawCash = nFuncID;
                        break;
                    case "FundAccountBanlaceQuery":
                        FundAccountBanlaceQuery = nFuncID;
                        break;
                    case "SettlementAccountBanlaceQuery":
                        SettlementAccountBanlaceQuery = nFuncID;
                        break;
                    case "SubsidiaryAccountBanlaceQuery":
                        SubsidiaryAccountBanlaceQuery = nFuncID;
                        break;
                    case "QueryRevoke":
                        QueryRevoke = nFuncID;
                        break;
                    case "RevokeOrder":
                        RevokeOrder = nFuncID;
                        break;
                    case "BankQuery":
                        BankQuery = nFuncID;
                        break;
                    case "ChangePayPwd":
                        ChangePayPwd = nFuncID;
                        break;
                    case "FundRecordQuery":
                        FundRecordQuery = nFuncID;
                        break;
                    case "BankFlowQuery":
                        BankFlowQuery = nFuncID;
                        break;
                    case "HoldQuery":
                        HoldQuery = nFuncID;
                        break;
                    case "HoldDetailQuery":
                        HoldDetailQuery = nFuncID;
                        break;
                    case "LockQuery":
                        LockQuery = nFuncID;
                        break;
                    case "DeliveryApply":
                        DeliveryApply = nFuncID;
                        break;
                    case "DeliveryRevoke":
                        DeliveryRevoke = nFuncID;
                        break;
                    case "TodayDeliveryQuery":
                        TodayDeliveryQuery = nFuncID;
                        break;
                    case "HisDeliveryQuery":
                        HisDeliveryQuery = nFuncID;
                        break;
                    case "LockPosition":
                        LockPosition = nFuncID;
                        break;
                    case "UnLockPosition":
                        UnLockPosition = nFuncID;
                        break;
                    case "BillQuery":
                        BillQuery = nFuncID;
                        break;
                    case "DealSummaryQuery":
                        DealSummaryQuery = nFuncID;
                        break;
                    case "TransSummaryQuery":
                        TransSummaryQuery = nFuncID;
                        break;
                    case "HoldSummaryQuery":
                        HoldSummaryQuery = nFuncID;
                        break;
                    case "PlanSummaryQuery":
                        PlanSummaryQuery = nFuncID;
                        break;
                    case "PlanDetailQuery":
                        PlanDetailQuery = nFuncID;
                        break;
                    case "ArbitrageDealQuery":
                        ArbitrageDealQuery = nFuncID;
                        break;
                    case "ArbitrageDealSummaryQuery":
                        ArbitrageDealSummaryQuery = nFuncID;
                        break;
                    case "ArbitrageDealDetailQuery":
                        ArbitrageDealDetailQuery = nFuncID;
                        break;
                    case "ArbitrageHoldSummaryQuery":
                        ArbitrageHoldSummaryQuery = nFuncID;
                        break;
                    case "ArbitragePlanSummaryQuery":
                        ArbitragePlanSummaryQuery = nFuncID;
                        break;
                    // A new operation needs both a static field above and a case here before its
                    // ID is exposed by name.
                    case "ArbitragePlanDetailQuery":
                        ArbitragePlanDetailQuery = nFuncID;
                        break;
                    case "ArbitrageEntrust":
                        ArbitrageEntrust = nFuncID;
                        break;
                    case "ArbitrageEntrustCancel":
                        ArbitrageEntrustCancel = nFuncID;
                        break;
                    case "RealTimePosition":
                        RealTimePosition = nFuncID;
                        break;
                    case "SettlementProcessQuery":
                        SettlementProcessQuery = nFuncID;
                        break;
                    case "SettlementProcessQueryDetail":
                        SettlementProcessQueryDetail = nFuncID;
                        break;
                    case "MarketData":
                        MarketData = nFuncID;
                        break;
                    case "HoldPositionPortion":
                        HoldPositionPortion = nFuncID;
                        break;
                    case "TradePoundageQuery":
                        TradePoundageQuery = nFuncID;
                        break;
                }
                
                
                
            }
        }

    }
}
