/*
 * Builds the period-closing event object tree from row 0 of table 0 and from processo: the period,
 * the responsible person and the closing flags. Only the evtServTm flag comes from the data; the
 * other five flags are fixed to the enum member named "N". processo.Data_Inicial is set to the
 * first day of perApur's month, and any failure is rethrown tagged with the class name.
 */
using System;
using System.Data;

namespace RenriRo.Eventos.v14
{
    public class R2099
    {

        /// <summary>
        /// Gera XML do evento R2099 de 07/2022
        /// </summary>
        /// <returns></returns>
        public evtFechamento.v14.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dataRow = dsDados.Tables[0].Rows[0];
                evtFechamento.v14.Reinf r2099 = new evtFechamento.v14.Reinf();

                evtFechamento.v14.ReinfEvtFechaEvPer evtFechaEvPer = new evtFechamento.v14.ReinfEvtFechaEvPer();
                evtFechaEvPer.id = idEvento;

                evtFechamento.v14.ReinfEvtFechaEvPerIdeEvento ideEvento = new evtFechamento.v14.ReinfEvtFechaEvPerIdeEvento();
                ideEvento.perApur = dataRow["perApur"].ToString();
                ideEvento.tpAmb = (uint)processo.Ambiente_Reinf.Value;
                ideEvento.procEmi = Convert.ToByte(1);// Aplicativo do Contribuinte
                ideEvento.verProc = Reinf._verProc;
                evtFechaEvPer.ideEvento = ideEvento;

                // Uses the same slicing as elsewhere: characters 0–3 and 5–6 of perApur, with day
                // 1.
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);

                evtFechamento.v14.ReinfEvtFechaEvPerIdeContri ideContri = new evtFechamento.v14.ReinfEvtFechaEvPerIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtFechaEvPer.ideContri = ideContri;

                evtFechamento.v14.ReinfEvtFechaEvPerIdeRespInf ideRespInf = new evtFechamento.v14.ReinfEvtFechaEvPerIdeRespInf();
                // nmResp, cpfResp and telefone are copied as text with no checks, and DBNull
                // becomes an empty string. email is the one optional field and stays null when
                // blank.
                ideRespInf.nmResp = dataRow["nmResp"].ToString();
                ideRespInf.cpfResp = dataRow["cpfResp"].ToString();
                ideRespInf.telefone = dataRow["telefone"].ToString();
                if (!string.IsNullOrWhiteSpace(dataRow["email"].ToString()))
                {
                    ideRespInf.email = dataRow["email"].ToString();
                }
                evtFechaEvPer.ideRespInf = ideRespInf;

                evtFechamento.v14.ReinfEvtFechaEvPerInfoFech infoFech = new evtFechamento.v14.ReinfEvtFechaEvPerInfoFech();
                // Enum.Parse is case-sensitive here, so the text must match a member name exactly
                // or be a numeric string. A blank or unknown evtServTm throws ArgumentException,
                // which the catch below wraps.
                infoFech.evtServTm = (evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtServTm)Enum.Parse(typeof(evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtServTm), dataRow["evtServTm"].ToString());
                // The remaining flags are parsed from the fixed text "N", so they never depend on
                // the row.
                infoFech.evtServPr = (evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtServPr)Enum.Parse(typeof(evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtServPr), "N");
                infoFech.evtAssDespRec = (evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtAssDespRec)Enum.Parse(typeof(evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtAssDespRec), "N");
                infoFech.evtAssDespRep = (evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtAssDespRep)Enum.Parse(typeof(evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtAssDespRep), "N");
                infoFech.evtComProd = (evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtComProd)Enum.Parse(typeof(evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtComProd), "N");
                infoFech.evtCPRB = (evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtCPRB)Enum.Parse(typeof(evtFechamento.v14.ReinfEvtFechaEvPerInfoFechEvtCPRB), "N");
                evtFechaEvPer.infoFech = infoFech;

                r2099.evtFechaEvPer = evtFechaEvPer;
                return r2099;
            }
            catch (Exception ex)
            {
                // The tag "[R2099.MontaArquivo]" identifies this event in the rethrown message.
                throw new Exception("[R2099.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
