/*
 * Fills one worksheet row with the results of a tunnel calculation: a fixed label, the project
 * name, then values from the first four tratti of the results' arrayTratti, the per-observer Ti
 * figures and three power values. The single method writes cells left to right through a running
 * column counter and leaves one blank column between blocks. The class field m_bCustom_WelraTo
 * selects one of two column layouts. Both layouts write the same set of fields into 78 columns and
 * agree from column 64 onward; they differ only in how the tratto 1 blocks and the tratti 2 to 4
 * blocks are ordered in columns 5 to 63.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using OxyCalcLibrary;
namespace TunnelPlus
{
    public partial class TP_Parser
    {
        /// <summary>
        /// Writes into row row of myOutRange. myResults is passed as a read-only reference and
        /// myOutRange by reference, though only its cells are assigned. Column numbers follow
        /// Excel's 1-based Cells indexer, counted from the range's first column. Every write uses
        /// ++iCol, so the counter always holds the last column written, and a bare iCol++ leaves
        /// the next column blank.
        /// </summary>
        private void setDataOutput_rowExcel(in OxyCalcLibrary.tunnelDataOutput myResults, in int row, ref Excel.Range myOutRange)
        {
            // Running column counter; it ends at 78 in either layout.
            int iCol = 0;
            // The leading iCol++ skips column 1, so the fixed label string goes into column 2.
            iCol++; myOutRange.Cells[row, ++iCol] = "TODO Esito check Dati Progetto";
            // Column 3 stays blank and the project name lands in column 4; both layouts then start
            // their blocks at column 5.
            iCol++; myOutRange.Cells[row, ++iCol] = myResults.lts4DprojectName;
            // arrayTratti must hold at least four entries, because indexes 0 to 3 are read without
            // a check. With fewer entries the indexing throws after the label and name have
            // already been written. Tratto 1 supplies the PareteDx/PareteSx/MarcDx/MarcSx figures
            // and the last two columns, and tratti 2 to 4 supply the tolerance point counts.
            tunnelDataOutput.trattoTunnelDataOutput tratto1out = myResults.arrayTratti[0];
            tunnelDataOutput.trattoTunnelDataOutput tratto2out = myResults.arrayTratti[1];
            tunnelDataOutput.trattoTunnelDataOutput tratto3out = myResults.arrayTratti[2];
            tunnelDataOutput.trattoTunnelDataOutput tratto4out = myResults.arrayTratti[3];

            // The layout is chosen on each call from the class field, so columns 5 to 63 hold
            // different fields depending on its value.
            if (m_bCustom_WelraTo == true)
            {
                // Custom layout: eight triples of value, CoordX and under-limit percentage. The
                // order is PareteDx and PareteSx UoT, then PareteDx and PareteSx AvTRatio, then
                // the same four for MarcDx and MarcSx. Each triple plus its blank takes four
                // columns, so they fill 5 to 35 with blanks at 8, 12, and so on up to 36.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_UoTUnderLimitPerc);
                // Blank separator. The first triple occupies columns 5 to 7, so the next one
                // starts at 9.
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_UoTUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_AvTRatioUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_AvTRatioUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_UoTUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_UoTUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_AvTRatioUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_AvTRatioUnderLimitPerc);
                iCol++;
                // Tratto 2 block: its x1 and x2 bounds, followed by down and up tolerance point
                // counts for observers 1 to 3. That is eight values in columns 37 to 44, with
                // column 45 blank.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.TrattoStudio_x2);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv1_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv1_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv2_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv2_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv3_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv3_AvTUpTolerancePoints);
                iCol++;
                // Tratto 3 repeats the same eight fields in columns 46 to 53, with column 54
                // blank.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.TrattoStudio_x2);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv1_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv1_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv2_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv2_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv3_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv3_AvTUpTolerancePoints);
                iCol++;
                // Tratto 4 goes into columns 55 to 62, with column 63 blank; from here on both
                // layouts use identical columns.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.TrattoStudio_x2);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv1_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv1_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv2_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv2_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv3_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv3_AvTUpTolerancePoints);
                iCol++;
                // Per-observer Ti triples fill columns 64 to 72 and are read from the results
                // object itself rather than from a tratto.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv1_Ti);
                // The CoordX values are assigned as they are, without positiveValToCell, unlike
                // every other numeric cell in this method.
                myOutRange.Cells[row, ++iCol] = myResults.Osserv1_TiCoordX;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv1_TiOverLimitPerc);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv2_Ti);
                myOutRange.Cells[row, ++iCol] = myResults.Osserv2_TiCoordX;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv2_TiOverLimitPerc);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv3_Ti);
                myOutRange.Cells[row, ++iCol] = myResults.Osserv3_TiCoordX;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv3_TiOverLimitPerc);
                // Column 73 is blank; the three power figures follow in columns 74 to 76.
                iCol++;
                // 21-01-25  richiesta aggiunta della potenza installata  
                // IT-14 25-02-25  aggiunta potenza on e potenza on per dimmer
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Potenza_AppaOn);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Potenza_AppaOnPerDimmer); //->InsertColumn_PowerPerDimmer 24-02
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Potenza_Installata);
                // e dopo (x)
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.TrattoStudio_x2);
            }   //if A
            else
            {   //->[ParteTratto_UoT_lat/ v2.6] 05-09 v2.7 in v2.8 risolto il problema che le tratte non ordinate nell'eseguibile scambiavano le coordinate
                // Standard layout: the same fields in a different order. PareteDx UoT in columns 5
                // to 7 and MarcDx UoT in columns 9 to 11 come first, and the tratti 2 to 4 blocks
                // move up right after them.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_UoTUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_UoTUnderLimitPerc);
                iCol++;
                // Tratto 2 fills columns 13 to 20 (blank 21), tratto 3 fills 22 to 29 (blank 30),
                // and tratto 4 fills 31 to 38.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.TrattoStudio_x2);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv1_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv1_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv2_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv2_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv3_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto2out.Osserv3_AvTUpTolerancePoints);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.TrattoStudio_x2);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv1_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv1_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv2_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv2_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv3_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto3out.Osserv3_AvTUpTolerancePoints);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.TrattoStudio_x2);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv1_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv1_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv2_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv2_AvTUpTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv3_AvTDownTolerancePoints);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto4out.Osserv3_AvTUpTolerancePoints);


                // Column 39 stays blank. The six remaining tratto 1 triples then run in steps of
                // four from column 40 to 62, with a blank at 63. That brings iCol to 63, the same
                // value the custom branch reaches before its Ti block.
                iCol++; //spazio per tabella markings
                // MarcSx UoT comes before PareteSx UoT here, the reverse of the order these two
                // have in the custom branch.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_UoTUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_UoT);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_UoTCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_UoTUnderLimitPerc);
                iCol++;
                // The four AvTRatio triples keep the PareteDx, PareteSx, MarcDx, MarcSx order in
                // columns 48 to 50, 52 to 54, 56 to 58 and 60 to 62.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteDx_AvTRatioUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.PareteSx_AvTRatioUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcDx_AvTRatioUnderLimitPerc);
                iCol++;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_AvTRatio);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_AvTRatioCoordX);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.MarcSx_AvTRatioUnderLimitPerc);
                iCol++;
                // From here the writes mirror the custom branch line for line, with the Ti triples
                // in columns 64 to 72 and CoordX again unconverted. Any change to this tail has to
                // be repeated in the other branch, or the two layouts stop lining up.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv1_Ti);
                myOutRange.Cells[row, ++iCol] = myResults.Osserv1_TiCoordX;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv1_TiOverLimitPerc);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv2_Ti);
                myOutRange.Cells[row, ++iCol] = myResults.Osserv2_TiCoordX;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv2_TiOverLimitPerc);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv3_Ti);
                myOutRange.Cells[row, ++iCol] = myResults.Osserv3_TiCoordX;
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Osserv3_TiOverLimitPerc);
                iCol++;
                // 21-01-25  richiesta aggiunta della potenza installata 
                // IT-14 25-02-25  aggiunta potenza on e potenza on per dimmer
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Potenza_AppaOn);
                // The power values fill columns 74 to 76 and tratto 1's x1 and x2 fill 77 and 78,
                // matching the custom branch.
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Potenza_AppaOnPerDimmer);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(myResults.Potenza_Installata);
                // e dopo (x)
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.TrattoStudio_x1);
                myOutRange.Cells[row, ++iCol] = positiveValToCell(tratto1out.TrattoStudio_x2);
            }
        }// setDataOutput_rowExcel
    }//class TP_Parser
}   //namespace TunnelPlus
