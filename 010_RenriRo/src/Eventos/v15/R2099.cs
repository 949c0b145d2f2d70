/*
 * Builds an R2099 period-closing event from the first row of the DataSet's first table: the
 * period, the responsible person's contact data and the closing flags. It also sets
 * processo.Data_Inicial to the first day of perApur. Only evtServTm comes from the data, and every
 * other closing flag is the enum member named "N". Errors are rethrown with an
 * "[R2099.MontaArquivo]" prefix.
 */
using System;

namespace RenriRo.Eventos.v15
{
    public class R2099
    {
        public evtFechamento.v15.Reinf Gerar(System.Data.DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Extra rows are ignored, and an empty table throws here and is rewrapped.
                System.Data.DataRow _eve = dsDados.Tables[0].Rows[0];

                //Gera o evento R2099
                evtFechamento.v15.Reinf _R2099 = new evtFechamento.v15.Reinf();
                _R2099.evtFechaEvPer = new evtFechamento.v15.ReinfEvtFechaEvPer();
                _R2099.evtFechaEvPer.id = idEvento;
                _R2099.evtFechaEvPer.ideEvento = new evtFechamento.v15.ReinfEvtFechaEvPerIdeEvento()
                {
                    perApur = _eve["perApur"].ToString(),
                    tpAmb = (uint)processo.Ambiente_Reinf.Value,//Tipo de ambiente (1-produção //2-Homologação)
                    procEmi = Convert.ToByte(1),//emissão no aplicativo do contribuinte
                    verProc = Reinf._verProc
                };
                // perApur year-month parsing, day fixed at 1: "2020-07" gives 1 July 2020.
                processo.Data_Inicial = new DateTime(int.Parse(_eve["perApur"].ToString().Substring(0, 4)), int.Parse(_eve["perApur"].ToString().Substring(5, 2)), 1);
                _R2099.evtFechaEvPer.ideContri = new evtFechamento.v15.ReinfEvtFechaEvPerIdeContri()
                {
                    tpInsc = processo.Contribuinte_Tp_Insc,//Tipo de inscrição do contribuinte que está gerando o R2099 //(1-CNPJ//2-CPF)
                    nrInsc = processo.Contribuinte_Nro_Insc//Número da inscrição do contribuinte que está gerando o R2099
                };
                // Name, CPF and phone are copied as they stand even when blank. Only email becomes
                // null when blank.
                _R2099.evtFechaEvPer.ideRespInf = new evtFechamento.v15.ReinfEvtFechaEvPerIdeRespInf()
                {
                    nmResp = _eve["nmResp"].ToString(),
                    cpfResp = _eve["cpfResp"].ToString(),
                    telefone = _eve["telefone"].ToString(),
                    email = (!string.IsNullOrWhiteSpace(_eve["email"].ToString()) ? _eve["email"].ToString() : null)
                };
                // Enum.Parse needs evtServTm to match a member name exactly, including case, or to
                // be a numeric string. Anything else throws ArgumentException, which the catch
                // rewraps.
                _R2099.evtFechaEvPer.infoFech = new evtFechamento.v15.ReinfEvtFechaEvPerInfoFech()
                {
                    evtServTm = (evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtServTm)Enum.Parse(typeof(evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtServTm), _eve["evtServTm"].ToString()),
                    evtServPr = (evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtServPr)Enum.Parse(typeof(evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtServPr), "N"),
                    evtAssDespRec = (evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtAssDespRec)Enum.Parse(typeof(evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtAssDespRec), "N"),
                    evtAssDespRep = (evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtAssDespRep)Enum.Parse(typeof(evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtAssDespRep), "N"),
                    evtComProd = (evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtComProd)Enum.Parse(typeof(evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtComProd), "N"),
                    evtCPRB = (evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtCPRB)Enum.Parse(typeof(evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtCPRB), "N"),
                    evtAquis = (evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtAquis)Enum.Parse(typeof(evtFechamento.v15.ReinfEvtFechaEvPerInfoFechEvtAquis), "N")
                };

                return _R2099;
            }
            catch (Exception ex)
            {
                // The prefix marks R2099 in the message text.
                throw new Exception("[R2099.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
