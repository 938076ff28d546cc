namespace COM.T2.TradeCore
{
  /// <summary>
  /// 发送委托接口
  /// </summary>
  public interface ISendEntrust
  {
    /// <summary>
    /// 是否提示
    /// </summary>
    /// <returns>bool</returns>
    bool IsShowMsg();
    /// <summary>
    /// 提示信息
    /// </summary>
    /// <returns>string</returns>
    string GetMsg();
    /// <summary>
    /// 发送委托
    /// </summary>
    /// <param name="result">返回失败信息</param>
    /// <returns>bool</returns>
    bool SendEntrust(out string result);
    /// <summary>
    /// 设置忙碌状态
    /// </summary>
    /// <param name="isBusy">true为忙碌中</param>
    void SetBusy(bool isBusy);
    /// <summary>
    /// 是否显示结果
    /// </summary>
    bool IsShowResult();
    /// <summary>
    /// 获取提示结果方法
    /// </summary>
    /// <returns>string</returns>
    string GetResultStr();    
    /// <summary>
    /// 设置清空数据
    /// </summary>
    /// <returns>bool</returns>
    bool IsClearData();
    /// <summary>
    /// 清空数据
    /// </summary>
    void ClearData();
    /// <summary>
    /// 设置自动刷新
    /// </summary>
    /// <returns>bool</returns>
    bool IsRefresh();
    /// <summary>
    /// 刷新当前数据
    /// </summary>
    void RefreshCurrent();
  }
}
