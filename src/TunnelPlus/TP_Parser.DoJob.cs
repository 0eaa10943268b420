/*
 * Runs a batch check over the rows of the first sheet of the open Excel workbook, taking the main
 * window as its argument. For each row it reads the input cells and builds a check-file path from
 * the project name. It reads section limits and tolerances from sheet row 14. If the check file
 * passes and reads, it computes tunnel results and writes them, a log and a pass/fail cell back to
 * the row. Progress is queued to the window's dispatcher after every row. OnCalcEnd is queued at
 * the end of a run and when no workbook is open.
 */
using System;
using System.Threading;
using Excel = Microsoft.Office.Interop.Excel;

namespace TunnelPlus
{
    public partial class TP_Parser
    {
        /// <summary>
        /// The argument must be a MainWindow. The cast below is outside any try, so a wrong type
        /// throws before Excel is touched and before OnCalcEnd is queued.
        /// </summary>
        public void TP_doJob(object objMainWin)
        {
            MainWindow lMainWindow = (MainWindow)objMainWin;

            if (m_myWorkbook == null)
            {
                // No run took place, but the window still waits for its end.
                lMainWindow.Dispatcher.BeginInvoke(new Action(lMainWindow.OnCalcEnd));
                return;
            }

            // Excel stays non-interactive for the whole run; the finally block turns interaction
            // back on. Returning here skips that block, so nothing needs restoring: Excel is busy
            // with another run, whose own end reaches the window.
            if (!SuppFuncs.tryDisableExcel(m_myExcelApp))
            {
                return;
            }

            // The worksheet is declared before the try so that the finally block can release it on
            // every path that reaches the try.
            Excel.Worksheet lWs;
            // Excel collections are 1-based, so index 1 is the first sheet.
            lWs = m_myWorkbook.Sheets[1];

            // The last used row is found by scanning the given column, so blank cells in other
            // columns do not shorten the run.
            int lastRow = SuppFuncs.GetLastRow(lWs, Globals.k_xls_Col_for_GetLastRow);

            int iStRow = Globals.k_xls_firstRow;
            int iEndRow = lastRow;
            // iNum is the number of data rows. For example, first row 5 and last row 12 give 12 -
            // 5 + 1 = 8. If the last row is above the first row, iNum is zero or negative and the
            // loop below never runs.
            int iNum = iEndRow - iStRow + 1;
            // When getModulo_TunnelPlus returns false, at most the first 3 data rows are
            // processed. With 8 rows, rows 4 to 8 are left untouched, and progress still reaches
            // 100% after the third row.
            if (!OxyCalcLibrary.cRegistrazione.getModulo_TunnelPlus())
            {
                if (iNum > 3)
                {
                    iNum = 3;
                }
            }
            try
            {
                // The three ranges span the same sheet rows. Rows are read from in_set_V and
                // written to out_set_V and prj_set_V, each addressed by the 1-based index iiNum.
                Excel.Range in_set_V = lWs.Range[Globals.k_xls_IN_firstCol + iStRow.ToString(), Globals.k_xls_IN_lastCol + iEndRow.ToString()];
                Excel.Range out_set_V = lWs.Range[Globals.k_xls_OUT_firstCol + iStRow.ToString(), Globals.k_xls_OUT_lastCol + iEndRow.ToString()];
                Excel.Range prj_set_V = lWs.Range[Globals.k_xls_OUT_Prj_firstCol + iStRow.ToString(), Globals.k_xls_OUT_Prj_lastCol + iEndRow.ToString()];

                //
                //Calcolo
                //

                String strCustomFormat = SuppFuncs.getCellString(lWs, Globals.k_xls_CustomFormat);
                // The comparison is exact and case-sensitive, so any other text, including an
                // empty cell, selects the second column layout.
                m_bCustom_WelraTo = (strCustomFormat == "WelraTo");

                String projectFolder = SuppFuncs.getCellString(lWs, Globals.k_xls_pathProjects);
                String checkFilesFolder = SuppFuncs.getCellString(lWs, Globals.k_xls_pathCheckFiles);

                // iiNum is 1-based within the ranges. The sheet row is iiNum + iStRow - 1.
                for (int iiNum = 1; iiNum <= iNum; iiNum++)
                {
                    // A row that throws is marked in Z and the run goes on with the next row.
                    try
                    {
                        OxyCalcLibrary.tunnelDataInput te_d = this.getDataInput_rowExcel(iiNum, ref in_set_V);

                        // The project folder in N3 is put in front of the project name before the file
                        // name is taken from it.
                        te_d.lts4DprojectName = projectFolder + te_d.lts4DprojectName;
                        String newFileName;
                        try
                        {
                            // GetFileNameWithoutExtension throws on illegal path characters under .NET
                            // Framework. In that case the name becomes empty and only checkFilesFolder
                            // plus ".xlsx" is left.
                            newFileName = System.IO.Path.GetFileNameWithoutExtension(te_d.lts4DprojectName);
                        }
                        catch
                        {
                            newFileName = "";
                        }
                        try
                        {
                            // IndexOf returns -1 when there is no '#', so Substring(0) keeps the
                            // whole name. Otherwise only the text after the first '#' is kept, so
                            // "A12#Galleria Nord" becomes "Galleria Nord".
                            newFileName = newFileName.Substring(newFileName.IndexOf('#') + 1);
                        }
                        catch
                        {
                        }
                        // Trim drops the spaces that are often left around the '#' separator.
                        newFileName = newFileName.Trim();

                        // checkFilesFolder (N4) is joined as plain text, so it must end with a path
                        // separator.
                        // Example: "C:\chk\" + "Galleria Nord" gives "C:\chk\Galleria Nord.xlsx".
                        newFileName = checkFilesFolder + newFileName + ".xlsx";

                        // The path is stored on te_d, which both check calls below receive.
                        te_d.checkFileName = newFileName;
                        te_d.bSavePdf = m_savePdf;

                        // Limits and tolerances always come from sheet row 14 and are read again
                        // for every data row, not from the row being processed.
                        int limitsRow = 14;

                        // Four fresh section objects replace whatever arrayTratti held. The array
                        // must already have four slots, or this throws and the row catch logs the
                        // message.
                        for (int iiTratto = 0; iiTratto < 4; iiTratto++)
                        {
                            te_d.arrayTratti[iiTratto] = new OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput();
                        }

                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput tratto1in = te_d.arrayTratti[0];
                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput tratto2in = te_d.arrayTratti[1];
                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput tratto3in = te_d.arrayTratti[2];
                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput tratto4in = te_d.arrayTratti[3];

                        // The WelraTo layout keeps all section 1 limits together in AD..BF, then the
                        // tolerances for sections 2 to 4. The other layout mixes them, with section 1
                        // limits split between AD/AH and BM..CG. Both layouts read the Ti over-limits
                        // from CK, CN and CQ.
                        if (m_bCustom_WelraTo)
                        {
                            // Each cell value is a dynamic COM value converted to the field's type
                            // at run time. A value that cannot be converted throws, and the row is
                            // logged and skipped.
                            tratto1in.PareteDx_UoT_UnderLimit = lWs.Cells[limitsRow, "AD"].value;
                            tratto1in.PareteSx_UoT_UnderLimit = lWs.Cells[limitsRow, "AH"].value;

                            tratto1in.PareteDx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "AL"].value;
                            tratto1in.PareteSx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "AP"].value;

                            tratto1in.MarcDx_UoT_UnderLimit = lWs.Cells[limitsRow, "AT"].value;
                            tratto1in.MarcSx_UoT_UnderLimit = lWs.Cells[limitsRow, "AX"].value;

                            tratto1in.MarcDx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "BB"].value;
                            tratto1in.MarcSx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "BF"].value;

                            tratto2in.Osserv1_AvT_DownTolerance = lWs.Cells[limitsRow, "BL"].value;
                            tratto2in.Osserv1_AvT_UpTolerance = lWs.Cells[limitsRow, "BM"].value;
                            tratto2in.Osserv2_AvT_DownTolerance = lWs.Cells[limitsRow, "BN"].value;
                            tratto2in.Osserv2_AvT_UpTolerance = lWs.Cells[limitsRow, "BO"].value;
                            tratto2in.Osserv3_AvT_DownTolerance = lWs.Cells[limitsRow, "BP"].value;
                            tratto2in.Osserv3_AvT_UpTolerance = lWs.Cells[limitsRow, "BQ"].value;

                            tratto3in.Osserv1_AvT_DownTolerance = lWs.Cells[limitsRow, "BU"].value;
                            tratto3in.Osserv1_AvT_UpTolerance = lWs.Cells[limitsRow, "BV"].value;
                            tratto3in.Osserv2_AvT_DownTolerance = lWs.Cells[limitsRow, "BW"].value;
                            tratto3in.Osserv2_AvT_UpTolerance = lWs.Cells[limitsRow, "BX"].value;
                            tratto3in.Osserv3_AvT_DownTolerance = lWs.Cells[limitsRow, "BY"].value;
                            tratto3in.Osserv3_AvT_UpTolerance = lWs.Cells[limitsRow, "BZ"].value;

                            tratto4in.Osserv1_AvT_DownTolerance = lWs.Cells[limitsRow, "CD"].value;
                            tratto4in.Osserv1_AvT_UpTolerance = lWs.Cells[limitsRow, "CE"].value;
                            tratto4in.Osserv2_AvT_DownTolerance = lWs.Cells[limitsRow, "CF"].value;
                            tratto4in.Osserv2_AvT_UpTolerance = lWs.Cells[limitsRow, "CG"].value;
                            tratto4in.Osserv3_AvT_DownTolerance = lWs.Cells[limitsRow, "CH"].value;
                            tratto4in.Osserv3_AvT_UpTolerance = lWs.Cells[limitsRow, "CI"].value;
                            te_d.Osserv1_Ti_OverLimit = lWs.Cells[limitsRow, "CK"].value;
                            te_d.Osserv2_Ti_OverLimit = lWs.Cells[limitsRow, "CN"].value;
                            te_d.Osserv3_Ti_OverLimit = lWs.Cells[limitsRow, "CQ"].value;
                        }
                        else
                        {
                            // In this layout the tolerances for sections 2 to 4 sit in AN..AS,
                            // AW..BB and BF..BK: six columns each, with a three-column gap between
                            // groups.
                            tratto1in.PareteDx_UoT_UnderLimit = lWs.Cells[limitsRow, "AD"].value;

                            tratto1in.MarcDx_UoT_UnderLimit = lWs.Cells[limitsRow, "AH"].value;
                            tratto2in.Osserv1_AvT_DownTolerance = lWs.Cells[limitsRow, "AN"].value;
                            tratto2in.Osserv1_AvT_UpTolerance = lWs.Cells[limitsRow, "AO"].value;
                            tratto2in.Osserv2_AvT_DownTolerance = lWs.Cells[limitsRow, "AP"].value;
                            tratto2in.Osserv2_AvT_UpTolerance = lWs.Cells[limitsRow, "AQ"].value;
                            tratto2in.Osserv3_AvT_DownTolerance = lWs.Cells[limitsRow, "AR"].value;
                            tratto2in.Osserv3_AvT_UpTolerance = lWs.Cells[limitsRow, "AS"].value;

                            tratto3in.Osserv1_AvT_DownTolerance = lWs.Cells[limitsRow, "AW"].value;
                            tratto3in.Osserv1_AvT_UpTolerance = lWs.Cells[limitsRow, "AX"].value;
                            tratto3in.Osserv2_AvT_DownTolerance = lWs.Cells[limitsRow, "AY"].value;
                            tratto3in.Osserv2_AvT_UpTolerance = lWs.Cells[limitsRow, "AZ"].value;
                            tratto3in.Osserv3_AvT_DownTolerance = lWs.Cells[limitsRow, "BA"].value;
                            tratto3in.Osserv3_AvT_UpTolerance = lWs.Cells[limitsRow, "BB"].value;

                            tratto4in.Osserv1_AvT_DownTolerance = lWs.Cells[limitsRow, "BF"].value;
                            tratto4in.Osserv1_AvT_UpTolerance = lWs.Cells[limitsRow, "BG"].value;
                            tratto4in.Osserv2_AvT_DownTolerance = lWs.Cells[limitsRow, "BH"].value;
                            tratto4in.Osserv2_AvT_UpTolerance = lWs.Cells[limitsRow, "BI"].value;
                            tratto4in.Osserv3_AvT_DownTolerance = lWs.Cells[limitsRow, "BJ"].value;
                            tratto4in.Osserv3_AvT_UpTolerance = lWs.Cells[limitsRow, "BK"].value;

                            tratto1in.MarcSx_UoT_UnderLimit = lWs.Cells[limitsRow, "BM"].value;
                            tratto1in.PareteSx_UoT_UnderLimit = lWs.Cells[limitsRow, "BQ"].value;

                            tratto1in.PareteDx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "BU"].value;
                            tratto1in.PareteSx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "BY"].value;

