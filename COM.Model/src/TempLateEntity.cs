/*
 * Describes a template record with an integer Id, a template name, a market number and name, and a
 * SysInclude string, each a plain property over a private field with no checks.
 */
namespace COM.Model
{
    public class TempLateEntity
    {
        /// <summary>
        /// Defaults to 0 until a value is assigned.
        /// </summary>
        private  int _Id;
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private string _TemplateName;
 
        public string TemplateName
        {
            get { return _TemplateName; }
            set { _TemplateName = value; }
        }
        private string _MarketNo;

        public string MarketNo
        {
            get { return _MarketNo; }
            set { _MarketNo = value; }
        }
        private string _MarketName;

        public string MarketName
        {
            get { return _MarketName; }
            set { _MarketName = value; }
        }
        /// <summary>
        /// Free text; no values are checked or restricted here.
        /// </summary>
        private string _SysInclude;

        public string SysInclude
        {
            get { return _SysInclude; }
            set { _SysInclude = value; }
        }
    }
}
