/*
 * Shows a grid cell's code as its text from the trade dictionaries: the converter parameter names
 * the dictionary, and a code that it does not hold is shown as it is.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace COM.XmlOperate.KeyValueCvt
{
    public class String2TradeValue : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return value;
            }
            return TradeKeyValues.GetDictionValue(parameter.ToString(), value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return value;
            }
            return TradeKeyValues.GetDictionKey(parameter.ToString(), value.ToString());
        }
    }
}
