/*
 * Exports a grid's rows to an Excel file: one header row with the visible columns of the grid's
 * layout, then one row per grid row with its fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using COM.Model;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace COM.XmlOperate
{
    /// <summary>
    /// Writes a grid's rows to a new Excel workbook and reports the outcome through a flag and a
    /// message, catching any exception instead of throwing. The header comes from the visible
    /// columns of the grid's layout, and each row's fields are placed by position under them.
    /// </summary>
    public static class ExcelHelper
    {
        public static bool GetExprotLst(int funcID, string gridName, IEnumerable<DatagridViewModel> rows, string file, object extra, out string result)
        {
            try
            {
                List<MyGrid.Column> columns = FormatterHelper.GetT2OutParaList(funcID, gridName).Where(t => t.Visible).ToList();
                // Any extension other than .xlsx, in any letter case, gets the older binary
                // format.
                IWorkbook book = file.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
                ISheet sheet = book.CreateSheet();
                IRow header = sheet.CreateRow(0);
                for (int i = 0; i < columns.Count; i++)
                {
                    header.CreateCell(i).SetCellValue(columns[i].HeaderText);
                }
                int rowIndex = 0;
                foreach (DatagridViewModel row in rows ?? Enumerable.Empty<DatagridViewModel>())
                {
                    // Row 0 holds the header, so the pre-increment puts three data rows at rows 1,
                    // 2 and 3.
                    IRow sheetRow = sheet.CreateRow(++rowIndex);
                    // The loop stops at the shorter list, so five columns and three fields fill
                    // only cells 0 to 2.
                    for (int i = 0; i < columns.Count && i < row.DatagridColFileds.Count; i++)
                    {
                        sheetRow.CreateCell(i).SetCellValue(Convert.ToString(row.DatagridColFileds[i].Field));
                    }
                }
                // FileMode.Create replaces any existing file.
                using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    book.Write(stream);
                }
                result = "导出成功，是否打开文件？";
                return true;
            }
            catch (Exception ex)
            {
                result = "导出失败：" + ex.Message;
                return false;
            }
        }
    }
}
