/*
 * Shows one label row: a title text block followed by a value text block, laid out horizontally.
 * Callers set Title and Value, call InitalCtrl once to add the two blocks, and later change Value
 * and call RefreshValue to update the text. The setters alone change nothing on screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoStockChartCtrl
{
    public class PanelTitleItem : System.Windows.Controls.StackPanel
    {
        internal PanelTitle HostPanel;
        public System.Windows.Controls.TextBlock tb_title;
        public System.Windows.Controls.TextBlock tb_value;
        public PanelTitleItem()
        {
            this.tb_title = new System.Windows.Controls.TextBlock();
            this.tb_value = new System.Windows.Controls.TextBlock();
            this.Orientation = System.Windows.Controls.Orientation.Horizontal;
        }

        /// <summary>
        /// Each call appends another title and value pair, so it should run only once per instance;
        /// the 5-unit side margins space the title from the edge and from the value.
        /// </summary>
        public void InitalCtrl()
        {
            this.tb_title.Text = this.Title;
            this.tb_title.Margin = new System.Windows.Thickness(5.0, 0.0, 5.0, 0.0);
            base.Children.Add(this.tb_title);
            this.tb_value.Text = this.Value;
            base.Children.Add(this.tb_value);
        }

        /// <summary>
        /// Copies the stored strings into the existing blocks without adding children, which makes
        /// it the call to use after InitalCtrl.
        /// </summary>
        public void RefreshValue()
        {
            this.tb_title.Text = this.Title;
            this.tb_value.Text = this.Value;
        }

        private string _title;

        private string _value;

        private System.Windows.Media.Brush _titleBrush;

        private System.Windows.Media.Brush _valueBrush;

        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }

        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        public System.Windows.Media.Brush TitleBrush
        {
            get { return this._titleBrush; }
            set { this._titleBrush = value; }
        }

        public System.Windows.Media.Brush Valuebrush
        {
            get { return this._valueBrush; }
            set { this._valueBrush = value; }
        }
    }
}
