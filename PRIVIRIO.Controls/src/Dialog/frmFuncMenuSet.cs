/*
 * The settings of the function button bar: every entry of the function menu file, with whether it
 * has a button and its hot key. The choices are the user's shortcut key rows whose FuncName is a
 * menu id; OK writes them back to the user settings and hands the list on through ceateFuncMenu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using COM.Model;
using COM.XmlOperate;

namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// Receives the whole list, including entries whose IsVisble is false.
    /// </summary>
    public delegate void CeateFuncMenuDelegate(List<FuncMenuModel> funcMenuList);

    public class frmFuncMenuSet : Window
    {
        private readonly DataGrid grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, Margin = new Thickness(4) };

        /// <summary>
        /// Raised by Save after the settings are written, and before the dialog closes.
        /// </summary>
        public event CeateFuncMenuDelegate ceateFuncMenu;

        /// <summary>
        /// 功能菜单集合
        /// </summary>
        public List<FuncMenuModel> funcMenuList = new List<FuncMenuModel>();

        public frmFuncMenuSet()
        {
            Title = "功能设置";
            Width = 360;
            Height = 420;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // PropertyChanged writes a check into IsVisble at once, instead of when the cell is
            // left.
            grid.Columns.Add(new DataGridCheckBoxColumn { Header = "显示", Binding = new Binding("IsVisble") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } });
            grid.Columns.Add(new DataGridTextColumn { Header = "功能", Binding = new Binding("MenuName"), IsReadOnly = true });
            grid.Columns.Add(new DataGridTextColumn { Header = "快捷键", Binding = new Binding("MenuHotKey") });
            Button ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(4), IsDefault = true };
            ok.Click += (s, e) => Save();
            Button cancel = new Button { Content = "取消", Width = 80, Margin = new Thickness(4), IsCancel = true };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(grid);
            Content = panel;
            // 取消时丢弃表格里的修改
            Closed += (s, e) =>
            {
                // DialogResult is true only after Save. Cancel or the title-bar close reloads the
                // list from the file and settings, dropping the grid's edits.
                if (DialogResult != true)
                {
                    redrawFuncSet();
                }
            };
            redrawFuncSet();
        }

        /// <summary>
        /// 从菜单文件和快捷键设置重读列表
        /// </summary>
        public void redrawFuncSet()
        {
            // With no settings loaded, every entry starts unchecked with an empty hot key.
            List<ShortcutKeySet> keys = XmlGrobal.ShortcutKeySets ?? new List<ShortcutKeySet>();
            funcMenuList = new List<FuncMenuModel>();
            // Only the children of each Menus/Menu group get rows; the group itself does not.
            foreach (MenuInfoStrID group in XMLOperate.GetMenuInfoByXml(PrivirioConfig.funcMenuXmlPath, "Menus/Menu"))
            {
                foreach (MenuInfoStrID menu in group.Children)
                {
                    // If several key rows share a FuncName, only the first is used.
                    ShortcutKeySet key = keys.FirstOrDefault(k => k.FuncName == menu.ID);
                    // A key row marks the entry shown even when its key name is empty.
                    funcMenuList.Add(new FuncMenuModel { MenuID = menu.ID, MenuParentID = group.ID, MenuName = menu.Name, MenuHotKey = key == null ? "" : key.ShortcutKeyName, IsVisble = key != null });
                }
            }
            grid.ItemsSource = funcMenuList;
        }

        private void Save()
        {
            // Commits a cell still being edited, such as a half-typed hot key, so funcMenuList
            // holds it before it is read.
            grid.CommitEdit(DataGridEditingUnit.Row, true);
            if (XmlGrobal.ShortcutKeySets == null)
            {
                XmlGrobal.ShortcutKeySets = new List<ShortcutKeySet>();
            }
            // Drops the rows of every listed menu, checked or not, and keeps rows for other
            // functions; the checked entries are added back below. For example, with A checked as
            // "F2" and B unchecked, old rows A:F1, B:F3 and X:F5 become X:F5 and A:F2.
            XmlGrobal.ShortcutKeySets.RemoveAll(k => funcMenuList.Any(m => m.MenuID == k.FuncName));
            foreach (FuncMenuModel menu in funcMenuList.Where(m => m.IsVisble))
            {
                XmlGrobal.ShortcutKeySets.Add(new ShortcutKeySet { FuncName = menu.MenuID, ShortcutKeyName = menu.MenuHotKey ?? "" });
            }
            XMLOperate.Instance.SaveTemParam();
            if (ceateFuncMenu != null)
            {
                ceateFuncMenu(funcMenuList);
            }
            // Setting DialogResult closes the window, and the Closed handler then skips the
            // reload.
            DialogResult = true;
        }
    }
}
