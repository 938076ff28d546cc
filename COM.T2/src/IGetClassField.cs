namespace COM.T2
{
  /// <summary>
  /// 已知属性名，读取对象的属性信息
  /// </summary>  
  public interface IGetClassField
  {
    /// <summary>
    /// 功能属性中GetField方法
    /// </summary>
    object GetField(string key);
  }
}
