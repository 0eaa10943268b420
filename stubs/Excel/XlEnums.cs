// Stand-in for Microsoft Excel: the enumerations the program uses, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform
    {
        xlWindows = 2
    }

    /// <summary>
    /// Colours are BGR: red in the low byte, blue in the high one.
    /// </summary>
    public enum XlRgbColor
    {
        rgbRed = 255,
        rgbLightGreen = 9498256,
        rgbWhite = 16777215
    }

    public enum XlCellType
    {
        xlCellTypeLastCell = 11
    }

    public enum XlInsertShiftDirection
    {
        xlShiftDown = -4121
    }
}
