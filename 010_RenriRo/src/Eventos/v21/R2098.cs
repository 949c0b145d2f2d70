/*
 * Builds the period-reopening event from the first row of table 0, filling the period, the
 * environment, the fixed emitter fields and the contributor identity. It also sets
 * processo.Data_Inicial to day 1 of the period month. Any failure is wrapped in a new Exception
 * tagged with the class name.
 */
using evtFechamento.v21;
using System;
using System.Data;

namespace RenriRo.Eventos.v21
{
    public class R2098
    {
        public evtReabreEvPer.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dadosMestre = dsDados.Tables[0].Rows[0];

                var arq = new evtReabreEvPer.v21.Reinf();

                var reabrePer = new evtReabreEvPer.v21.ReinfEvtReabreEvPer();
                reabrePer.id = idEvento;

                var ideEvento = new evtReabreEvPer.v21.ReinfEvtReabreEvPerIdeEvento();
                ideEvento.perApur = dadosMestre["perApur"].ToString();
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;
                reabrePer.ideEvento = ideEvento;

                // Year comes from characters 0–3 and month from characters 5–6. perApur has
                // already been copied unchanged into the event, so this parse only affects
                // Data_Inicial.
                processo.Data_Inicial = new DateTime(int.Parse(dadosMestre["perApur"].ToString().Substring(0, 4))
                , int.Parse(dadosMestre["perApur"].ToString().Substring(5, 2)), 1);

                var ideContri = new evtReabreEvPer.v21.ReinfEvtReabreEvPerIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                reabrePer.ideContri = ideContri;

                arq.evtReabreEvPer = reabrePer;

                return arq;
            }
            catch (Exception ex) { throw new Exception("[R2098.MontaArquivo] " + Global.errorMsg(ex)); }
        }

    }
}
