/*
 * Loads a check spreadsheet into dataRiga.chk through the Excel application held in m_myExcelApp.
 * It opens the workbook and reads its first sheet: a luminance curve from columns N and O, a list
 * of fixture elements from columns C to H and L, and then single header cells from rows 6, 7, 8,
 * 9, 14 and 20 into ChkFileData. Any exception while parsing stops the reading at that point, and
 * the method returns false. The worksheet and workbook are then released and closed in either
 * case.
 */
using System;
using OxyCalcLibrary;
using Microsoft.Office.Interop.Excel;

namespace TunnelPlus
{
    public partial class TP_Parser
    {
        /// <summary>
        /// Returns true only if the file opened and every read succeeded. Entries are appended to
        /// lumCurve and appaList without clearing them first, so calling this twice on the same
        /// dataRiga adds the rows a second time.
        /// </summary>
        public bool TP_readCheckFile(tunnelDataInput dataRiga)
        {
            string percorsoChkPath = dataRiga.checkFileName;
            // Starts as null so the check after Open can tell when no workbook was returned.
            Workbook locExcelWb = null;

            //apro la spreadsheet
            Object oMissing = System.Reflection.Missing.Value;
            // Opens read-only (third argument true) so the check file is never modified and the
            // later Close(false) discards nothing. A file that cannot be opened returns false.
            try
            {
                locExcelWb = m_myExcelApp.Workbooks.Open(
                    percorsoChkPath, 0, true, 5, oMissing,
                    oMissing, false, XlPlatform.xlWindows, oMissing,
                    false, false, oMissing, false, false, false);
            }
            catch
            {
                // No workbook exists yet on this path, so there is nothing to release or close.
                return false;
            }

            if (locExcelWb is null)
                return false;

            // Excel interop indexes sheets from 1, so this is the first sheet. This cast is
            // outside the parsing try, so an exception here is not turned into a false result.
            Microsoft.Office.Interop.Excel.Worksheet locExcelWs = (Microsoft.Office.Interop.Excel.Worksheet)(locExcelWb.Sheets[1]);

            // This flag changes only in the catch below.
            bool out_suc = true;
            try
            {
                //Parsing luminanza
                int rIni = 7;

                //cerco ultima riga dei valori
                int rFin = SuppFuncs.GetLastRow(locExcelWs, "N");
                // Data rows start at row 7. If the last row reported for column N is above that,
                // the sheet has no curve data, and the throw sends control to the catch so the
                // method returns false.
                if (rFin < rIni) throw new IndexOutOfRangeException();

                //ciclo sulle righe dei valori
                for (int iRow = rIni; iRow <= rFin; iRow++)
                {
                    // Columns 14 and 15 are N and O. The values are dynamic and are converted to
                    // the property types at run time, so a cell that cannot convert throws and is
                    // caught below. For example, a last row of 10 gives four elements from rows 7
                    // to 10.
                    LumCurveElem element = new LumCurveElem
                    {
                        posX = locExcelWs.Cells[iRow, 14].value,
                        lumVal = locExcelWs.Cells[iRow, 15].value
                    };
                    dataRiga.chk.lumCurve.Add(element);
                }

                //Parsing scissione
                rIni = 7;

                //cerco ultima riga dei valori
                rFin = SuppFuncs.GetLastRow(locExcelWs, "C");
                // The last row of column C is found separately from that of column N, so the
                // element list and the curve can differ in length.
                if (rFin < rIni) throw new IndexOutOfRangeException();

                //ciclo sulle righe dei valori
                for (int iRow = rIni; iRow <= rFin; iRow++)
                {
                    AppaElem appaElement = new AppaElem
                    {
                        posX = locExcelWs.Cells[iRow, 3].value,
                        posY = locExcelWs.Cells[iRow, 4].value,
                        posZ = locExcelWs.Cells[iRow, 5].value,
                        rotX = locExcelWs.Cells[iRow, 6].value,
                        rotY = locExcelWs.Cells[iRow, 7].value,
                        rotZ = locExcelWs.Cells[iRow, 8].value,
                        coefMan = locExcelWs.Cells[iRow, 12].value

                    };
                    dataRiga.chk.appaList.Add(appaElement);
                }

                /**
                 * Parsing time/space
                 */
                //chkData

                ChkFileData chkData = dataRiga.chk;

                //Chk_Carr_Classe
                chkData.Chk_Carr_Classe = myGetVal_string(locExcelWs.Cells[7, "U"].value);
                //Chk_Carr_TabR
                chkData.Chk_Carr_TabR = myGetVal_string(locExcelWs.Cells[7, "W"].value);
                //Chk_Carr_Q0
                chkData.Chk_Carr_Q0 = myGetVal_double(locExcelWs.Cells[7, "X"].value);
                //Chk_Carr_Largh
                chkData.Chk_Carr_Largh = myGetVal_double(locExcelWs.Cells[7, "S"].value);
                //Chk_Carr_HZona
                chkData.Chk_Carr_HZona = myGetVal_double(locExcelWs.Cells[7, "T"].value);
                //Chk_Carr_NCorsie
                chkData.Chk_Carr_NCorsie = myGetVal_int(locExcelWs.Cells[8, "R"].value);
                //Chk_MarcSx_Classe
                chkData.Chk_MarcSx_Classe = myGetVal_string(locExcelWs.Cells[9, "U"].value);
                //Chk_MarcSx_TabR
                chkData.Chk_MarcSx_TabR = myGetVal_string(locExcelWs.Cells[9, "W"].value);
                //Chk_MarcSx_CoefRif
                chkData.Chk_MarcSx_CoefRif = myGetVal_double(locExcelWs.Cells[9, "X"].value);
                //Chk_MarcSx_Largh
                chkData.Chk_MarcSx_Largh = myGetVal_double(locExcelWs.Cells[9, "S"].value);
                //Chk_MarcSx_HZona
                chkData.Chk_MarcSx_HZona = myGetVal_double(locExcelWs.Cells[9, "T"].value);
                //Chk_MarcDx_Classe
                chkData.Chk_MarcDx_Classe = myGetVal_string(locExcelWs.Cells[6, "U"].value);
                //Chk_MarcDx_TabR
                chkData.Chk_MarcDx_TabR = myGetVal_string(locExcelWs.Cells[6, "W"].value);
                //Chk_MarcDx_CoefRif
                chkData.Chk_MarcDx_CoefRif = myGetVal_double(locExcelWs.Cells[6, "X"].value);
                //Chk_MarcDx_Largh
                chkData.Chk_MarcDx_Largh = myGetVal_double(locExcelWs.Cells[6, "S"].value);
                //Chk_MarcDx_HZona
                chkData.Chk_MarcDx_HZona = myGetVal_double(locExcelWs.Cells[6, "T"].value);
                //Chk_Norma
                chkData.Chk_Norma = myGetVal_string(locExcelWs.Cells[14, "Q"].value);
                //Chk_EtaOsserv
                chkData.Chk_EtaOsserv = myGetVal_int(locExcelWs.Cells[14, "R"].value);
                //Chk_TipoOsserv
                chkData.Chk_TipoOsserv = myGetVal_string(locExcelWs.Cells[14, "S"].value);

                //Chk_SensoUnico
                chkData.Chk_SensoUnico = myGetVal_bool(locExcelWs.Cells[14, "T"].value, true);
                
                //Chk_Forn_Tipo
                chkData.Chk_Forn_Tipo = myGetVal_string(locExcelWs.Cells[20, "Q"].value);
                //Chk_Forn_Alt_HT
                chkData.Chk_Forn_Alt_HT = myGetVal_double(locExcelWs.Cells[20, "R"].value);
                //Chk_Forn_Alt_HO
                chkData.Chk_Forn_Alt_HO = myGetVal_double(locExcelWs.Cells[20, "S"].value);
                //Chk_Forn_Diam_WM
                chkData.Chk_Forn_Diam_WM = myGetVal_double(locExcelWs.Cells[20, "T"].value);
                //Chk_Forn_Alt_ParAtt
                chkData.Chk_Forn_Alt_ParAtt = myGetVal_double(locExcelWs.Cells[20, "U"].value);
                //Chk_Forn_Rifl_ParAtt
                chkData.Chk_Forn_Rifl_ParAtt = myGetVal_double(locExcelWs.Cells[20, "V"].value);
                //Chk_Forn_Rifl_Soff
                chkData.Chk_Forn_Rifl_Soff = myGetVal_double(locExcelWs.Cells[20, "W"].value);

                // If either reflectance is above 1, both are divided by 100 as percentages. For
                // example, 30 and 0.5 become 0.3 and 0.005, because the second value is divided
                // too.
                if (chkData.Chk_Forn_Rifl_ParAtt > 1 || chkData.Chk_Forn_Rifl_Soff > 1)
                {
                    chkData.Chk_Forn_Rifl_ParAtt /= 100;
                    chkData.Chk_Forn_Rifl_Soff /= 100;
                }
            }
            catch
            {
                // The exception is swallowed. List entries and fields set before the failure stay
                // in dataRiga.chk.
                out_suc = false;
            }

            //release XL files
            SuppFuncs.releaseObject(locExcelWs);

            //chiudo il documento excel che contiene i dati trasferiti
            locExcelWb.Close(false, Type.Missing, Type.Missing);
            // The worksheet is released before the workbook is closed without saving, and the
            // workbook is released after closing. This runs whether parsing succeeded or not.
            SuppFuncs.releaseObject(locExcelWb);
            locExcelWb = null;

            // This is false if any row check, conversion or cell read inside the try threw.
            return out_suc;
        }
    }
}
