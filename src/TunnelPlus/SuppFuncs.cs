using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace TunnelPlus
{
    /// <summary>
    /// Excel helpers shared by the parser's jobs.
    /// </summary>
    internal static class SuppFuncs
    {
        /// <summary>
        /// Lets go of a COM reference. Anything else, null included, is left alone, and it never
        /// throws.
        /// </summary>
        public static void releaseObject(object obj)
        {
            try
            {
                if (obj != null && Marshal.IsComObject(obj))
                    { Marshal.ReleaseComObject(obj); }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The cell's text, "" for an empty cell.
        /// </summary>
        public static string getCellString(Worksheet ws, string address)
        {
            object cellValue = ws.Range[address].get_Value(Type.Missing);
            return cellValue == null ? "" : cellValue.ToString();
        }

        public static string getCellString(Worksheet ws, int row, string column)
        {
            return getCellString(ws, column + row.ToString());
        }

        /// <summary>
        /// The last row that holds a value in the column, going up from the sheet's last used
        /// cell. An empty column gives 1.
        /// </summary>
        public static int GetLastRow(Worksheet ws, string column)
        {
            int lastRow = ws.Cells.SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing).Row;
            while (lastRow > 1 && getCellString(ws, lastRow, column) == "")
                { --lastRow; }
            return lastRow;
        }

        /// <summary>
        /// Inserts a copy of the row right below it, moving the rows under it down one.
        /// </summary>
        public static bool WorksheetDupLine(int row, Worksheet ws)
        {
            string rowAddress = row.ToString() + ":" + row.ToString();
            string nextRowAddress = (row + 1).ToString() + ":" + (row + 1).ToString();
            ws.Range[nextRowAddress].Insert(XlInsertShiftDirection.xlShiftDown, Type.Missing);
            ws.Range[rowAddress].Copy(ws.Range[nextRowAddress]);
            return true;
        }

        /// <summary>
        /// The 1-based position of value in the named list rangeName on worksheet sheet, 0 when it
        /// is not there.
        /// </summary>
        public static int FindInRange(Workbook wb, int sheet, string rangeName, string value)
        {
            Worksheet ws = (Worksheet)wb.Worksheets[sheet];
            int position = 0;
            int found = 0;
            foreach (Range cell in ws.Range[rangeName])
            {
                ++position;
                if (Convert.ToString(cell.Value2) == value)
                {
                    found = position;
                    break;
                }
            }
            releaseObject(ws);
            return found;
        }

        /// <summary>
        /// A non-interactive Excel means another operation is running, so this returns false.
        /// Otherwise it makes Excel non-interactive and returns true; the caller turns it back.
        /// </summary>
        public static bool tryDisableExcel(Application app)
        {
            if (app.Interactive == false)
                { return false; }
            app.Interactive = false;
            return true;
        }
    }
}
