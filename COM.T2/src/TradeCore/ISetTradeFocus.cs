/*
 * Moves input focus to the code, amount or price field.
 */
namespace COM.T2.TradeCore
{
  public interface ISetTradeFocus
  {
    void SetCodeFocus();//设置证券代码获取焦点
    void SetAmountFocus();//设置数量获取焦点
    void SetPriceFocus();//设置价格获取焦点
  }
}
