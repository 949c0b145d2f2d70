/*
 * Builds an R9000 deletion event that names an earlier event by its type (tpEvento), receipt
 * number (nrRecEvt) and period (perApur), all taken as text from the first row of the DataSet's
 * first table. processo.Data_Inicial is set from perApur after the object is filled. Errors are
 * rethrown with an "[R9000.MontaArquivo]" prefix.
 */
using System;

namespace RenriRo.Eventos.v15
{
    public class R9000
    {
        public evtExclusao.v15.Reinf Gerar(System.Data.DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Only the first row is used.
                System.Data.DataRow _eve = dsDados.Tables[0].Rows[0];

                //Gera o evento R9000
                evtExclusao.v15.Reinf _R9000 = new evtExclusao.v15.Reinf();
                _R9000.evtExclusao = new evtExclusao.v15.ReinfEvtExclusao();
                _R9000.evtExclusao.id = idEvento;
                _R9000.evtExclusao.ideEvento = new evtExclusao.v15.ReinfEvtExclusaoIdeEvento()
                {
                    tpAmb = (uint)processo.Ambiente_Reinf.Value,//Tipo de ambiente (1-produção //2-Homologação)
                    procEmi = Convert.ToByte(1),//emissão no aplicativo do contribuinte
                    verProc = Reinf._verProc
                };
                _R9000.evtExclusao.ideContri = new evtExclusao.v15.ReinfEvtExclusaoIdeContri()
                {
                    tpInsc = processo.Contribuinte_Tp_Insc,//Tipo de inscrição do contribuinte que está gerando o R9000 //(1-CNPJ//2-CPF)
                    nrInsc = processo.Contribuinte_Nro_Insc//Número da inscrição do contribuinte que está gerando o R9000
                };
                // The three values are copied verbatim, so blank columns give empty strings, not
                // nulls.
                _R9000.evtExclusao.infoExclusao = new evtExclusao.v15.ReinfEvtExclusaoInfoExclusao()
                {
                    tpEvento = _eve["tpEvento"].ToString(),
                    nrRecEvt = _eve["nrRecEvt"].ToString(),
                    perApur = _eve["perApur"].ToString(),
                };
                // perApur is parsed as year-month, day 1 ("2021-02" gives 1 February 2021). If it
                // is malformed, the event is discarded and processo is not changed.
                processo.Data_Inicial = new DateTime(int.Parse(_eve["perApur"].ToString().Substring(0, 4)), int.Parse(_eve["perApur"].ToString().Substring(5, 2)), 1);

                return _R9000;
            }
            catch (Exception ex)
            {
                // The prefix marks R9000 in the message text.
                throw new Exception("[R9000.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
