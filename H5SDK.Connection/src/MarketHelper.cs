/*
 * Finds a product of the loaded catalogue by its code.
 */
using System.Linq;
using COM.Model;

namespace H5SDK.Connection
{
    public static class MarketHelper
    {
        /// <summary>
        /// 按代码取已载入的品种，没有则为 null
        /// </summary>
        public static Stock GetStock(string prodCode)
        {
            return SnapShotCaches.Instance.AllmarketStockList.Values.SelectMany(l => l).FirstOrDefault(s => s.ProdCode == prodCode);
        }
    }
}
