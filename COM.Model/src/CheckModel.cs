/*
 * Pairs an identifier string with a checked flag, both plain fields with no validation.
 */
using HSUCF.WPF.Core;

namespace COM.Model
{
    public class CheckModel
    {
        private bool ischecked;

        public bool isChecked
        {
            get { return ischecked; }
            set { ischecked = value; }
        }

        private string ChkID;
        public string chkID
        {
            get { return ChkID; }
            set { ChkID = value; }
        }

    }
}
