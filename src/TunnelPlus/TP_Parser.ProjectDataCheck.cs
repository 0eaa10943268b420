/*
 * Writes one row of project data from a tunnel calculation result into an Excel range and compares
 * it against the expected values in a check record. Columns are filled left to right by advancing
 * a running column counter. After most writes, checkCellValue compares the cell just written with
 * its expected value, and the results are ANDed into one flag. A second group of fields is never
 * written to the sheet and is compared directly with checkValue instead. Chk_EsitoDatiPrj is only
 * ever set to false here, so the caller must set its starting value.
 */
using Microsoft.Office.Interop.Excel;
using OxyCalcLibrary;

namespace TunnelPlus
{
    public partial class TP_Parser
    {
		/// <summary>
		/// chk supplies the expected values, row selects the target row, and myResults is passed by
		/// ref so that additions to Chk_log and the pass/fail result reach the caller.
		/// </summary>
		private void setDataOutputPrjChk_rowExcel(in ChkFileData chk, ref OxyCalcLibrary.tunnelDataOutput myResults, in int row, ref Range myOutRange)
		{
			int myColIncrementN = 1;
			bool myValueCheckbool = true;
			// The counter starts at 0 and is pre-incremented inside each index expression, so the
			// first write goes to column 1 of myOutRange, not of the sheet.
			int myColNum = 0;

			// The three Prj_Info fields are written without any check and take columns 1 to 3.
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Info_Note;
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Info_Cliente;
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Info_Codice;

			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Carr_Classe;
			// myColNum was already advanced by the write above, so this reads back the cell just
			// filled (column 4) and compares it with its expected value.
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Carr_Classe);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Carr_TabR;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Carr_TabR);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Carr_Q0;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Carr_Q0);

			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_MarcDx_Classe;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_MarcDx_Classe);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_MarcDx_CoefRif;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_MarcDx_CoefRif);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_SensoUnico;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_SensoUnico);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_MarcDx_Largh;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_MarcDx_Largh);

			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Carr_Largh;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Carr_Largh);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Carr_NCorsie;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Carr_NCorsie);

			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_MarcSx_Largh;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_MarcSx_Largh);
			// Column 14 is skipped without writing anything. Every later field therefore lands one
			// column further right: Prj_Forn_Tipo goes to 15 and Prj_Norma ends at 23.
			myColNum += myColIncrementN;	// Totale Larghezza
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Forn_Tipo;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Forn_Tipo);
			// Prj_Forn_Larg_WT is written to column 16 but has no check.
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Forn_Larg_WT;
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Forn_Alt_HT;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Forn_Alt_HT);
			// The written value and the expected value both go through positiveValToCell, so the
			// comparison sees the same conversion on both sides.
			myOutRange.Cells[row, myColNum += myColIncrementN] = positiveValToCell(myResults.Prj_Forn_Alt_HO);
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], positiveValToCell(chk.Chk_Forn_Alt_HO));
			myOutRange.Cells[row, myColNum += myColIncrementN] = positiveValToCell(myResults.Prj_Forn_Diam_WM);
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], positiveValToCell(chk.Chk_Forn_Diam_WM));
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Forn_Alt_ParAtt;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Forn_Alt_ParAtt);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Forn_Rifl_ParAtt;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Forn_Rifl_ParAtt);
			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Forn_Rifl_Soff;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Forn_Rifl_Soff);

			myOutRange.Cells[row, myColNum += myColIncrementN] = myResults.Prj_Norma;
			myValueCheckbool &= checkCellValue(myOutRange.Cells[row, myColNum], chk.Chk_Norma);


			// Any number of failed cell checks produce a single generic tag, so the log does not
			// say which column failed.
			if (!myValueCheckbool)
			{
				myResults.Chk_log += "[Chk Dati Progetto in Rosso]";
				myResults.Chk_EsitoDatiPrj = false;
			}

			// These fields are compared directly without a cell. Each mismatch appends its own
			// tag, so several tags can build up in one call.
			if (!checkValue(myResults.Prj_Carr_HZona, chk.Chk_Carr_HZona))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_Carr_HZona]";
			}
			if (!checkValue(myResults.Prj_MarcSx_Classe, chk.Chk_MarcSx_Classe))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_MarcSx_Classe]";
			}
			if (!checkValue(myResults.Prj_MarcSx_TabR, chk.Chk_MarcSx_TabR))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_MarcSx_TabR]";
			}
			if (!checkValue(myResults.Prj_MarcSx_CoefRif, chk.Chk_MarcSx_CoefRif))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_MarcSx_CoefRif]";
			}
			if (!checkValue(myResults.Prj_MarcSx_HZona, chk.Chk_MarcSx_HZona))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_MarcSx_HZona]";
			}
			if (!checkValue(myResults.Prj_MarcDx_TabR, chk.Chk_MarcDx_TabR))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_MarcDx_TabR]";
			}
			if (!checkValue(myResults.Prj_MarcDx_HZona, chk.Chk_MarcDx_HZona))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_MarcDx_HZona]";
			}
			if (!checkValue(myResults.Prj_EtaOsserv, chk.Chk_EtaOsserv))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_EtaOsserv]";
			}
			if (!checkValue(myResults.Prj_TipoOsserv, chk.Chk_TipoOsserv))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_TipoOsserv]";
			}
			// Prj_SensoUnico was already checked as a cell in column 9. A mismatch there can
			// therefore log both the generic tag and this specific one.
			if (!checkValue(myResults.Prj_SensoUnico, chk.Chk_SensoUnico))
			{
				myResults.Chk_EsitoDatiPrj = false;
				myResults.Chk_log += "[Chk_SensoUnico]";
			}
		}
    }
}
