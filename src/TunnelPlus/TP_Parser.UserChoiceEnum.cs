/*
 * Declares three int-backed enums nested in UserChoiceEnum inside the partial TP_Parser class,
 * each numbered from 1, so a default value of 0 matches no member.
 */
namespace TunnelPlus
{
    public partial class TP_Parser
    {
#region[--- FORMULE ---]

        public class UserChoiceEnum
        {
            /// <summary>
            /// Values run from 1 to 5 with no gaps.
            /// </summary>
            public enum EArea_IPEA : int
            {
                // Aree
                eAI_Strade_ME = 1,
                eAI_CicloPedonale_S = 2,
                eAI_VerdeParchi_S = 3,
                eAI_CentriStorici_CE = 4,
                eAI_Aree = 5
            };

            /// <summary>
            /// Members prefixed 1o2CAR take 1 to 4 and members prefixed 2CAR take 5 to 9.
            /// </summary>
            public enum EDisposizione : int
            {
                eD_1o2CAR_Una_Fila_Dx = 1,
                eD_1o2CAR_Una_Fila_Sx = 2,
                eD_1o2CAR_Due_File_Affacciate = 3,
                eD_1o2CAR_Due_File_Quinconce = 4,
                eD_2CAR_Doppia_Fila_Centrale = 5,
                eD_2CAR_Una_Fila_Dx_Per_Carreggiata = 6,
                eD_2CAR_Una_Fila_Sx_Per_Carreggiata = 7,
                eD_2CAR_Due_File_Affacciate_Per_Carreggiata = 8,
                eD_2CAR_Due_File_Quinconce_Per_Carreggiata = 9
            }

            /// <summary>
            /// Only two members, 1 and 2.
            /// </summary>
            public enum ESenso_Unico : int
            {
                eSU_SensoUnico = 1,
                eSU_DoppioSenso = 2
            }
        }

#endregion
    }
}
