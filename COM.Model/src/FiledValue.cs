/*
 * Wraps one arbitrary object value so that a binding can watch it. Setting Field raises
 * PropertyChanged for "Field" only when the new value differs from the old one.
 */
using System.ComponentModel;

namespace COM.Model
{
    public class FiledValue : INotifyPropertyChanged
    {
        public FiledValue(object value)
        {
            this.Field = value;
        }
        private object field;
        public object Field
        {
            get { return field; }
            set 
            {
                // This uses object ==, which compares references. Two boxed value types that are
                // equal, such as two separately boxed 5s, still count as a change and raise the
                // event.
                if (field == value) 
                {
                    return; 
                }
                field = value;
                onPropertyChanged("Field");
            }
        }

        public override string ToString()
        {
            // A null Field yields null rather than an empty string.
            return field == null ? null : field.ToString();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void onPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
