/*
 * Shows error, warning and information message boxes with titles taken from localized resource
 * strings. The void overloads go through ShowInfo, which moves the call to the owner's UI thread,
 * or to the application's UI thread when there is no owner, before it opens the box. The overloads
 * that return a MessageBoxResult call EMessageBox.Show directly on the calling thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Runtime.CompilerServices;
using App.Resources;

namespace EControl.Util
{
    public static class UIElementHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowError(string msg, Window owner)
        {
            ShowInfo(msg, ResourceStrings.ErrorTitle(), MessageBoxButton.OK, owner);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowError(string msg)
        {
            // The application's main window acts as the owner; if that window is null, ShowInfo
            // treats the call as having no owner.
            ShowInfo(msg, ResourceStrings.ErrorTitle(), MessageBoxButton.OK, Application.Current.MainWindow);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowWarning(string msg, Window owner)
        {
            ShowInfo(msg, ResourceStrings.WarningTitle(), MessageBoxButton.OK, owner);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessageBoxResult ShowWarning(string msg, MessageBoxButton buttons, Window owner)
        {
            return EMessageBox.Show(msg, ResourceStrings.WarningTitle(), buttons, owner);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessageBoxResult ShowWarning(this string msg)
        {
            return EMessageBox.Show(msg, ResourceStrings.WarningTitle(), MessageBoxButton.OK, Application.Current.MainWindow);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessageBoxResult ShowWarning(this string msg, MessageBoxButton buttons)
        {
            return EMessageBox.Show(msg, ResourceStrings.WarningTitle(), buttons, Application.Current.MainWindow);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AsyncShowWaring(string msg)
        {
            // A null owner makes ShowInfo send the call to the application dispatcher instead of
            // tying the box to a window.
            ShowInfo(msg, ResourceStrings.WarningTitle(), MessageBoxButton.OK, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowInfo(string msg, string title, MessageBoxButton buttons, Window owner)
        {
            if (owner == null)
            {
                // On the application's UI thread the box opens at once. From any other thread the
                // call is sent again through Dispatcher.Invoke, which blocks the caller until the
                // box closes.
                if (Thread.CurrentThread == Application.Current.Dispatcher.Thread)
                {
                    EMessageBox.Show(msg, title, buttons, owner);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ShowInfo(msg, title, buttons, owner)), new object[0]);
                }
            }
            else
            {
                if (Thread.CurrentThread == owner.Dispatcher.Thread)
                {
                    // The box opens only for a visible owner; for a hidden owner nothing is shown.
                    if (owner.IsVisible)
                    {
                        EMessageBox.Show(msg, title, buttons, owner);
                    }
                }
                else
                {
                    owner.Dispatcher.Invoke(new Action(() => ShowInfo(msg, title, buttons, owner)), new object[0]);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsThreadRight(UIElement uie)
        {
            // Returns true when called on the thread that owns the element's dispatcher, where the
            // element can be accessed directly.
            return Thread.CurrentThread == uie.Dispatcher.Thread;
        }
    }

}
