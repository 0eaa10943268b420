/*
 * Tests the parts of TP_Parser that read a check workbook, check that a row's files exist, expand
 * range macros, read an input row and colour a result row. Each test writes its workbooks with
 * ClosedXML into its own folder and opens them through the parser's Excel application. It reaches
 * private methods and fields through reflection. xUnit builds a new instance for every test, so
 * the folder, the parser and its open workbook are never shared, and Dispose deletes the folder
 * afterwards. The row tests first store the opened workbook in the parser through OpenInParser.
 */
using System;
using System.IO;
using System.Reflection;
using ClosedXML.Excel;
using OxyCalcLibrary;
using TunnelPlus;
using Xunit;
using XlRgbColor = Microsoft.Office.Interop.Excel.XlRgbColor;

namespace TunnelPlus.Tests
{
    /// <summary>
    /// The parser parts that the jobs rest on and that touch no WPF type, each on workbooks
    /// written here with ClosedXML and opened through the parser's own Excel.
    /// </summary>
    public class TP_ParserTests : IDisposable
    {
        /// <summary>
        /// There is a new Guid for each instance, and xUnit makes one instance per test, so no two
        /// tests write into the same folder.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "TunnelPlusTests", Guid.NewGuid().ToString());
        private readonly TP_Parser m_parser = new TP_Parser();

        public TP_ParserTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// The method is looked up by name alone, so an overloaded name makes GetMethod throw, and
        /// a missing one gives null and then a NullReferenceException. Invoke copies ref and out
        /// results back into args, which is how the SplitMacro test reads the rewritten text from
        /// args[0].
        /// </summary>
        private static object CallPrivate(object target, string name, params object[] args)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            return target.GetType().GetMethod(name, flags).Invoke(target, args);
        }

