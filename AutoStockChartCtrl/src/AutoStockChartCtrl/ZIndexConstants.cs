/*
 * Defines stacking values for the chart's layers, each built by adding ten to an earlier one.
 */
namespace AutoStockChartCtrl
{
    /// <summary>
    /// Static fields initialise in textual order, so each must follow the field it adds to; values
    /// are 1000, 1010, 1020 for both images, 1030, 1040 for both axes, 1050 and 1060.
    /// </summary>
    internal static class ZIndexConstants
    {
        //控件部分Z值从1000开始
        //ChartPanel
        internal static int ChartPanel = 1000;
        //GridLines
        internal static int GridLines = ChartPanel + 10;      
        //UpdateImage
        internal static int  UpdateImage= GridLines + 10;      
        //MainImage                                      
        internal static int MainImage = GridLines + 10;        
        //Crosshairs                                     
        internal static int CrossHairs = MainImage + 10;
        //Y_Axis
        internal static int YAxis= CrossHairs + 10;
        //X_Axis
        internal static int XAxis = CrossHairs + 10;
        //CrosshairsLabel
        internal static int CrossHairsLabel = YAxis + 10;      
        //InfoPanel
        internal static int InfoPanel = CrossHairsLabel + 10;   

    }
}
