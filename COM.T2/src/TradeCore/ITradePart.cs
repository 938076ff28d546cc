/*
 * Lets a trade screen hand over its WPF Page and an integer part ID.
 */
using System.Windows.Controls;

namespace COM.T2.TradeCore
{
  /// <summary>
  /// 交易界面接口
  /// </summary>
  public interface ITradePart
  {
    Page GetPage();
    int GetPartID();
  }
}
