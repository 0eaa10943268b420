/*
 * Helpers that write check results into Excel cells and confirm that a row's input files exist.
 * Values are written blank when negative; pass/fail is shown as a tick or cross with green or red
 * fill. checkCellValue reads a cell, compares it with an expected value through checkValue, and
 * colours the cell by the outcome.
 */
using Microsoft.Office.Interop.Excel;
using OxyCalcLibrary;
using System;
using System.IO;

namespace TunnelPlus
{
    public partial class TP_Parser
    {
        /// <summary>
        /// Zero counts as valid and is written as is; any negative value, such as -1, comes back as
        /// an empty string so the cell shows blank.
        /// </summary>
        private object positiveValToCell(double calcValue)
        {
            if (calcValue >= 0)
            {
                return calcValue;
            }
            else return "";
        }

        /// <summary>
        /// An empty strCheckClass clears the cell to white whatever bCheckClass says; otherwise a
        /// true flag gives a tick on green and a false flag a cross on red.
        /// </summary>
        private void classCheckToCell(Microsoft.Office.Interop.Excel.Range cell, bool bCheckClass, string strCheckClass)
        {
            if (strCheckClass.Length == 0)
            {
                cell.Value = "";
                cell.Interior.Color = XlRgbColor.rgbWhite;
                return;
            }
            if (bCheckClass)
            {
                cell.Value = "✔";
                cell.Interior.Color = XlRgbColor.rgbLightGreen;
                return;
            }
            cell.Value = "✘";
            cell.Interior.Color = XlRgbColor.rgbRed;
            return;
        }

        private object classCheckStrToCell( bool bCheckClass, string strCheckClass)
        {
            return strCheckClass;
        }

        private void checkCell(Microsoft.Office.Interop.Excel.Range cell, bool bOk)
        {
            if (bOk)
            {
                cell.Interior.Color = XlRgbColor.rgbLightGreen;
            }
            else
            {
                cell.Interior.Color = XlRgbColor.rgbRed;
            }
        }

        /// <summary>
        /// Colours the cell and also returns the match result, so the caller gets both the visual
        /// mark and the boolean.
        /// </summary>
        private bool checkCellValue(Microsoft.Office.Interop.Excel.Range cell, object okValue)
        {
            var val = cell.Value;

            if (checkValue(val, okValue))
            {
                cell.Interior.Color = XlRgbColor.rgbLightGreen;
                return true;
            }
            else
            {
                cell.Interior.Color = XlRgbColor.rgbRed;
                return false;
            }
        }

        /// <summary>
        /// Comparison is dynamic and keyed on the type of okValue: a double expected value rounds
        /// both sides to 2 decimals, so 3.456 and 3.4649 both become 3.46 and match, and fails
        /// against an empty or text cell. A string expected value takes an empty cell as "".
        /// </summary>
        private bool checkValue(dynamic cellVal, dynamic okValue)
        {
            if (okValue is double)
            {
                if (!(cellVal is double))
                    return false;
                cellVal = Math.Round(cellVal, Globals.k_nDecCellChkRound);
                okValue = Math.Round(okValue, Globals.k_nDecCellChkRound);
            }
            else if (okValue is string)
            {
                // Prepending "" turns an empty (null) cell into "" and a number into text, so "
                // ABC " matches "abc" after lowering and trimming.
                cellVal = ("" + cellVal).ToLower().Trim();
                okValue = okValue.ToLower().Trim();
            }
            // For expected values that are neither double nor string, the raw values are compared
            // dynamically.
            if (cellVal == okValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The project file is checked before the check file, so only the first missing one is
        /// reported; on success cheErrore is set to an empty string.
        /// </summary>
        public bool TP_checkOpenedFile_Row(tunnelDataInput dataRiga,  out string cheErrore)
        {
            if (!File.Exists(dataRiga.lts4DprojectName))
            {
                cheErrore = "Litestar Prj File not found";
                return false;
            }
            if (!File.Exists(dataRiga.checkFileName))
            {
                cheErrore = "xslx. Check File not found";
                return false;
            }
            cheErrore = "";
            return true;
        }
    }
}