        private static FieldInfo ParserField(string name)
        {
            return typeof(TP_Parser).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        private string SaveWorkbook(string name, Action<XLWorkbook> fill)
        {
            string path = Path.Combine(m_dir, name);
            using (XLWorkbook wb = new XLWorkbook())
            {
                wb.AddWorksheet("Sheet1");
                wb.AddWorksheet("Sheet2");
                fill(wb);
                wb.SaveAs(path);
            }
            return path;
        }

        /// <summary>
        /// Opens the workbook in the parser's Excel and makes it the parser's open workbook, as
        /// TP_openFile does.
        /// </summary>
        private dynamic OpenInParser(string path)
        {
            dynamic excelApp = ParserField("m_myExcelApp").GetValue(m_parser);
            object workbook = excelApp.Workbooks.Open(path);
            ParserField("m_myWorkbook").SetValue(m_parser, workbook);
            return workbook;
        }

        [Fact]
        public void ReadCheckFile_ReadsCurveLuminairesAndReferenceData_FailsWithoutCurve()
        {
            string chkPath = SaveWorkbook("chk.xlsx", wb =>
            {
                IXLWorksheet ws = wb.Worksheet(1);
                // These are three curve points, with the position in N and the luminance in O.
                // lumCurve[1] is row 8 (posX 25) and lumCurve[2] is row 9 (lumVal 80).
                ws.Cell(7, "N").Value = 0; ws.Cell(7, "O").Value = 120.5;
                ws.Cell(8, "N").Value = 25; ws.Cell(8, "O").Value = 95;
                ws.Cell(9, "N").Value = 50; ws.Cell(9, "O").Value = 80;
                // Only rows 7 and 8 get luminaires, so appaList is expected to hold two entries
                // while the curve holds three. Row 8 gives posX 1.5 + (8 - 7) * 12 = 13.5.
                foreach (int row in new[] { 7, 8 })
                {
                    ws.Cell(row, "C").Value = 1.5 + (row - 7) * 12; ws.Cell(row, "D").Value = 2; ws.Cell(row, "E").Value = 5.2;
                    ws.Cell(row, "F").Value = 0; ws.Cell(row, "G").Value = 10; ws.Cell(row, "H").Value = 90;
                    ws.Cell(row, "L").Value = 0.8;
                }
                // The asserts below expect the following mapping: U6 and S6 give the right
                // walkway's class and width, U7 the carriageway class, X7 its Q0 and R14 the
                // observer age.
                ws.Cell(6, "U").Value = "MD"; ws.Cell(6, "S").Value = 1.2;
                ws.Cell(7, "U").Value = "M2"; ws.Cell(7, "W").Value = "C2"; ws.Cell(7, "X").Value = 0.07;
                ws.Cell(7, "S").Value = 7.5;
                ws.Cell(8, "R").Value = 2;
                ws.Cell(9, "X").Value = 0.3;
                ws.Cell(14, "Q").Value = "UNI 11095"; ws.Cell(14, "R").Value = 60; ws.Cell(14, "T").Value = "no";
                ws.Cell(20, "Q").Value = "Ferro di cavallo"; ws.Cell(20, "R").Value = 5.5;
                // V20 and W20 are percentages, and 70 and 30 are expected back as the fractions
                // 0.70 and 0.30.
                ws.Cell(20, "V").Value = 70; ws.Cell(20, "W").Value = 30;
            });
            tunnelDataInput dataRiga = new tunnelDataInput { checkFileName = chkPath };

            Assert.True(m_parser.TP_readCheckFile(dataRiga));

            ChkFileData chk = dataRiga.chk;
            Assert.Equal(3, chk.lumCurve.Count);
            Assert.Equal(25, chk.lumCurve[1].posX);
            Assert.Equal(80, chk.lumCurve[2].lumVal);
            Assert.Equal(2, chk.appaList.Count);
            Assert.Equal(5.2, chk.appaList[0].posZ);
            Assert.Equal(0.8, chk.appaList[0].coefMan);
            Assert.Equal(13.5, chk.appaList[1].posX);
            Assert.Equal("M2", chk.Chk_Carr_Classe);
            Assert.Equal("MD", chk.Chk_MarcDx_Classe);
            Assert.Equal("", chk.Chk_MarcSx_Classe);
            Assert.Equal(0.07, chk.Chk_Carr_Q0);
            Assert.Equal(1.2, chk.Chk_MarcDx_Largh);
            Assert.Equal(-1, chk.Chk_Carr_HZona);
            Assert.Equal(2, chk.Chk_Carr_NCorsie);
            Assert.Equal(60, chk.Chk_EtaOsserv);
            Assert.False(chk.Chk_SensoUnico);
            Assert.Equal("Ferro di cavallo", chk.Chk_Forn_Tipo);
            // The comparison is to ten decimal places, so the check does not hang on how the
            // percentage is turned into a fraction in floating point.
            Assert.Equal(0.70, chk.Chk_Forn_Rifl_ParAtt, 10);
            Assert.Equal(0.30, chk.Chk_Forn_Rifl_Soff, 10);

            // This workbook has text in the curve column and a luminaire position in C7 but no
            // curve rows. The read is expected to fail anyway.
            string noCurvePath = SaveWorkbook("nocurve.xlsx", wb =>
            {
                IXLWorksheet ws = wb.Worksheet(1);
                ws.Cell(5, "N").Value = "Posizione";
                ws.Cell(7, "C").Value = 1.5;
            });
            Assert.False(m_parser.TP_readCheckFile(new tunnelDataInput { checkFileName = noCurvePath }));

            // This file has an .xlsx name but holds plain text, so opening it fails. The parser is
            // expected to return false rather than let the error escape.
            string notWorkbookPath = Path.Combine(m_dir, "notworkbook.xlsx");
            File.WriteAllText(notWorkbookPath, "not a workbook");
            Assert.False(m_parser.TP_readCheckFile(new tunnelDataInput { checkFileName = notWorkbookPath }));
        }

        [Fact]
        public void CheckOpenedFileRow_ReportsProjectFileThenCheckFile()
        {
            tunnelDataInput dataRiga = new tunnelDataInput
            {
                lts4DprojectName = Path.Combine(m_dir, "Galleria.lts"),
                checkFileName = Path.Combine(m_dir, "Galleria.xlsx")
            };
            string cheErrore;

            // The project file is checked first, so with both files missing only its message is
            // expected.
            Assert.False(m_parser.TP_checkOpenedFile_Row(dataRiga, out cheErrore));
            Assert.Contains("Prj File not found", cheErrore);

            // An empty file is enough to pass this step, as the empty files written here show.
            File.WriteAllText(dataRiga.lts4DprojectName, "");
            Assert.False(m_parser.TP_checkOpenedFile_Row(dataRiga, out cheErrore));
            Assert.Contains("Check File not found", cheErrore);

            File.WriteAllText(dataRiga.checkFileName, "");
            Assert.True(m_parser.TP_checkOpenedFile_Row(dataRiga, out cheErrore));
            Assert.Equal("", cheErrore);
        }

        [Fact]
        public void SplitMacro_StepsRangesAndKeepsOtherText()
        {
            // The text travels by reference through args. Each call returns the next value and
            // leaves the rest of the range in args[0].
            object[] args = { "3 To 5 Step 1|U~" };
            // The result comes back boxed, so Assert.Equal compares objects: a double 3.0 passes
            // where an int 3 would not.
            Assert.Equal(3.0, CallPrivate(m_parser, "SplitMacro", args));
            // The start 3 becomes 3 + 1 = 4, and the space before To is lost.
            Assert.Equal("4To 5 Step 1|U~", args[0]);

            Assert.Equal(4.0, CallPrivate(m_parser, "SplitMacro", args));
            // Once the next value reaches the end 5, the To and Step parts collapse and only " 5 "
            // stays before the suffix.
            Assert.Equal(" 5 |U~", args[0]);

            // The last value of a range leaves nothing, not the field format, to expand.
            Assert.Equal(5.0, CallPrivate(m_parser, "SplitMacro", args));
            Assert.Equal("", args[0]);

            // A range whose start is above its end is not expanded: the text itself comes back as
            // a string, and args[0] is emptied.
            args[0] = "5 To 3 Step 1";
            Assert.Equal("5 To 3 Step 1", CallPrivate(m_parser, "SplitMacro", args));
            Assert.Equal("", args[0]);

            args[0] = " 7.5 ";
            Assert.Equal(7.5, CallPrivate(m_parser, "SplitMacro", args));
            Assert.Equal("", args[0]);
        }

        [Fact]
        public void GetDataInputRow_ReadsColumnsAndTurnsLabelsIntoCodes()
        {
            string path = SaveWorkbook("input.xlsx", wb =>
            {
                IXLWorksheet ws = wb.Worksheet(1);
                // Sheet row 15 is row 1 of the range passed below. N holds the text "0.9", which
                // is expected back as the number 0.9.
                ws.Cell(15, "A").Value = "Nord.lts"; ws.Cell(15, "E").Value = "M2"; ws.Cell(15, "F").Value = "C2";
                ws.Cell(15, "G").Value = 0.07; ws.Cell(15, "H").Value = "MD"; ws.Cell(15, "I").Value = 0.3;
                ws.Cell(15, "J").Value = "Senso unico"; ws.Cell(15, "K").Value = 1.2; ws.Cell(15, "L").Value = 7.5;
                ws.Cell(15, "M").Value = 2; ws.Cell(15, "N").Value = "0.9"; ws.Cell(15, "O").Value = 9.6;
                ws.Cell(15, "P").Value = "Due file affacciate";
                // Row 16 has labels found in neither named list, so oneWay is expected false and
                // appaDisposizione empty. Its blank G gives q0 0.
                ws.Cell(16, "A").Value = "Sud.lts"; ws.Cell(16, "J").Value = "Altro"; ws.Cell(16, "P").Value = "Altra";

                IXLWorksheet lists = wb.Worksheet(2);
                lists.Cell(1, "A").Value = "Una fila dx"; lists.Cell(2, "A").Value = "Una fila sx";
                lists.Cell(3, "A").Value = "Due file affacciate";
                lists.Cell(1, "B").Value = "Senso unico"; lists.Cell(2, "B").Value = "Doppio senso";
                wb.DefinedNames.Add("Disposizione", lists.Range("A1:A9"));
                wb.DefinedNames.Add("Senso_Unico", lists.Range("B1:B2"));
            });
            dynamic workbook = OpenInParser(path);
            object[] args = { 1, workbook.Sheets[1].Range["A15", "X16"] };

            tunnelDataInput row1 = (tunnelDataInput)CallPrivate(m_parser, "getDataInput_rowExcel", args);
            Assert.Equal("Nord.lts", row1.lts4DprojectName);
            Assert.Equal("M2", row1.classe);
            Assert.Equal(0.07, row1.q0);
            Assert.Equal(7.5, row1.carreggiata1);
            Assert.Equal(2, row1.numCorsie1);
            Assert.Equal(0.9, row1.marciapiede2);
            Assert.Equal(9.6, row1.larghezzaStrada);
            Assert.Equal("eD_1o2CAR_Due_File_Affacciate", row1.appaDisposizione);
            Assert.True(row1.oneWay);

            args[0] = 2;
            tunnelDataInput row2 = (tunnelDataInput)CallPrivate(m_parser, "getDataInput_rowExcel", args);
            Assert.Equal("Sud.lts", row2.lts4DprojectName);
            Assert.Equal("", row2.appaDisposizione);
            Assert.False(row2.oneWay);
            Assert.Equal(0, row2.q0);
        }

        [Fact]
        public void SetDataOutputPrjChk_ColoursCellsAndFlagsMismatch()
        {
            dynamic workbook = OpenInParser(SaveWorkbook("output.xlsx", wb => { }));
            dynamic ws = workbook.Sheets[1];
            tunnelDataOutput results = new tunnelDataOutput
            {
                Prj_Carr_Classe = "M2", Prj_Carr_TabR = "C2", Prj_Carr_Q0 = 0.0712, Prj_Carr_Largh = 7.5,
                Prj_Carr_NCorsie = 2, Prj_SensoUnico = true, Prj_Forn_Alt_HO = 4.5, Prj_EtaOsserv = 60,
                Chk_EsitoDatiPrj = true, Chk_log = ""
            };
            // The reference holds what the project gives, in another letter case or rounding.
            ChkFileData chk = new ChkFileData();
            // This loop copies every Prj_ value of results into the Chk_ field with the same
            // suffix, so the reference matches the project before two fields are altered. A Chk_
            // field with no Prj_ twin would make GetField return null and the loop throw.
            foreach (FieldInfo chkField in typeof(ChkFileData).GetFields())
            {
                if (chkField.Name.StartsWith("Chk_"))
                    { chkField.SetValue(chk, typeof(tunnelDataOutput).GetField("Prj_" + chkField.Name.Substring(4)).GetValue(results)); }
            }
            chk.Chk_Carr_Classe = " m2";
            chk.Chk_Carr_Q0 = 0.07;

            object[] args = { chk, results, 1, ws.Range["B15", "X16"] };
            CallPrivate(m_parser, "setDataOutputPrjChk_rowExcel", args);
            Assert.True(results.Chk_EsitoDatiPrj);
            Assert.Equal("", results.Chk_log);
            // E15 shows the project's "M2", not the reference's " m2". Cells spans the whole
            // sheet, so "E" is the sheet's own column E.
            Assert.Equal("M2", ws.Cells[15, "E"].Value);
            // Interior.Color reads back as a double, so the enum is cast to double for the values
            // to compare equal.
            Assert.Equal((double)XlRgbColor.rgbLightGreen, ws.Cells[15, "E"].Interior.Color);
            Assert.Equal((double)XlRgbColor.rgbLightGreen, ws.Cells[15, "G"].Interior.Color);

            // A width of 7.0 against the project's 7.5 is expected to turn L16 red.
            chk.Chk_Carr_Largh = 7.0;
            // A negative result leaves its cell blank, which fails against a numeric reference.
            results.Prj_Forn_Alt_HO = -1;
            // The results object is the same one, so the flag the first call left true has to be
            // cleared by this second call.
            args[2] = 2;
            CallPrivate(m_parser, "setDataOutputPrjChk_rowExcel", args);
            Assert.Equal((double)XlRgbColor.rgbRed, ws.Cells[16, "L"].Interior.Color);
            Assert.Equal((double)XlRgbColor.rgbRed, ws.Cells[16, "S"].Interior.Color);
            Assert.Equal((double)XlRgbColor.rgbLightGreen, ws.Cells[16, "E"].Interior.Color);
            Assert.False(results.Chk_EsitoDatiPrj);
            // There are two red cells, L16 and S16, yet the log is expected to hold the marker
            // only once.
            Assert.Equal("[Chk Dati Progetto in Rosso]", results.Chk_log);
        }
    }
}
