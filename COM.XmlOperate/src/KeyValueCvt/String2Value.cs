/*
 * Reads a setting's text as a value: "True"/"true" (and "1") are true, anything else false.
 */
namespace COM.XmlOperate.KeyValueCvt
{
    public static class String2Value
    {
        public static bool String2Bool(string value)
        {
            bool result;
            if (bool.TryParse(value, out result))
            {
                return result;
            }
            return value == "1";
        }
    }
}
