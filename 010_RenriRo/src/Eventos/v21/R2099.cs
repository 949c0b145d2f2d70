/*
 * Builds the period-closing event from table 0 row 0, covering the event identity, the
 * contributor, the responsible person and the closing flags. Only evtServTm is taken from data,
 * and every other flag in infoFech is fixed to "N". The method sets processo.Data_Inicial to day 1
 * of the period month and rethrows failures wrapped with the class tag.
 */
using evtFechamento.v21;
using System;
using System.Data;

namespace RenriRo.Eventos.v21
{
    public class R2099
    {
        public evtFechamento.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dadosMestre = dsDados.Tables[0].Rows[0];

                var arq = new evtFechamento.v21.Reinf();

                var fechaEvPer = new evtFechamento.v21.ReinfEvtFechaEvPer();
                fechaEvPer.id = idEvento;

                var ideEvento = new evtFechamento.v21.ReinfEvtFechaEvPerIdeEvento();
                ideEvento.perApur = dadosMestre["perApur"].ToString();
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;
                fechaEvPer.ideEvento = ideEvento;

                // The same positional parse as the other generators: characters 0–3 are the year
                // and 5–6 the month. A string that is too short or not numeric throws.
                processo.Data_Inicial = new DateTime(int.Parse(dadosMestre["perApur"].ToString().Substring(0, 4))
                    , int.Parse(dadosMestre["perApur"].ToString().Substring(5, 2)), 1);

                var ideContri = new evtFechamento.v21.ReinfEvtFechaEvPerIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                fechaEvPer.ideContri = ideContri;

                var ideRespInf = new evtFechamento.v21.ReinfEvtFechaEvPerIdeRespInf();
                ideRespInf.nmResp = dadosMestre["nmResp"].ToString();
                ideRespInf.cpfResp = dadosMestre["cpfResp"].ToString();
                ideRespInf.telefone = dadosMestre["telefone"].ToString();
                // email is the only optional contact field, and blank or DBNull leaves it unset.
                // Name, CPF and phone are copied even when empty.
                if (!string.IsNullOrWhiteSpace(dadosMestre["email"].ToString()))
                {
                    ideRespInf.email = dadosMestre["email"].ToString();
                }
                fechaEvPer.ideRespInf = ideRespInf;

                var infoFech = new evtFechamento.v21.ReinfEvtFechaEvPerInfoFech();
                // evtServTm is copied as text without checks. The six indicators after it are
                // constants and stay "N" whatever the data holds.
                infoFech.evtServTm = dadosMestre["evtServTm"].ToString();
                infoFech.evtServPr = "N";
                infoFech.evtAssDespRec = "N";
                infoFech.evtAssDespRep = "N";
                infoFech.evtComProd = "N";
                infoFech.evtCPRB = "N";
                infoFech.evtAquis = "N";
                fechaEvPer.infoFech = infoFech;

                arq.evtFechaEvPer = fechaEvPer;

                return arq;
            }
            catch (Exception ex) { throw new Exception("[R2099.MontaArquivo] " + Global.errorMsg(ex)); }
        }
    }
}
