// Stand-in for the trading server (see TradeServer.cs): its in-memory state, read from the seed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace TradeServerStandIn
{
    internal class MarketState
    {
        public string Id, Name, Currency;
        public bool TradeOpen;
    }

    internal class ProductState
    {
        public string Market, Code, Name, Type, Brand, Grade, Place, Warehouse, Company, DeliveryBegin, DeliveryEnd;
        public decimal MinAmount, Step, Unit, Price, UpLimit, DownLimit, IssuePrice;
    }

    internal class TradeAccountState
    {
        public string Login, UserId, Market, AssetUserId, Status;

        /// <summary>
        /// Lots the member has assigned to the account (0: no limit).
        /// </summary>
        public decimal Quota;
    }

    internal class FundState
    {
        public string Market, FundAccount, BankId, BankName, BankAccount;
        public decimal Balance, Frozen;
    }

    internal class UserState
    {
        public string Login, Password, PayPassword, UserId, RootUserId, RootAccount, Phone;

        /// <summary>
        /// Day the login password expires (none: it never does).
        /// </summary>
        public DateTime? PasswordExpiry;
        public List<TradeAccountState> TradeAccounts = new List<TradeAccountState>();
        public List<FundState> Funds = new List<FundState>();

        /// <summary>
        /// Agreements the user has signed or accepted.
        /// </summary>
        public List<string> SignedAgreements = new List<string>();
    }

    internal class OrderState
    {
        public string No, UserId, Account, Market, StockCode, StockCodeFar, Bs, Ts, Prop, CloseOrder, Style, Status, Time, Way;
        public decimal Price, Amount, DealAmount;
    }

    internal class DealState
    {
        public string No, OrderNo, UserId, Account, Market, StockCode, StockCodeFar, Bs, Ts, Time;
        public decimal Price, Amount;
    }

    internal class HoldState
    {
        public string No, UserId, Account, Market, StockCode, Bs, Time;
        public decimal Amount, Locked, Delivering, Price;

        /// <summary>
        /// Neither locked nor set aside for delivery.
        /// </summary>
        public decimal Free
        {
            get { return Amount - Locked - Delivering; }
        }
    }

    internal class LockState
    {
        public string No, UserId, Account, Market, LongCode, ShortCode, Status, Time;
        public decimal Amount;
        public List<KeyValuePair<string, decimal>> Details = new List<KeyValuePair<string, decimal>>();
    }

    internal class DeliveryState
    {
        public string No, UserId, Account, Market, StockCode, Bs, Status, Time;
        public decimal Amount, Price;
        public bool Cancelled;
        public List<KeyValuePair<string, decimal>> Details = new List<KeyValuePair<string, decimal>>();
    }

    internal class FlowState
    {
        public string No, UserId, Market, Kind, Status, Time, Remark;
        public decimal Amount, BalanceAfter;
    }

    internal class NoticeState
    {
        public string Code, Type, Title, Content, Sender, Time;
    }

    internal class AgreementState
    {
        public string No, Market, Version, Title, Template, Sent;

        /// <summary>
        /// True for an agreement the market sends the user to accept, false for one the user signs.
        /// </summary>
        public bool ToAccept;
    }

    internal class HqUserState
    {
        public string Phone, Password;
        public List<KeyValuePair<string, string>> Products = new List<KeyValuePair<string, string>>();
    }

    public partial class TradeServer
    {
        private readonly List<MarketState> markets = new List<MarketState>();
        private readonly List<ProductState> products = new List<ProductState>();
        private readonly List<UserState> users = new List<UserState>();
        private readonly List<OrderState> orders = new List<OrderState>();
        private readonly List<DealState> deals = new List<DealState>();
        private readonly List<HoldState> holds = new List<HoldState>();
        private readonly List<LockState> locks = new List<LockState>();
        private readonly List<DeliveryState> deliveries = new List<DeliveryState>();
        private readonly List<FlowState> flows = new List<FlowState>();
        private readonly List<NoticeState> notices = new List<NoticeState>();
        private readonly List<AgreementState> agreements = new List<AgreementState>();
        private readonly List<HqUserState> hqUsers = new List<HqUserState>();
        private readonly Dictionary<string, string> checkCodes = new Dictionary<string, string>();

        private TradeServer(XElement seed)
        {
            foreach (XElement e in seed.Elements("Market"))
            {
                markets.Add(new MarketState { Id = A(e, "id"), Name = A(e, "name"), Currency = A(e, "currency"), TradeOpen = A(e, "trade") == "1" });
            }
            foreach (XElement e in seed.Elements("Product"))
            {
                products.Add(new ProductState
                {
                    Market = A(e, "market"), Code = A(e, "code"), Name = A(e, "name"), Type = A(e, "type"), Brand = A(e, "brand"),
                    Grade = A(e, "grade"), Place = A(e, "place"), Warehouse = A(e, "warehouse"), Company = A(e, "company"),
                    DeliveryBegin = A(e, "deliveryBegin"), DeliveryEnd = A(e, "deliveryEnd"), MinAmount = D(e, "minAmount"),
                    Step = D(e, "step"), Unit = D(e, "unit"), Price = D(e, "price"), UpLimit = D(e, "upLimit"),
                    DownLimit = D(e, "downLimit"), IssuePrice = D(e, "issuePrice")
                });
            }
            foreach (XElement e in seed.Elements("User"))
            {
                UserState user = new UserState
                {
                    Login = A(e, "login"), Password = A(e, "password"), PayPassword = A(e, "payPassword"), UserId = A(e, "userId"),
                    RootUserId = A(e, "rootUserId"), RootAccount = A(e, "rootAccount"), Phone = A(e, "phone")
                };
                DateTime expiry;
                if (DateTime.TryParseExact(A(e, "passwordExpiry"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiry))
                {
                    user.PasswordExpiry = expiry;
                }
                foreach (XElement t in e.Elements("TradeAccount"))
                {
                    user.TradeAccounts.Add(new TradeAccountState { Login = A(t, "login"), UserId = A(t, "userId"), Market = A(t, "market"), AssetUserId = A(t, "assetUserId"), Status = A(t, "status") });
                }
                foreach (XElement f in e.Elements("Fund"))
                {
                    user.Funds.Add(new FundState { Market = A(f, "market"), FundAccount = A(f, "fundAccount"), BankId = A(f, "bankId"), BankName = A(f, "bankName"), BankAccount = A(f, "bankAccount"), Balance = D(f, "balance") });
                }
                users.Add(user);
            }
            foreach (XElement e in seed.Elements("Notice"))
            {
                notices.Add(new NoticeState { Code = A(e, "code"), Type = A(e, "type"), Title = A(e, "title"), Content = A(e, "content"), Sender = A(e, "sender"), Time = A(e, "time") });
            }
            foreach (XElement e in seed.Elements("Agreement"))
            {
                agreements.Add(new AgreementState { No = A(e, "no"), Market = A(e, "market"), Version = A(e, "version"), Title = A(e, "title"), Template = A(e, "template"), Sent = A(e, "sent"), ToAccept = A(e, "kind") == "accept" });
            }
            foreach (XElement e in seed.Elements("HqUser"))
            {
                HqUserState hq = new HqUserState { Phone = A(e, "phone"), Password = A(e, "password") };
                foreach (string code in A(e, "products").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    ProductState p = products.FirstOrDefault(x => x.Code == code);
                    hq.Products.Add(new KeyValuePair<string, string>(code, p == null ? string.Empty : p.Market));
                }
                hqUsers.Add(hq);
            }
            RegisterFunctions();
        }

        private static string A(XElement e, string name)
        {
            XAttribute a = e.Attribute(name);
            return a == null ? string.Empty : a.Value;
        }

        private static decimal D(XElement e, string name)
        {
            decimal value;
            return decimal.TryParse(A(e, name), NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0m;
        }

        /// <summary>
        /// The user a request names by user id, login name, root account or trade account, else
        /// the session's user.
        /// </summary>
        private UserState FindUser(ServerSession session, params string[] keys)
        {
            foreach (string key in keys)
            {
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }
                UserState user = users.FirstOrDefault(u => u.UserId == key || u.Login == key || u.RootAccount == key || u.RootUserId == key
                    || u.TradeAccounts.Any(t => t.Login == key || t.UserId == key) || u.Funds.Any(f => f.FundAccount == key));
                if (user != null)
                {
                    return user;
                }
            }
            if (session.User == null)
            {
                throw new ServerError(-10, "用户未登录");
            }
            return session.User;
        }

        private FundState FundOf(UserState user, string market)
        {
            FundState fund = user.Funds.FirstOrDefault(f => f.Market == market || f.FundAccount == market) ?? user.Funds.FirstOrDefault();
            if (fund == null)
            {
                throw new ServerError(-20, "资金账户不存在");
            }
            return fund;
        }

        private ProductState ProductOf(string code)
        {
            ProductState product = products.FirstOrDefault(p => p.Code == code);
            if (product == null)
            {
                throw new ServerError(-30, "商品[" + code + "]不存在");
            }
            return product;
        }
    }
}
