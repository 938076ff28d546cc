/*
 * Collects listeners for extra toolbar buttons into one combined delegate and forwards each
 * clicked button key to all of them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using COM.T2;
using COM.Interface;
using HSUCF.WPF.Core;
using HSUCF.Communication;
using Privirio.MeldaLia.T2;
using COM.Model;
using COM.XmlOperate;
using Privirio.MeldaLia.Query;

namespace App.Query.Views
{
    internal class ExButtonHandlerViewModel : QueryTwoViewModel
    {
        public ExButtonHandlerViewModel()
            : base(T2FuncConts.IDQueryDeal, T2FuncConts.DGDeal, "当日成交", "EntrustBs", bs => bs == BuySell.cBuy)
        {
        }

        private Action<string> HandlerMenu;

        public void AddExButtonClickListener(Action<string> value)
        {
            HandlerMenu += value;
        }

        public void RemoveExButtonClickListener(Action<string> value)
        {
            HandlerMenu -= value;
        }

        public override void ExButtonClick(string obj)
        {
            // Empty keys and an empty listener set are ignored, so a click with no subscribers
            // never invokes a null delegate.
            if (obj != "" && HandlerMenu != null)
            {
                HandlerMenu(obj);
            }
        }

    }
}
