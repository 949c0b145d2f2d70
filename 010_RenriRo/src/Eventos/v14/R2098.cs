/*
 * Builds the period-reopening event object tree, which carries only the period from row 0 of table
 * 0 plus the environment and contributor fields from processo. Like the other events, it sets
 * processo.Data_Inicial to the first day of perApur's month and rethrows any failure tagged with
 * the class name.
 */
using System;
using System.Data;

namespace RenriRo.Eventos.v14
{
    public class R2098
    {

        /// <summary>
        /// Gera XML do evento R2098 de 07/2022
        /// </summary>
        /// <returns></returns>
        public evtReabreEvPer.v14.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dataRow = dsDados.Tables[0].Rows[0];

                evtReabreEvPer.v14.Reinf r2098 = new evtReabreEvPer.v14.Reinf();

                evtReabreEvPer.v14.ReinfEvtReabreEvPer evtReabreEvPer = new evtReabreEvPer.v14.ReinfEvtReabreEvPer();
                evtReabreEvPer.id = idEvento;

                evtReabreEvPer.v14.ReinfEvtReabreEvPerIdeEvento ideEvento = new evtReabreEvPer.v14.ReinfEvtReabreEvPerIdeEvento();
                ideEvento.perApur = dataRow["perApur"].ToString();
                ideEvento.tpAmb = (uint)processo.Ambiente_Reinf.Value;
                ideEvento.procEmi = Convert.ToByte(1);// Aplicativo do Contribuinte
                ideEvento.verProc = Reinf._verProc;
                evtReabreEvPer.ideEvento = ideEvento;

                // The year comes from characters 0–3 and the month from characters 5–6 of perApur,
                // with day 1; fewer than 7 characters throws, and the catch below wraps that
                // exception.
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);

                evtReabreEvPer.v14.ReinfEvtReabreEvPerIdeContri ideContri = new evtReabreEvPer.v14.ReinfEvtReabreEvPerIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtReabreEvPer.ideContri = ideContri;

                r2098.evtReabreEvPer = evtReabreEvPer;
                return r2098;
            }
            catch (Exception ex)
            {
                throw new Exception("[R2098.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
