/*
 * Direction codes for orders as single characters: '1' for buy, '2' for sell.
 */
namespace COM.Model
{
    public class SpotFinals
    {
        /// <summary>
        /// 买入
        /// </summary>
        public const char buyWay = '1';
        /// <summary>
        /// 卖出
        /// </summary>
        public const char sellWay = '2';
    }
}
