/*
 * Drives the bulk-commodity order-entry screen: it holds the form state (account, contract, side,
 * price, quantity, close-order mode), turns it into an order, and either submits it through
 * T2Service or parks it in the shared pre-order lists in LocalData for later batch submission.
 * Changing the account or the price re-queries the open and transferable quantities. The answers
 * come back through callbacks that first clear and then fill the quantity, limit-price and
 * arbitrage fields. A contract change (OnCodeChange) sets the price step and decimal count before
 * any price is rounded, and on the HPage.Rejected page loads far-leg contracts so the spread
 * (arbitrage) path can be used. Live quotes from the H5 service supply the typed prices (queue,
 * rival, super) and the price check. Stored settings in XmlGrobal restore locks, direction and
 * quick amounts, and the order, deal, hold and pre-order grids are exported according to which
 * grid has focus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;

using COM.Interface;
using COM.Model;
using COM.XmlOperate;

using DB.Database;

using PRIVIRIO.Controls;
using PRIVIRIO.Controls.Converter;
using PRIVIRIO.Controls.Dialog;
using PRIVIRIO.Controls.Dialog.View;

using EControl.Util;

using Privirio.MeldaLia.Common;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using Privirio.MeldaLia.VMBase;

using H5SDK.Connection;

using HSUCF.Communication;
using HSUCF.WPF.Controls;
using HSUCF.WPF.Core;

using Hundsun.Framework.H5Common;
using Hundsun.Framework.H5Service;

namespace Privirio.MeldaLia.EntrustTrade
{
    /// <summary>
    /// 委托下单界面模块大宗
    /// </summary>
    public class HorizontalTradeViewModel : TradeViewModelBase, ITradeFunc, IFilter, IEPage
    {
        /// <summary>
        /// Called by OnCodeChange after a known contract has been loaded, when a handler is
        /// attached, so the view can move focus.
        /// </summary>
        public SetStockFocusDelegate SetStockFocus;

        //打开预委托界面
        public OpenPreEntrustPageDelegate OpenPreEntrustPage;

        /// <summary>
        /// Chooses which grid CanExport, FileDefaulName and Export2Excel work on; curGrid.None
        /// makes the export report that no grid is selected.
        /// </summary>
        public curGrid curFocusGrid;

        /// <summary>
        /// Set to true by the constructor before any other initialisation runs.
        /// </summary>
        public bool isPriceNull = false;

        /// <summary>
        /// 用户账户锁定实本体
        /// </summary>
        private LockModel _userAccountLock = new LockModel();
        /// <summary>
        /// 交易代码锁定实本体
        /// </summary>
        private LockModel stockCodeLock = new LockModel();
        /// <summary>
        /// 交易价格锁定实本体
        /// </summary>
        private LockModel priceTypeLock = new LockModel();
        /// <summary>
        /// 交易数量锁定实本体
        /// </summary>
        private LockModel amountSetLock = new LockModel();

        #region  基本属性
        /// <summary>
        /// 行情查询
        /// </summary>
        private QueryStockInfoViewModel _queryStockViewModel;
        /// <summary>
        /// 委托信息
        /// </summary>
        public EntrustModel entrustInfo = new EntrustModel();
        public PushEntrustStatusInfoDelegate PushEntrustInfo;

        /// <summary>
        /// 预委托下单确认
        /// </summary>
        public ObservableCollection<EntrustModel> entrustList
            = new ObservableCollection<EntrustModel>();

        public ObservableCollection<EntrustConfirmModel> entrustConfirmList
            = new ObservableCollection<EntrustConfirmModel>();

        /// <summary>
        /// 预委托当前访问的对象
        /// </summary>
        private ObservableCollection<EntrustModel> _currLstPreBuy;

        private ObservableCollection<EntrustModel> _currLstPreSell;

        /// <summary>
        /// 初始化。
        /// </summary>
        public HorizontalTradeViewModel()
        {
            // Runs before HorizontalEntrustIniSet, which creates the price and amount type lists
            // that iniUserSet later walks.
            isPriceNull = true;
            // Builds the amount lock and the horizontal price and amount lists first, because
            // later steps and the view bind to them.
            HorizontalEntrustIniSet();
            customerWidth = Convert.ToInt16(140);
            // At this point CustomerLock has not been created by the horizontal setup, so
            // IniCustom skips enabling it; setting UserAccount there also calls GetEnableAmount,
            // which returns at once while EntrustBS is still unset.
            IniCustom();
            _queryStockViewModel = new QueryStockInfoViewModel(0, string.Empty);
            // An empty code with the global account loads the full contract list; LstStockInfo
            // then shares that same collection, so later updates in the quote view model show here
            // too.
            _queryStockViewModel.GetStockInfo(String.Empty, GlobalData.Account, 0);
            LstStockInfo = _queryStockViewModel.LstStockInfo;
            this.StockInfoQueryViewModel = _queryStockViewModel;
            // Hands GetEnableAmount to the quote view model so a change made there can re-run the
            // quantity query on this screen.
            StockInfoQueryViewModel.getEnabledAmount = GetEnableAmount;
            // Creates the order and hold view models if needed and queries them, so
            // EntrustQueryViewModel is non-null before DoEntrust writes CurLightNo.
            refreshQuery();

            #region 各订阅类型值初始化
            //大宗物资交易暂时采用T+0模式，因此下属参数暂时固定值
            MinLimitAmount_h = 0;
            // These values stay until OnCodeChange loads a real contract; with ExchangeUnit 1 the
            // confirmation shows tonnage equal to lots, e.g. 5 lots shown as 5 tons.
            PriceStep = 1;
            UpperLimitPrice = 0;
            DownLimitPrice = 0;
            ExchangeUnit = 1;
            RowNormal = 1;
            RowExp = 2;
            // Assigning false here already fires OpenPreEntrustPage through the setter if a
            // handler has been attached.
            IsPreBuy = false;
            // CloseOrder starts at "1"; DoEntrust and ShowConfirmInfo later rewrite it from
            // IsPriorityChangeToday unless it holds "3".
            CloseOrder = "1";
            // Two-decimal format until OnCodeChange derives the format from the contract's price
            // step.
            NumberFormat = "N2";
            IsPriorityChangeToday = true;
            #endregion
        }

        /// <summary>
        /// Builds the account list from GlobalData.LstTradeAccout (empty when that is null),
        /// selects the global account as the current one, and allows the account lock to be changed
        /// only for an operating (main) user.
        /// </summary>
        public void IniCustom()
        {
            List<TradeAccountModel> accountList = new List<TradeAccountModel>();
            var account = new TradeAccountModel()
                                    {
                                        Account = GlobalData.Account,
                                        RootUserID = GlobalData.CurrentUser.RootUserId,
                                        UserID = GlobalData.CurrentUser.UserID
                                    };

            if(GlobalData.LstTradeAccout != null)
            {
                foreach (var vari in GlobalData.LstTradeAccout)
                {
                    accountList.Add(vari);
                }
            }
            // A new list is assigned rather than the global one, so edits to ListTradeAccount
            // never change GlobalData.LstTradeAccout.
            ListTradeAccount = accountList;
            // The UserAccount setter runs GetEnableAmount, so account selection and the quantity
            // query are tied together.
            UserAccount = account;
            IsMainAccount = GlobalData.CurrentUser.IsOperate();
            // CustomerLock is only present after AccoutLockIniSet or an outside assignment;
            // without it the enable flag is simply not applied here.
            if (CustomerLock != null)
            {
                CustomerLock.IsEnabled = IsMainAccount;           
            }
        }

        /// <summary>
        /// 获取交易价格下标。
        /// </summary>
        public int GetPriceTypeIndex()
        {
            // Inverse of SetPriceType: maps the enum to the same index used as TypeIndex in the
            // price type lists, e.g. RivalPrice gives 2; any value not listed gives 0.
            int index = 0;
            if (PriceType == EnumPriceType.None)
            {
                index = 0;
            }
            else if (PriceType == EnumPriceType.LineUpPrice)
            {
                index = 1;
            }
            else if (PriceType == EnumPriceType.RivalPrice)
            {
                index = 2;
            }
            else if (PriceType == EnumPriceType.MidPrice)
            {
                index = 3;
            }
            else if (PriceType == EnumPriceType.SuperPrice)
            {
                index = 4;
            }
            else if (PriceType == EnumPriceType.LasterPrice)
            {
                index = 5;
            }

            return index;
        }
        /// <summary>
        /// 设置数量类型
        /// </summary>
        public void SetAmountType(int amountTypeIndex)
        {
            // Only indexes 0 and 1 are kept; any other value, including 2 for the personalised
            // type built by NumListIniSet, falls back to 0.
            switch (amountTypeIndex)
            {
                case 0:
                    AmountTypeIndex = 0;
                    break;
                case 1:
                    AmountTypeIndex = 1;
                    break;
                default:
                    AmountTypeIndex = 0;
                    break;
            }
        }
        /// <summary>
        /// 设置价格类型数值
        /// </summary>
        /// <param name="priceTypeIndex">价格类型的下标</param>
        public void SetPriceType(int priceTypeIndex)
        {
            // Maps a stored index back to the enum in the order 0 None, 1 LineUpPrice, 2
            // RivalPrice, 3 MidPrice, 4 SuperPrice, 5 LasterPrice; an out-of-range value such as 7
            // becomes None.
            switch (priceTypeIndex)
            {
                case 0:
                    PriceType = EnumPriceType.None;
                    break;
                case 1:
                    PriceType = EnumPriceType.LineUpPrice;
                    break;
                case 2:
                    PriceType = EnumPriceType.RivalPrice;
                    break;
                case 3:
                    PriceType = EnumPriceType.MidPrice;
                    break;
                case 4:
                    PriceType = EnumPriceType.SuperPrice;
                    break;
                case 5:
                    PriceType = EnumPriceType.LasterPrice;
                    break;
                default:
                    PriceType = EnumPriceType.None;
                    break;
            }
        }

        /// <summary>
        /// 获取或者设置HoldQueryViewMode。
        /// </summary>
        public HoldViewModel HoldQueryViewMode
        {
            // Shared hold query model, taken from HoldViewModel.Currnet() by refreshQuery when
            // still null.
            get { return GetValue(() => HoldQueryViewMode); }
            set { SetValue(() => HoldQueryViewMode, value); }
        }

        /// <summary>
        /// 获取或者设置EntrustQueryViewModel。
        /// </summary>
        public OrderViewModel EntrustQueryViewModel
        {
            // Shared order query model; DoEntrust writes the new order number into its CurLightNo.
            get { return GetValue(() => EntrustQueryViewModel); }
            set { SetValue(() => EntrustQueryViewModel, value); }
        }

        /// <summary>
        /// 获取或者设置DealQueryViewModel。
        /// </summary>
        public DealViewModel DealQueryViewModel
        {
            // Only refreshQueryContainDeal fills this when null, so CanExport and Export2Excel on
            // the deal grid depend on that call or on an outside assignment.
            get { return GetValue(() => DealQueryViewModel); }
            set { SetValue(() => DealQueryViewModel, value); }
        }


        /// <summary>
        /// 用户账户锁定
        /// </summary>
        public LockModel CustomerLock
        {
            // Bound account lock; iniUserSet writes IsLock and IsEnabled on it and forces it
            // locked for users who are not main accounts.
            get { return GetValue(() => CustomerLock); }
            set { SetValue(() => CustomerLock, value); }
        }

        /// <summary>
        /// 交易代码锁定
        /// </summary>
        public LockModel StockCodeLock
        {
            get { return GetValue(() => StockCodeLock); }
            set { SetValue(() => StockCodeLock, value); }
        }

        /// <summary>
        /// 交易价格锁定       
        /// </summary>
        public LockModel PriceTypeLock
        {
            get { return GetValue(() => PriceTypeLock); }
            set { SetValue(() => PriceTypeLock, value); }
        }
        /// <summary>
        /// 交易数量锁定
        /// </summary>
        public LockModel AmountSetLock
        {
            get { return GetValue(() => AmountSetLock); }
            set { SetValue(() => AmountSetLock, value); }
        }

        /// <summary>
        /// 预委托买
        /// </summary>
        public ObservableCollection<EntrustModel> LstPreBuy
        {
            // The list lives in LocalData, so every screen that uses LocalData.lstPreBuy sees the
            // same pre-orders.
            get
            {
                return LocalData.lstPreBuy;
            }
            // The setter ignores the value and only raises change notification; code that assigns
            // LstPreBuy must first put the new collection into LocalData.lstPreBuy.
            set
            {
                OnPropertyChanged("LstPreBuy");
            }
        }

        /// <summary>
        /// 预委托卖
        /// </summary>
        public ObservableCollection<EntrustModel> LstPreSell
        {
            get
            {
                return LocalData.lstPreSell;
            }
            // Same pattern as LstPreBuy: the assigned value is discarded, only the notification is
            // raised.
            set
            {
                OnPropertyChanged("LstPreSell");
            }
        }

        /// <summary>
        /// Row values set to 1 and 2 both in HorizontalEntrustIniSet and in the constructor.
        /// </summary>
        public int RowNormal
        {
            get { return GetValue(() => RowNormal); }
            set { SetValue(() => RowNormal, value); }
        }

        public int RowExp
        {
            get { return GetValue(() => RowExp); }
            set { SetValue(() => RowExp, value); }
        }
        /// <summary>
        /// 是否显示套利挂单价格
        /// </summary>
        public Visibility IsShowAbriPrice
        {
            // Restored by iniUserSet (Visible when the setting is missing or unreadable) and saved
            // by SaveUserSet as a boolean.
            get { return GetValue(() => IsShowAbriPrice); }
            set { SetValue(() => IsShowAbriPrice, value); }
        }
        /// <summary>
        /// 优先平仓
        /// </summary>
        public bool IsPriorityChangeToday
        {
            // Decides the close-order code: true writes "0" and false writes "1" into CloseOrder
            // in DoEntrust, unless CloseOrder is "3" for trade type "1".
            get { return GetValue(() => IsPriorityChangeToday); }
            set { SetValue(() => IsPriorityChangeToday, value); }
        }

        public int customerWidth { get { return GetValue(() => customerWidth); } set { SetValue(() => customerWidth, value); } }
        /// <summary>
        /// 主账户
        /// </summary>
        public bool IsMainAccount
        {
            get { return GetValue(() => IsMainAccount); }
            set { SetValue(() => IsMainAccount, value); }
        }
        /// <summary>
        /// A null assignment is ignored, so clearing the grid selection keeps the last selected
        /// item.
        /// </summary>
        public DatagridViewModel selItem
        {
            get { return GetValue(() => selItem); }
            set { if (value != null) { SetValue(() => selItem, value); } }
        }

        /// <summary>
        /// 用户交易账号
        /// </summary>
        public string UserTradeAccount
        {
            get
            {
                return GetValue(() => UserTradeAccount);
            }
            // Every change of the trade account re-queries the open and transferable quantities
            // for the new account.
            set
            {
                SetValue(() => UserTradeAccount,
                         value);
                GetEnableAmount();
            }
        }
        /// <summary>
        /// 忙标记
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return GetValue(() => IsBusy);
            }
            // DoEntrust sets this to false while it runs and to true in its finally block, so the
            // value is true after every DoEntrust call, whether it returned or threw.
            set
            {
                SetValue(() => IsBusy,
                         value);
            }
        }
        /// <summary>
        /// 划转内容
        /// </summary>
        public string TransfContent
        {
            get { return GetValue(() => TransfContent); }
            set { SetValue(() => TransfContent, value); }
        }

        /// <summary>
        /// 最小变动
        /// </summary>
        public string PriceStepStr
        {
            get { return GetValue(() => PriceStepStr); }
            set { SetValue(() => PriceStepStr, value); }
        }

        /// <summary>
        /// 套利价格
        /// </summary>
        public string ArbPrice
        {
            get { return GetValue(() => ArbPrice); }
            set { SetValue(() => ArbPrice, value); }
        }



        /// <summary>
        /// 小数点后几位
        /// </summary>
        public int DecimalCount
        {
            get { return GetValue(() => DecimalCount); }
            set { SetValue(() => DecimalCount, value); }
        }

        /// <summary>
        /// 价格数据格式化格式
        /// </summary>
        public string NumberFormat
        {
            get { return GetValue(() => NumberFormat); }
            set { SetValue(() => NumberFormat, value); }
        }

        /// <summary>
        /// 是否显示提醒
        /// </summary>
        public bool isShowTip
        {
            get { return GetValue(() => isShowTip); }
            set { SetValue(() => isShowTip, value); }
        }

        /// <summary>
        /// 划转方向
        /// </summary>
        public string TransfDirection
        {
            get { return GetValue(() => TransfDirection); }
            set { SetValue(() => TransfDirection, value); }
        }

        /// <summary>
        /// 委托确认按钮文本
        /// </summary>
        public string BtnEntrustContent
        {
            get { return GetValue(() => BtnEntrustContent); }
            set { SetValue(() => BtnEntrustContent, value); }
        }

        /// <summary>
        /// 划转价格
        /// </summary>
        public decimal TransPrice
        {
            get { return GetValue(() => TransPrice); }
            // Rounds to DecimalCount through ComHelper.getFormatNumber; if that throws, the
            // unrounded value is stored and the exception logged, so an assignment never fails.
            set
            {
                decimal temp = value;
                try
                {
                    temp = ComHelper.getFormatNumber(DecimalCount, temp);
                }
                catch (Exception e)
                {
                    temp = value;
                    UcfContext.LogException(e);
                }
                SetValue(() => TransPrice, temp);
            }
        }

        /// <summary>
        /// 点击 OK 时输入框中的价格。
        /// </summary>
        public decimal InputPrice
        {
            // Holds the price that was in the input box when OK was pressed.
            get { return GetValue(() => InputPrice); }
            set { SetValue(() => InputPrice, value); }
        }

        /// <summary>
        /// 数量设置当前聚焦按钮文本
        /// </summary>
        public ButtonType curFocusButton
        {
            get { return GetValue(() => curFocusButton); }
            set { SetValue(() => curFocusButton, value); }
        }

        /// <summary>
        /// 自动锁
        /// </summary>
        public int AutoLockAmount
        {
            get { return GetValue(() => AutoLockAmount); }
            set { SetValue(() => AutoLockAmount, value); }
        }

        /// <summary>
        /// 盘口调仓界面快捷数量键值
        /// 1
        /// </summary>
        public int Number1
        {
            // Quick-amount shortcut values; iniUserSet fills them from the comma list in
            // CInputArray (defaults 1, 5, 10, 15) and NumListIniSetShortAuto copies them to the
            // last amount type.
            get { return GetValue(() => Number1); }
            set { SetValue(() => Number1, value); }
        }

        /// <summary>
        /// 盘口调仓界面快捷数量键值
        /// 5
        /// </summary>
        public int Number2
        {
            get { return GetValue(() => Number2); }
            set { SetValue(() => Number2, value); }
        }

        /// <summary>
        /// 盘口调仓界面快捷数量键值
        /// 10
        /// </summary>
        public int Number3
        {
            get { return GetValue(() => Number3); }
            set { SetValue(() => Number3, value); }
        }

        /// <summary>
        /// 盘口调仓界面快捷数量键值
        /// 15
        /// </summary>
        public int Number4
        {
            get { return GetValue(() => Number4); }
            set { SetValue(() => Number4, value); }
        }

        /// <summary>
        /// 买入价格。
        /// </summary>
        public decimal BuyPrice
        {
            get { return GetValue(() => BuyPrice); }
            // Same rounding rule as TransPrice; DecimalCount must already match the contract (set
            // in OnCodeChange or the arbitrage callback), or the old precision is applied.
            set
            {
                decimal temp = value;
                try
                {
                    temp = ComHelper.getFormatNumber(DecimalCount, temp);
                }
                catch (Exception e)
                {
                    temp = value;
                    UcfContext.LogException(e);
                }
                SetValue(() => BuyPrice, temp);
            }
        }

        /// <summary>
        /// 卖出价格
        /// </summary>
        public decimal SellPrice
        {
            get { return GetValue(() => SellPrice); }
            // Rounded with the same DecimalCount rule as BuyPrice; entrustOkDoOperater resets it
            // to 0 when CPriceChange is on.
            set
            {
                decimal temp = value;
                try
                {
                    temp = ComHelper.getFormatNumber(DecimalCount, temp);
                }
                catch (Exception e)
                {
                    temp = value;
                    UcfContext.LogException(e);
                }
                SetValue(() => SellPrice, temp);
            }
        }

        /// <summary>
        /// 当前行情数组
        /// </summary>
        public QueryStockInfoViewModel StockInfoQueryViewModel
        {
            // Quote view model created in the constructor; its StockFarItem gives the far leg of a
            // spread order on the HPage.Rejected page.
            get { return GetValue(() => StockInfoQueryViewModel); }
            set { SetValue(() => StockInfoQueryViewModel, value); }
        }

        /// <summary>
        /// 商品所属市场ID
        /// </summary>
        public string MarketID
        {
            // Market id of the current contract, set in OnCodeChange and passed to the arbitrage
            // price query.
            get { return GetValue(() => MarketID); }
            set { SetValue(() => MarketID, value); }
        }

        /// <summary>
        /// 商品类型：
        /// 0：非标
        /// 1：标准品
        /// </summary>
        public string GoodType
        {
            get { return GetValue(() => GoodType); }
            set { SetValue(() => GoodType, value); }
        }

        /// <summary>
        /// 预委托按钮退出后，状态栏是否显示提醒
        /// </summary>
        public bool IsShowTip
        {
            get { return GetValue(() => IsShowTip); }
            set { SetValue(() => IsShowTip, value); }
        }
        /// <summary>
        /// 是否开启预委托界面
        /// </summary>
        public bool IsPreBuy
        {
            get { return GetValue(() => IsPreBuy); }
            // Besides storing the flag, each assignment tells the view through OpenPreEntrustPage;
            // DoEntrust also reads it to send the order to the pre-order lists instead of
            // T2Service.
            set
            {
                SetValue(() => IsPreBuy, value);
                if (OpenPreEntrustPage != null)
                {
                    OpenPreEntrustPage(IsPreBuy);
                }
            }
        }

        /// <summary>
        /// 套利代码合约
        /// </summary>
        public string StockCodeFar
        {
            // Far-leg code used by GetArbEnableAmount; GetEnableAmount and DoEntrust use
            // StockInfoQueryViewModel.StockFarItem instead.
            get { return GetValue(() => StockCodeFar); }
            set { SetValue(() => StockCodeFar, value); }
        }

        /// <summary>
        /// 合约相关信息
        /// </summary>
        public StockInfoModel CurStockInfo
        {
            get { return GetValue(() => CurStockInfo); }
            set
            {
                SetValue(() => CurStockInfo, value);
            }
        }

        /// <summary>
        /// 行情列表
        /// </summary>
        public ObservableCollection<StockInfoModel> LstStockInfo
        {
            get { return GetValue(() => LstStockInfo); }
            set { SetValue(() => LstStockInfo, value); }
        }

        /// <summary>
        /// 套利合约代码列表
        /// </summary>
        public ObservableCollection<string> LstStockInfoFar
        {
            get { return GetValue(() => LstStockInfoFar); }
            set { SetValue(() => LstStockInfoFar, value); }
        }

        /// <summary>
        /// 买卖方向：0 买入，1 卖出
        /// </summary>
        public string EntrustBS
        {
            // "0" is buy and "1" is sell; GetEnableAmount and GetArbEnableAmount return early
            // while it is null or empty, and iniUserSet sets it from the stored direction.
            get { return GetValue(() => EntrustBS); }
            set { SetValue(() => EntrustBS, value); }
        }

        /// <summary>
        /// 委托方式
        /// </summary>
        public string EntrustTS
        {
            // "0" is a normal trade and "1" a close-priority trade; ShowConfirmInfo, DoEntrust and
            // ShowEntrustNotice branch on it.
            get { return GetValue(() => EntrustTS); }
            set { SetValue(() => EntrustTS, value); }
        }

        /// <summary>
        /// 用户资金账号
        /// </summary>
        public TradeAccountModel UserAccount
        {
            get { return GetValue(() => UserAccount); }
            // Assigning an account immediately re-runs the quantity query through GetEnableAmount.
            set
            {
                SetValue(() => UserAccount, value);
                GetEnableAmount();
            }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserAccountID
        {
            get { return GetValue(() => UserAccountID); }
            set { SetValue(() => UserAccountID, value); }
        }

        /// <summary>
        /// 账户列表（包括主子账户）
        /// </summary>
        public List<TradeAccountModel> ListTradeAccount
        {
            get { return GetValue(() => ListTradeAccount); }
            set
            {
                SetValue(() => ListTradeAccount, value);
            }
        }

        /// <summary>
        /// 是否显示附加信息
        /// </summary>
        public Visibility IsShowExpendInfo
        {
            get { return GetValue(() => IsShowExpendInfo); }
            set { SetValue(() => IsShowExpendInfo, value); }
        }

        public Visibility IsShowBlank
        {
            get
            { return GetValue(() => IsShowBlank); }
            set
            {
                SetValue(() => IsShowBlank, value);
            }
        }
        /// <summary>
        /// 合同信息
        /// </summary>
        public string ContractInfo
        {
            set { SetValue(() => ContractInfo, value); }
            get { return GetValue(() => ContractInfo); }
        }

        /// <summary>
        /// 可开仓数量
        /// </summary>
        public decimal EnMarkerAmount
        {
            // Open quantity for the current side: CBuyOpenQty when EntrustBS is "0", CSelOpenQty
            // when it is "1"; reset to 0 by ClearEnAmount.
            get { return GetValue(() => EnMarkerAmount); }
            set { SetValue(() => EnMarkerAmount, value); }
        }

        /// <summary>
        /// 划转可买
        /// </summary>
        public decimal EnTransfBuyAmount
        {
            get { return GetValue(() => EnTransfBuyAmount); }
            set { SetValue(() => EnTransfBuyAmount, value); }
        }

        /// <summary>
        /// 划转可卖
        /// </summary>
        public decimal EnTransfSellAmount
        {
            get { return GetValue(() => EnTransfSellAmount); }
            set { SetValue(() => EnTransfSellAmount, value); }
        }

        /// <summary>
        /// 套利买卖价格
        /// </summary>
        public decimal ArbitrageBuyPrice
        {
            get { return GetValue(() => ArbitrageBuyPrice); }
            set { SetValue(() => ArbitrageBuyPrice, value); }
        }

        public decimal ArbitrageSellPrice
        {
            get { return GetValue(() => ArbitrageSellPrice); }
            set { SetValue(() => ArbitrageSellPrice, value); }
        }

        /// <summary>
        /// Limit prices are filled by the quantity callbacks after division by LocalData.priceRat1
        /// and reset to 0 by ClearEnAmount(true).
        /// </summary>
        public decimal UpperLimitPrice
        {
            get { return GetValue(() => UpperLimitPrice); }
            set { SetValue(() => UpperLimitPrice, value); }
        }
        public decimal DownLimitPrice
        {
            get { return GetValue(() => DownLimitPrice); }
            set { SetValue(() => DownLimitPrice, value); }
        }

        /// <summary>
        /// Minimum price change; OnCodeChange sets it from the contract, and the arbitrage callback
        /// may replace it from CCommPrice.
        /// </summary>
        public decimal PriceStep
        {
            get { return GetValue(() => PriceStep); }
            set { SetValue(() => PriceStep, value); }
        }
        public decimal MinLimitAmount_h
        {
            get { return GetValue(() => MinLimitAmount_h); }
            set { SetValue(() => MinLimitAmount_h, value); }
        }
        /// <summary>
        /// Tons per lot: confirmation and notice show EntrustAmount times this value, and a value
        /// of 0 shows the lots unchanged, e.g. 3 lots at unit 0 shown as 3 tons.
        /// </summary>
        public decimal ExchangeUnit
        {
            get { return GetValue(() => ExchangeUnit); }
            set { SetValue(() => ExchangeUnit, value); }
        }
        public decimal TodayEnTransfSellAmount
        {
            get { return GetValue(() => TodayEnTransfSellAmount); }
            set { SetValue(() => TodayEnTransfSellAmount, value); }
        }
        public decimal TodayEnTransfBuyAmount
        {
            get { return GetValue(() => TodayEnTransfBuyAmount); }
            set { SetValue(() => TodayEnTransfBuyAmount, value); }
        }

        public decimal OldEntrustPrice
        {
            get { return GetValue(() => OldEntrustPrice); }
            set { SetValue(() => OldEntrustPrice, value); }
        }

        /// <summary>
        /// 委托价格。
        /// </summary>
        public decimal EntrustPrice
        {
            // Each price change re-runs GetEnableAmount, so setCurPriceByType and the resets in
            // entrustOkDoOperater and resetAmountAndPrice all start a new quantity query.
            get
            {
                return GetValue(() => EntrustPrice);
            }
            set
            {
                this.SetValue(() => EntrustPrice, value);
                UcfContext.LogInfo("属性变量变化......权益查询算法执行......");
                this.GetEnableAmount();
            }
        }

        /// <summary>
        ///数量
        /// </summary>
        public decimal EntrustAmount
        {
            get { return GetValue(() => EntrustAmount); }
            set { SetValue(() => EntrustAmount, value); }
        }
        public decimal AutoAmount
        {
            get { return GetValue(() => AutoAmount); }
            set { SetValue(() => AutoAmount, value); }
        }

        /// <summary>
        /// 委托数量类型下标
        /// </summary>
        public int AmountTypeIndex
        {
            get { return GetValue(() => AmountTypeIndex); }
            set { SetValue(() => AmountTypeIndex, value); }
        }

        /// <summary>
        /// 委托类型下标
        /// </summary>
        public int PriceTypeIndex
        {
            get { return GetValue(() => PriceTypeIndex); }
            set { SetValue(() => PriceTypeIndex, value); }
        }

        /// <summary>
        /// 委托类型。
        /// </summary>
        public EnumPriceType PriceType
        {
            get { return GetValue(() => PriceType); }
            set { SetValue(() => PriceType, value); }
        }

        /// <summary>
        /// Offsets read by iniUserSet (default 1) and copied into each price type;
        /// setCurPriceByType adds UpPrice to the ask or subtracts DownPrice from the bid for
        /// SuperPrice.
        /// </summary>
        public decimal UpPrice { get { return GetValue(() => UpPrice); } set { SetValue(() => UpPrice, value); } }
        public decimal DownPrice { get { return GetValue(() => DownPrice); } set { SetValue(() => DownPrice, value); } }

        /// <summary>
        /// 委托价格类型。
        /// </summary>
        public ObservableCollection<PriceTypeModel> PriceTypes
        {
            get { return GetValue(() => PriceTypes); }
            set { SetValue(() => PriceTypes, value); }
        }

        /// <summary>
        /// 委托数量类型。
        /// </summary>
        public ObservableCollection<AmountSetModel> AmountTypes
        {
            get { return GetValue(() => AmountTypes); }
            set { SetValue(() => AmountTypes, value); }
        }

        /// <summary>
        /// Close-order code carried on each order: "0" and "1" are rewritten from
        /// IsPriorityChangeToday, while "3" is kept for trade type "1" and shown as an opening
        /// trade in the notice.
        /// </summary>
        public string CloseOrder
        {
            get { return GetValue(() => CloseOrder); }
            set { SetValue(() => CloseOrder, value); }
        }
        /// <summary>
        /// 委托类型，初始化设置
        /// </summary>
        public void F3EntrustIniSet()
        {
            // Alternative setup that builds all four locks and the six-entry price list and
            // three-entry amount list; the constructor uses HorizontalEntrustIniSet instead.
            AutoAmount = 2;

            AccoutLockIniSet();
            PriceListIniSet();
            NumListIniSet();
        }
        /// <summary>
        /// 初始化锁定的配置
        /// </summary>
        private void AccoutLockIniSet()
        {
            // Account and contract start locked and disabled, while price and amount start
            // unlocked and editable; iniUserSet later overwrites all four from the stored lock
            // settings.
            CustomerLock = new LockModel();
            CustomerLock.ID = "CustomerLock";
            CustomerLock.IsLock = true;
            CustomerLock.IsEnabled = false;

            StockCodeLock = new LockModel();
            StockCodeLock.ID = "StockCodeLock";
            StockCodeLock.IsLock = true;
            StockCodeLock.IsEnabled = false;

            PriceTypeLock = new LockModel();
            PriceTypeLock.ID = "PriceTypeLock";
            PriceTypeLock.IsLock = false;
            PriceTypeLock.IsEnabled = true;

            AmountSetLock = new LockModel();
            AmountSetLock.ID = "AmountSetLock";
            AmountSetLock.IsLock = false;
            AmountSetLock.IsEnabled = true;
        }
        /// <summary>
        /// 交易价格类型初始化设置
        /// </summary>
        private void PriceListIniSet()
        {
            // Every entry's TypeIndex equals the index used by GetPriceTypeIndex and SetPriceType,
            // so the list order and the mapping must stay aligned.
            PriceTypes = new ObservableCollection<PriceTypeModel>();

            var tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.None;
            tmp.TypeIndex = 0;
            tmp.TypeName = "限价";
            tmp.IsSetAutoPrice = Visibility.Visible;
            tmp.IsSelected = false;
            tmp.IsVisible = Visibility.Collapsed;
            tmp.RowHeight = 22;
            PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.LineUpPrice;
            tmp.TypeIndex = 1;
            tmp.TypeName = "排队价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = true;
            tmp.RowHeight = 25;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.RivalPrice;
            tmp.TypeIndex = 2;
            tmp.TypeName = "对手价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = false;
            tmp.RowHeight = 25;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.MidPrice;
            tmp.TypeIndex = 3;
            tmp.TypeName = "中间价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = false;
            tmp.RowHeight = 25;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.SuperPrice;
            tmp.TypeIndex = 4;
            tmp.TypeName = "超价";
            tmp.IsSetAutoPrice = Visibility.Visible;
            tmp.IsSelected = true;
            tmp.RowHeight = 50;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.LasterPrice;
            tmp.TypeIndex = 5;
            tmp.TypeName = "最新价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = false;
            tmp.RowHeight = 25;
            this.PriceTypes.Add(tmp);

        }
        /// <summary>
        /// 交易数量初始化设置
        /// </summary>
        private void NumListIniSet()
        {
            // Three amount types with TypeID 0 to 2; only the last one, personalised, shows the
            // custom amount row, and NumListIniSetShortAuto puts the quick numbers on that last
            // entry.
            AmountTypes = new ObservableCollection<AmountSetModel>();
            var tmp = new AmountSetModel();
            tmp.TypeName = "限价";
            tmp.TypeID = 0;
            tmp.IsSelected = true;

            tmp.IsSetAutoAmount = Visibility.Collapsed;
            tmp.IsSetComAmount = Visibility.Collapsed;
            tmp.AutoAmout = AutoAmount;
            tmp.RowHeight = 25;
            AmountTypes.Add(tmp);

            tmp = new AmountSetModel();
            tmp.TypeName = "快速设置";
            tmp.TypeID = 1;
            tmp.IsSelected = true;

            tmp.IsSetAutoAmount = Visibility.Visible;
            tmp.IsSetComAmount = Visibility.Collapsed;
            tmp.AutoAmout = AutoAmount;
            tmp.RowHeight = 25;
            AmountTypes.Add(tmp);

            tmp = new AmountSetModel();
            tmp.TypeName = "个性化设置";
            tmp.TypeID = 2;
            tmp.IsSelected = false;

            tmp.IsSetAutoAmount = Visibility.Collapsed;
            tmp.IsSetComAmount = Visibility.Visible;
            tmp.AutoAmout = AutoAmount;
            tmp.RowHeight = 50;
            AmountTypes.Add(tmp);

        }

        /// <summary>
        /// 大宗交易专用界面初始化设置
        /// </summary>
        public void HorizontalEntrustIniSet()
        {
            // Resets the amount and price selection to index 0 before the lists are rebuilt, so
            // the view never keeps an index from earlier lists.
            AutoAmount = 0;
            AmountTypeIndex = 0;
            PriceTypeIndex = 0;

            // Only the amount lock is created here; iniUserSet also writes CustomerLock,
            // StockCodeLock and PriceTypeLock, so those must be assigned before it runs.
            HorizontalAmountSyn();
            HorizontalPriceListIniSet();
            HorizontalNumListIniSet();
            IsPriorityChangeToday = true;
            IsShowExpendInfo = Visibility.Collapsed;
            RowExp = 2;
            RowNormal = 1;
        }

        /// <summary>
        /// 大宗交易模块数量初始化设置
        /// </summary>
        private void HorizontalAmountSyn()
        {
            AmountSetLock = new LockModel();
            AmountSetLock.ID = "AmountSetLock";
            AmountSetLock.IsLock = false;
            AmountSetLock.IsEnabled = true;
        }
        /// <summary>
        /// 价格类型初始化设置
        /// </summary>
        private void HorizontalPriceListIniSet()
        {
            // Same six types and TypeIndex order as PriceListIniSet, but only LineUpPrice is
            // visible and selected, so this screen offers the queue price option.
            PriceTypes = new ObservableCollection<PriceTypeModel>();

            var tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.None;
            tmp.TypeIndex = 0;
            tmp.TypeName = "限价";
            tmp.IsSetAutoPrice = Visibility.Visible;
            tmp.IsSelected = false;
            tmp.IsVisible = Visibility.Collapsed;
            tmp.RowHeight = 22;
            PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.LineUpPrice;
            tmp.TypeIndex = 1;
            tmp.TypeName = "排队价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = true;
            tmp.IsVisible = Visibility.Visible;
            tmp.RowHeight = 22;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.RivalPrice;
            tmp.TypeIndex = 2;
            tmp.TypeName = "对手价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = false;
            tmp.IsVisible = Visibility.Collapsed;
            tmp.RowHeight = 22;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.MidPrice;
            tmp.TypeIndex = 3;
            tmp.TypeName = "中间价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = false;
            tmp.IsVisible = Visibility.Collapsed;
            tmp.RowHeight = 22;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.SuperPrice;
            tmp.TypeIndex = 4;
            tmp.TypeName = "超价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = false;
            tmp.IsVisible = Visibility.Collapsed;
            tmp.RowHeight = 22;
            this.PriceTypes.Add(tmp);

            tmp = new PriceTypeModel();
            tmp.TypeID = EnumPriceType.LasterPrice;
            tmp.TypeIndex = 5;
            tmp.TypeName = "最新价";
            tmp.IsSetAutoPrice = Visibility.Collapsed;
            tmp.IsSelected = false;
            tmp.RowHeight = 25;
            this.PriceTypes.Add(tmp);

        }

        /// <summary>
        /// 数量类型初始化设置
        /// </summary>
        private void HorizontalNumListIniSet()
        {
            // Two amount types; the limit row is hidden and the quick-set row is visible and
            // selected, and as the last entry it receives the quick numbers in
            // NumListIniSetShortAuto.
            AmountTypes = new ObservableCollection<AmountSetModel>();
            var tmp = new AmountSetModel();
            tmp.TypeName = "限价";
            tmp.TypeID = 0;
            tmp.IsSelected = false;
            tmp.IsVisble = Visibility.Collapsed;

            tmp.IsSetAutoAmount = Visibility.Collapsed;
            tmp.IsSetComAmount = Visibility.Visible;
            tmp.AutoAmout = AutoAmount;
            tmp.RowHeight = 25;
            AmountTypes.Add(tmp);

            tmp = new AmountSetModel();
            tmp.TypeName = "快速设置";
            tmp.TypeID = 1;
            tmp.IsSelected = true;
            tmp.IsVisble = Visibility.Visible;

            tmp.IsSetAutoAmount = Visibility.Visible;
            tmp.IsSetComAmount = Visibility.Collapsed;
            tmp.AutoAmout = AutoAmount;
            tmp.RowHeight = 25;
            AmountTypes.Add(tmp);

        }

        #endregion
        #region 订单确认处理函数
        /// <summary>
        /// 委托下单确认
        /// </summary>
        public bool ShowConfirmInfo(string title = "委托下单确认")
        {
            // Builds the confirmation text from the current form and asks the user only when the
            // CAccountChange setting is on; with that setting off it returns true without a
            // dialog.
            bool result = true;
            string alMsg = "";
            decimal amountCal = 0;
            string TS = "";//交易类型
            string priceLabel = "";
            string stockInfoStr = "";
            string entrustBsStr = "";
            if (EntrustTS == "0")
            {
                TS = "普通交易";
            }
            else if (EntrustTS == "1")
            {
                // For trade type "1" this also rewrites CloseOrder to "0" or "1" from
                // IsPriorityChangeToday unless it is "3", so merely showing the dialog changes the
                // value that DoEntrust later sends.
                if (IsPriorityChangeToday)
                {
                    if (CloseOrder != "3")
                    {
                        CloseOrder = "0";
                        TS = "优先平今仓交易";
                    }
                    else
                    {
                        TS = "优先平今仓交易(未选择开平仓)";
                    }
                }
                else
                {
                    if (CloseOrder != "3")
                    {
                        CloseOrder = "1";
                        TS = "优先平老仓交易";
                    }
                    else
                    {
                        TS = "优先平今仓交易(未选择开平仓)";
                    }
                }
            }

            if (EntrustBS == "0")
            {
                entrustBsStr = "买入";
            }
            else if (EntrustBS == "1")
            {
                entrustBsStr = "卖出";
            }

            // On the HPage.Rejected page the order is a spread between two contracts, so the
            // contract text becomes near/far (near only with a trailing slash when no far leg is
            // chosen) and the price is labelled as a spread.
            if (LocalData.curHoriPage == HPage.Rejected)
            {
                if (this.StockInfoQueryViewModel.StockFarItem == null)
                {
                    stockInfoStr = base.StockCode + "/";
                }
                else
                {
                    stockInfoStr = base.StockCode + "/" + StockInfoQueryViewModel.StockFarItem.StockCode;
                }
                priceLabel = "下单价差：";
            }
            else
            {
                stockInfoStr = base.StockCode;
                priceLabel = "委托价格：";
            }

            // Tonnage shown beside the lots: e.g. 4 lots with ExchangeUnit 10 gives 40 tons; a
            // unit of 0 shows 4.
            if (ExchangeUnit == 0)
            {
                amountCal = EntrustAmount;
            }
            else
            {
                amountCal = EntrustAmount * ExchangeUnit;
            }

            // Falls back to the logged-in user's account when no trade account is chosen, then
            // prefixes the root account unless the text already contains it, e.g. root "R1" and
            // account "205" display as "R1205".
            string accountStr = UserTradeAccount;
            if (string.IsNullOrEmpty(accountStr))
            {
                accountStr = GlobalData.CurrentUser.Account;
            }

            string rootAccount = GlobalData.CurrentUser.RootUserAccount;

            if (!accountStr.Contains(rootAccount))
            {
                accountStr = GlobalData.CurrentUser.RootUserAccount + accountStr;
            }

            alMsg = "确定为：" + accountStr + "，添加这笔委托？" + Environment.NewLine + Environment.NewLine
                     + "交易合约：" + stockInfoStr + Environment.NewLine
                     + "交易类别：" + TS + Environment.NewLine
                     + "买卖方向：" + entrustBsStr + Environment.NewLine
                     + "交易价格：" + priceLabel + EntrustPrice + Environment.NewLine
                     + "交易数量：" + EntrustAmount + "手" + " (" + amountCal + "吨)";


           // The same CAccountChange setting also controls whether entrustOkDoOperater refreshes
           // the query grids after an order.
           if (XmlGrobal.OrdRansact["CSetting"]["CAccountChange"])
           {
               if (HsMessageBox.Show(Application.Current.MainWindow, alMsg, title, MessageBoxButton.OKCancel,
                                     MessageBoxImage.Information, MessageBoxResult.OK, false) == MessageBoxResult.Cancel)
               {
                   result = false;
               }
               // Cancel gives false and OK gives true; both paths return the same result variable.
               return result;
           }
            return result;
        }

        /// <summary>
        /// Submits the current form as one order, or adds it to the pre-order lists when IsPreBuy
        /// is true; result receives the error text from T2Service or a success/failure word, and
        /// entrustNO the order number, which stays empty for pre-orders.
        /// </summary>
        public bool DoEntrust(out string result,out string entrustNO)
        {
            IsBusy = false;
            try
            {
                bool value = false;
                string entrustStyle = "1";
                // The page decides EntrustPro: "0" for the spread page HPage.Rejected, "1" for all
                // others.
                if (LocalData.curHoriPage == HPage.Rejected)
                {
                    entrustStyle = "0";
                }
                else
                {
                    entrustStyle = "1";
                }
                // For a normal trade CloseOrder always follows IsPriorityChangeToday; for trade
                // type "1" a "3" chosen by the user is preserved.
                if (EntrustTS == "0")
                {
                    if (IsPriorityChangeToday)
                    {
                        CloseOrder = "0";
                    }
                    else
                    {
                        CloseOrder = "1";
                    }
                }
                else if (EntrustTS == "1")
                {
                    if (IsPriorityChangeToday)
                    {
                        if (CloseOrder != "3")
                        {
                            CloseOrder = "0";
                        }
                    }
                    else
                    {
                        if (CloseOrder != "3")
                        {
                            CloseOrder = "1";
                        }
                    }
                }
                string errMsg = "";
                string entrustNo = "";
                // A pre-order never reaches the server here; it is queued locally and sent later
                // by entrustGo through DoAllEntrust.
                if (IsPreBuy)
                {
                    value = PreEntrustOrder();
                    if (value)
                    {
                        result = "成功";
                    }
                    else
                    {
                        result = "失败";
                    }
                }
                else
                {
                    // EntrustStyle is "0" only for the LasterPrice type and "1" for every other
                    // price type.
                    if (PriceType == EnumPriceType.LasterPrice)
                    {
                        entrustInfo.EntrustStyle = "0";
                    }
                    else
                    {
                        entrustInfo.EntrustStyle = "1";
                    }

                    entrustInfo.StockCode = base.StockCode;
                    entrustInfo.EntrustPrice = EntrustPrice;
                    entrustInfo.EntrustAmount = EntrustAmount;
                    entrustInfo.EntrustBS = EntrustBS;
                    entrustInfo.Brand = base.Brand; //fbfbb  基差撮合交易增加属性  大宗交易属性
                    entrustInfo.DeliveryDate = base.DeliveryDate;
                    entrustInfo.DliveryPlace = base.DliveryPlace;
                    entrustInfo.UserTradeAccount = UserTradeAccount;
                    entrustInfo.EntrustPrice = EntrustPrice;
                    entrustInfo.EntrustAmount = EntrustAmount;
                    entrustInfo.EntrustBS = EntrustBS;
                    entrustInfo.EntrustTS = EntrustTS;

                    entrustInfo.CloseOrder = CloseOrder;
                    entrustInfo.EntrustPro = entrustStyle; //fbfb 大宗 普通、预委托
                    // With no far leg chosen an empty far code is sent, so a plain order carries
                    // an empty StockCodeFar.
                    if (StockInfoQueryViewModel.StockFarItem != null)
                    {
                        entrustInfo.StockCodeFar = StockInfoQueryViewModel.StockFarItem.StockCode; //fbfb 套利代码合约
                    }
                    else
                    {
                        entrustInfo.StockCodeFar = "";
                    }
                    entrustInfo.Level = this.Level;
                    // Synchronous submit: errMsg and entrustNo are filled by reference, and the
                    // returned bool becomes this method's return value.
                    value = T2Service.SubmitEntrust(entrustInfo, out errMsg, out entrustNo);
                    result = errMsg;

                    // Marks the new order number in the order grid so the view can highlight it.
                    EntrustQueryViewModel.CurLightNo = entrustNo;
                    entrustInfo.EntrustNo = entrustNo;
                    
                    // The notice and the post-order resets follow an accepted order only.
                    if (value)
                    {
                        ShowEntrustNotice(entrustNo);

                        entrustOkDoOperater();
                    }
                }
                entrustNO = entrustNo;
                return value;
            }
            finally
            {
                IsBusy = true;
            }
        }
        #endregion
        /// <summary>
        /// Shows a pop-up with the order number, account, contract, trade type, side, price and
        /// tonnage; the window is built through the dispatcher so it is created on the UI thread
        /// even when this runs elsewhere.
        /// </summary>
        private void ShowEntrustNotice(string entrustNo)
        {
            string entrustNO = entrustNo;
            string stockInfo = "";
            string priceLabel = "";
            string EntrustTSName = "";
            string EntrustBSName = "";
            decimal amount = 0M;
            if (EntrustTS == "0")
            {
                EntrustTSName = "普通交易";
            }
            else if (EntrustTS == "1")
            {
                // Labels follow CloseOrder: "1" close-old priority, "0" close-today priority, "3"
                // opening trade; any other code leaves the label empty.
                if (CloseOrder == "1")
                {
                    EntrustTSName = "优先平老仓交易";
                }
                else if (CloseOrder == "0")
                {
                    EntrustTSName = "优先平今仓交易";
                }
                else if (CloseOrder == "3")
                {
                    EntrustTSName = "开仓交易";
                }
            }
            if (EntrustBS == "0")
            {
                EntrustBSName = "买入";
            }
            else if (EntrustBS == "1")
            {
                EntrustBSName = "卖出";
            }


            if (LocalData.curHoriPage == HPage.Rejected)
            {
                // Uses StockInfoQueryViewModel.StockInfoFar for the far leg here, while
                // ShowConfirmInfo uses StockFarItem.StockCode.
                stockInfo = base.StockCode + "/" + StockInfoQueryViewModel.StockInfoFar;
                priceLabel = "下单价差：";
            }
            else
            {
                stockInfo = base.StockCode;
                priceLabel = "委托价格：";
            }

            if (ExchangeUnit == 0)
            {
                amount = EntrustAmount;
            }
            else
            {
                amount = EntrustAmount * ExchangeUnit;
            }
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var sysNotice = new SysNotice {Height = 150, NTitle = "委托成功"};
                sysNotice.NContent = "合同号：" + entrustNO + Environment.NewLine
                                          + "交易账号：" + this.UserTradeAccount + Environment.NewLine
                                          + "交易合约：" + stockInfo + Environment.NewLine
                                          + EntrustTSName + Environment.NewLine
                                          + EntrustBSName + Environment.NewLine
                                          + priceLabel + this.EntrustPrice + Environment.NewLine
                                          + "交易数量：" + this.EntrustAmount + "手 (" + amount + "吨)";

                sysNotice.Show();
            }));
        }
        #region 委托撤单
        /// <summary>
        /// 撤单
        /// </summary>
        public bool RevokeOrder(string tradeAccount, string entrustNo, string entrustWay, out string strMsg)
        {
            // Thin wrapper over T2Operate.RevokeOrder: the outgoing message is passed through
            // unchanged and the success flag returned; both branches do the same thing.
            string outMessage = string.Empty;
            bool result = COM.T2.T2Operate.RevokeOrder(tradeAccount, entrustNo,
                entrustWay, out outMessage);
            if (result)
            {
                strMsg = outMessage;
                return result;
            }
            else
            {
                strMsg = outMessage;
                return result;
            }
        }
        #endregion

        //套利参考价
        /// <summary>
        /// 行情 套利价
        /// </summary>
        public void GetArbitragePrice()
        {
            // Asynchronous: the reference buy and sell prices arrive in ArbitrageBuyCallBack, not
            // in this call.
            T2Service.QueryArbitragePrice(base.StockCode, GoodType, "0", MarketID, ArbitrageBuyCallBack);
        }
        /// <summary>
        /// 套利价格回调
        /// </summary>
        private void ArbitrageBuyCallBack(IT2ESBMessage a, DataTable dt)
        {
            // Only the first row is read; prices arrive scaled and are divided by
            // LocalData.priceRat1, e.g. a ratio of 100 turns a raw 352000 into 3520. A missing
            // column leaves the previous price in place.
            if (dt != null && dt.Rows.Count>0)
            {
                if (dt.Columns.Contains("CSelPrice"))
                {
                    ArbitrageSellPrice = Convert.ToDecimal(dt.Rows[0]["CSelPrice"]) / LocalData.priceRat1;
                }
                if (dt.Columns.Contains("CBuyPrice"))
                {
                    ArbitrageBuyPrice = Convert.ToDecimal(dt.Rows[0]["CBuyPrice"]) / LocalData.priceRat1;
                }
            }

        }


        /// <summary>
        /// 委托可开数量公共方法
        /// 大宗交易专用查询权益方法
        /// </summary>
        public void GetEnableAmount()
        {
            // Chooses the query by page: the spread page asks for arbitrage quantities of near and
            // far legs, other pages ask for plain open quantities at the current EntrustPrice;
            // results arrive later in GetArbEnAmountCall or GetEnAmountCall.
            UcfContext.LogInfo("进入委托查询股票基本信息和权益算法......");
            // No side chosen means the server cannot pick buy or sell quantities, so nothing is
            // queried and the old values stay.
            if (EntrustBS == "" || EntrustBS == null)
            {
                return;
            }

            if (LocalData.curHoriPage == HPage.Rejected)
            {
                UcfContext.LogInfo("委托界面......权益算法执行中......");
                if (base.StockCode == null || base.StockCode == "")
                {
                    return;
                }
                // A spread without a far leg cannot be queried, so the shown quantities and limits
                // are cleared instead of left stale.
                if (StockInfoQueryViewModel.StockFarItem == null
                    || StockInfoQueryViewModel.StockFarItem.StockCode == "")
                {
                    ClearEnAmount(true);
                    return;
                }
                if (UserAccount == null)
                {
                    return;
                }
                // The side is passed as an empty string here, unlike GetArbEnableAmount which
                // passes EntrustBS.
                T2Service.QueryArbitrageEnabledAmount(base.StockCode, StockInfoQueryViewModel.StockFarItem.StockCode, UserTradeAccount, "0", "",0, GetArbEnAmountCall);
            }
            else
            {
                UcfContext.LogInfo("委托界面......权益算法执行中......");
                UcfContext.LogInfo("查询权益  公共触发");
                if (UserAccount == null)
                {
                    return;
                }
                if (base.StockCode == null || base.StockCode == "")
                {
                    return;
                }
                UcfContext.LogInfo(string.Format("useraccount.account---{0}\n globaldataaccount---{1}\n StockCode---{2}\n", UserAccount.Account, GlobalData.Account, base.StockCode));
                // EntrustPrice is sent with the request, which is why the EntrustPrice setter
                // re-runs this method.
                T2Service.QueryEnabledAmount(base.StockCode, UserTradeAccount, "0", "", EntrustPrice, GetEnAmountCall);
            }
            
        }
        /// <summary>
        /// 委托界面权益查询回调
        /// </summary>
        private void GetEnAmountCall(IT2ESBMessage a, DataTable b)
        {
            // Clears first so that an empty or null reply leaves zeros rather than figures from
            // the previous contract or account.
            ClearEnAmount(true);
            if (b != null && b.Rows.Count > 0)
            {
                if (b.Columns.Contains("CTransBuyFreeQty"))
                {
                    EnTransfSellAmount = Convert.ToDecimal(b.Rows[0]["CTransBuyFreeQty"]);//划转可卖
                }
                if (b.Columns.Contains("CTransSelFreeQty"))
                {
                    EnTransfBuyAmount = Convert.ToDecimal(b.Rows[0]["CTransSelFreeQty"]);//划转可买
                }

                // The open quantity depends on the side at the moment the reply arrives: buy reads
                // CBuyOpenQty, sell reads CSelOpenQty.
                if (EntrustBS == "0")
                {
                    if (b.Columns.Contains("CBuyOpenQty"))
                    {
                        EnMarkerAmount = Convert.ToDecimal(b.Rows[0]["CBuyOpenQty"]);//可买开仓量
                    }
                }
                else if (EntrustBS == "1")
                {
                    if (b.Columns.Contains("CSelOpenQty"))
                    {
                        EnMarkerAmount = Convert.ToDecimal(b.Rows[0]["CSelOpenQty"]);//可卖开仓量
                    }
                }
                if (b.Columns.Contains("CUpperLimitPrice"))//涨停价格==UpperLimitPrice
                {
                    // Limit prices are scaled by LocalData.priceRat1, the same ratio used for the
                    // arbitrage prices.
                    UpperLimitPrice = Convert.ToDecimal(b.Rows[0]["CUpperLimitPrice"]) / LocalData.priceRat1;
                }
                if (b.Columns.Contains("CDownLimitPrice"))//跌停价格
                {
                    DownLimitPrice = Convert.ToDecimal(b.Rows[0]["CDownLimitPrice"]) / LocalData.priceRat1;
                }
                if (b.Columns.Contains("CTransBuyFreeQty"))//划转可买
                {
                    TodayEnTransfBuyAmount = Convert.ToDecimal(b.Rows[0]["CTransBuyFreeQty"]);
                }
                if (b.Columns.Contains("CTransSelFreeQty"))//划转可卖
                {
                    TodayEnTransfSellAmount = Convert.ToDecimal(b.Rows[0]["CTransSelFreeQty"]);
                }
            }
        }
        /// <summary>
        /// 套利可开
        /// </summary>
        public void GetArbEnableAmount()
        {
            // Queries arbitrage quantities for StockCodeFar with the current side; the reply goes
            // to GetArbEnAmountCall like the spread branch of GetEnableAmount.
            if (EntrustBS == "" || EntrustBS == null)
            {
                return;
            }
            if (UserTradeAccount == "")
            {
                return;
            }

            T2Service.QueryArbitrageEnabledAmount(base.StockCode, StockCodeFar, UserTradeAccount,"0", EntrustBS,0, GetArbEnAmountCall);
        }

        /// <summary>
        /// 套利可开数量回调
        /// </summary>
        private void GetArbEnAmountCall(IT2ESBMessage a, DataTable b)
        {
            // Clears first, then fills the spread price, quantities, limits, price step and
            // decimal count from the first row of the reply.
            ClearEnAmount(true);
            if (b != null && b.Rows.Count > 0)
            {
                // For a buy the spread is shown only when both CBuyPrice and CSelPrice are
                // non-zero; with either at 0 ArbPrice is set to empty.
                if (EntrustBS == "0")
                {
                    decimal buyPirce = 0;
                    decimal sellPrice = 0;
                    if (b.Columns.Contains("CBuyPrice"))
                    {
                        buyPirce = Convert.ToDecimal(b.Rows[0]["CBuyPrice"]) / LocalData.priceRat1;
                    }
                    if (b.Columns.Contains("CSelPrice"))
                    {
                        sellPrice = Convert.ToDecimal(b.Rows[0]["CSelPrice"]) / LocalData.priceRat1;
                    }

                    if (sellPrice != 0 && buyPirce != 0)
                    {
                        if (b.Columns.Contains("CPriceDiff"))
                        {
                            ArbPrice = Convert.ToString(Convert.ToDecimal(b.Rows[0]["CPriceDiff"]) / LocalData.priceRat1);
                        }
                    }
                    else
                    {
                        ArbPrice = "";
                    }
                }
                else if (EntrustBS == "1")
                {
                    // For a sell the two legs are read from CCApplySelPrice and CCApplyBuyPrice
                    // and the same both-non-zero rule decides whether CPriceDiff is shown.
                    decimal buyPirce = 0;
                    decimal sellPrice = 0;
                    if (b.Columns.Contains("CCApplySelPrice"))
                    {
                        buyPirce = Convert.ToDecimal(b.Rows[0]["CCApplySelPrice"]) / LocalData.priceRat1;
                    }
                    if (b.Columns.Contains("CCApplyBuyPrice"))
                    {
                        sellPrice = Convert.ToDecimal(b.Rows[0]["CCApplyBuyPrice"]) / LocalData.priceRat1;
                    }

                    if (sellPrice != 0 && buyPirce != 0)
                    {
                        if (b.Columns.Contains("CPriceDiff"))
                        {
                            ArbPrice = Convert.ToString(Convert.ToDecimal(b.Rows[0]["CPriceDiff"]) / LocalData.priceRat1);
                        }
                    }
                    else
                    {
                        ArbPrice = "";
                    }
                }

                if (b.Columns.Contains("CTransBuyFreeQty"))
                {
                    EnTransfSellAmount = Convert.ToDecimal(b.Rows[0]["CTransBuyFreeQty"]);
                }
                if (b.Columns.Contains("CTransSelFreeQty"))
                {
                    EnTransfBuyAmount = Convert.ToDecimal(b.Rows[0]["CTransSelFreeQty"]);
                }

                if (EntrustBS == "0")
                {
                    if (b.Columns.Contains("CBuyOpenQty"))
                    {
                        EnMarkerAmount = Convert.ToDecimal(b.Rows[0]["CBuyOpenQty"]);
                    }
                }
                else if (EntrustBS == "1")
                {
                    if (b.Columns.Contains("CSelOpenQty"))
                    {
                        EnMarkerAmount = Convert.ToDecimal(b.Rows[0]["CSelOpenQty"]);
                    }
                }

                if (b.Columns.Contains("CUpperLimitPrice"))//涨停价格==UpperLimitPrice
                {
                    UpperLimitPrice = Convert.ToDecimal(b.Rows[0]["CUpperLimitPrice"]) / LocalData.priceRat1;
                }
                if (b.Columns.Contains("CDownLimitPrice"))//跌停价格
                {
                    DownLimitPrice = Convert.ToDecimal(b.Rows[0]["CDownLimitPrice"]) / LocalData.priceRat1;
                }
                if (b.Columns.Contains("CCommPrice"))
                {
                    // The price step uses LocalData.priceRatLI, a different ratio from the one
                    // used for prices.
                    PriceStep = Convert.ToDecimal(b.Rows[0]["CCommPrice"]) / LocalData.priceRatLI;
                }
                // Recomputed even when CCommPrice is missing, from the current PriceStep text, so
                // later price rounding follows whatever step is in force.
                DecimalCount = ComHelper.getDecimalCount(PriceStep.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (b.Columns.Contains("CTransBuyFreeQty"))
                {
                    TodayEnTransfBuyAmount = Convert.ToDecimal(b.Rows[0]["CTransBuyFreeQty"]);
                }
                if (b.Columns.Contains("CTransSelFreeQty"))
                {
                    TodayEnTransfSellAmount = Convert.ToDecimal(b.Rows[0]["CTransSelFreeQty"]);
                }
            }
        }
        /// <summary>
        /// 查询参数
        /// </summary>
        protected override void OnCodeChange(string code)
        {
            // Loads contract data from LocalData for the new code; the price step, format and
            // decimal count must be set here before any price is rounded for this contract.
            CurStockInfo = LocalData.GetCurStockInfo(code);
            if (CurStockInfo != null)
            {
                // The stored step is scaled by LocalData.priceRatLI, the same ratio used in
                // GetArbEnAmountCall.
                PriceStep = CurStockInfo.PriceStep / LocalData.priceRatLI;
                MinLimitAmount_h = CurStockInfo.MinLimitAmount;
                ExchangeUnit = CurStockInfo.ExchangeUnit;
                GoodType = CurStockInfo.GoodType;
                MarketID = CurStockInfo.MarketId;
                NumberFormat = ComHelper.setNumberFormat(PriceStep);
                DecimalCount = ComHelper.getDecimalCount(PriceStep.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Label text shown to the user with the step, e.g. a step of 5 shows it as the
                // fixed price change of 5.
                PriceStepStr = "固定变动价位：" + PriceStep;

            }
            else
            {
                // An unknown code clears the quantities and limits and stops before focus, far-leg
                // and arbitrage requests are made.
                ClearEnAmount(true);
                return;
            }
            if (SetStockFocus != null)
            {
                UcfContext.LogInfo("点击了模拟键盘......命令发送。。。。。");
                SetStockFocus();
            }

            // Only the spread page needs the far-leg list, fetched for the new code with the
            // global account.
            if (LocalData.curHoriPage == HPage.Rejected)
            {
                StockInfoQueryViewModel.GetStockInfoFar(code, GlobalData.Account, 1);
            }
            // Requests the arbitrage reference price for every known contract; the reply comes
            // back through ArbitrageBuyCallBack.
            GetArbitragePrice();
        }

        #region 操作处理后对界面上其他项进行操作

        /// <summary>
        /// 能否通过导出按钮将数据导出到excel
        /// </summary>
        public override bool CanExport()
        {
            // Export is allowed for the focused grid only when it has rows; for pre-orders one
            // non-empty list, buy or sell, is enough.
            if (curFocusGrid == curGrid.pre)
            {
                if (LocalData.lstPreBuy == null || LocalData.lstPreBuy.Count < 1)
                {
                    if (LocalData.lstPreSell == null || LocalData.lstPreSell.Count < 1)
                    {
                        return false;
                    }
                }
                return true;
            }
            if (curFocusGrid == curGrid.Entrust)
            {
                if (EntrustQueryViewModel.LstData == null ||
                    EntrustQueryViewModel.LstData.Count < 1)
                {
                    return false;
                }
                return true;
            }
            if (curFocusGrid == curGrid.deal)
            {
                if (DealQueryViewModel.LstData == null ||
                    DealQueryViewModel.LstData.Count < 1)
                {
                    return false;
                }
                return true;
            }
            if (curFocusGrid == curGrid.hold)
            {
                if (HoldQueryViewMode.LstData == null ||
                   HoldQueryViewMode.LstData.Count < 1)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 使用导出按钮后弹出保存文件对话框文件的初始名
        /// </summary>
        public override string FileDefaulName()
        {
            // Default file name follows the focused grid; with no grid focused the name is empty.
            string result = "";
            if (curFocusGrid == curGrid.Entrust)
            {
                result = "委托信息";
            }
            else if (curFocusGrid == curGrid.deal)
            {
                result = "成交信息";
            }
            else if (curFocusGrid == curGrid.hold)
            {
                result = "持仓信息";
            }
            else if (curFocusGrid == curGrid.pre)
            {
                result = "预委托信息";
            }
            return result;
        }

        /// <summary>
        /// 直接将数据导出到excel而不弹出对话框
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            result = "";
            // Export works only on the Normal and VarietySort pages; the pre-order grid has no
            // branch here and returns false with an empty message.
            if ((LocalData.curHoriPage == HPage.Normal) || (LocalData.curHoriPage == HPage.VarietySort))
            {
                //委托信息
                if (curFocusGrid == curGrid.Entrust)
                {
                    // The numeric argument and view name are passed unchanged to
                    // ExcelHelper.GetExprotLst together with the grid rows; its bool and message
                    // become this method's result.
                    return ExcelHelper.GetExprotLst(T2FuncConts.IDQueryOrder, "Privirio.MeldaLia.Query.OrderQueryView", EntrustQueryViewModel.LstData, file, null, out result);
                }
                if (curFocusGrid == curGrid.deal)
                {
                    return ExcelHelper.GetExprotLst(T2FuncConts.IDQueryDeal, "Privirio.MeldaLia.Query.DealQueryView", DealQueryViewModel.LstData, file, null, out result);
                }
                if (curFocusGrid == curGrid.hold)
                {
                    return ExcelHelper.GetExprotLst(305635, "Privirio.MeldaLia.Query.HoldQueryView", HoldQueryViewMode.LstData, file, null, out result);
                }
                if (curFocusGrid == curGrid.None)
                {
                    result = "请选定委托列表导出，成交列表导出或持仓列表导出数据";
                    return false;
                }
            }
            else if (LocalData.curHoriPage == HPage.Variety)
            {
                //标准委托信息
                result = "请选定大宗商品标准委托信息...";
                return false;
            }
            return false;
        }
        #endregion

        #region 接口方法
        /// <summary>
        /// 执行操作处理
        /// </summary>
        public void ButtonClick(int buttonID)
        {
        }

        /// <summary>
        /// 检查是否可以
        /// </summary>
        public bool CanFilter()
        {
            // Filtering is not offered by this screen; GetAdapter and GetFilters return null for
            // the same interface.
            return false;
        }

        /// <summary>
        /// 返回共享数据对象
        /// </summary>
        public object GetAdapter()
        {
            return null;
        }

        /// <summary>
        /// 返回后代需要的值列表
        /// </summary>
        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        public void LoadPage()
        {
            // Subscribes MsgHandle to quote changes; UnLoadPage removes it, and the two calls must
            // stay paired so repeated loads do not add duplicate handlers.
            Focusabled = true;
            ManualUpdata();
            Database.OnQuoteStockChangeEvent += MsgHandle;
        }

        /// <summary>
        /// 刷新查询
        /// </summary>
        public void Refresh()
        {
            refreshQuery();
        }

        /// <summary>
        /// 当前界面特有的筛选条件处理。
        /// </summary>
        public void SetFilterValue(Dictionary<string, string> dic)
        {

        }


        /// <summary>
        /// 卸载界面
        /// </summary>
        public void UnLoadPage()
        {
            // Drops the quote subscription made in LoadPage and marks the page as not focusable.
            Focusabled = false;
            Database.OnQuoteStockChangeEvent -= MsgHandle;
        }
        #endregion
        /// <summary>
        /// 查询委托成交持仓的可委托刷新
        /// </summary>
        public void refreshQuery()
        {
            // Takes the shared instances from Currnet() only when still null, then queries orders
            // and holdings; deals are not refreshed here.
            if (EntrustQueryViewModel == null)
            {
                EntrustQueryViewModel = OrderViewModel.Currnet();
            }
            if (HoldQueryViewMode == null)
            {
                HoldQueryViewMode = HoldViewModel.Currnet();
            }

            EntrustQueryViewModel.QueryInfo();
            HoldQueryViewMode.QueryInfo();

        }

        /// <summary>
        /// 查询委托成交持仓的可委托刷新
        /// </summary>
        public void refreshQueryContainDeal()
        {
            // Same as refreshQuery but also creates and queries the deal view model, which
            // CanExport and Export2Excel need for the deal grid.
            if (EntrustQueryViewModel == null)
            {
                EntrustQueryViewModel = OrderViewModel.Currnet();
            }
            if (HoldQueryViewMode == null)
            {
                HoldQueryViewMode = HoldViewModel.Currnet();
            }
            if (DealQueryViewModel == null)
            {
                DealQueryViewModel = DealViewModel.Currnet();
            }
            EntrustQueryViewModel.QueryInfo();
            HoldQueryViewMode.QueryInfo();
            DealQueryViewModel.QueryInfo();

        }

        /// <summary>
        /// 委托后选项设置操作
        /// </summary>
        public void entrustOkDoOperater()
        {
            // Post-order settings: the grids are refreshed only when CAccountChange is off, and
            // the price or amount are reset according to their own flags.
            if (!XmlGrobal.OrdRansact["CSetting"]["CAccountChange"])
            {
                refreshQuery();
            }

            if (XmlGrobal.OrdRansact["CSetting"]["CPriceChange"])
            {
                // Resetting EntrustPrice goes through its setter, so it also triggers a new
                // quantity query.
                EntrustPrice = 0;       //委托价格重置为0.0
                BuyPrice = 0;
                SellPrice = 0;
            }

            if (XmlGrobal.OrdRansact["CSetting"]["CVolumeChange"])
            {
                EntrustAmount = 0;       //委托数量重置为0
            }

        }


        /// <summary>
        /// 委托价格和委托数量。
        /// </summary>
        public void resetAmountAndPrice()
        {
            // Both resets go through the setters, so the price reset also starts a quantity query.
            EntrustPrice = 0;
            EntrustAmount = 0;
        }

        /// <summary>
        /// 检测委托价格是否在最高最低价之间
        /// </summary>
        public bool checkSupperPrice()
        {
            // Refreshes the quote and checks the price against it: with CCheckPrice off, a buy
            // above a positive ask or a sell below a positive bid shows a message and returns
            // false; with CCheckPrice on every price passes. False is also returned when no stock
            // or quote is found, or when EntrustBS is neither "0" nor "1".
            bool result = false;
            var stock = MarketHelper.GetStock(StockCode);
            if (stock == null)
            {
                return result;
            }

            var prodCode = stock.ProdCode;
            // The market key is the part of HqTypeCode before the first dot, looked up in
            // H5CommonData.MicMarketNoDic to get the market for the H5 quote call.
            var marketType = stock.HqTypeCode.Split('.').First();
            var marketNo = H5CommonData.MicMarketNoDic[marketType];
            /****************** H5库API接口操作****************************/
            SpotData spotInfo = H5ServiceCaller.GetSpotQuoteOne(prodCode, marketNo);
            //行情部分调用H5行情接口取代原行情部分代码
            if (spotInfo == null)
            {
                return result;
            }
            //H5行情库的行情的合约相对等同其他行情数据
            SnapShotCaches.Instance.copy(stock, spotInfo);

            if (XmlGrobal.OrdRansact["CSetting"]["CCheckPrice"] == false)
            {
                if (this.EntrustBS == "0")
                {
                    if (stock.SellPic > 0)
                    {
                        // Example: ask 3520 and buy price 3525 shows the message and returns
                        // false; with no ask (0) any buy price passes.
                        if (this.EntrustPrice > stock.SellPic)
                        {
                            HsMessageBox.Show("合同价格最高不能超过卖价", "委托价格校验", true);
                            return result;
                        }
                        result = true;
                        return result;
                    }
                    result = true;
                    return result;
                }
                if (EntrustBS == "1")
                {
                    if (stock.BuyPic > 0)
                    {
                        // Example: bid 3500 and sell price 3490 is rejected; a bid of 0 lets any
                        // sell price pass.
                        if (this.EntrustPrice < stock.BuyPic)
                        {
                            HsMessageBox.Show("合同价格最低不能低于买价", "委托价格校验", true);
                            return result;
                        }
                        result = true;
                        return result;
                    }
                    result = true;
                    return result;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 选择委托价格类型设置委托价格。
        /// </summary>
        public void setCurPriceByType(string code)
        {
            // Fetches a fresh quote and fills EntrustPrice from it according to PriceType, then
            // sets PriceTypeIndex to the matching index; each price assignment also re-runs the
            // quantity query.
            UcfContext.LogInfo("委托界面价格类型选择...");
            var stock = MarketHelper.GetStock(code);
            if (stock == null)
            {
                return;
            }
            var prodCode = stock.ProdCode;
            var marketType = stock.HqTypeCode.Split('.').First();
            var marketNo = H5CommonData.MicMarketNoDic[marketType];
            /****************** H5库API接口操作****************************/
            UcfContext.LogInfo("请求合约最新行情...");
            SpotData spotInfo = H5ServiceCaller.GetSpotQuoteOne(prodCode, marketNo);
            //行情部分调用H5行情接口取代原行情部分代码
            if (spotInfo == null)
            {
                return;
            }
            UcfContext.LogInfo("最新行情返回...");
            //H5行情库的行情的合约相对等同其他行情数据
            SnapShotCaches.Instance.copy(stock, spotInfo);

            // For the limit type the price is left as typed and only the index changes.
            if (PriceType == EnumPriceType.None)
            {
                PriceTypeIndex = 0;
            }
            else if (PriceType == EnumPriceType.LineUpPrice)
            {

                // Queue price joins one's own side: a buy takes the bid (BuyPic), a sell the ask
                // (SellPic).
                if (EntrustBS == "0")
                {
                    EntrustPrice = stock.BuyPic;
                }
                else if (EntrustBS == "1")
                {
                    EntrustPrice = stock.SellPic;
                }
                PriceTypeIndex = 1;
            }
            else if (PriceType == EnumPriceType.RivalPrice)
            {
                // Rival price takes the opposite side: a buy takes the ask, a sell the bid.
                if (EntrustBS == "0")
                {
                    EntrustPrice = stock.SellPic;
                }
                else if (EntrustBS == "1")
                {
                    EntrustPrice = stock.BuyPic;
                }
                PriceTypeIndex = 2;
            }
            else if (PriceType == EnumPriceType.LasterPrice)
            {
                // For LasterPrice a buy takes the stock's UpPrice and a sell its DownPrice, read
                // from the quote object, not from this view model's offsets.
                if (EntrustBS == "0")
                {
                    EntrustPrice = stock.UpPrice;
                }
                else if (EntrustBS == "1")
                {
                    EntrustPrice = stock.DownPrice;
                }
                PriceTypeIndex = 5;
            }
            else if (PriceType == EnumPriceType.MidPrice)
            {
                // Mid price uses LastPx for both sides.
                EntrustPrice = stock.LastPx;
                PriceTypeIndex = 3;
            }
            else if (PriceType == EnumPriceType.SuperPrice)
            {
                // Super price shifts the price by this view model's offsets: e.g. ask 3520 with
                // UpPrice 2 gives a buy at 3522, bid 3500 with DownPrice 1 gives a sell at 3499; a
                // zero quote side is copied unchanged.
                if (EntrustBS == "0")
                {
                    if (stock.SellPic > 0)
                    {
                        EntrustPrice = stock.SellPic + UpPrice;
                    }
                    else
                    {
                        EntrustPrice = stock.SellPic;
                    }
                }
                else if (EntrustBS == "1")
                {
                    if (stock.BuyPic > 0)
                    {
                        EntrustPrice = stock.BuyPic - DownPrice;
                    }
                    else
                    {
                        EntrustPrice = stock.BuyPic;
                    }
                }
                PriceTypeIndex = 4;
            }
        }
        #region 个性化设置记录功能
        /// <summary>
        /// 保存用户以往的设置方便做默认设置
        /// </summary>
        public void SaveUserSet()
        {
            // Only the close-priority flag and the arbitrage price visibility are written here;
            // the other settings read by iniUserSet are written elsewhere.
            XmlGrobal.OrdRansact["CSetting"]["CPriorityChangeToday"] =
                IsPriorityChangeToday;

            if (IsShowAbriPrice == Visibility.Visible)
            {
                XmlGrobal.OrdRansact["CSetting"]["CShowAbriPrice"] = true;
            }
            else
            {
                XmlGrobal.OrdRansact["CSetting"]["CShowAbriPrice"] = false;
            }
        }
        /// <summary>
        /// 加载上次用户的设置。
        /// </summary>
        public void iniUserSet()
        {
            // Restores the stored settings; each one is read in its own try block, so a missing or
            // unreadable entry falls back to its own default without affecting the others.
            bool aLockA;
            bool aLockSt;
            bool aLockPt;
            bool aLockAt;
            int inputL = 0;//快速输入数量默认值
            int autoA = 0;//自动锁入数量默认值
            bool isBuyDirection = true;
            try
            {
                // An unreadable CPriceType gives None; a readable but unknown index also ends as
                // None inside SetPriceType.
                var priceTypeIndex = Convert.ToInt16(XmlGrobal.OperateSystem["CPriceType"]);
                SetPriceType(priceTypeIndex);//价格输入方式
            }
            catch
            {
                PriceType = EnumPriceType.None;
            }

            try
            {
                IsPriorityChangeToday = Convert.ToBoolean(XmlGrobal.OrdRansact["CSetting"]["CPriorityChangeToday"]);//设置优先平仓或开仓
            }
            catch
            {
                IsPriorityChangeToday = true;
            }
            try
            {
                if (Convert.ToBoolean(XmlGrobal.OrdRansact["CSetting"]["CShowAbriPrice"]))//套利参考价
                {
                    IsShowAbriPrice = Visibility.Visible;
                }
                else
                {
                    IsShowAbriPrice = Visibility.Collapsed;
                }
            }
            catch
            {
                IsShowAbriPrice = Visibility.Visible;
            }

            try
            {
                // Default when unreadable is locked for account and contract and unlocked for
                // price and amount.
                aLockA = Convert.ToBoolean(XmlGrobal.OrdRansact["CLockStatus"]["CCustomerLock"]);
                //账户锁定  false
            }
            catch
            {
                aLockA = true;
            }
            try
            {
                aLockSt = Convert.ToBoolean(XmlGrobal.OrdRansact["CLockStatus"]["CStockLock"]);  //合约锁定  false  
            }
            catch
            {
                aLockSt = true;
            }
            try
            {
                aLockPt = Convert.ToBoolean(XmlGrobal.OrdRansact["CLockStatus"]["CPriceLock"]);  //价格锁定 true
            }
            catch
            {
                aLockPt = false;
            }
            try
            {
                aLockAt = Convert.ToBoolean(XmlGrobal.OrdRansact["CLockStatus"]["CAmountLock"]);  //数量锁定  false   
            }
            catch
            {
                aLockAt = false;
            }
            try
            {
                // true or unreadable means buy; only a readable false selects sell.
                isBuyDirection = Convert.ToBoolean(XmlGrobal.OrdRansact["CLockStatus"]["CDirectionChecked"]);  //买入卖出方向
            }
            catch
            {
                isBuyDirection = true;
            }

            //交易』大宗交易』普通用户界面为账户锁定为『false』时，客户账户都可以录入或选择；若账户锁定设置为『true』时，客户账户不允许录入或选择
            if (IsMainAccount)
            {
                CustomerLock.IsLock = aLockA;
                CustomerLock.IsEnabled = !aLockA;
            }
            else
            {
                CustomerLock.IsLock = true;
                CustomerLock.IsEnabled = false;
            }
            // Each lock is enabled exactly when it is not locked, so IsEnabled is always the
            // opposite of IsLock here.
            StockCodeLock.IsLock = aLockSt;
            StockCodeLock.IsEnabled = !aLockSt;
            PriceTypeLock.IsLock = aLockPt;
            PriceTypeLock.IsEnabled = !aLockPt;
            AmountSetLock.IsLock = aLockAt;
            AmountSetLock.IsEnabled = !aLockAt;
            // Setting EntrustBS here is what later allows GetEnableAmount and GetArbEnableAmount
            // to run.
            if (isBuyDirection)
            {
                this.curFocusButton = ButtonType.buy;
                EntrustBS = "0";
            }
            else
            {
                this.curFocusButton = ButtonType.sell;
                EntrustBS = "1";
            }

            #region FBFBB 大宗交易数量类型对应 价格类型对应（限价 快速 个性化）
            try
            {
                inputL = Convert.ToInt16(XmlGrobal.OperateSystem["CLastInputNumber"]);
            }
            catch
            {
                inputL = 0;
            }
            try
            {
                autoA = Convert.ToInt16(XmlGrobal.OperateSystem["CAutoAmountIndex"]);
            }
            catch
            {
                autoA = 0;
            }
            try
            {
                // The offsets are read as whole numbers and default to 1 when missing.
                UpPrice = Convert.ToInt16(XmlGrobal.OperateSystem["CUpPrice"]);
            }
            catch
            {
                UpPrice = 1;
            }
            try
            {
                DownPrice = Convert.ToInt16(XmlGrobal.OperateSystem["CDownPrice"]);
            }
            catch
            {
                DownPrice = 1;
            }
            //价格类型加减数据
            for (int i = 0; i <= PriceTypes.Count - 1; i++)
            {
                PriceTypes[i].UpPrice = UpPrice;
                PriceTypes[i].DownPrice = DownPrice;
            }
            AutoAmount = inputL;
            // The stored last input number seeds both the quick amount and the form's quantity.
            EntrustAmount = inputL;
            AutoLockAmount = autoA;
            try
            {
                var amountTypeIndex = Convert.ToInt16(XmlGrobal.OperateSystem["CModAmountIndex"]);
                // The stored index is taken directly, without the 0/1 limit that SetAmountType
                // applies.
                AmountTypeIndex = amountTypeIndex;
            }
            catch
            {
                AmountTypeIndex = 0;
            }
            string tempInput = "";
            try
            {
                tempInput = Convert.ToString(XmlGrobal.OperateSystem["CInputArray"]);
            }
            catch
            {
                tempInput = "1,5,10,15";
            }

            // Each present entry replaces one shortcut, e.g. "2,4" sets Number1 to 2 and Number2
            // to 4 and leaves Number3 and Number4 unchanged; any unparsable entry resets all four
            // to 1, 5, 10 and 15.
            string[] temparraryInput = tempInput.Split(',');
            try
            {
                if (temparraryInput.Length >= 1)
                {
                    Number1 = Convert.ToInt16(temparraryInput[0]);
                }

                if (temparraryInput.Length >= 2)
                {
                    Number2 = Convert.ToInt16(temparraryInput[1]);
                }

                if (temparraryInput.Length >= 3)
                {
                    Number3 = Convert.ToInt16(temparraryInput[2]);
                }

                if (temparraryInput.Length >= 4)
                {
                    Number4 = Convert.ToInt16(temparraryInput[3]);
                }
            }
            catch
            {
                Number1 = 1;
                Number2 = 5;
                Number3 = 10;
                Number4 = 15;
            }
            // Must run after the shortcuts and AutoAmount are set, since it copies them into
            // AmountTypes.
            NumListIniSetShortAuto();

            #endregion
        }


        /// <summary>
        /// 委托数量初始设置-快速设置
        /// </summary>
        private void NumListIniSetShortAuto()
        {
            // The last amount type gets the four shortcut numbers and every other type gets
            // AutoAmount; with the horizontal list the quick-set row is last, with NumListIniSet
            // the personalised row is.
            for (int i = 0; i <= AmountTypes.Count - 1; i++)
            {
                AmountSetModel tempNumber = AmountTypes[i];
                if (i == AmountTypes.Count - 1)
                {
                    tempNumber.Number1 = Number1;
                    tempNumber.Number2 = Number2;
                    tempNumber.Number3 = Number3;
                    tempNumber.Number4 = Number4;
                }
                else
                {
                    tempNumber.AutoAmout = AutoAmount;
                }
            }
        }
        /// <summary>
        /// 清空纯粹由公共算法计算的结果
        /// 比如权益类。
        /// </summary>
        private void ClearEnAmount(bool clearPrice)
        {
            // Resets the values that only server replies fill; clearPrice also resets the limit
            // prices, and every call shown here passes true.
            EnTransfBuyAmount = 0;
            EnTransfSellAmount = 0;
            EnMarkerAmount = 0;
            TodayEnTransfSellAmount = 0;
            TodayEnTransfBuyAmount = 0;
            ArbPrice = "";
            if (clearPrice)
            {
                DownLimitPrice = 0;
                UpperLimitPrice = 0;
            }

        }
        #endregion

        #region 额外相关按钮点击  IExPage  接口方法
        /// <summary>
        /// 获取额外按钮列表
        /// </summary>
        public Dictionary<string, string> GetExButtons()
        {
            // No extra buttons: null list and an empty click handler.
            return null;
        }

        /// <summary>
        /// 点击额外按钮
        /// </summary>
        public void ExButtonClick(string key)
        {
        }
        #endregion

        #region  预委托单MLC2.0行情数据更新功能

        /// <summary>
        /// 初始化
        /// </summary>
        private void iniPretable()
        {
            // Stores references to the shared LocalData lists, not copies.
            _currLstPreBuy = LocalData.lstPreBuy;
            _currLstPreSell = LocalData.lstPreSell;
        }


        #endregion  预委托单MLC2.0行情更新功能

        #region 预委托单界面的命令处理

        /// <summary>
        /// 预委托选择命令
        /// </summary>
        private UserCommand selectCmd;
        public UserCommand SelectCmd
        {
            get
            {
                // Each command is created once on first read, so bindings always get the same
                // instance.
                return selectCmd ?? (selectCmd = new UserCommand(SelectExecute));
            }
        }

        /// <summary>
        /// 预委托删除命令。
        /// </summary>
        private UserCommand deleteCmd;
        public UserCommand DeleteCmd
        {
            get
            {
                return deleteCmd ?? (deleteCmd = new UserCommand(btnDelete_Click));
            }
        }



        /// <summary>
        /// 确认下单
        /// </summary>
        private UserCommand doEntrusstCmd;
        public UserCommand DoEntrusstCmd
        {
            get
            {
                return doEntrusstCmd ?? (doEntrusstCmd = new UserCommand(entrustGo));
            }
        }

        /// <summary>
        /// 预委托下单添加
        /// </summary>
        private void entrustCopy(EntrustModel src, EntrustModel dest)
        {
            // Copies the pre-order fields into a fresh order for submission; EntrustWay is always
            // "0" and EntrustPro always "1", whatever the source holds.
            dest.IsChecked = src.IsChecked;
            dest.EntrustPrice = src.EntrustPrice;
            dest.EntrustAmount = src.EntrustAmount;
            dest.StockCode = src.StockCode;
            dest.StockName = src.StockName;
            dest.PreEntrustNO = src.PreEntrustNO;
            dest.UserAccount = src.UserAccount;
            dest.UserChildAccount = src.UserChildAccount;
            dest.UserTradeAccount = src.UserTradeAccount;

            dest.EntrustBS = src.EntrustBS;
            dest.EntrustTS = src.EntrustTS;
            dest.Brand = src.Brand;
            dest.Level = src.Level;
            dest.Warehouse = src.Warehouse;
            dest.Company = src.Company;
            dest.DliveryPlace = src.DliveryPlace;
            dest.DeliveryDate = src.DeliveryDate;
            dest.CloseOrder = src.CloseOrder;

            dest.EntrustWay = "0";
            dest.EntrustPro = "1";
            dest.EntrustStyle = src.EntrustStyle;

        }

        /// <summary>
        ///预委托下单模块   调用委托接口   预委托下单命令操作
        /// </summary>
        private void entrustGo(object param)
        {
            // Orders are sent only in the continuous trading period reported by the H5 snapshot
            // cache; otherwise the current status is shown and nothing is sent.
            if (H5SDK.Connection.SnapShotCaches.Instance.TradeStatue != SdkConnection.Instance.TradeStatus["CONTINUOUSTransactionPeriod"])
            {
                HsMessageBox.Show("当前市场不是交易时段不能下单" + (H5SDK.Connection.SnapShotCaches.Instance.TradeStatue) + "当前状态！");
                return;
            }
            // Both sides of the & are null-safe, so the non-short-circuit operator still rejects
            // only when both lists are missing or empty.
            if ((LstPreBuy == null || LstPreBuy.Count < 1) & (LstPreSell == null || LstPreSell.Count < 1))
            {
                EControl.Util.UIElementHelper.ShowInfo("请先选择订单进行下单！","提示",MessageBoxButton.OK,Application.Current.MainWindow);
                return;
            }

            string successId = "";
            entrustList.Clear();
            // A null parameter sends only checked pre-orders; any other parameter sends every
            // pre-order in both lists.
            if (param == null)
            {
                foreach (EntrustModel temp in LstPreBuy)
                {
                    if (!temp.IsChecked)
                    {
                        continue;
                    }
                    EntrustModel entrust = new EntrustModel();
                    entrustCopy(temp, entrust);
                    entrustList.Add(entrust);
                }

                foreach (EntrustModel temp3 in LstPreSell)
                {
                    if (!temp3.IsChecked)
                    {
                        continue;
                    }
                    EntrustModel entrust3 = new EntrustModel();
                    entrustCopy(temp3, entrust3);
                    entrustList.Add(entrust3);
                }
            }
            else
            {
                foreach (EntrustModel temp in LstPreBuy)
                {
                    EntrustModel entrust = new EntrustModel();
                    entrustCopy(temp, entrust);
                    entrustList.Add(entrust);
                }

                foreach (EntrustModel temp3 in LstPreSell)
                {
                    EntrustModel entrust3 = new EntrustModel();
                    entrustCopy(temp3, entrust3);
                    entrustList.Add(entrust3);
                }
            }
            // Covers the case where lists have items but none is checked.
            if (entrustList.Count < 1)
            {
                EControl.Util.UIElementHelper.ShowInfo("请先选择订单进行下单！", "提示", MessageBoxButton.OK, Application.Current.MainWindow);
                return;
            }

            // DoAllEntrust returns the PreEntrustNO values of the orders that succeeded, each
            // between commas, so a number is matched whole ("ABpreb1" is not in ",ABpreb10,").
            successId = DoAllEntrust();


            //将委托成交的从预委托列表中去除
            for (int i = 0; i < LocalData.lstPreBuy.Count; i++)
            {
                if (successId.Contains("," + LocalData.lstPreBuy[i].PreEntrustNO + ","))
                {
                    LocalData.lstPreBuy.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < LocalData.lstPreSell.Count; i++)
            {
                if (successId.Contains("," + LocalData.lstPreSell[i].PreEntrustNO + ","))
                {
                    LocalData.lstPreSell.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Sends one order synchronously and returns the server's success flag with its error text;
        /// the returned order number is not kept.
        /// </summary>
        private bool OnceEntrust(EntrustModel temp,out string result)
        {
            result = "";
            string errMsg = "";
            string reqId = "";
            bool ret = T2Service.SubmitEntrust(temp, out errMsg, out reqId);
            result = errMsg;
            return ret;
        }

        /// <summary>
        /// One order: success gets a pop-up and its PreEntrustNO is recorded, a failure a pop-up
        /// with its reason. Several orders: each failure asks whether to continue, and a final
        /// summary counts successes, failures and orders not attempted.
        /// </summary>
        private string DoAllEntrust()
        {
            int failCount = 0;
            int successCount = 0;
            string successId = ",";
            bool result = false;
            if (entrustList.Count == 1)
            {
                string outMsg = "";
                EntrustModel temp = entrustList[0];
                result = OnceEntrust(temp,out outMsg);
                if (result)
                {
                    successId += temp.PreEntrustNO + ",";
                    HsMessageBox.Show(Application.Current.MainWindow,"委托成功", "提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                }
                else
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "委托失败" + outMsg, "提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                }
                
            }
            else if (entrustList.Count > 1)
            {
                foreach (EntrustModel temp in entrustList)
                {
                    string str = "";
                    result = OnceEntrust(temp,out str);
                    if (result)
                    {
                        successCount++;
                        successId += temp.PreEntrustNO + ",";
                        successId += temp.PreEntrustNO + ",";
                        continue;
                    }
                    if (!result)
                    {
                        failCount++;
                        if (HsMessageBox.Show(Application.Current.MainWindow, "委托失败" + str + ",是否继续下单？", "确认信息", MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.Yes, false) == MessageBoxResult.No)
                        {
                            break;
                        }
                    }
                }
                int undoCount = 0;
                // Orders skipped after the user stops: e.g. 5 orders, 2 successes and 1 failure
                // before No gives 2 not sent.
                undoCount = entrustList.Count - successCount - failCount;
                // The summary is shown through the dispatcher so it is displayed on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    HsMessageBox.Show(System.Windows.Application.Current.MainWindow, "预委托下单总共" + entrustList.Count + "条，委托成功" + successCount + "条，委托失败" + failCount + "条，未委托" + undoCount + "条");
                }));
            }
            return successId;
        }

        /// <summary>
        /// Builds a pre-order from the current form and appends it to the shared buy or sell list;
        /// returns false only if an exception is thrown, which is logged.
        /// </summary>
        private bool PreEntrustOrder()
        {
            bool ret = false;
            try
            {
                EntrustModel preEntrust = new EntrustModel();
                preEntrust.IsChecked = false;
                preEntrust.EntrustPrice = EntrustPrice;
                preEntrust.EntrustAmount = EntrustAmount;
                preEntrust.StockCode = base.StockCode;
                preEntrust.StockName = base.StockName;

                //fbfb 账户记录
                preEntrust.UserAccount = UserTradeAccount;
                preEntrust.UserChildAccount = UserTradeAccount;
                // Same account rule as ShowConfirmInfo: the logged-in account when none is chosen,
                // prefixed with the root account unless already contained.
                string accountStr = UserTradeAccount;

                if (string.IsNullOrEmpty(accountStr))
                {
                    accountStr = GlobalData.CurrentUser.Account;
                }

                var rootAccount = GlobalData.CurrentUser.RootUserAccount;
                if (!accountStr.Contains(rootAccount))
                {
                    accountStr = GlobalData.CurrentUser.RootUserAccount + accountStr;
                }
                preEntrust.UserTradeAccount = accountStr;

                preEntrust.EntrustBS = EntrustBS;
                preEntrust.EntrustTS = EntrustTS;
                if (PriceType == EnumPriceType.LasterPrice)
                {
                    preEntrust.EntrustStyle = "0";
                }
                else
                {
                    preEntrust.EntrustStyle = "1";
                }
                /*****************批量预委托下单填入字段、增加属性*******************/

                preEntrust.Brand = Brand;
                // Delivery details come from the base class properties, so the pre-order keeps the
                // brand, level, warehouse and delivery data shown when it was added.
                preEntrust.Level = Level;
                preEntrust.Warehouse = Warehouse;
                preEntrust.Company = Company;
                preEntrust.DliveryPlace = DliveryPlace;
                preEntrust.DeliveryDate = DeliveryDate;
                preEntrust.CloseOrder = CloseOrder;
                // Stores the readable close-order text from TradeKeyValues next to the code for
                // display in the pre-order grid.
                preEntrust.CloseOrderDes = TradeKeyValues.GetDictionryValue("CloseOrder", CloseOrder);
                preEntrust.EntrustPro = "1"; //1预委托 和委托精确对应

                if (EntrustBS == "0")
                {
                    // The pre-order number is the contract code, a side tag and the list count
                    // plus one, e.g. code "AB" with two buy pre-orders gives "ABpreb3", or the
                    // next number not in use after one was sent or deleted.
                    int preNo = LocalData.lstPreBuy.Count + 1;
                    while (LocalData.lstPreBuy.Any(p => p.PreEntrustNO == StockCode + "preb" + preNo))
                    {
                        preNo++;
                    }
                    preEntrust.PreEntrustNO = StockCode + "preb" + Convert.ToString(preNo);
                    if (LocalData.lstPreBuy == null)
                    {
                        LocalData.lstPreBuy = new ObservableCollection<EntrustModel>();
                    }
                    LocalData.lstPreBuy.Add(preEntrust);
                    // Assigning LstPreBuy only raises change notification; the list itself already
                    // lives in LocalData.
                    LstPreBuy = LocalData.lstPreBuy;
                }
                else if (EntrustBS == "1")
                {
                    int preNo = LocalData.lstPreSell.Count + 1;
                    while (LocalData.lstPreSell.Any(p => p.PreEntrustNO == StockCode + "presell" + preNo))
                    {
                        preNo++;
                    }
                    preEntrust.PreEntrustNO = StockCode + "presell" + Convert.ToString(preNo);
                    if (LocalData.lstPreSell == null)
                    {
                        LocalData.lstPreSell = new ObservableCollection<EntrustModel>();
                    }
                    LocalData.lstPreSell.Add(preEntrust);
                    LstPreSell = LocalData.lstPreSell;
                }
                ret = true;
            }
            catch (Exception ex)
            {
                UcfContext.LogInfo("预委托添加异常" + ex.Message);
            }
            return ret;
        }

        #region 执行命令函数。

        /// <summary>
        /// 预委托全选，反向
        /// </summary>
        private void SelectExecute(object param)
        {
            // 1 checks all, 0 unchecks all, 10 inverts; other values do nothing, and nothing
            // happens while the buy list is null or empty.
            if (param == null) return;
            if ((LstPreBuy == null || LstPreBuy.Count < 1))
            {
               return;
            }
            switch (Convert.ToInt32(param))
            {
                case 1:
                    selectAll();
                    break;
                case 0:
                    selectNone();
                    break;
                case 10:
                    selectReverse();
                    break;
            }
        }

        /// <summary>
        /// 预委托选择代码，不选
        /// </summary>
        private void selectNone()
        {
            // Applies to both lists so buy and sell pre-orders stay in step.
            foreach (EntrustModel temp in LstPreBuy)
            {
                temp.IsChecked = false;
            }
            foreach (EntrustModel temp in LstPreSell)
            {
                temp.IsChecked = false;
            }
        }

        /// <summary>
        /// 预委托选择代码，反向
        /// </summary>
        private void selectReverse()
        {
            foreach (EntrustModel temp in LstPreBuy)
            {
                temp.IsChecked = !temp.IsChecked;
            }
            foreach (EntrustModel temp in LstPreSell)
            {
                temp.IsChecked = !temp.IsChecked;
            }
        }

        /// <summary>
        /// 预委托选择代码，全选。
        /// </summary>
        private void selectAll()
        {
            foreach (EntrustModel temp in LstPreBuy)
            {
                temp.IsChecked = true;
            }
            foreach (EntrustModel temp in LstPreSell)
            {
                temp.IsChecked = true;
            }
        }

        /// <summary>
        /// 预委托删除命令操作
        /// </summary>
        private void btnDelete_Click(object param)
        {
            // Refuses only when both lists are missing or empty.
            if (LstPreBuy == null || LstPreBuy.Count < 1)
            {
                if (LstPreSell == null || LstPreSell.Count < 1)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "请先选定预委托下单选择，然后再执行预委托删除操作。");
                    return;
                }
            }

            // A missing parameter means 0, which clears both lists; 1 deletes only the checked
            // pre-orders.
            if (param == null)
            {
                param = "0";
            }
            int deleteMode = Convert.ToInt32(param);
            if (deleteMode == 1)
            {
                int deleteSet = 0;
                // i-- after RemoveAt keeps the scan on the item that moved into the removed slot.
                for (int i = 0; i < LstPreBuy.Count; i++)
                {
                    if (LstPreBuy[i].IsChecked)
                    {
                        LstPreBuy.RemoveAt(i);
                        i--;
                        deleteSet++;
                    }
                }

                for (int i = 0; i < LstPreSell.Count; i++)
                {
                    if (LstPreSell[i].IsChecked)
                    {
                        LstPreSell.RemoveAt(i);
                        i--;
                        deleteSet++;
                    }
                }

                // Items remain but none was checked, so the user is asked to select some first.
                if ((LstPreSell.Count > 0 || LstPreBuy.Count > 0) && deleteSet == 0)
                {
                    HsMessageBox.Show(Application.Current.MainWindow, "请先选定要删除的预委托订单，重点执行操作");
                    return;
                }
            }
            else if (deleteMode == 0)
            {
                LstPreBuy.Clear();
                LstPreSell.Clear();
            }
            // Writes the lists back to LocalData; they are the same collections that LstPreBuy and
            // LstPreSell return.
            LocalData.lstPreBuy = LstPreBuy;
            LocalData.lstPreSell = LstPreSell;
        }

        #endregion

        #endregion
    }
}
