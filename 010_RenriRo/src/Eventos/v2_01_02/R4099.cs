/*
 * Builds a Reinf 4099 closing event tree (evtFech) from the single header row of dsDados and from
 * processo. Gerar fills the event, contributor, responsible-person and closing groups in turn,
 * attaches the finished evtFech to the root only at the end, sets processo.Data_Inicial from
 * perApur, and rewraps any failure with the class tag.
 */
using System;
using System.Data;
using System.Xml.Schema;
using System.Dynamic;
using evt4099FechamentoDirf.v2_01_02;


namespace RenriRo.Eventos.v2_01_02
{
    public class R4099
    {
        public evt4099FechamentoDirf.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                //Cabeçalho (1-1)
                DataRow dr = dsDados.Tables[0].Rows[0];

                evt4099FechamentoDirf.v2_01_02.Reinf root = new evt4099FechamentoDirf.v2_01_02.Reinf();

                #region evtFech
                ReinfEvtFech ReinfEvtFech = new ReinfEvtFech();

                ReinfEvtFech.id = idEvento;

                #region evtFech/ideEvento (1-1)
                // This group carries no indRetif or nrRecibo, and processo.Operacao is not read.
                ReinfEvtFechIdeEvento ReinfEvtFechIdeEventoType = new ReinfEvtFechIdeEvento();

                // perApur also feeds Data_Inicial: characters 0-3 give the year and 5-6 the month,
                // with the day fixed at 1. A shorter or non-numeric value makes Substring or
                // int.Parse throw.
                ReinfEvtFechIdeEventoType.perApur = dr["perApur"].ToString();

                //auxiliar do balcão virtual
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1);

                ReinfEvtFechIdeEventoType.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ReinfEvtFechIdeEventoType.procEmi = Convert.ToByte(1);
                ReinfEvtFechIdeEventoType.verProc = Reinf._verProc;
                ReinfEvtFech.ideEvento = ReinfEvtFechIdeEventoType;
                #endregion

                #region evtFech/ideContri (1-1)
                ReinfEvtFechIdeContri ReinfEvtFechIdeContriType = new ReinfEvtFechIdeContri();

                ReinfEvtFechIdeContriType.tpInsc = processo.Contribuinte_Tp_Insc;
                ReinfEvtFechIdeContriType.nrInsc = processo.Contribuinte_Nro_Insc;

                ReinfEvtFech.ideContri = ReinfEvtFechIdeContriType;
                #endregion

                #region evtFech/ideRespInf (1-1)
                ReinfEvtFechIdeRespInf ReinfEvtFechIdeRespInfType = new ReinfEvtFechIdeRespInf();

                // The name has special characters stripped, while cpfResp and telefone are copied
                // as plain text.
                ReinfEvtFechIdeRespInfType.nmResp = BaseUtility.RetiraTodosCaracteresEspeciais(dr["nmResp"].ToString());
                ReinfEvtFechIdeRespInfType.cpfResp = dr["cpfResp"].ToString();
                ReinfEvtFechIdeRespInfType.telefone = dr["telefone"].ToString();
                // email is set only when it is non-blank.
                if (!string.IsNullOrWhiteSpace(dr["email"].ToString())) ReinfEvtFechIdeRespInfType.email = dr["email"].ToString();
                ReinfEvtFech.ideRespInf = ReinfEvtFechIdeRespInfType;
                #endregion

                #region evtFech/infoFech (1-1)
                ReinfEvtFechInfoFech ReinfEvtFechInfoFechType = new ReinfEvtFechInfoFech();

                // fechRet is converted through its text, so DBNull becomes "" and
                // Convert.ToByte("") throws FormatException.
                ReinfEvtFechInfoFechType.fechRet = Convert.ToByte(dr["fechRet"].ToString());
                ReinfEvtFech.infoFech = ReinfEvtFechInfoFechType;
                #endregion
                #endregion

                root.evtFech = ReinfEvtFech;

                return root;
            }
            catch (Exception ex)
            {
                // Rewraps any failure with the class tag, without keeping the original exception
                // as inner.
                throw new Exception("[R4099.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
