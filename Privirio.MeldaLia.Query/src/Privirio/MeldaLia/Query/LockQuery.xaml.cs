/*
 * Sets up the lock query grid's columns from the "LockQuery" layout and the lock query function
 * id. The date pickers, type combo box and buttons declared in its markup are routed to the
 * handlers below, which have empty bodies.
 */
using COM.T2;
using COM.XmlOperate;
using Privirio.MeldaLia.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Privirio.MeldaLia.Query
{
    /// <summary>
    /// LockQuery.xaml 的交互逻辑
    /// </summary>
    public partial class LockQuery : UserControl
    {
        public LockQuery()
        {
            InitializeComponent();
            FormatterHelper.DisplayDatagrid(this.dgLock.Columns, "LockQuery", T2FunctionID.LockQuery);
        }

       

        /// <summary>
        /// PreviewKeyDown tunnels, so one key press in a picker or button reaches this handler
        /// twice: first for the panel, then for the child.
        /// </summary>
        private void layoutPanel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void hsButton_btnClear_Click(object sender, RoutedEventArgs e)
        {
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }

        private void hsButton_btnQuery_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
