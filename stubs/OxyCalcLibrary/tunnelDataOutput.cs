// Stand-in for the maker's OxyCalcLibrary: the results of one project row, with the fields that
// TunnelPlus reads. A figure of -1 is one the library did not compute.
namespace OxyCalcLibrary
{
    public class tunnelDataOutput
    {
        public string lts4DprojectName;
        public trattoTunnelDataOutput[] arrayTratti = new trattoTunnelDataOutput[4];

        public double Osserv1_Ti = -1, Osserv1_TiCoordX = -1, Osserv1_TiOverLimitPerc = -1;
        public double Osserv2_Ti = -1, Osserv2_TiCoordX = -1, Osserv2_TiOverLimitPerc = -1;
        public double Osserv3_Ti = -1, Osserv3_TiCoordX = -1, Osserv3_TiOverLimitPerc = -1;
        public double Potenza_AppaOn = -1, Potenza_AppaOnPerDimmer = -1, Potenza_Installata = -1;

        public string Prj_Info_Note = "", Prj_Info_Cliente = "", Prj_Info_Codice = "";
        public string Prj_Carr_Classe = "", Prj_Carr_TabR = "";
        public double Prj_Carr_Q0 = -1, Prj_Carr_Largh = -1, Prj_Carr_HZona = -1;
        public int Prj_Carr_NCorsie = -1;
        public string Prj_MarcDx_Classe = "", Prj_MarcDx_TabR = "";
        public double Prj_MarcDx_CoefRif = -1, Prj_MarcDx_Largh = -1, Prj_MarcDx_HZona = -1;
        public string Prj_MarcSx_Classe = "", Prj_MarcSx_TabR = "";
        public double Prj_MarcSx_CoefRif = -1, Prj_MarcSx_Largh = -1, Prj_MarcSx_HZona = -1;
        public bool Prj_SensoUnico;
        public string Prj_Forn_Tipo = "";
        public double Prj_Forn_Larg_WT = -1, Prj_Forn_Alt_HT = -1, Prj_Forn_Alt_HO = -1, Prj_Forn_Diam_WM = -1;
        public double Prj_Forn_Alt_ParAtt = -1, Prj_Forn_Rifl_ParAtt = -1, Prj_Forn_Rifl_Soff = -1;
        public string Prj_Norma = "", Prj_TipoOsserv = "";
        public int Prj_EtaOsserv = -1;

        public bool Chk_EsitoDatiPrj;
        public bool Chk_EsitoApparecchi;
        public bool Chk_EsitoLumCurve;
        public int Chk_CounterTipiAppa;
        public string Chk_log;

        public class trattoTunnelDataOutput
        {
            public double PareteDx_UoT = -1, PareteDx_UoTCoordX = -1, PareteDx_UoTUnderLimitPerc = -1;
            public double PareteSx_UoT = -1, PareteSx_UoTCoordX = -1, PareteSx_UoTUnderLimitPerc = -1;
            public double PareteDx_AvTRatio = -1, PareteDx_AvTRatioCoordX = -1, PareteDx_AvTRatioUnderLimitPerc = -1;
            public double PareteSx_AvTRatio = -1, PareteSx_AvTRatioCoordX = -1, PareteSx_AvTRatioUnderLimitPerc = -1;
            public double MarcDx_UoT = -1, MarcDx_UoTCoordX = -1, MarcDx_UoTUnderLimitPerc = -1;
            public double MarcSx_UoT = -1, MarcSx_UoTCoordX = -1, MarcSx_UoTUnderLimitPerc = -1;
            public double MarcDx_AvTRatio = -1, MarcDx_AvTRatioCoordX = -1, MarcDx_AvTRatioUnderLimitPerc = -1;
            public double MarcSx_AvTRatio = -1, MarcSx_AvTRatioCoordX = -1, MarcSx_AvTRatioUnderLimitPerc = -1;
            public double TrattoStudio_x1 = -1, TrattoStudio_x2 = -1;
            public double Osserv1_AvTDownTolerancePoints = -1, Osserv1_AvTUpTolerancePoints = -1;
            public double Osserv2_AvTDownTolerancePoints = -1, Osserv2_AvTUpTolerancePoints = -1;
            public double Osserv3_AvTDownTolerancePoints = -1, Osserv3_AvTUpTolerancePoints = -1;
        }
    }
}
