/*
 * Builds one labelled entry for the info panel: a vertical StackPanel with a title text block
 * above a value text block. Callers set Title and Value, call InitalCtrl once to add the blocks,
 * then call RefreshValue whenever either string changes. Setting the properties alone never
 * updates the blocks.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Data;

namespace AutoStockChartCtrl
{
    public class InfoItem : StackPanel
    {
        TextBlock tb_Title = new TextBlock();
        TextBlock tb_Value = new TextBlock();
        public double ItemDoubleValue;
        /// <summary>
        /// 条目标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }

        private Brush valuebrush;

        public Brush Valuebrush
        {
            get { return valuebrush; }
            // Writes the value block's Foreground directly, so the new brush shows at once.
            set { tb_Value.Foreground = value; valuebrush = value; } 
        }

        private Brush titleBrush;

        public Brush TitleBrush
        {
            get { return titleBrush; }
            set { tb_Title.Foreground = value; titleBrush = value; }
        }

        public InfoItem()
        {
            this.Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitalCtrl()
        {
            tb_Title.Text = Title;
            Binding binding = new Binding();
            binding.Source = StockChartGlobalData.ChartCanvas;
            binding.Path = new PropertyPath("InfoPanelGroundColor");
            // The title colour follows the shared chart canvas's InfoPanelGroundColor; assigning
            // TitleBrush later sets a local value in its place.
            tb_Title.SetBinding(TextBlock.ForegroundProperty, binding);
            // Adds the two blocks as children; a WPF element can have only one parent, so a second
            // call would throw.
            this.Children.Add(tb_Title);

            tb_Value.Text = Value;
            this.Children.Add(tb_Value);
        }

        public void RefreshValue()
        {
            tb_Title.Text = Title;
            tb_Value.Text = Value;
        }
    }

}
