/*
 * PanelTitle matches TitleName against item titles and reads SeriesCache under AnalyseType.
 */
namespace AutoStockChartCtrl
{
    /// <summary>
    /// 面板标题栏中的一个指标标签
    /// </summary>
    public class PanelTitleModel
    {
        public string TitleName { get; set; }
        public FSAnalyseType AnalyseType { get; set; }
    }
}
