/*
 * Builds and maintains a draggable floating panel with one row per key of the host canvas's
 * GroupSeries, and fills each row with that group's value at a requested time. Rows are first
 * built when the template's StackPanel loads, rebuilt by InitialCtrl, and refreshed by
 * UpdateValue. The hide glyph is always the first child of the stack. The background, border and
 * glyph colours are bound to the shared chart canvas settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace AutoStockChartCtrl
{
    /// <summary>
    /// InfoPanel.xaml 的互動邏輯
    /// </summary>
    public partial class InfoPanel : System.Windows.Controls.Primitives.Thumb
    {
        /// <summary>
        /// Read by AddInfoItems and UpdateValue, so it has to be set before the template's
        /// StackPanel loads or InitialCtrl runs.
        /// </summary>
        internal MainCanvas HostCanvas;
        /// <summary>
        /// Stays null until the template's StackPanel raises Loaded; InitialCtrl uses that to tell
        /// whether rows can be built yet.
        /// </summary>
        private System.Windows.Controls.StackPanel sp_info;
        private System.Windows.Controls.Border bd_Infopanel;
        private System.Windows.Controls.TextBlock tb_hide;
        /// <summary>
        /// One row per GroupSeries key, in key order; UpdateValue finds a row by matching its Title
        /// to the key.
        /// </summary>
        public System.Collections.Generic.List<InfoItem> panelitemList;

        public InfoPanel()
        {
            // The glyph is built in code rather than in the template, so AddInfoItems can put the
            // same instance back after every rebuild.
            this.tb_hide = new System.Windows.Controls.TextBlock();
            this.panelitemList = new System.Collections.Generic.List<InfoItem>();
            this.InitializeComponent();
            this.tb_hide.Text = "︿";
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            // The source object is captured here, so the glyph colour follows ForegroundValue on
            // whichever ChartCanvas existed when this panel was constructed.
            binding.Source = StockChartGlobalData.ChartCanvas;
            binding.Path = new System.Windows.PropertyPath("ForegroundValue", new object[0]);
            System.Windows.Data.BindingOperations.SetBinding(this.tb_hide, System.Windows.Controls.TextBlock.ForegroundProperty, binding);
            this.tb_hide.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            this.tb_hide.MouseDown += new System.Windows.Input.MouseButtonEventHandler(tb_hide_MouseDown);
            this.tb_hide.Width = 12.0;
            this.tb_hide.Height = 20.0;
        }

        public void InitialCtrl()
        {
            // Before the template loads there is nothing to fill, and sp_info_Loaded builds the
            // rows itself once it does.
            if (this.sp_info == null)
            {
                return;
            }
            // Both the list and the visual children are cleared so a rebuild leaves no stale rows;
            // AddInfoItems then puts the glyph back on top.
            this.panelitemList.Clear();
            this.sp_info.Children.Clear();
            this.AddInfoItems();
        }

        public void UpdateValue(System.DateTime dt)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<DataSerise>> item in this.HostCanvas.GroupSeries)
            {
                // An empty list means rows are not built yet, so the whole update is dropped.
                if (this.panelitemList.Count == 0)
                {
                    return;
                }
                InfoItem e = this.panelitemList.FirstOrDefault((InfoItem q) => q.Title == item.Key);
                // Only an exact timestamp match counts: with dt at 10:05 and points at 10:00 and
                // 10:10, nothing is found and the row keeps its earlier text, which starts as N/A.
                DataSerise dataSerise = item.Value.FirstOrDefault((DataSerise q) => q.TimeStamp == dt);
                if (dataSerise != null)
                {
                    // Keeps the numeric value alongside the display text from InfoPanelValue;
                    // RefreshValue then pushes the text to the row.
                    e.ItemDoubleValue = dataSerise.Value;
                    e.Value = dataSerise.InfoPanelValue.ToString();
                    e.RefreshValue();
                }
            }
        }

        private void AddInfoItems()
        {
            this.sp_info.Children.Add(this.tb_hide);
            foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<DataSerise>> item in this.HostCanvas.GroupSeries)
            {
                InfoItem InfoItem = new InfoItem();
                InfoItem.Title = item.Key;
                InfoItem.TitleBrush = System.Windows.Media.Brushes.White;
                InfoItem.Value = "N/A";
                InfoItem.Valuebrush = System.Windows.Media.Brushes.White;
                InfoItem.InitalCtrl();
                this.panelitemList.Add(InfoItem);
                this.sp_info.Children.Add(InfoItem);
            }
        }

        private void tb_hide_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Hidden keeps the panel's layout slot, and nothing in this class shows the panel
            // again.
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        private void InfoPanel_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Canvas.GetLeft and GetTop return NaN when never set, so the panel needs explicit
            // Left and Top values before a drag can move it.
            System.Windows.Controls.Canvas.SetLeft(this, System.Windows.Controls.Canvas.GetLeft(this) + e.HorizontalChange);
            System.Windows.Controls.Canvas.SetTop(this, System.Windows.Controls.Canvas.GetTop(this) + e.VerticalChange);
        }

        private void sp_info_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The template's StackPanel has no name, so this handler is where it gets captured,
            // and the first rows are built here.
            if (this.sp_info != null)
            {
                this.sp_info.Children.Clear();
            }
            this.sp_info = (sender as System.Windows.Controls.StackPanel);
            this.InitialCtrl();
        }

        private void bd_Infopanel_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.bd_Infopanel = (sender as System.Windows.Controls.Border);
            // The background and border take their brushes from the shared chart canvas's
            // BackBrushValue and ChartHostCtrlBorderBrush.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            binding.Source = StockChartGlobalData.ChartCanvas;
            binding.Path = new System.Windows.PropertyPath("BackBrushValue", new object[0]);
            System.Windows.Data.BindingOperations.SetBinding(this.bd_Infopanel, System.Windows.Controls.Border.BackgroundProperty, binding);
            binding = new System.Windows.Data.Binding();
            binding.Source = StockChartGlobalData.ChartCanvas;
            binding.Path = new System.Windows.PropertyPath("ChartHostCtrlBorderBrush", new object[0]);
            System.Windows.Data.BindingOperations.SetBinding(this.bd_Infopanel, System.Windows.Controls.Border.BorderBrushProperty, binding);
        }
    }
}
