/*
 * Exports to an Excel file path, returning success plus a result string; CanExport reports whether
 * export is possible.
 */
namespace COM.Interface
{
    public interface IExport2File
    {
        bool Export2Excel(string file, out string result);
        bool CanExport();
    }
}
