/*
 * Drives a hidden Excel instance through COM to load a project workbook, check its folder
 * settings, and expand the compact row descriptions on its first sheet into one row per value and
 * one row per project file. TP_openFile opens the workbook and runs TP_checkOpenedFile. That check
 * normalizes the two folder cells and reads the loop and field separators from the second sheet
 * into fields that SplitMacro later uses. TP_expandMacro first turns each macro cell into a value
 * plus a shorter remainder pushed into a duplicated row below, then expands file patterns in the
 * project column against the project folder. TP_saveOutput writes the workbook to the chosen
 * output path and reopens that copy, and TP_Parser_CleanUp closes or releases the COM objects at
 * the end. Excel's Interactive flag also serves as a busy marker: the check and the expansion
 * return early when it is already off, and switch it off while they work.
 */
using System;
using System.Windows;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;

namespace TunnelPlus
{
    public partial class TP_Parser
    {
        #region Excel Main variables
        /// <summary>
        /// The Excel instance owned by this parser, created in the constructor and set to null only
        /// by TP_Parser_CleanUp; any method that uses it fails on null after cleanup.
        /// </summary>
        private Excel.Application  m_myExcelApp = null;
        /// <summary>
        /// The workbook currently open, or null; TP_openFile and TP_saveOutput close and release
        /// the previous one before replacing it, so only one is held at a time.
        /// </summary>
        private Excel.Workbook     m_myWorkbook = null;
        /// <summary>
        /// Target path for TP_saveOutput, set through TP_setFileOutput; while it is null or empty,
        /// saving does nothing and returns false.
        /// </summary>
        private string m_fileOut;
        public bool    m_savePdf;
        public bool    m_bCustom_WelraTo;
        #endregion

        #region Macro separators
        /// <summary>
        /// Splits the value or loop part of a macro cell from its field format; TP_checkOpenedFile
        /// replaces it with the sheet 2 setting when that cell is not blank.
        /// </summary>
        private string m_Macro_FldSep   = "|";
        /// <summary>
        /// Loop keywords, matched ignoring case in SplitMacro; To and Step are replaced from sheet
        /// 2 only when both cells are filled, and From is then taken from its cell as it is, even
        /// when blank.
        /// </summary>
        private string m_MacroFor_From  = "From";
        private string m_MacroFor_To    = "To";
        private string m_MacroFor_Step  = "Step";
        #endregion Macro separators

        /// <summary>
        /// Starts a new hidden Excel instance; no workbook or output path exists until TP_openFile
        /// and TP_setFileOutput are called.
        /// </summary>
        public TP_Parser()
        {
            // Create the COM object.
            // Start Excel and get Application object.

            m_myExcelApp              = new Excel.Application();
            m_myExcelApp.Visible      = false;

            m_myWorkbook              = null;
            m_fileOut                 = null;
            m_savePdf                 = false;
        }
        #region Close Excel environment
        /// <summary>
        /// An instance that is still hidden is shut down completely: its workbook is closed
        /// unsaved, alerts are off so no prompt blocks Quit, and the instance quits. An instance
        /// the user can see is left running, and only this program's COM references are dropped.
        /// </summary>
        public void TP_Parser_CleanUp()
        {
            bool bDeleteApplication = false;

            if (!m_myExcelApp.Visible)
                { bDeleteApplication = true; }

            // Cleanup of Application
            if (bDeleteApplication)
            {
                // Cleanup in the correct order!
                m_myExcelApp.DisplayAlerts = false;
                // Closing with SaveChanges false discards any edits not already written by
                // TP_saveOutput.
                if (m_myWorkbook != null)
                {
                    //If we use Range then I need this lines to close and release the Workbook
                    m_myWorkbook.Close(false, Type.Missing, Type.Missing);
                    //The release object will release the Workbook from your application
                    SuppFuncs.releaseObject(m_myWorkbook);
                    m_myWorkbook = null;
                }
                //The Application is still running and you need to close it also
                m_myExcelApp.Quit();
                //The Application is closed now but it is still in the RAM memory and studyed to delete that line that will close the program 
                SuppFuncs.releaseObject(m_myExcelApp);
                m_myExcelApp = null;
            }
            else
            {
                // Excel stays open for the user, so the workbook is neither closed nor saved here;
                // only the reference is released.
                if (m_myWorkbook != null)
                {
                    //The release object will release the Workbook from your application
                    SuppFuncs.releaseObject(m_myWorkbook);
                    m_myWorkbook = null;
                }
                SuppFuncs.releaseObject(m_myExcelApp);
                m_myExcelApp = null;
            }
        }
        #endregion Close Excel environment

