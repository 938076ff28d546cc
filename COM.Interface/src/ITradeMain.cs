/*
 * Supplies the main WPF UserControl for trading.
 */
using System.Windows.Controls;
using System.Windows;

namespace COM.Interface
{
    public interface ITradeMain
    {
        UserControl GetMain();
    }
}
