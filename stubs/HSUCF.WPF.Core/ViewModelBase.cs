// Stand-in for the outside UI framework's ViewModelBase (HSUCF.WPF.Core): property values kept by
// name, with change notification.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace HSUCF.WPF.Core
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetValue<T>(Expression<Func<T>> property)
        {
            object value;
            return values.TryGetValue(NameOf(property), out value) ? (T)value : default(T);
        }

        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            string name = NameOf(property);
            values[name] = value;
            OnPropertyChanged(name);
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static string NameOf<T>(Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
