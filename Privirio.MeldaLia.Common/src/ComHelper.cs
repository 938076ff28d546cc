/*
 * Static helpers for WPF screens that keep no state. Two depth-first walks of the visual tree: one
 * returns the first element of a type, the other gathers labels named lblPreNumVal from
 * StackPanels named panelExp. There is also a key test for letters and digits. The rest turn a
 * price step or a decimal count into a custom numeric format pattern; setNumberFormat and
 * setNumberFormatByDecimalcount share one table for one to four places, and any other count falls
 * back to two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace Privirio.MeldaLia.Common
{
    public class ComHelper
    {
        /// <summary>   
        /// 从指定的可视化对象上开始往下搜索指定类型的对象  
        /// </summary>   
        /// <param name="Parent">父控件</param>   
        /// <returns>找到的控件</returns>   
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T ChildOfType<T>(DependencyObject Parent) where T : DependencyObject
        {
            // Walks depth first in child order and tests each child before searching its subtree,
            // so a match earlier in the child list wins over a deeper one found later; if nothing
            // matches at any depth the result is null.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(Parent); i++)
            {
                DependencyObject v = VisualTreeHelper.GetChild(Parent, i);
                if (v != null && v is T)
                {
                    return (T)v;
                }
                else
                {
                    T c = ChildOfType<T>(v);
                    if (c != null)
                    { return c; }
                }
            }
            return null;
        }
        /// <summary>
        /// 查找对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        
        {
               DependencyObject child = null;
               DependencyObject childChild = null;
               List<T> childList = new List<T>();
               for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
               {
                   child = VisualTreeHelper.GetChild(obj, i);
                   // Only the direct children of a StackPanel named panelExp are collected, and
                   // only those of type T whose Name is lblPreNumVal; all other elements add
                   // matches solely through the recursion below.
                   if (child is StackPanel && ((StackPanel)child).Name == "panelExp")
                   {
                       for (int j = 0; j < VisualTreeHelper.GetChildrenCount(child); j++)
                       {
                           childChild = VisualTreeHelper.GetChild(child, j);
                           if (childChild is T)
                              if (((T)childChild).Name == "lblPreNumVal")
                                  childList.Add((T)childChild);
                       }
                   }
                   // Recursion runs for every child, panelExp panels included, so matches from
                   // nested panels are appended after their parent's in visual-tree order; an
                   // element with no children yields an empty list.
                   childList.AddRange(GetChildObjects<T>(child));
               }
               return childList;
        }
       [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean IsLetterOrNum(Key key)
        {
            // Relies on the WPF Key enum keeping D0 to D9, NumPad0 to NumPad9 and A to Z as
            // unbroken numeric ranges; && binds tighter than ||, so each pair of comparisons forms
            // one range, and keys such as Space or F1 give false.
            if (Key.D0 <= key && key <= Key.D9 ||
              Key.NumPad0 <= key && key <= Key.NumPad9 ||
              Key.A <= key && key <= Key.Z
              )
                return true;
            else
                return false;
        }
        /// <summary>
        /// 返回小数点的位数
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public static int getDecimalCount(string number)
        {
            int decimalcount = 0;
            // Counts the characters after the first dot: 12.345 gives .345, length 4, minus 1 is
            // 3; text with no dot gives 0; the argument must not be null.
            if (number.Contains("."))
            {
                decimalcount = number.Substring(number.IndexOf(".")).Length - 1;
            }
            return decimalcount;
        }
        /// <summary>
        /// 根据合约PriceStep值设置显示格式
        /// </summary>
        /// <param name="priceStep"></param>
        /// <returns></returns>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public static string setNumberFormat(decimal priceStep)
        {
            string str = "###0.00";
            int decimalcount = 0;
            String str1 = "";
            // decimal keeps its scale when converted, so a step of 0.10 becomes the text 0.10 and
            // counts as two places, not one.
            str1 = Convert.ToString(priceStep, System.Globalization.CultureInfo.InvariantCulture);
            // Steps of 1 or more get ### with no fractional part; zero and negative steps keep the
            // two-place default.
            if (priceStep >= 1)
            {
                str = "###";
            }
            else if (priceStep == 0)
            {
                str = "###0.00";
            }
            else if (priceStep > 0 && priceStep < 1)
            {
                //小数点个数   
                if (str1.Contains("."))
                {
                    // Example: 0.005 gives .005, length 4, so three places and ###0.000; five or
                    // more places, as in 0.00001, fall to ###0.00.
                    decimalcount = str1.Substring(str1.IndexOf(".")).Length - 1;
                    switch (decimalcount)
                    {
                        case 1:
                            str = "###0.0";
                            break;
                        case 2:
                            str = "###0.00";
                            break;
                        case 3:
                            str = "###0.000";
                            break;
                        case 4:
                            str = "###0.0000";
                            break;
                        default:
                            str = "###0.00";
                            break;
                    }
                }
            }
            else
            {
                str = "###0.00";
            }
            return str;

        }
        /// <summary>
        /// 根据小数点个数设置显示格式
        /// </summary>
        /// <param name="decimalcount"></param>
        /// <returns></returns>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public static string setNumberFormatByDecimalcount(int decimalcount)
        {
            string str = "###0.00";
            // Zero and every count outside 1 to 4 give ###0.00, unlike getFormatNumber, which maps
            // 0 to ###.
            switch (decimalcount)
            {
                case 1:
                    str = "###0.0";
                    break;
                case 2:
                    str = "###0.00";
                    break;
                case 3:
                    str = "###0.000";
                    break;
                case 4:
                    str = "###0.0000";
                    break;
                default:
                    str = "###0.00";
                    break;
            }
            return str;
        }
        /// <summary>
        /// 返回格式化的数字
        /// </summary>
        /// <param name="decimalcount">保留小数点位数</param>
        /// <param name="number"></param>
        /// <returns></returns>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal getFormatNumber(int decimalcount, decimal number)
        {
            decimal val = 0;
            string str = "###0.00";
            switch (decimalcount)
            {
                case 0:
                    str = "###";
                    break;
                case 1:
                    str = "###0.0";
                    break;
                case 2:
                    str = "###0.00";
                    break;
                case 3:
                    str = "###0.000";
                    break;
                case 4:
                    str = "###0.0000";
                    break;
                default:
                    str = "###0.00";
                    break;
            }
            // Any exception from the conversion is caught and number is returned unchanged, so the
            // method does not throw for any decimal input.
            try
            {
                val = Convert.ToDecimal(number.ToString(str));
            }
            catch
            {
                val = number;
            }
            return val;
        }
    }
}