        #region Enum from IT to Foreign language
        // nome funzione diverso xche' poi potevano esserci conflitti
        string toDevString (System.Type MyEnumType, string userString)
        {
            // Translates the text a user picked in the sheet into the name of the matching enum
            // member. FindInRange looks the text up in a named range on sheet 2, and a positive
            // result is cast to the enum; any other result, or an enum type not handled below,
            // gives an empty string.
            string retVal = "";
            if (MyEnumType == typeof(UserChoiceEnum.EArea_IPEA))
            {
                int enumVal = SuppFuncs.FindInRange(m_myWorkbook, 2, "Area_IPEA", userString);
                if (enumVal > 0)
                { retVal = ((UserChoiceEnum.EArea_IPEA)enumVal).ToString(); }
            }
            else if (MyEnumType == typeof(UserChoiceEnum.EDisposizione))
            {
                int enumVal = SuppFuncs.FindInRange(m_myWorkbook, 2, "Disposizione", userString);
                if (enumVal > 0)
                { retVal = ((UserChoiceEnum.EDisposizione)enumVal).ToString(); }
            }
            else if (MyEnumType == typeof(UserChoiceEnum.ESenso_Unico))
            {
                int enumVal = SuppFuncs.FindInRange(m_myWorkbook, 2, "Senso_Unico", userString);
                if (enumVal > 0)
                { retVal = ((UserChoiceEnum.ESenso_Unico)enumVal).ToString(); }
            }
            return retVal;
        }
        #endregion Enum from IT to Foreign language
        #region Save Output, Set output file, Show Excel, Open excel file
        /// <summary>
        /// Returns false without touching anything when no workbook is open or no path is set; on
        /// success the open workbook is afterwards the output file.
        /// </summary>
        public bool TP_saveOutput()
        {
            bool bRetVal = false;

            if (m_myWorkbook == null)
            { return bRetVal; }

            if (string.IsNullOrEmpty(m_fileOut))
            { return bRetVal; }

            Excel.Worksheet  myWorksheet = (Excel.Worksheet)m_myWorkbook.Sheets[1];
            // The in/out cell of the first sheet is set to Output before saving, so the written
            // file carries the marker.
            myWorksheet.Range[Globals.k_xls_InOutText].Cells.Value2 = "Output";
            SuppFuncs.releaseObject(myWorksheet);

            // When the output is the open file itself, it is saved in place. Otherwise a copy is
            // written, and the open file on disk keeps its previous content because the close
            // below discards the unsaved marker.
            if (m_myWorkbook.FullName == m_fileOut)
            {
                m_myWorkbook.Save();
            }
            else
            {
                m_myWorkbook.SaveCopyAs(m_fileOut);
            }
            // Alerts are turned off so that closing without saving raises no prompt, then turned
            // back on before the reopen.
            m_myExcelApp.DisplayAlerts = false;
            // Close Current pointer
            m_myWorkbook.Close(false, Type.Missing, Type.Missing);
            SuppFuncs.releaseObject(m_myWorkbook);
            m_myWorkbook = null;

            // ReOpen for -*-view-*-
            m_myExcelApp.DisplayAlerts = true;
            // The reopen also runs TP_checkOpenedFile, which may show warnings; the return value
            // reports only whether a workbook is now open, not whether that check passed.
            TP_openFile(m_fileOut);
            return m_myWorkbook != null;
        }
        public void TP_setFileOutput(string fileOut)
        {
            m_fileOut = fileOut;
        }

