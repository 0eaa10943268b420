// Stand-in for the maker's OxyCalcLibrary calculation engine. The lighting calculation is not
// rebuilt: every lighting figure comes back as -1 (not computed), and the project data that the
// row gives is echoed into the matching Prj_ fields so the program's own checks can run.
namespace OxyCalcLibrary
{
    public static class cTunnelReader
    {
        public static tunnelDataOutput readTunnelCalc(tunnelDataInput dataIn)
        {
            tunnelDataOutput dataOut = new tunnelDataOutput
            {
                lts4DprojectName = dataIn.lts4DprojectName,
                Prj_Carr_Classe = dataIn.classe,
                Prj_Carr_TabR = dataIn.tabR,
                Prj_Carr_Q0 = dataIn.q0,
                Prj_MarcDx_Classe = dataIn.classeMarciapiedi,
                Prj_MarcDx_CoefRif = dataIn.coeffRiflMarciapiedi,
                Prj_SensoUnico = dataIn.oneWay,
                Prj_MarcDx_Largh = dataIn.marciapiede1,
                Prj_Carr_Largh = dataIn.carreggiata1,
                Prj_Carr_NCorsie = dataIn.numCorsie1,
                Prj_MarcSx_Largh = dataIn.marciapiede2,
                Chk_EsitoDatiPrj = true,
                Chk_EsitoApparecchi = true,
                Chk_EsitoLumCurve = true,
                Chk_CounterTipiAppa = 0,
                Chk_log = ""
            };
            for (int iTratto = 0; iTratto < dataOut.arrayTratti.Length; iTratto++)
            {
                dataOut.arrayTratti[iTratto] = new tunnelDataOutput.trattoTunnelDataOutput();
            }
            return dataOut;
        }
    }

    /// <summary>
    /// The licence of the TunnelPlus module. It stays in force: the stand-in never grants it.
    /// </summary>
    public static class cRegistrazione
    {
        public static bool getModulo_TunnelPlus()
        {
            return false;
        }
    }
}
