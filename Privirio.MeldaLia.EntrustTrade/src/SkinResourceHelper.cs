/*
 * Skin resources of the order windows: the horizontal order bar's theme is taken out of the
 * application's resources when a page that does not use it is opened.
 */
using System;
using System.Linq;
using System.Windows;

namespace Privirio.MeldaLia.EntrustTrade
{
    public static class SkinResourceHelper
    {
        /// <summary>
        /// 卸载横盘交易的主题资源
        /// </summary>
        public static void PgHorizontalEntrustUnLoad()
        {
            if (Application.Current == null)
            {
                return;
            }
            foreach (ResourceDictionary theme in Application.Current.Resources.MergedDictionaries
                .Where(d => d.Source != null && d.Source.OriginalString.EndsWith("HorizontalTrade.xaml", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                Application.Current.Resources.MergedDictionaries.Remove(theme);
            }
        }
    }
}
