/*
 * Gives a cross-market query screen two extra buttons and turns on filtering. Clicks are forwarded
 * by name to registered listeners, so the screen does no work of its own on a click.
 */
using System;
using System.Collections.Generic;
using COM.Model;
using COM.T2;
using Privirio.MeldaLia.Query;
using Privirio.MeldaLia.T2;
using HSUCF.Communication;
using HSUCF.WPF.Controls;

namespace ButtonEvents
{
    /// <summary>
    /// 跨市场-查询
    /// </summary>
    class ButtonEventViewModel : QueryTwoViewModel
    {
        /// <summary>
        /// 由创建者给出功能号、表格名及买卖拆分
        /// </summary>
        public ButtonEventViewModel(int funcId, string dgName, string funcName, string key, Func<string, bool> funcRight)
            : base(funcId, dgName, funcName, key, funcRight)
        {
        }

       #region IExButton 成员
        /// <summary>
        /// 额外按钮
        /// </summary>
        Dictionary<string, string> exBen;
        /// <summary>
        /// The button map is built once and cached. Each key is a two-part string with its first
        /// character dropped. The second button's value is an empty string.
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
        public void AddButtonClickListener(Action<string> listener)
        {
            // The event is private, so these two methods are the only way for outside code to
            // subscribe or unsubscribe.
            ButtonClickEvent += listener;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveButtonClickListener(Action<string> listener)
        {
            ButtonClickEvent -= listener;
        }

        /// <summary>
        /// 额外按钮点击事件
        /// </summary>
        public override void ExButtonClick(string btnName)
        {
            // An empty button name is ignored. With no listeners the null check makes the click do
            // nothing.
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
