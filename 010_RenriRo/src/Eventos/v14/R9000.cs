/*
 * Builds the deletion event object tree, which names an earlier event by type, receipt number and
 * period, all taken as text from row 0 of table 0, along with environment and contributor data
 * from processo. processo.Data_Inicial is set to the first day of perApur's month, and failures
 * are rethrown tagged with the class name.
 */
using System;
using System.Data;

namespace RenriRo.Eventos.v14
{
    public class R9000
    {
        public evtExclusao.v14.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dataRow = dsDados.Tables[0].Rows[0];
                
                evtExclusao.v14.Reinf r9000 = new evtExclusao.v14.Reinf();

                evtExclusao.v14.ReinfEvtExclusao evtExclusao = new evtExclusao.v14.ReinfEvtExclusao();
                evtExclusao.id = idEvento;

                evtExclusao.v14.ReinfEvtExclusaoIdeEvento ideEvento = new evtExclusao.v14.ReinfEvtExclusaoIdeEvento();
                ideEvento.tpAmb = (uint)processo.Ambiente_Reinf.Value;
                ideEvento.procEmi = Convert.ToByte(1);// Aplicativo do Contribuinte
                ideEvento.verProc = Reinf._verProc;
                evtExclusao.ideEvento = ideEvento;

                evtExclusao.v14.ReinfEvtExclusaoIdeContri ideContri = new evtExclusao.v14.ReinfEvtExclusaoIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtExclusao.ideContri = ideContri;

                evtExclusao.v14.ReinfEvtExclusaoInfoExclusao infoExclusao = new evtExclusao.v14.ReinfEvtExclusaoInfoExclusao();
                // tpEvento and nrRecEvt are copied as text, with no check here that they match an
                // existing event.
                infoExclusao.tpEvento = dataRow["tpEvento"].ToString();
                infoExclusao.nrRecEvt = dataRow["nrRecEvt"].ToString();
                infoExclusao.perApur = dataRow["perApur"].ToString();
                // Characters 0–3 and 5–6 of perApur give the year and month, with day 1; shorter
                // text throws.
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);
                evtExclusao.infoExclusao = infoExclusao;

                r9000.evtExclusao = evtExclusao;
                return r9000;
            }
            catch (Exception ex)
            {
                throw new Exception("[R9000.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
