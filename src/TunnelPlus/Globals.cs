/*
 * Holds fixed cell references, column letters, counts and limits as one shared table. The table
 * covers header cells such as E2, N3, N4 and E4, the first row 15, and the
 * first-column/last-column/count trios for the input block, the output block and the project block
 * inside it. The count in each trio must stay equal to the span its two letters cover, so editing
 * one member of a trio means editing the other two.
 */
namespace TunnelPlus
{
    using System.Collections.Generic;

    internal static class Globals
    {
        public const int k_nDecCellChkRound = 2;

        public const int k_max_tipi_appa = 5;

        public const string k_xls_CustomFormat = "E4";
        public const string k_xls_pathProjects  = "N3";
        public const string k_xls_pathCheckFiles  = "N4";
        
        /// <summary>
        /// readonly fixes only the list reference, so entries can still be added or removed while
        /// the program runs.
        /// </summary>
        public static readonly List<string> k_macroCols = new List<string>()
        {
            "A"
        };

        public const string k_xls_InOutText = "E2";
        public const int k_xls_firstRow = 15;
        public const string k_xls_IN_firstCol = "A";
        public const string k_xls_IN_lastCol = "X";
        /// <summary>
        /// A is column 1 and X is column 24, giving 24 − 1 + 1 = 24.
        /// </summary>
        public const int k_xls_IN_numCol = 24;
        public const string k_xls_Col_for_GetLastRow = "A";
        /// <summary>
        /// This and the three MacroFor cells below are static fields rather than constants, so they
        /// can be reassigned at run time.
        /// </summary>
        public static string k_xls_Macro_FldSep = "Q2";
        public const string k_macroPrjCol = "A";
        public static string k_xls_MacroFor_From = "T2";
        public static string k_xls_MacroFor_To = "T3";
        public static string k_xls_MacroFor_Step = "T4";

        public const string k_xls_IN_NomeProgetto = "A";

        public const string k_xls_OUT_NomeProgetto = "AC";

        public const string k_xls_OUT_Log = "Z";
        public const string k_xls_OUT_ChkDatiPrj = "AA";
        public const string k_xls_OUT_ChkFileName = "AB";


        public const string k_xls_OUT_firstCol = "Z";
        public const string k_xls_OUT_lastCol = "CY";
        /// <summary>
        /// Z is column 26 and CY is 3 × 26 + 25 = 103, so the block spans 103 − 26 + 1 = 78
        /// columns.
        /// </summary>
        public const int k_xls_OUT_numCol = 78;

        public const string k_xls_OUT_Prj_firstCol = "B";
        public const string k_xls_OUT_Prj_lastCol = "X";
        /// <summary>
        /// B is column 2 and X is column 24, giving 24 − 2 + 1 = 23.
        /// </summary>
        public const int k_xls_OUT_Prj_numCol = 23;

        public const string k_xls_OUT_runTimeShowCol1 = "AL";
        public const string k_xls_OUT_runTimeShowCol2 = "BJ";

    }
}
