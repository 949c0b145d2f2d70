/*
 * Builds the R-9000 event object from the first row of table 0 and the contributor and environment
 * data in processo. The row supplies the event type, receipt number and period placed in
 * infoExclusao. The method also sets processo.Data_Inicial, and it rethrows any error tagged with
 * the class name.
 */
using System;
using System.Data;
using evtExclusao.v21;

namespace RenriRo.Eventos.v21
{
    public class R9000
    {
        /// <summary>
        /// Only the first row of table 0 is used. idEvento is only read, and processo.Data_Inicial
        /// is overwritten.
        /// </summary>
        public evtExclusao.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dr = dsDados.Tables[0].Rows[0];
                
                evtExclusao.v21.Reinf reinf = new evtExclusao.v21.Reinf();
             
                ReinfEvtExclusao evtExclusao = new ReinfEvtExclusao();
                evtExclusao.id = idEvento;
              
                // This header has no indRetif, nrRecibo or perApur; here the period goes into
                // infoExclusao.
                ReinfEvtExclusaoIdeEvento ideEvento = new ReinfEvtExclusaoIdeEvento();
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1u);//reinf no proprio sistema
                ideEvento.verProc = Reinf._verProc;
                evtExclusao.ideEvento = ideEvento;

                ReinfEvtExclusaoIdeContri ideContri = new ReinfEvtExclusaoIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtExclusao.ideContri = ideContri;

                ReinfEvtExclusaoInfoExclusao infoExclusao = new ReinfEvtExclusaoInfoExclusao();
                // tpEvento and nrRecEvt are copied as text with no check, so a DBNull becomes an
                // empty string.
                infoExclusao.tpEvento = dr["tpEvento"].ToString();
                infoExclusao.nrRecEvt = dr["nrRecEvt"].ToString();
                infoExclusao.perApur = dr["perApur"].ToString();
                // perApur is parsed as year from characters 0-3 and month from characters 5-6; a
                // malformed value throws and is rewrapped.
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1) as DateTime?;
                evtExclusao.infoExclusao = infoExclusao;


                reinf.evtExclusao = evtExclusao;
                return reinf;
            }
            catch (Exception ex)
            {
                // Only the tag and the Global.errorMsg text are kept.
                throw new Exception("[R9000.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