                            tratto1in.MarcDx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "CC"].value;
                            tratto1in.MarcSx_AvTRatio_UnderLimit = lWs.Cells[limitsRow, "CG"].value;

                            te_d.Osserv1_Ti_OverLimit = lWs.Cells[limitsRow, "CK"].value;
                            te_d.Osserv2_Ti_OverLimit = lWs.Cells[limitsRow, "CN"].value;
                            te_d.Osserv3_Ti_OverLimit = lWs.Cells[limitsRow, "CQ"].value;
                        }
                        //
                        //Scrittura
                        //

                        int iiRow = (iiNum + iStRow) - 1;

                        // The path is written before the checks, so it shows on the row even when
                        // a check fails.
                        lWs.Cells[iiRow, Globals.k_xls_OUT_ChkFileName].Value = te_d.checkFileName;

                        String msgErr;
                        // The three branches stop at the first failure. The calculation runs only
                        // when the opened-file check and the check-file read both succeed, and
                        // each failure writes its own log text.
                        if (!this.TP_checkOpenedFile_Row(te_d, out msgErr))
                        {
                            lWs.Cells[iiRow, Globals.k_xls_OUT_Log].Value = msgErr;
                        }
                        else if (!this.TP_readCheckFile(te_d))
                        {
                            lWs.Cells[iiRow, Globals.k_xls_OUT_Log].Value = "Errore nel ChkFile";
                        }
                        else
                        {
                            OxyCalcLibrary.tunnelDataOutput te_o = OxyCalcLibrary.cTunnelReader.readTunnelCalc(te_d);

                            // Results are written before the checks are judged, so a row marked
                            // "Check Error" still shows its computed values.
                            this.setDataOutput_rowExcel(te_o, iiNum, ref out_set_V);
                            this.setDataOutputPrjChk_rowExcel(te_d.chk, ref te_o, iiNum, ref prj_set_V);
                            // The flag combines four checks, and any failure turns it false. Only
                            // the last two add a tag to Chk_log. For example, a count of 7 above
                            // the limit appends "[Chk_Tipi_Apparecchi(7)]". This local flag only
                            // decides the status cell.
                            Boolean bSavePdf = true;
                            if (!te_o.Chk_EsitoApparecchi)
                            {
                                bSavePdf = false;
                            }
                            if (!te_o.Chk_EsitoDatiPrj)
                            {
                                bSavePdf = false;
                            }
                            if (!te_o.Chk_EsitoLumCurve)
                            {
                                te_o.Chk_log += "[Chk_LumCurve]";
                                bSavePdf = false;
                            }
                            if (te_o.Chk_CounterTipiAppa > Globals.k_max_tipi_appa)
                            {
                                te_o.Chk_log += "[Chk_Tipi_Apparecchi(" + te_o.Chk_CounterTipiAppa.ToString() + ")]";
                                bSavePdf = false;
                            }

                            // The log is written after the tags are appended, so it includes them.
                            lWs.Cells[iiRow, Globals.k_xls_OUT_Log].Value = te_o.Chk_log;

                            Excel.Range oSet = lWs.Cells[iiRow, Globals.k_xls_OUT_ChkDatiPrj];

                            if (bSavePdf)
                            {
                                oSet.Value = "Check Ok";
                                oSet.Interior.Color = Excel.XlRgbColor.rgbLightGreen;
                            }
                            else
                            {
                                oSet.Value = "Check Error";
                                oSet.Interior.Color = Excel.XlRgbColor.rgbRed;
                            }

                            // Show scrolls the window to this row, so the visible part of the
                            // sheet follows the run.
                            lWs.Range[Globals.k_xls_OUT_runTimeShowCol1 + iiRow.ToString()].Show();
                        }
                    }
                    catch (System.Exception ex) when (!(ex is ThreadAbortException))
                    {
                        // The row is computed again because iiRow is declared inside the try
                        // block.
                        lWs.Cells[(iiNum + iStRow) - 1, Globals.k_xls_OUT_Log].Value = ex.Message;
                    }
                    // Progress advances after every row, including failed ones. With iNum 3 it
                    // sends about 33.3, 66.7 and 100.
                    double iiPerc = iiNum * (100.0 / iNum);

                    // iiPerc is declared inside the loop body, so each queued action captures its
                    // own value rather than the last one.
                    Action action = () =>
                    {
                        lMainWindow.SetProgress(iiPerc);
                    };
                    // BeginInvoke queues the update without waiting, so the worker never blocks on
                    // the UI thread.
                    lMainWindow.Dispatcher.BeginInvoke(action);
                }
            }
            catch (ThreadInterruptedException)
            {
                Console.WriteLine("Thread '{0}' awoken.", Thread.CurrentThread.Name);
            }
            catch (ThreadAbortException)
            {
                // The runtime raises the abort again at the end of this handler. The finally block
                // still runs first.
                Console.WriteLine("Thread '{0}' aborted.", Thread.CurrentThread.Name);
            }
            catch (System.Exception)
            {
                Console.WriteLine("Thread '{0}' generic exception.", Thread.CurrentThread.Name);
            }
            finally
            {

                // The sheet is released whichever way the try ended.
                SuppFuncs.releaseObject(lWs);

                // This turns interaction back on after tryDisableExcel turned it off for the run.
                m_myExcelApp.Interactive = true;
                Action action2 = () =>
                {
                    lMainWindow.OnCalcEnd();
                };
                // OnCalcEnd is queued after every progress update at the same priority, so the
                // window handles the end after the last percentage.
                lMainWindow.Dispatcher.BeginInvoke(action2);
            }
        }
    }
}
