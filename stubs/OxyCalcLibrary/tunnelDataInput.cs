// Stand-in for the maker's OxyCalcLibrary: the input of one project row, with the fields that
// TunnelPlus sets and reads.
using System.Collections.Generic;

namespace OxyCalcLibrary
{
    public class tunnelDataInput
    {
        public string lts4DprojectName;
        public string checkFileName;
        public bool bSavePdf;

        public string classe;
        public string tabR;
        public double q0;
        public string classeMarciapiedi;
        public double coeffRiflMarciapiedi;
        public bool oneWay;
        public double marciapiede1;
        public double carreggiata1;
        public int numCorsie1;
        public double marciapiede2;
        public double larghezzaStrada;
        public string appaDisposizione;

        public double Osserv1_Ti_OverLimit;
        public double Osserv2_Ti_OverLimit;
        public double Osserv3_Ti_OverLimit;

        public trattoTunnelDataInput[] arrayTratti = new trattoTunnelDataInput[4];
        public ChkFileData chk = new ChkFileData();

        public class trattoTunnelDataInput
        {
            public double PareteDx_UoT_UnderLimit;
            public double PareteSx_UoT_UnderLimit;
            public double PareteDx_AvTRatio_UnderLimit;
            public double PareteSx_AvTRatio_UnderLimit;
            public double MarcDx_UoT_UnderLimit;
            public double MarcSx_UoT_UnderLimit;
            public double MarcDx_AvTRatio_UnderLimit;
            public double MarcSx_AvTRatio_UnderLimit;

            public double Osserv1_AvT_DownTolerance;
            public double Osserv1_AvT_UpTolerance;
            public double Osserv2_AvT_DownTolerance;
            public double Osserv2_AvT_UpTolerance;
            public double Osserv3_AvT_DownTolerance;
            public double Osserv3_AvT_UpTolerance;
        }
    }

    /// <summary>
    /// The reference data of a check workbook.
    /// </summary>
    public class ChkFileData
    {
        public List<LumCurveElem> lumCurve = new List<LumCurveElem>();
        public List<AppaElem> appaList = new List<AppaElem>();

        public string Chk_Carr_Classe;
        public string Chk_Carr_TabR;
        public double Chk_Carr_Q0;
        public double Chk_Carr_Largh;
        public double Chk_Carr_HZona;
        public int Chk_Carr_NCorsie;
        public string Chk_MarcSx_Classe;
        public string Chk_MarcSx_TabR;
        public double Chk_MarcSx_CoefRif;
        public double Chk_MarcSx_Largh;
        public double Chk_MarcSx_HZona;
        public string Chk_MarcDx_Classe;
        public string Chk_MarcDx_TabR;
        public double Chk_MarcDx_CoefRif;
        public double Chk_MarcDx_Largh;
        public double Chk_MarcDx_HZona;
        public string Chk_Norma;
        public int Chk_EtaOsserv;
        public string Chk_TipoOsserv;
        public bool Chk_SensoUnico;
        public string Chk_Forn_Tipo;
        public double Chk_Forn_Alt_HT;
        public double Chk_Forn_Alt_HO;
        public double Chk_Forn_Diam_WM;
        public double Chk_Forn_Alt_ParAtt;
        public double Chk_Forn_Rifl_ParAtt;
        public double Chk_Forn_Rifl_Soff;
    }

    public class LumCurveElem
    {
        public double posX;
        public double lumVal;
    }

    public class AppaElem
    {
        public double posX;
        public double posY;
        public double posZ;
        public double rotX;
        public double rotY;
        public double rotZ;
        public double coefMan;
    }
}
