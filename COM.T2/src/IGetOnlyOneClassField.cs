namespace COM.T2
{
  /// <summary>
  /// 1.获取功能代码与UseFor属性
  /// </summary>
  public interface IGetOnlyOneClassField : IGetClassField
  {
    /// <summary>
    /// 获取功能代码
    /// </summary>
    int GetFunctionID();
    /// <summary>
    /// 获取UseFor属性
    /// </summary>
    string GetUseFor();
  }
}
