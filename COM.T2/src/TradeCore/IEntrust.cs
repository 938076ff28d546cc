namespace COM.T2.TradeCore
{
  /// <summary>
  /// IEntrust
  /// </summary>
  public interface IEntrust
  {
    /// <summary>
    /// CanSend
    /// </summary>
    /// <returns>bool</returns>
    bool CanSend();
    /// <summary>
    /// SetBusy
    /// </summary>
    /// <param name="isBusy">bool</param>
    void SetBusy(bool isBusy);
    /// <summary>
    /// SendEntrust
    /// </summary>
    /// <returns>bool</returns>
    bool SendEntrust();
    /// <summary>
    /// AfterSend
    /// </summary>
    /// <param name="isSuccess">bool</param>
    void AfterSend(bool isSuccess);
  }
}
