namespace COM.T2.TradeCore
{
  /// <summary>
  /// IXHTYSetFocus
  /// </summary>
  public interface IXHTYSetFocus : ISetTradeFocus
  {
    /// <summary>
    /// SetTradeAccountFocus
    /// </summary>
    void SetTradeAccountFocus();//设置交易账户获取焦点
  }
}
