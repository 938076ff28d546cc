/*
 * Holds one block member as three strings: market code, type code and code. Each lower-case public
 * property wraps the upper-case private field of the same name.
 */
using System;

namespace COM.Model
{
    public class BlockMber
    {
        private string MarketCode;
        /// <summary>
        /// 市场代码
        /// </summary>
        public string marketCode
        {
            get { return this.MarketCode; }
            set { this.MarketCode = value; }
        }

        private string TypeCode;
        public string typeCode
        {
            get { return this.TypeCode; }
            set { this.TypeCode = value; }
        }

        private string Code;
        public string code
        {
            get { return this.Code; }
            set { this.Code = value; }
        }
    }
}
