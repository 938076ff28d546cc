/*
 * Adds a trading-account check to the code, price and amount checks, reporting through result.
 */
namespace COM.T2.TradeCore
{
  public interface IXHTYCheckInput : ICheckInput
  {
    bool CheckTradeAccount(ref string result);//验证交易账号
  }
}
