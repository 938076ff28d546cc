/*
 * Carries one market's code, name and currency as plain settable properties, with no validation or
 * behaviour.
 */
using System;

namespace COM.Model
{
    public class MarketModel
    {
        /// <summary>
        /// 市场币种
        /// </summary>
        public String Currency { get; set; }

        /// <summary>
        /// 市场代码
        /// </summary>
        public String MarketID { get; set; }

        /// <summary>
        /// 市场名称
        /// </summary>
        public String MarketName { get; set; }
    }
}
