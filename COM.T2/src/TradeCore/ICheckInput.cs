/*
 * Checks code, price and amount, each returning pass or fail and setting a message in result.
 */
namespace COM.T2.TradeCore
{
  public interface ICheckInput
  {
    bool CheckCode(ref string result);
    bool CheckPrice(ref string result);
    bool CheckAmount(ref string result);
  }
}
