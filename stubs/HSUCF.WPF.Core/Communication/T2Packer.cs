// Stand-in for the outside T2 messaging library's packer and unpacker (HSUCF.Communication): a
// table of named, typed fields and rows in one byte buffer. Requests, replies, nested tables in
// reply cells and published messages all use this format.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace HSUCF.Communication
{
    /// <summary>
    /// Buffer: "T2PK", field count, each field (name, type, width, scale), row count, then the
    /// cells row by row, each a presence byte and the value in its field's type.
    /// </summary>
    public class T2Packer : IT2Packer
    {
        internal const string Magic = "T2PK";

        private readonly List<string> names = new List<string>();
        private readonly List<T2PackerFieldType> types = new List<T2PackerFieldType>();
        private readonly List<int> widths = new List<int>();
        private readonly List<int> scales = new List<int>();
        private readonly List<object> values = new List<object>();
        private byte[] buffer;

        public byte[] PackerBuffer
        {
            get { return buffer; }
        }

        public void BeginPack()
        {
            names.Clear();
            types.Clear();
            widths.Clear();
            scales.Clear();
            values.Clear();
            buffer = null;
        }

        public void AddField(string name, T2PackerFieldType type, int width, int scale)
        {
            names.Add(name);
            types.Add(type);
            widths.Add(width);
            scales.Add(scale);
        }

        public void AddValue(object value)
        {
            values.Add(value);
        }

        public void EndPack()
        {
            int columns = names.Count;
            int rows = columns == 0 ? 0 : (values.Count + columns - 1) / columns;
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                writer.Write(Encoding.ASCII.GetBytes(Magic));
                writer.Write(columns);
                for (int i = 0; i < columns; i++)
                {
                    writer.Write(names[i] ?? string.Empty);
                    writer.Write((byte)types[i]);
                    writer.Write(widths[i]);
                    writer.Write(scales[i]);
                }
                writer.Write(rows);
                for (int i = 0; i < rows * columns; i++)
                {
                    object value = i < values.Count ? values[i] : null;
                    WriteCell(writer, types[i % columns], value);
                }
                writer.Flush();
                buffer = stream.ToArray();
            }
        }

        private static void WriteCell(BinaryWriter writer, T2PackerFieldType type, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                writer.Write((byte)0);
                return;
            }
            writer.Write((byte)1);
            switch (type)
            {
                case T2PackerFieldType.F_INT:
                    writer.Write(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    break;
                case T2PackerFieldType.F_DOUBLE:
                    writer.Write(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
                    break;
                case T2PackerFieldType.F_RAW:
                    byte[] bytes = (byte[])value;
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                    break;
                default:
                    writer.Write(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }

        /// <summary>
        /// The field type that carries a value of this kind.
        /// </summary>
        public static T2PackerFieldType TypeOf(object value)
        {
            if (value is byte[])
            {
                return T2PackerFieldType.F_RAW;
            }
            if (value is int || value is short || value is long || value is uint || value is ushort || value is byte)
            {
                return T2PackerFieldType.F_INT;
            }
            if (value is decimal || value is double || value is float)
            {
                return T2PackerFieldType.F_DOUBLE;
            }
            return T2PackerFieldType.F_STRING;
        }

        /// <summary>
        /// Packs a table: each column's type follows the column's data type.
        /// </summary>
        public static byte[] Pack(DataTable table)
        {
            T2Packer packer = new T2Packer();
            packer.BeginPack();
            foreach (DataColumn column in table.Columns)
            {
                Type t = column.DataType;
                T2PackerFieldType type = t == typeof(byte[]) ? T2PackerFieldType.F_RAW
                    : t == typeof(int) || t == typeof(long) ? T2PackerFieldType.F_INT
                    : t == typeof(decimal) || t == typeof(double) ? T2PackerFieldType.F_DOUBLE
                    : T2PackerFieldType.F_STRING;
                packer.AddField(column.ColumnName, type, 255, 4);
            }
            foreach (DataRow row in table.Rows)
            {
                foreach (DataColumn column in table.Columns)
                {
                    packer.AddValue(row[column]);
                }
            }
            packer.EndPack();
            return packer.PackerBuffer;
        }
    }

    public class T2UnPacker : IT2UnPacker
    {
        private readonly List<string> names = new List<string>();
        private readonly List<T2PackerFieldType> types = new List<T2PackerFieldType>();
        private readonly List<object[]> rows = new List<object[]>();

        public T2UnPacker(byte[] buffer)
        {
            if (buffer == null || buffer.Length < 12 || Encoding.ASCII.GetString(buffer, 0, 4) != T2Packer.Magic)
            {
                return;
            }
            using (BinaryReader reader = new BinaryReader(new MemoryStream(buffer, 4, buffer.Length - 4), Encoding.UTF8))
            {
                int columns = reader.ReadInt32();
                for (int i = 0; i < columns; i++)
                {
                    names.Add(reader.ReadString());
                    types.Add((T2PackerFieldType)reader.ReadByte());
                    reader.ReadInt32();
                    reader.ReadInt32();
                }
                int count = reader.ReadInt32();
                for (int r = 0; r < count; r++)
                {
                    object[] row = new object[columns];
                    for (int c = 0; c < columns; c++)
                    {
                        row[c] = ReadCell(reader, types[c]);
                    }
                    rows.Add(row);
                }
            }
        }

        private static object ReadCell(BinaryReader reader, T2PackerFieldType type)
        {
            if (reader.ReadByte() == 0)
            {
                return null;
            }
            switch (type)
            {
                case T2PackerFieldType.F_INT:
                    return reader.ReadInt32();
                case T2PackerFieldType.F_DOUBLE:
                    return reader.ReadDecimal();
                case T2PackerFieldType.F_RAW:
                    return reader.ReadBytes(reader.ReadInt32());
                default:
                    return reader.ReadString();
            }
        }

        public bool IsEmpty
        {
            get { return names.Count == 0; }
        }

        /// <summary>
        /// The field names in packing order (a name may repeat).
        /// </summary>
        public IList<string> FieldNames
        {
            get { return names; }
        }

        public IList<object[]> Rows
        {
            get { return rows; }
        }

        /// <summary>
        /// The field's value in the first row as text; empty when the field or the row is absent.
        /// </summary>
        public string GetStr(string field)
        {
            int index = names.IndexOf(field);
            if (index < 0 || rows.Count == 0 || rows[0][index] == null)
            {
                return string.Empty;
            }
            return Convert.ToString(rows[0][index], CultureInfo.InvariantCulture);
        }

        public DataTable ToDataTable()
        {
            return ToDataTable(null);
        }

        /// <summary>
        /// The rows as a table; with a column list, only those fields. A repeated field name keeps
        /// its first occurrence.
        /// </summary>
        public DataTable ToDataTable(List<string> columns)
        {
            DataTable table = new DataTable();
            List<int> taken = new List<int>();
            for (int i = 0; i < names.Count; i++)
            {
                if (table.Columns.Contains(names[i]) || (columns != null && !columns.Contains(names[i])))
                {
                    continue;
                }
                Type type = types[i] == T2PackerFieldType.F_INT ? typeof(int)
                    : types[i] == T2PackerFieldType.F_DOUBLE ? typeof(decimal)
                    : types[i] == T2PackerFieldType.F_RAW ? typeof(byte[])
                    : typeof(string);
                table.Columns.Add(names[i], type);
                taken.Add(i);
            }
            foreach (object[] row in rows)
            {
                DataRow dataRow = table.NewRow();
                for (int c = 0; c < taken.Count; c++)
                {
                    dataRow[c] = row[taken[c]] ?? DBNull.Value;
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }
    }
}
