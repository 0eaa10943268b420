/*
 * Builds one tunnelDataInput record from a single row of an Excel range, reading each field from a
 * fixed column. After the record is filled, the arrangement text and the road-type text are passed
 * through toDevString, and the converted road type decides the one-way flag.
 */
using Microsoft.Office.Interop.Excel;
using OxyCalcLibrary;
using System;

namespace TunnelPlus
{
    public partial class TP_Parser
    {


        /// <summary>
        /// method for getting a structure of road data from a row of additional excel file  
        /// </summary>

        private tunnelDataInput getDataInput_rowExcel(
            int row,
            ref Range myInRange)
        {

            // Column 10 is read first and kept in a local variable because it is not stored on the
            // record; it only decides oneWay further down.
            String TipoStrada = myGetVal_string(myInRange.Cells[row, 10].Value, "");

            // Cells is indexed by row and column, and columns 2 to 4 are never read; the second
            // argument of each helper is the fallback value.
            tunnelDataInput drInput = new tunnelDataInput
            {


                lts4DprojectName = myGetVal_string(myInRange.Cells[row, 1].Value, ""),
                classe = myGetVal_string(myInRange.Cells[row, 5].Value, ""),
                tabR = myGetVal_string(myInRange.Cells[row, 6].Value, ""),
                q0 = myGetVal_double(myInRange.Cells[row, 7].Value, 0),
                classeMarciapiedi = myGetVal_string(myInRange.Cells[row, 8].Value, ""),
                coeffRiflMarciapiedi = myGetVal_double(myInRange.Cells[row, 9].Value, 0),
                marciapiede1 = myGetVal_double(myInRange.Cells[row, 11].Value, 0),
                carreggiata1 = myGetVal_double(myInRange.Cells[row, 12].Value, 0),
                numCorsie1 = myGetVal_int(myInRange.Cells[row, 13].Value, 0),
                marciapiede2 = myGetVal_double(myInRange.Cells[row, 14].Value, 0),
                larghezzaStrada = myGetVal_double(myInRange.Cells[row, 15].Value, 0),
                appaDisposizione = myGetVal_string(myInRange.Cells[row, 16].Value, ""),
            };
            // The raw cell text is overwritten with the toDevString result for EDisposizione, so
            // later code sees only the converted form.
            drInput.appaDisposizione = toDevString(
                typeof(UserChoiceEnum.EDisposizione)
                , drInput.appaDisposizione);
             TipoStrada = toDevString(typeof(UserChoiceEnum.ESenso_Unico), TipoStrada);
             // Only an exact match with "eSU_SensoUnico" marks the road one-way; any other result,
             // including empty text, leaves oneWay false.
             if (TipoStrada == "eSU_SensoUnico")
            {
                drInput.oneWay = true;
            }
            else { drInput.oneWay = false; }

            return drInput;
        }
    }
}
