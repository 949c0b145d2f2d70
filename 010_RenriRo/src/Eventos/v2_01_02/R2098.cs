/*
 * Builds a period-reopening event from the single header row of table 0. The period, environment
 * and fixed emission data form the identification block, and the contributor comes from processo.
 * The period start is written back to processo.Data_Inicial, and errors are rethrown with a
 * class-name tag.
 */
using System;
using System.Data;
using evtReabreEvPer.v2_01_02;

namespace RenriRo.Eventos.v2_01_02
{
    public class R2098
    {
        public evtReabreEvPer.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dataRow = dsDados.Tables[0].Rows[0];

                var reinf = new evtReabreEvPer.v2_01_02.Reinf();

                var evtReabreEvPer = new ReinfEvtReabreEvPer();
                evtReabreEvPer.id = idEvento;

                var ideEvento = new ReinfEvtReabreEvPerIdeEvento();
                ideEvento.perApur = dataRow["perApur"].ToString();
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;

                evtReabreEvPer.ideEvento = ideEvento;

                // perApur gets the same positional parse as elsewhere: characters 0-3 give the
                // year, 5-6 the month, and the day is fixed at 1.
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);

                var ideContri = new ReinfEvtReabreEvPerIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;

                evtReabreEvPer.ideContri = ideContri;

                reinf.evtReabreEvPer = evtReabreEvPer;

                return reinf;
            }
            catch (Exception ex)
            {
                throw new Exception("[R2098.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
