/*
 * Reference lists for deferred-delivery trading: brands, grades, delivery places and warehouses,
 * each a list of plain strings.
 */
using System.Collections.Generic;

namespace COM.Model
{
    /// <summary>
    /// T+2基础数据
    /// </summary>
    public class T2BasicData
    {
        /// <summary>
        /// 品牌
        /// </summary>
        public List<string> BrandList { get; set; }
        /// <summary>
        /// 成色
        /// </summary>
        public List<string> GradeList { get; set; }
        /// <summary>
        /// 交割地
        /// </summary>
        public List<string> DeliveryPlaceList { get; set; }
        /// <summary>
        /// 仓库
        /// </summary>
        public List<string> WarehouseList { get; set; }

        /// <summary>
        /// All four lists start empty, so callers can add items or bind without null checks; the
        /// public setters can still replace any list, including with null.
        /// </summary>
        public T2BasicData()
        {
            this.BrandList = new List<string>();
            this.GradeList = new List<string>();
            this.DeliveryPlaceList = new List<string>();
            this.WarehouseList = new List<string>();
        }
    }
}
