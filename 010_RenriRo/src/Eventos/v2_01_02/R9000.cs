/*
 * Builds a Reinf 9000 exclusion event tree (evtExclusao), which identifies the event to exclude by
 * tpEvento, nrRecEvt and perApur, from the single header row of dsDados and from processo. Gerar
 * fills ideEvento and ideContri from processo and infoExclusao from the row. It also sets
 * processo.Data_Inicial from perApur and rewraps any failure with the class tag.
 */
using System;
using System.Data;
using System.Xml.Schema;
using System.Dynamic;
using evtExclusao.v2_01_02;

namespace RenriRo.Eventos.v2_01_02
{
    public class R9000
    {
        public evtExclusao.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                //Cabeçalho (1-1)
                DataRow dr = dsDados.Tables[0].Rows[0];

                evtExclusao.v2_01_02.Reinf root = new evtExclusao.v2_01_02.Reinf();

                #region evtExclusao
                ReinfEvtExclusao ReinfEvtExclusaoType = new ReinfEvtExclusao();

                ReinfEvtExclusaoType.id = idEvento;

                #region evtExclusao/ideEvento
                // ideEvento has no indRetif or period here; the period appears only inside
                // infoExclusao.
                ReinfEvtExclusaoIdeEvento ReinfEvtExclusaoIdeEventoType = new ReinfEvtExclusaoIdeEvento();
                ReinfEvtExclusaoIdeEventoType.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value); //1 - Produção; 2 - Produção restrita
                ReinfEvtExclusaoIdeEventoType.procEmi = Convert.ToByte("1"); //1 – Aplicativo do Contribuinte
                ReinfEvtExclusaoIdeEventoType.verProc = Reinf._verProc;
                ReinfEvtExclusaoType.ideEvento = ReinfEvtExclusaoIdeEventoType;
                #endregion

                #region evtExclusao/ideContri
                ReinfEvtExclusaoIdeContri ReinfEvtExclusaoIdeContriType = new ReinfEvtExclusaoIdeContri();

                ReinfEvtExclusaoIdeContriType.tpInsc = processo.Contribuinte_Tp_Insc;
                ReinfEvtExclusaoIdeContriType.nrInsc = processo.Contribuinte_Nro_Insc;

                ReinfEvtExclusaoType.ideContri = ReinfEvtExclusaoIdeContriType;
                #endregion

                #region evtExclusaoType/infoExclusao
                ReinfEvtExclusaoInfoExclusao ReinfEvtExclusaoInfoExclusaoType = new ReinfEvtExclusaoInfoExclusao();

                // All three identifiers are copied as text with no check, so a DBNull field
                // becomes an empty string.
                ReinfEvtExclusaoInfoExclusaoType.tpEvento = dr["tpEvento"].ToString();
                ReinfEvtExclusaoInfoExclusaoType.nrRecEvt = dr["nrRecEvt"].ToString();
                // perApur also sets Data_Inicial: characters 0-3 give the year and 5-6 the month,
                // with the day fixed at 1.
                ReinfEvtExclusaoInfoExclusaoType.perApur = dr["perApur"].ToString();

                //auxiliar do balcão virtual
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1);

                ReinfEvtExclusaoType.infoExclusao = ReinfEvtExclusaoInfoExclusaoType;
                #endregion
                #endregion

                // evtExclusao is attached to the root only after all its groups are filled.
                root.evtExclusao = ReinfEvtExclusaoType;

                return root;
            }
            catch (Exception ex)
            {
                // Rewraps any failure with the class tag and Global.errorMsg text, without keeping
                // the original as an inner exception.
                throw new Exception("[R9000.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
