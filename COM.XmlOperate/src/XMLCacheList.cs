/*
 * Gives one business type lazy, cached access to four column lists, each fetched once from
 * IniOperate.GetPagePartList with its own part name (PagePartHC, PagePartHB, PagePartHQ,
 * PagePartHT).
 */
using COM.Model;
using COM.XmlOperate;
using System;
using System.Collections.Generic;

namespace COM.XmlOperate
{
    public class XMLCacheList
    {
        /// <summary>
        /// Fixed at construction and passed to every GetPagePartList call, so one instance serves
        /// only one business type.
        /// </summary>
        private enumBizType _tradetype;

        public XMLCacheList(enumBizType tradeType)
        {
            _tradetype = tradeType;
        }


        private List<Tuple<string, string>> _lstEntrustBase;
        //委托Xml配置文件资源
        public List<Tuple<string, string>> LstEntrustBase
        {
            get
            {
                // A null result is not cached, so the next read calls GetPagePartList again; a
                // non-null list is kept and returned as the same object on every later read.
                if (_lstEntrustBase == null)
                {
                    _lstEntrustBase = IniOperate.GetPagePartList(_tradetype, "PagePartHC");
                }
                return _lstEntrustBase;
            }

        }

         private List<Tuple<string, string>> _lstT2Return = null;//回报投资者类型信息
        public List<Tuple<string, string>> LstT2Return
        {
            get
            {
                if (_lstT2Return == null)
                {
                    _lstT2Return = IniOperate.GetPagePartList(_tradetype, "PagePartHB");
                }
                return _lstT2Return;
            }
        }

     
        private List<Tuple<string, string>> _lstQueryBase;//查询Xml配置文件资源
        public List<Tuple<string, string>> LstQueryBase
        {
            get
            {
                if (_lstQueryBase == null)
                {
                    _lstQueryBase = IniOperate.GetPagePartList(_tradetype, "PagePartHQ");
                }
                return _lstQueryBase;
            }
        }

        private List<Tuple<string, string>> _lstTipBase;
        public List<Tuple<string, string>> LstTipBase//提示Xml配置文件资源
        {
            get
            {
                if (_lstTipBase == null)
                {
                    _lstTipBase = IniOperate.GetPagePartList(_tradetype, "PagePartHT");
                }
                return _lstTipBase;
            }
        }
    }
}
