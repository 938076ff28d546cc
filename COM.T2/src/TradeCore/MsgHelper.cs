/*
 * Shows message boxes on the main window. The one-argument form marshals itself to the UI thread
 * with Dispatcher.Invoke, which blocks a background caller until the box is closed. The Yes/No
 * form, with Yes as the default, runs on the caller's thread.
 */
using System;
using System.Threading;
using System.Windows;
using HSUCF.WPF.Controls;
using COM.Model;

namespace COM.T2.TradeCore
{
    public class MsgHelper
    {
        public static void ShowMsg(string msg)
        {
            if (Thread.CurrentThread == Application.Current.Dispatcher.Thread) {
                HsMessageBox.Show(Application.Current.MainWindow, msg, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
            } else {
                Application.Current.Dispatcher.Invoke(new Action(() => ShowMsg(msg)));
            }
        }

        public static MessageBoxResult ShowMsg(string msg, object flag)
        {
            return HsMessageBox.Show(Application.Current.MainWindow, msg, PrivirioConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes);
        }
    }


}