        public void TP_showExcel(bool bShow)
        {
            //en: Show Excel            it: Visualizza Excel
            m_myExcelApp.Visible = bShow;
        }
        /// <summary>
        /// Replaces any open workbook, discarding its unsaved changes, with the given file opened
        /// for editing, then validates it; the check's verdict is not returned, only whether a
        /// workbook is open.
        /// </summary>
        public bool TP_openFile (string excelFileToOpen)
        {
            object unuseObject = System.Reflection.Missing.Value;

            if (m_myWorkbook != null)
            {
                // close
                m_myWorkbook.Close(false, Type.Missing, Type.Missing);
                SuppFuncs.releaseObject(m_myWorkbook);
                m_myWorkbook = null;
            }
            //en: Open Input File       it: Apri file Input
            m_myWorkbook = m_myExcelApp.Workbooks.Open(excelFileToOpen, 0, false, 5, unuseObject, unuseObject, false, Excel.XlPlatform.xlWindows, unuseObject, true, false, unuseObject, false, false, false);

            TP_checkOpenedFile();
            return (m_myWorkbook != null);
        }

        /// <summary>
        /// Normalizes the open workbook and loads the macro separators, returning false with a
        /// warning box when a folder does not exist. It returns false at once when Interactive is
        /// already off, the busy state this class sets while it works on the sheet.
        /// </summary>
        public bool TP_checkOpenedFile()
        {
            if (m_myWorkbook == null) return false;
            if (m_myExcelApp.Interactive == false) return false;

            // Interactive is switched off while cells are read and written, and restored before
            // any message box is shown.
            m_myExcelApp.Interactive = false;
            //en: Check the input file  it: Verifico il file di input
            Excel.Worksheet  myWorksheet0 = (Excel.Worksheet)m_myWorkbook.Sheets[1];
            string     projectFolder    = SuppFuncs.getCellString(myWorksheet0, Globals.k_xls_pathProjects);
            string     checkFilesFolder = SuppFuncs.getCellString(myWorksheet0, Globals.k_xls_pathCheckFiles);
            projectFolder               = projectFolder.Trim();
            checkFilesFolder            = checkFilesFolder.Trim();
            // The folders are later joined by plain concatenation, so they must end in a
            // backslash. The corrected text is written back to the sheet. A blank cell stays blank
            // and fails the folder checks below.
            if (projectFolder != "" && projectFolder.EndsWith("\\") == false)
                { projectFolder += "\\"; }
            if (checkFilesFolder != "" && checkFilesFolder.EndsWith("\\") == false)
                { checkFilesFolder += "\\"; }
            // The trimmed, backslash-ended text is written back, so TP_expandMacro, which reads
            // the project folder cell again, builds its search paths from the same value checked
            // here.
            myWorksheet0.Range[Globals.k_xls_pathProjects].Value2 = projectFolder;
            myWorksheet0.Range[Globals.k_xls_pathCheckFiles].Value2 = checkFilesFolder;

            int FirstDataRow = Globals.k_xls_firstRow;
            int LastDataRow  = SuppFuncs.GetLastRow(myWorksheet0, Globals.k_xls_Col_for_GetLastRow);
            // With no data rows found, the range is reduced to the first data row, and a blank
            // project cell there gets the pattern *.*, so the file expansion later lists every
            // file in the project folder.
            if (LastDataRow < FirstDataRow)
            {
                LastDataRow = FirstDataRow;
                // only the first time
                if (string.IsNullOrWhiteSpace(SuppFuncs.getCellString(myWorksheet0, FirstDataRow, Globals.k_macroPrjCol)))
                    { myWorksheet0.Cells[FirstDataRow, Globals.k_macroPrjCol].Value = "*.*"; }
            }
            SuppFuncs.releaseObject(myWorksheet0);

            // Verifico i separatori
            Excel.Worksheet  myWorksheet2 = (Excel.Worksheet)m_myWorkbook.Worksheets[2];

            // separatore automatico
            string outSepStr = SuppFuncs.getCellString(myWorksheet2, Globals.k_xls_Macro_FldSep);
            // Sheet 2 holds user-defined separators; a blank cell keeps the default set in the
            // field initializers.
            if (!string.IsNullOrWhiteSpace(outSepStr))
                { m_Macro_FldSep = outSepStr; }

            // separatori del for
            string outTo   = SuppFuncs.getCellString(myWorksheet2, Globals.k_xls_MacroFor_To);
            string outStep = SuppFuncs.getCellString(myWorksheet2, Globals.k_xls_MacroFor_Step);

            // To and Step are taken only as a pair, so SplitMacro never mixes one custom keyword
            // with one default.
            if (!string.IsNullOrWhiteSpace(outTo) && !string.IsNullOrWhiteSpace(outStep))
            {
                m_MacroFor_To   = outTo;
                m_MacroFor_Step = outStep;
                m_MacroFor_From = SuppFuncs.getCellString(myWorksheet2, Globals.k_xls_MacroFor_From);
            }
            SuppFuncs.releaseObject(myWorksheet2);
            //en: Restore Visible    it: Ripristino la visibilitÃ 
            m_myExcelApp.Interactive = true;

            // The warning is shown modally over the WPF application's main window.
            if (!Directory.Exists(projectFolder))
            {
                //en: Project Folder is not valid // not found.
                //en: Check the cell N3
                string errMsgStr = "Project Folder is not valid.\n" +
                                   "Check the cell N3";
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, errMsgStr, "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (!Directory.Exists(checkFilesFolder))
            {
                //en: CheckFiles Folder is not valid // not found.
                //en: Check the cell N4
                string errMsgStr = "CheckFiles Folder is not valid.\n" +
                                   "Check the cell N4";
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, errMsgStr, "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            if (LastDataRow < FirstDataRow)
            {
                // Check project data
                string errMsgStr = "Data not found in the Excel sheet.\n" +
                                     string.Format("Project data must start from line {0}", FirstDataRow);
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, errMsgStr, "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }
        #endregion Save Output, Set output file, Show Excel, Open excel file

        #region Expand Macro
        //===============================================

        public bool TP_expandMacro()
        {
            // Expands the first sheet in place in two passes, each of which may insert rows and
            // extend LastDataRow to cover them; returns false without changes when no workbook is
            // open or the check fails.
            if (m_myWorkbook == null) { return false; }

            if (TP_checkOpenedFile() == false)
                { return false; }
            // On success the check has just restored Interactive, and it is switched off again for
            // the whole expansion.
            if (m_myExcelApp.Interactive == false)
                { return false; }
            m_myExcelApp.Interactive = false;

            //----
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Excel.Worksheet  myWorksheet0 = (Excel.Worksheet)m_myWorkbook.Sheets[1];

            int FirstDataRow = Globals.k_xls_firstRow;
            int LastDataRow = SuppFuncs.GetLastRow(myWorksheet0, Globals.k_xls_Col_for_GetLastRow);

            /////////////////////////////////////
            // expand macro (#M#...)
            /////////////////////////////////////
            for (int ii = FirstDataRow; ii <= LastDataRow; ii++)
            {
                // Cancello gli errori
                myWorksheet0.Cells[ii, Globals.k_xls_OUT_Log] = "";

                // Parser of #M# Macro
                // For all columns
                foreach (string myCol in Globals.k_macroCols)
                {
                    // Cell address built from the column string and the row, e.g. column B and row
                    // 12 give B12.
                    string myRange = myCol + ii.ToString();
                    try
                    {
                        string  macroStr  = SuppFuncs.getCellString(myWorksheet0, myRange);
                        // SplitMacro returns the value for this row and leaves in macroStr the
                        // text still to expand; for example, 3 To 5 Step 1 yields 3 here and 4To 5
                        // Step 1 as the remainder.
                        Object myMInValue = SplitMacro(ref macroStr);

                        // Devo duplicare la prossima linea?
                        if (!string.IsNullOrEmpty(macroStr) &&
                            SuppFuncs.WorksheetDupLine          (ii, myWorksheet0))
                        {
                            // When text remains and the row could be duplicated, the remainder
                            // goes into the same column of the new row just below. LastDataRow
                            // grows so the loop visits that row and expands it in turn, so a range
                            // becomes one row per value.
                            myWorksheet0.Range[myCol + (ii + 1).ToString()].Value2 = macroStr;
                            ++LastDataRow;
                        }

                        myWorksheet0.Range[myRange].Value2 = myMInValue;

                    }
                    catch (Exception) {
                        // A failing cell is logged in the row's log column, which was cleared at
                        // the start of the row, and the remaining columns still run.
                        myWorksheet0.Cells[ii, Globals.k_xls_OUT_Log] = "Macro Problem in Column " + myCol;
                    }
                    // spatialmente non per forza dovrebbe lanciare eccezioni
                    myWorksheet0.Range[myRange].Show();
                }
            }

            ////////////
            // Duplicate
            ///////////
            string speProjectFolder = SuppFuncs.getCellString(myWorksheet0, Globals.k_xls_pathProjects);
            // Second pass: each project cell is a file pattern, optionally with a subfolder,
            // resolved against the project folder. For example, sub\*.xml matching a.xml and b.xml
            // ends as sub\a.xml on this row and sub\b.xml on a duplicated row below.
            for (int ii = FirstDataRow; ii <= LastDataRow; ii++)
            {
                // A folder that does not exist makes GetFiles throw, and the error is logged on
                // the row instead of stopping the pass.
                try
                {
                    bool emptySp = String.IsNullOrWhiteSpace(SuppFuncs.getCellString(myWorksheet0, ii, Globals.k_macroPrjCol));
                    string mySpecialFile = SuppFuncs.getCellString(myWorksheet0, ii, Globals.k_macroPrjCol);
                    if (emptySp)
                        { mySpecialFile = "*.*"; }

                    // Path.GetDirectoryName gives an empty string for a bare name such as *.*, and
                    // the backslash is added only to a real subfolder, so the search path is the
                    // project folder plus an optional subfolder ending in a backslash.
                    string specialFolder    = Path.GetDirectoryName(mySpecialFile);
                    if (specialFolder != "")
                        { specialFolder += "\\"; }
                    string specialFile      = Path.GetFileName     (mySpecialFile);
                    if (specialFile == "")
                        { specialFile = "*.*"; }

                    // Not duplicate in that case ...
                    DirectoryInfo dirInfo = new DirectoryInfo(speProjectFolder + specialFolder);
                    int filesCount = 0;
                    // The first match overwrites the pattern on the current row. Each later match
                    // duplicates the row, moves ii onto the copy and writes its name there, so the
                    // outer loop does not re-expand rows that already hold a file name. If the row
                    // cannot be duplicated, later matches overwrite the same cell and the last one
                    // stays. With no match, the pattern is left as it is.
                    foreach (var myfile in dirInfo.GetFiles(specialFile))
                        {
                            ++filesCount;
                            if (filesCount  > 1 &&
                                SuppFuncs.WorksheetDupLine   (ii, myWorksheet0))
                            {
                                ++LastDataRow;
                                ++ii;
                            }
                            myWorksheet0.Cells[ii, Globals.k_macroPrjCol] = specialFolder + myfile.Name;
                        }
                // end foreach files
                }
                catch (Exception)
                    { myWorksheet0.Cells[ii, Globals.k_xls_OUT_Log] = "Check the Project Folder or Files"; }
            } // end foreach row

            LastDataRow = SuppFuncs.GetLastRow(myWorksheet0, Globals.k_xls_Col_for_GetLastRow);

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            //------
            SuppFuncs.releaseObject(myWorksheet0);

            // Excel accepts user input again, and TP_checkOpenedFile or another expansion can now
            // run.
            m_myExcelApp.Interactive = true;

            return true;
        }
        /// <summary>
        /// Splits one macro cell into the value for the current row and, through macroStr, the text
        /// for the next row. The part before the first field separator is either a plain value or a
        /// loop, start To end Step step, with an optional leading From; the part after it is the
        /// field format.
        /// </summary>
        private Object SplitMacro(ref string macroStr)
        {
            macroStr = macroStr.Trim();
            // A blank cell gives an empty value and an empty remainder, so no row is duplicated.
            if (string.IsNullOrWhiteSpace(macroStr))
                { return string.Empty; }

            // split between out value and field format
            // There are two formats                // The Second Format    The first Format
            // WORKS    3 | U~~~~                      3 to 15 step 0.1 | U~~~~
            // WORKS #M#3 | U~~~~                      #M#3 to 15 step 0.1 | U~~~~
            // #M#3 |                                 #M#3 to 15 step 0.1 | 
            // #M#3 | U~~~~                            #M#3 to 15 step 0.1 | U~~~~

            Object outVal;

            // search the out value and formatter
            int newPos = macroStr.IndexOf(m_Macro_FldSep);
            string outMacroStr;
            string   fieldFormat;
            // Without a separator the whole text is the value or loop part and there is no format;
            // otherwise only the first separator splits, and any later ones stay inside the
            // format.
            if (newPos < 0)
            {
                outMacroStr = macroStr;
                fieldFormat = string.Empty;
            }
            else
            {
                outMacroStr  = macroStr.Substring(0, newPos);
                fieldFormat  = macroStr.Substring(newPos + 1);
            }

            // Judge the format on Second format
            // Macro FOR ?
            int newFromPos  = -1, macroFromLen = -1;
            int newStepPos  = -1, macroStepLen = -1;
            int newToPos    = -1, macroToLen   = -1;

            // set string positions
            newFromPos    = outMacroStr.IndexOf(m_MacroFor_From, 0, StringComparison.OrdinalIgnoreCase);
            // Each Len variable holds the index just past its keyword, or the previous end when
            // the keyword is missing, and the next keyword is searched from there; in 3 To 5 Step
            // 1, To at 2 gives 4 and Step at 7 gives 11.
            macroFromLen  = newFromPos >= 0 ? newFromPos + m_MacroFor_From.Length: 0;

            newToPos      = outMacroStr.IndexOf(m_MacroFor_To, macroFromLen, StringComparison.OrdinalIgnoreCase);
            macroToLen    = newToPos >= 0 ? newToPos + m_MacroFor_To.Length: macroFromLen;

            newStepPos    = outMacroStr.IndexOf(m_MacroFor_Step, macroToLen, StringComparison.OrdinalIgnoreCase);
            macroStepLen  = newStepPos >= 0 ? newStepPos + m_MacroFor_Step.Length : macroToLen;

            // Without both To and Step, the part is a single value: a number when double.TryParse
            // accepts it, so 3 with a trailing space gives 3, or else the text itself; nothing
            // remains for the next row.
            if ((newToPos < 0) ||
                (newStepPos < 0))
            {
                double tempVal;
                if (double.TryParse(outMacroStr, out tempVal))
                    { outVal = tempVal; }
                else
                    { outVal = outMacroStr; }

                outMacroStr = string.Empty;
            }
            else
            {
                // substring
                int newStartStrPos = 0;
                if (newFromPos >= 0)
                    { newStartStrPos = macroFromLen; }
                // Start runs from just after From, or from the beginning when From is absent, up
                // to To; end lies between To and Step, and the step is everything after Step. The
                // texts keep their spaces, which double.TryParse tolerates.
                string startStrFor = outMacroStr.Substring(newStartStrPos, newToPos - newStartStrPos);
                string endStrFor   = outMacroStr.Substring(macroToLen, newStepPos - macroToLen);
                string stepStrFor  = outMacroStr.Substring(macroStepLen);

                // Is a literal double value ? 100
                // YES
                double dblStart, dblEnd, dblStep;
                // The loop is accepted only when all three parse and the step moves start toward
                // end, or start already equals end; anything else, such as 5 To 1 Step 1, is
                // written back as plain text with no remainder.
                if (
                    double.TryParse(startStrFor, out dblStart) &&
                    double.TryParse(endStrFor, out dblEnd) &&
                    double.TryParse(stepStrFor, out dblStep) &&
                    ((dblStart < dblEnd && dblStep > 0.0) ||
                     (dblStart > dblEnd && dblStep < 0.0) ||
                     (dblStart == dblEnd)
                    )
                   )
                {
                    // Ho valori double: e interpreto stringhe di macro
                    outVal = dblStart;
                    // The current row receives the start, and the next start, one step further,
                    // decides what remains.
                    dblStart += dblStep;

                    if ((dblStart < dblEnd && dblStep > 0.0) ||
                        (dblStart > dblEnd && dblStep < 0.0))
                    {
                        // Still short of the end, the remainder is a new loop from the next start,
                        // with From dropped and the original end and step texts kept; 0 To 1 Step
                        // 0.5 leaves 0.5To 1 Step 0.5.
                        outMacroStr = dblStart.ToString() +
                                        m_MacroFor_To + endStrFor +
                                        m_MacroFor_Step + stepStrFor;
                    }
                    else if (dblStart == dblEnd)
                    {
                        // Landing exactly on the end leaves only the end text, which the next row
                        // reads as a single value; 0.5To 1 Step 0.5 thus gives 0.5 and then 1.
                        outMacroStr = endStrFor;
                    }
                    else if ((dblStart > dblEnd && dblStep > 0.0) ||
                                (dblStart < dblEnd && dblStep < 0.0))
                    {
                        // Stepping past the end stops the loop, so an end that is not hit exactly
                        // is never written; 0 To 1 Step 0.4 gives 0, 0.4 and 0.8 only.
                        outMacroStr = string.Empty;
                    }
                }
                else
                {
                    // NO
                    outVal = outMacroStr;
                    outMacroStr = string.Empty;
                }
            }


            // The format is appended back only when there is a remainder, so the next row's text
            // keeps the same shape; the value returned for this row carries no format.
            if (!string.IsNullOrEmpty(outMacroStr) && !string.IsNullOrEmpty(fieldFormat))
            { macroStr = outMacroStr + m_Macro_FldSep + fieldFormat; }
            else
            { macroStr = outMacroStr; }

            return outVal;
        }
        #endregion Expand Macro

        #region Get Excel Data
        /// <summary>
        /// Null gives the default; anything else gives its ToString text.
        /// </summary>
        private static string myGetVal_string(dynamic value, string defValue = "")
        {
          if (value != null) return (string)value.ToString();
          return defValue;
        }

        /// <summary>
        /// Tries a direct conversion of the dynamic value first, then parses its text. A null value
        /// gives the default, because the default's own text is what then gets parsed.
        /// </summary>
        private static double myGetVal_double(dynamic value, double defValue = -1)
        {
            try
              { return ((double)value); }
            catch
            {
                    double doubleOut;
                    if (double.TryParse(myGetVal_string(value, defValue.ToString()), out doubleOut)) return (doubleOut);
            }
            return defValue;
        }
        /// <summary>
        /// Same pattern as the double reader: a direct cast first, then the text parsed as an
        /// integer, so text 12 gives 12, and the default when neither works.
        /// </summary>
        private static int myGetVal_int(dynamic value, int defValue = -1)
        {
            try
              { return ((int)value); }
            catch
            {
                    int intOut;
                    if (int.TryParse(myGetVal_string(value, defValue.ToString()), out intOut)) return (intOut);
            }
            return defValue;
        }
        /// <summary>
        /// Reads a yes/no cell in English or Italian, trimmed and ignoring case: si, yes, vero,
        /// true and 1 are true; no, falso, false and 0 are false; any other text gives the default.
        /// A null value also yields the default, since the default's text, True or False, is then
        /// matched.
        /// </summary>
        private static Boolean myGetVal_bool(dynamic value, Boolean defValue = false)
        {
            try
            {
                string stringVal = myGetVal_string(value, defValue.ToString());
                stringVal = stringVal.ToLower().Trim();
                if (stringVal == "si" ||
                    stringVal == "yes" ||
                    stringVal == "vero" ||
                    stringVal == "true" ||
                    stringVal == "1")
                { return true; }
                if (stringVal == "no" ||
                    stringVal == "falso" ||
                    stringVal == "false" ||
                    stringVal == "0")
                { return false; }

                return defValue;
            }
            catch
              { return defValue; }
        }
        #endregion Get Excel Data
    }
}
