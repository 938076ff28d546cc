/*
 * Bit flags for the input fields to focus, combinable, so Code|Price gives 3.
 */
using System;

namespace COM.T2.TradeCore
{
  [Flags]
  public enum FocusPostion //设置输入焦点位置
  {
    None = 0,
    Code = 1,
    Price = 2,
    Amount = 4,
    ValidCode = 8,
    ValidPrice = 16,
    ValidAmount = 32
  }
}
