/*
 * Checks how LayoutOperation keeps its back-navigation history and saves named layouts. Each
 * history entry pairs a plugin id with a panel id, where -1 stands for no panel.
 * DeleteFallbackItem steps back and sets CurPluginId and CurPanelId from the entry it lands on.
 */
using System;
using System.IO;
using System.Linq;
using COM.Layout;
using HSUCF.WPF.Core;
using Xunit;
using static COM.Layout.LayoutOperation;

namespace PRIVIRIO.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void BackNavigationReturnsToThePreviousPage()
        {
            LayoutOperation layout = new LayoutOperation();
            layout.AddFallbackItem(1000, -1);
            layout.AddFallbackItem(1003, (int)PANELTYPE.KLine);
            layout.AddFallbackItem(1003, (int)PANELTYPE.TimeChart);
            layout.AddFallbackItem(1003, (int)PANELTYPE.FTen);
            layout.AddFallbackItem(1010, -1);
            layout.CurPluginId = 1010;

            // The three 1003 entries become two, and the test expects the second one in the list
            // to carry TimeChart.
            Assert.Equal(new[] { 1000, 1003, 1003, 1010 }, layout.fallbacks.Select(f => f.PluginId));
            Assert.Equal((int)PANELTYPE.TimeChart, layout.fallbacks[1].PanelId);
            // Stepping back from 1010 lands on the last 1003 entry, so the current panel becomes
            // FTen.
            Assert.True(layout.DeleteFallbackItem());
            Assert.Equal(1003, layout.CurPluginId);
            Assert.Equal((int)PANELTYPE.FTen, layout.CurPanelId);

            // The test expects re-adding the first page to cut the history back to that single
            // entry, so there is nothing left to step back to.
            layout.AddFallbackItem(1000, -1);
            Assert.Single(layout.fallbacks);
            Assert.False(layout.DeleteFallbackItem());
            Assert.Equal(1000, layout.CurPluginId);
        }

        [Fact]
        public void HistoryKeepsItsFirstPageAndAtMostNine()
        {
            LayoutOperation layout = new LayoutOperation();
            for (int plugin = 1; plugin <= 12; plugin++)
            {
                layout.AddFallbackItem(plugin, -1);
            }
            // Adding 12 again straight after 12 must not add a second entry.
            layout.AddFallbackItem(12, -1);

            Assert.Equal(9, layout.fallbacks.Count);
            // There are 13 calls and 12 distinct pages. With a cap of nine, page 1 is kept and the
            // last eight, 5 to 12, follow it.
            Assert.Equal(new[] { 1, 5, 6, 7, 8, 9, 10, 11, 12 }, layout.fallbacks.Select(f => f.PluginId));
        }
    
        [Fact]
        public void NamedLayoutIsSavedAndListed()
        {
            // A fresh temporary folder means the listing shows only layouts this test saved.
            PluginOperator.LayoutFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            LayoutOperation layout = new LayoutOperation();
            layout.SaveCurrentLayout("盯盘");
            // A layout saved with an empty name must not appear in the list.
            layout.SaveCurrentLayout("");

            Assert.Equal(new[] { "盯盘" }, UcfContext.PluginOper.GetLayoutInfos().Select(l => l.Name));
        }
    }
}
