// Stand-in for Microsoft Excel, the host program that TunnelPlus drives. It opens the .xlsx
// workbooks in memory through ClosedXML and has no window; only the members the program calls.
using System;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }

        public bool Interactive { get; set; } = true;

        public bool DisplayAlerts { get; set; } = true;

        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>
        /// There is no Excel process to end; the workbooks are closed by their own Close.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// Reads the workbook into memory. Only Save, SaveCopyAs and Close(true) write a file, so
        /// a read-only workbook needs nothing more.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            return new Workbook(Path.GetFullPath(Filename));
        }
    }

    public class Workbook
    {
        private readonly XLWorkbook m_xlWorkbook;

        public Workbook(string fullName)
        {
            m_xlWorkbook = new XLWorkbook(fullName);
            FullName = fullName;
            Sheets = new Sheets(m_xlWorkbook);
        }

        public string FullName { get; }

        public Sheets Sheets { get; }

        public Sheets Worksheets => Sheets;

        public void Save()
        {
            m_xlWorkbook.SaveAs(FullName);
        }

        /// <summary>
        /// Writes the workbook to Filename; the open workbook keeps its own name.
        /// </summary>
        public void SaveCopyAs(string Filename)
        {
            m_xlWorkbook.SaveAs(Filename);
        }

        /// <summary>
        /// Saves first only when SaveChanges is true, so unsaved changes are otherwise discarded.
        /// </summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is true)
                { Save(); }
            m_xlWorkbook.Dispose();
        }
    }

    /// <summary>
    /// The worksheets of a workbook, 1-based.
    /// </summary>
    public class Sheets
    {
        private readonly XLWorkbook m_xlWorkbook;

        public Sheets(XLWorkbook xlWorkbook)
        {
            m_xlWorkbook = xlWorkbook;
        }

        public Worksheet this[object Index] => new Worksheet(m_xlWorkbook.Worksheet(Convert.ToInt32(Index)));
    }

    public class Worksheet
    {
        private readonly IXLWorksheet m_xlWorksheet;

        public Worksheet(IXLWorksheet xlWorksheet)
        {
            m_xlWorksheet = xlWorksheet;
            Range = new RangeIndexer(xlWorksheet);
        }

        /// <summary>
        /// The whole sheet, so Cells[row, column] is the sheet's own cell.
        /// </summary>
        public Range Cells => new RangeClass(m_xlWorksheet.Range(1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber));

        /// <summary>
        /// Range["N3"], Range["A15:X20"], Range["A15", "X20"] and defined names such as Range["Disposizione"].
        /// </summary>
        public RangeIndexer Range { get; }
    }

    public class RangeIndexer
    {
        private readonly IXLWorksheet m_xlWorksheet;

        public RangeIndexer(IXLWorksheet xlWorksheet)
        {
            m_xlWorksheet = xlWorksheet;
        }

        public Range this[object Cell1] => new RangeClass(m_xlWorksheet.Range(Cell1.ToString()));

        public Range this[object Cell1, object Cell2] => new RangeClass(m_xlWorksheet.Range(Cell1.ToString(), Cell2.ToString()));
    }
}
