/*
 * Holds one grid row as a list of FiledValue entries plus a foreground brush for the whole row.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace COM.Model
{
    public class DatagridViewModel
    {
        private List<FiledValue> datagridColFileds;
        private Brush rowForeground;

        public DatagridViewModel()
        {
            datagridColFileds = new List<FiledValue>();
        }
        public DatagridViewModel(int capacity)
        {
            datagridColFileds = new List<FiledValue>(capacity);
        }

        /// <summary>
        /// There is no setter, so callers fill the row through the returned list instance.
        /// </summary>
        public List<FiledValue> DatagridColFileds
        {
            get { return datagridColFileds; }
        }

        /// <summary>
        /// 行前景
        /// </summary>
        public Brush RowForeground
        {
            get { return rowForeground; }
            set
            {
                rowForeground = value;
                // Freeze acts on the caller's own brush, making it read-only and usable from other
                // threads. A brush that cannot be frozen makes Freeze throw
                // InvalidOperationException.
                if (rowForeground != null)
                    rowForeground.Freeze();
            }
        }
    }
}
