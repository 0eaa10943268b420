using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Point = System.Drawing.Point;

namespace TunnelPlus
{
    public partial class TP_Parser
    {
        /// <summary>
        /// Runs on a worker thread; objMainWin must be the MainWindow, and every UI update goes
        /// through its Dispatcher.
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

            Excel.Worksheet lWs;
            lWs = m_myWorkbook.Sheets[1];

            // Project rows start at row 15 and end at the last used row of column A. If that row
            // is above 15, iNum is zero or negative and the loop does not run at all.
            int lastRow = SuppFuncs.GetLastRow(lWs, "A");

            int iStRow = 15;
            int iEndRow = lastRow;
            int iNum = iEndRow - iStRow + 1;
            // Without the TunnelPlus module registration, only the first three project rows are
            // processed, whatever the sheet holds.
            if (!OxyCalcLibrary.cRegistrazione.getModulo_TunnelPlus())
            {
                if (iNum > 3)
                {
                    iNum = 3;
                }
            }
            try
            {
                // Row 1 of each range is sheet row 15. The helpers below take the 1-based iiNum as
                // a row offset into these ranges.
                Excel.Range in_set_V = lWs.Range[("A" + iStRow.ToString()), ("X" + iEndRow.ToString())];
                Excel.Range out_set_V = lWs.Range[("Z" + iStRow.ToString()), ("CY" + iEndRow.ToString())];
                Excel.Range prj_set_V = lWs.Range[("B" + iStRow.ToString()), ("X" + iEndRow.ToString())];

                //
                //Calcolo
                //

                String strItaly = SuppFuncs.getCellString(lWs, "E4");
                // Cell E4 selects between two column layouts for the limits and tolerances read
                // below.
                m_bCustom_WelraTo = (strItaly == "WelraTo");

                String strCodTratta = SuppFuncs.getCellString(lWs, "N3");
                String savePath = SuppFuncs.getCellString(lWs, "N4");

                for (int iiNum = 1; iiNum <= iNum; iiNum++)
                {
                    // A row that throws is marked in Z and the run goes on with the next row.
                    try
                    {
                        OxyCalcLibrary.tunnelDataInput te_d = this.getDataInput_rowExcel(iiNum, ref in_set_V);

                        // The code in N3 is put in front of the project name before the file name is
                        // taken from it.
                        te_d.lts4DprojectName = strCodTratta + te_d.lts4DprojectName;
                        String newFileName;
                        try
                        {
                            // GetFileNameWithoutExtension throws on illegal path characters under .NET
                            // Framework. In that case the name becomes empty and only savePath plus
                            // ".xlsx" is left.
                            newFileName = System.IO.Path.GetFileNameWithoutExtension(te_d.lts4DprojectName);
                        }
                        catch
                        {
                            newFileName = "";
                        }
                        try
                        {
                            // Keeps the text after the first '#'. With no '#', IndexOf returns -1, so
                            // the start index is 0 and the whole name is kept. Example:
                            // "T01abc#Galleria Nord.lts" gives "Galleria Nord".
                            newFileName = newFileName.Substring(newFileName.IndexOf('#') + 1);
                        }
                        catch
                        {
                        }
                        newFileName = newFileName.Trim();

                        // savePath (N4) is joined as plain text, so it must end with a path separator.
                        // Example: "C:\chk\" + "Galleria Nord" gives "C:\chk\Galleria Nord.xlsx".
                        newFileName = savePath + newFileName + ".xlsx";

                        te_d.checkFileName = newFileName;
                        te_d.bSavePdf = m_savePdf;

                        int iiCol;
                        iiCol = 14;

                        // All four sections are replaced with new objects for every row, so no values
                        // are carried over from the previous row.
                        for (int iiTratto = 0; iiTratto < 4; iiTratto++)
                        {
                            te_d.arrayTratti[iiTratto] = new OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput();
                        }

                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w0 = te_d.arrayTratti[0];
                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w1 = te_d.arrayTratti[1];
                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w2 = te_d.arrayTratti[2];
                        OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w3 = te_d.arrayTratti[3];

                        // The WelraTo layout keeps all section-0 limits together in AD..BF, then the
                        // tolerances for sections 1 to 3. The other layout mixes them, with section-0
                        // limits split between AD/AH and BM..CG. Both layouts read the Ti over-limits
                        // from CK, CN and CQ.
                        if (m_bCustom_WelraTo)
                        {
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w30 = w0;

                            w30.PareteDx_UoT_UnderLimit = lWs.Cells[iiCol, ("AD")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w31 = w0;

                            w31.PareteSx_UoT_UnderLimit = lWs.Cells[iiCol, ("AH")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w32 = w0;

                            w32.PareteDx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("AL")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w33 = w0;

                            w33.PareteSx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("AP")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w34 = w0;

                            w34.MarcDx_UoT_UnderLimit = lWs.Cells[iiCol, ("AT")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w35 = w0;

                            w35.MarcSx_UoT_UnderLimit = lWs.Cells[iiCol, ("AX")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w36 = w0;

                            w36.MarcDx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("BB")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w37 = w0;

                            w37.MarcSx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("BF")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w38 = w1;

                            w38.Osserv1_AvT_DownTolerance = lWs.Cells[iiCol, ("BL")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w39 = w1;

                            w39.Osserv1_AvT_UpTolerance = lWs.Cells[iiCol, ("BM")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w40 = w1;

                            w40.Osserv2_AvT_DownTolerance = lWs.Cells[iiCol, ("BN")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w41 = w1;

                            w41.Osserv2_AvT_UpTolerance = lWs.Cells[iiCol, ("BO")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w42 = w1;

                            w42.Osserv3_AvT_DownTolerance = lWs.Cells[iiCol, ("BP")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w43 = w1;

                            w43.Osserv3_AvT_UpTolerance = lWs.Cells[iiCol, ("BQ")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w44 = w2;

                            w44.Osserv1_AvT_DownTolerance = lWs.Cells[iiCol, ("BU")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w45 = w2;

                            w45.Osserv1_AvT_UpTolerance = lWs.Cells[iiCol, ("BV")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w46 = w2;

                            w46.Osserv2_AvT_DownTolerance = lWs.Cells[iiCol, ("BW")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w47 = w2;

                            w47.Osserv2_AvT_UpTolerance = lWs.Cells[iiCol, ("BX")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w48 = w2;

                            w48.Osserv3_AvT_DownTolerance = lWs.Cells[iiCol, ("BY")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w49 = w2;

                            w49.Osserv3_AvT_UpTolerance = lWs.Cells[iiCol, ("BZ")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w50 = w3;

                            w50.Osserv1_AvT_DownTolerance = lWs.Cells[iiCol, ("CD")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w51 = w3;

                            w51.Osserv1_AvT_UpTolerance = lWs.Cells[iiCol, ("CE")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w52 = w3;

                            w52.Osserv2_AvT_DownTolerance = lWs.Cells[iiCol, ("CF")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w53 = w3;

                            w53.Osserv2_AvT_UpTolerance = lWs.Cells[iiCol, ("CG")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w54 = w3;

                            w54.Osserv3_AvT_DownTolerance = lWs.Cells[iiCol, ("CH")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w55 = w3;

                            w55.Osserv3_AvT_UpTolerance = lWs.Cells[iiCol, ("CI")].value;
                            OxyCalcLibrary.tunnelDataInput ite = te_d;
                            ite.Osserv1_Ti_OverLimit = lWs.Cells[iiCol, ("CK")].value;
                            te_d.Osserv2_Ti_OverLimit = lWs.Cells[iiCol, ("CN")].value;
                            te_d.Osserv3_Ti_OverLimit = lWs.Cells[iiCol, ("CQ")].value;
                        }
                        else
                        {
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w56 = w0;

                            w56.PareteDx_UoT_UnderLimit = lWs.Cells[iiCol, ("AD")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w58 = w0;

                            w58.MarcDx_UoT_UnderLimit = lWs.Cells[iiCol, ("AH")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w59 = w1;

                            w59.Osserv1_AvT_DownTolerance = lWs.Cells[iiCol, ("AN")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w60 = w1;

                            w60.Osserv1_AvT_UpTolerance = lWs.Cells[iiCol, ("AO")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w61 = w1;

                            w61.Osserv2_AvT_DownTolerance = lWs.Cells[iiCol, ("AP")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w62 = w1;

                            w62.Osserv2_AvT_UpTolerance = lWs.Cells[iiCol, ("AQ")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w63 = w1;

                            w63.Osserv3_AvT_DownTolerance = lWs.Cells[iiCol, ("AR")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w64 = w1;

                            w64.Osserv3_AvT_UpTolerance = lWs.Cells[iiCol, ("AS")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w65 = w2;

                            w65.Osserv1_AvT_DownTolerance = lWs.Cells[iiCol, ("AW")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w66 = w2;

                            w66.Osserv1_AvT_UpTolerance = lWs.Cells[iiCol, ("AX")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w67 = w2;

                            w67.Osserv2_AvT_DownTolerance = lWs.Cells[iiCol, ("AY")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w68 = w2;

                            w68.Osserv2_AvT_UpTolerance = lWs.Cells[iiCol, ("AZ")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w69 = w2;

                            w69.Osserv3_AvT_DownTolerance = lWs.Cells[iiCol, ("BA")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w70 = w2;

                            w70.Osserv3_AvT_UpTolerance = lWs.Cells[iiCol, ("BB")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w71 = w3;

                            w71.Osserv1_AvT_DownTolerance = lWs.Cells[iiCol, ("BF")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w72 = w3;

                            w72.Osserv1_AvT_UpTolerance = lWs.Cells[iiCol, ("BG")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w73 = w3;

                            w73.Osserv2_AvT_DownTolerance = lWs.Cells[iiCol, ("BH")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w74 = w3;

                            w74.Osserv2_AvT_UpTolerance = lWs.Cells[iiCol, ("BI")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w75 = w3;

                            w75.Osserv3_AvT_DownTolerance = lWs.Cells[iiCol, ("BJ")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w76 = w3;

                            w76.Osserv3_AvT_UpTolerance = lWs.Cells[iiCol, ("BK")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w77 = w0;

                            w77.MarcSx_UoT_UnderLimit = lWs.Cells[iiCol, ("BM")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w57 = w0;

                            w57.PareteSx_UoT_UnderLimit = lWs.Cells[iiCol, ("BQ")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w78 = w0;

                            w78.PareteDx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("BU")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w79 = w0;

                            w79.PareteSx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("BY")].value;

                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w80 = w0;

                            w80.MarcDx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("CC")].value;
                            OxyCalcLibrary.tunnelDataInput.trattoTunnelDataInput w81 = w0;

                            w81.MarcSx_AvTRatio_UnderLimit = lWs.Cells[iiCol, ("CG")].value;

                            OxyCalcLibrary.tunnelDataInput ite2 = te_d;
                            ite2.Osserv1_Ti_OverLimit = lWs.Cells[iiCol, ("CK")].value;
                            te_d.Osserv2_Ti_OverLimit = lWs.Cells[iiCol, ("CN")].value;
                            te_d.Osserv3_Ti_OverLimit = lWs.Cells[iiCol, ("CQ")].value;
                        }
                        //
                        //Scrittura
                        //

                        int iiRow = (iiNum + iStRow) - 1;

                        // The file path is written before any check, so it shows up even for rows that
                        // fail.
                        lWs.Cells[iiRow, ("AB")].Value = te_d.checkFileName;

                        String msgErr;
                        // The checks run in order, and each failure writes only its message to Z. Rows
                        // that fail here keep their previous AA status cell.
                        if (!this.TP_checkOpenedFile_Row(te_d, out msgErr))
                        {
                            lWs.Cells[iiRow, ("Z")].Value = msgErr;
                        }
                        else if (!this.TP_readCheckFile(te_d))
                        {
                            lWs.Cells[iiRow, ("Z")].Value = "Errore nel ChkFile";
                        }
                        else
                        {
                            // Reached only when the check file exists and has been read.
                            OxyCalcLibrary.tunnelDataOutput te_o = OxyCalcLibrary.cTunnelReader.readTunnelCalc(te_d);

                            this.setDataOutput_rowExcel(te_o, iiNum, ref out_set_V);
                            this.setDataOutputPrjChk_rowExcel(te_d.chk, ref te_o, iiNum, ref prj_set_V);
                            // "Check Ok" needs every check to pass and at most five fixture types.
                            // Each failure also clears bSavePdf. The lum-curve and fixture-type
                            // failures add their own tag to the log.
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
                            if (te_o.Chk_CounterTipiAppa > 5)
                            {
                                te_o.Chk_log += "[Chk_Tipi_Apparecchi(" + te_o.Chk_CounterTipiAppa.ToString() + ")]";
                                bSavePdf = false;
                            }

                            // The log is written after the tags above are added, so Z holds the full
                            // list.
                            lWs.Cells[iiRow, ("Z")].Value = te_o.Chk_log;

                            Excel.Range oSet = lWs.Cells[iiRow, "AA"];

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

                            // Scrolls the sheet to the row just finished so progress is visible in
                            // Excel.
                            lWs.Range["AL" + iiRow.ToString()].Show();
                        }
                    }
                    catch (System.Exception ex) when (!(ex is ThreadAbortException))
                    {
                        lWs.Cells[(iiNum + iStRow) - 1, ("Z")].Value = ex.Message;
                    }
                    // Reported after every row, whether it passed or failed. Example: with iNum =
                    // 3 the values are 33.3, 66.7 and 100.
                    double iiPerc = iiNum * (100.0 / iNum);

                    // iiPerc is declared inside the loop, so each queued lambda captures its own
                    // value.
                    Action action = () =>
                    {
                        lMainWindow.SetProgress(iiPerc);
                    };
                    // BeginInvoke does not wait, so the worker never blocks on the UI thread.
                    lMainWindow.Dispatcher.BeginInvoke(action);
                }
            }
            catch (ThreadInterruptedException)
            {
                Console.WriteLine("Thread '{0}' awoken.", Thread.CurrentThread.Name);
            }
            catch (ThreadAbortException)
            {
                Console.WriteLine("Thread '{0}' aborted.", Thread.CurrentThread.Name);
            }
            catch (System.Exception)
            {
                Console.WriteLine("Thread '{0}' generic exception.", Thread.CurrentThread.Name);
            }
            finally
            {

                // The finally block runs after every path that reached the try, including aborts,
                // so Excel is always made interactive again and the window is always told the run
                // has ended.
                SuppFuncs.releaseObject(lWs);

                m_myExcelApp.Interactive = true;
                // OnCalcEnd is queued after all progress updates, so the dispatcher runs it last.
                Action action2 = () =>
                {
                    lMainWindow.OnCalcEnd();
                };
                lMainWindow.Dispatcher.BeginInvoke(action2);
            }
        }
    }
}
