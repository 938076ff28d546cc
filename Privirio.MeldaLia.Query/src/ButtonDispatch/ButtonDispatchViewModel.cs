/*
 * Gives a frozen-quantity query screen two extra buttons and turns on filtering. Clicks are passed
 * on by name to listeners registered through AddClickListener, and the screen itself does nothing
 * with them.
 */
using COM.Model;
using Privirio.MeldaLia.Query;
using System;
using System.Collections.Generic;

namespace ButtonDispatch
{
    /// <summary>
    /// 冻结量查询
    /// </summary>
   class ButtonDispatchViewModel : QueryTwoViewModel
    {
        /// <summary>
        /// 由创建者给出功能号、表格名及买卖拆分
        /// </summary>
        public ButtonDispatchViewModel(int funcId, string dgName, string funcName, string key, Func<string, bool> funcRight)
            : base(funcId, dgName, funcName, key, funcRight)
        {
        }

       #region IExButton 成员
       /// <summary>
       /// 额外按钮
       /// </summary>
       Dictionary<string, string> exBen;
       /// <summary>
       /// The map is built lazily and cached, so every caller gets the same two entries. The second
       /// entry's value is empty.
       /// </summary>
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public override Dictionary<string, string> GetExButtons()
       {
           if (exBen == null)
           {
               exBen = new Dictionary<string, string>();
               exBen.Add($"{Chinese.FU}{Chinese.HE}".Substring(1), $"{Chinese.FU}{Chinese.HE}{Chinese.CE}{Chinese.LUE}{Chinese.LIANG}");
               exBen.Add($"{Chinese.DAO}{Chinese.MI}".Substring(1), string.Empty);
           }
           return exBen;
       }

       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public override bool CanFilter()
       {
           return true;
       }

       /// <summary>
       /// 事件
       /// </summary>
       event Action<string> ButtonClickEvent;

       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public void AddClickListener(Action<string> listener)
       {
           // The event is private, so these methods are the only way to subscribe or unsubscribe.
           ButtonClickEvent += listener;
       }

       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public void RemoveClickListener(Action<string> listener)
       {
           ButtonClickEvent -= listener;
       }

       /// <summary>
       /// 额外按钮点击事件
       /// </summary>
       public override void ExButtonClick(string btnName)
       {
           // An empty name never reaches listeners. With none registered, the null check makes the
           // click a no-op.
           if (btnName != string.Empty)
           {
               if (ButtonClickEvent != null)
               {
                   ButtonClickEvent(btnName);
               }
           }
       }

       #endregion
    }
}
