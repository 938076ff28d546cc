namespace COM.T2.TradeCore
{
  /// <summary>
  /// ISetFocus
  /// </summary>
  public interface ISetFocus
  {
    /// <summary>
    /// SetFocus
    /// </summary>
    /// <param name="postion">FocusPostion</param>
    void SetFocus(FocusPostion postion);
  }
}
