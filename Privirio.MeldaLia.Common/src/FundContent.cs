/*
 * Reads the SubsidiaryAccount setting from a base XML cache, building the XMLCacheList on first
 * use and reusing it for every later read.
 */
using COM.XmlOperate;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Privirio.MeldaLia.Common
{
    public static class FundContent
    {
        private static XMLCacheList _cacheList;

        private static XMLCacheList funcConfig
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_cacheList == null)
                    _cacheList = new XMLCacheList(COM.XmlOperate.enumBizType.Base);
                return _cacheList;
            }
        }

        public static string SubsidiaryAccount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get{
                // Takes Item2 of the first entry whose Item1 equals SubsidiaryAccount exactly.
                return funcConfig.LstQueryBase.FirstOrDefault(a => a.Item1 == "SubsidiaryAccount").Item2;
            }
        }
    }
}
