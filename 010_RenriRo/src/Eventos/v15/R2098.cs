using System;

namespace RenriRo.Eventos.v15
{
    /// <summary>
    /// Builds the reopening event for one period, read from the first row of the first table.
    /// </summary>
    public class R2098
    {
        public evtReabreEvPer.v15.Reinf Gerar(System.Data.DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                System.Data.DataRow _eve = dsDados.Tables[0].Rows[0];

                //Gera o evento R2098
                evtReabreEvPer.v15.Reinf _R2098 = new evtReabreEvPer.v15.Reinf();
                _R2098.evtReabreEvPer = new evtReabreEvPer.v15.ReinfEvtReabreEvPer();
                _R2098.evtReabreEvPer.id = idEvento;
                _R2098.evtReabreEvPer.ideEvento = new evtReabreEvPer.v15.ReinfEvtReabreEvPerIdeEvento()
                {
                    perApur = _eve["perApur"].ToString(),
                    tpAmb = (uint)processo.Ambiente_Reinf.Value,//Tipo de ambiente (1-produção //2-Homologação)
                    procEmi = Convert.ToByte(1),//emissão no aplicativo do contribuinte
                    verProc = Reinf._verProc
                };
                // The period start comes from perApur in year-month layout, e.g. "2022-08" gives 1
                // August 2022.
                processo.Data_Inicial = new DateTime(int.Parse(_eve["perApur"].ToString().Substring(0, 4)), int.Parse(_eve["perApur"].ToString().Substring(5, 2)), 1);
                _R2098.evtReabreEvPer.ideContri = new evtReabreEvPer.v15.ReinfEvtReabreEvPerIdeContri()
                {
                    tpInsc = processo.Contribuinte_Tp_Insc,//Tipo de inscrição do contribuinte que está gerando o R2098 //(1-CNPJ//2-CPF)
                    nrInsc = processo.Contribuinte_Nro_Insc//Número da inscrição do contribuinte que está gerando o R2098
                };

                return _R2098;
            }
            catch (Exception ex)
            {
                throw new Exception("[R2098.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
