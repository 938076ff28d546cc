/*
 * Validates order input in a fixed order: code, then price, then amount. It stops at the first
 * failed check, moves focus to that field and leaves that check's message in the ref string. When
 * every check passes, focus returns to the code field, ready for the next order. The account
 * variant runs the same checks first and tests the trading account only when they all pass.
 */
using COM.Interface;

namespace COM.T2.TradeCore
{
    public class CheckInputCore
    {
        public static bool CheckInput(ICheckInput checker, ISetFocus focuser, ref string str)
        {
            if (!checker.CheckCode(ref str)) {
                // The focuser may be null in this overload, in which case only the result and the
                // message come back.
                if(focuser!=null)
                    focuser.SetFocus(FocusPostion.Code);
                return false;
            }
            if (!checker.CheckPrice(ref str)) {
                if (focuser != null)
                    focuser.SetFocus(FocusPostion.Price);
                return false;
            }
            if (!checker.CheckAmount(ref str)) {
                if (focuser != null)
                    focuser.SetFocus(FocusPostion.Amount);
                return false;
            }
            
            if (focuser != null)
                focuser.SetFocus(FocusPostion.Code);
            return true;
        }

        public static bool CheckInput(ICheckInput checker, ISetTradeFocus focuser, ref string str)
        {
            // Unlike the overload above, this one requires a non-null focuser.
            if (!checker.CheckCode(ref str)) {
                focuser.SetCodeFocus();
                return false;
            }
            if (!checker.CheckPrice(ref str)) {
                focuser.SetPriceFocus();
                return false;
            }
            if (!checker.CheckAmount(ref str)) {
                focuser.SetAmountFocus();
                return false;
            }

            focuser.SetCodeFocus();
            return true;
        }

        /// <summary>
        /// 检查输入数据,带验证交易账户对象
        /// </summary>
        /// <param name="checker"></param>
        /// <param name="focuser"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool CheckELRETORInput(IXHTYCheckInput checker,IXHTYSetFocus focuser, ref string str)
        {
            if (CheckInput(checker, focuser, ref str)) {
                if (checker.CheckTradeAccount(ref str)) {
                    return true;
                }

                // This overrides the code focus that CheckInput set on success, so focus ends on
                // the account selector.
                focuser.SetTradeAccountFocus();
                return false;
            }

            return false;
        }
    }
}
