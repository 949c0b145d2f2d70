/*
 * Builds a period-closing event from the one header row of table 0. It combines period
 * identification, the contributor from processo, the responsible person's contact data and the
 * closing flags. Like the other builders, it writes the period start into processo.Data_Inicial
 * and tags any failure with the class name.
 */
using System;
using System.Data;
using evtFechamento.v2_01_02;

namespace RenriRo.Eventos.v2_01_02
{
    public class R2099
    {
        public evtFechamento.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dataRow = dsDados.Tables[0].Rows[0];

                var reinf = new evtFechamento.v2_01_02.Reinf();

                var evtFechaEvPer = new ReinfEvtFechaEvPer();
                evtFechaEvPer.id = idEvento;

                var ideEvento = new ReinfEvtFechaEvPerIdeEvento();
                ideEvento.perApur = dataRow["perApur"].ToString();
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;

                evtFechaEvPer.ideEvento = ideEvento;

                // perApur is parsed by position, year from characters 0-3 and month from 5-6. A
                // value too short or non-numeric throws and reaches the catch.
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);

                var ideContri = new ReinfEvtFechaEvPerIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;

                evtFechaEvPer.ideContri = ideContri;

                var ideRespInf = new ReinfEvtFechaEvPerIdeRespInf();
                // The name goes through BaseUtility.RetiraTodosCaracteresEspeciais before use,
                // while CPF and telephone are copied as-is.
                ideRespInf.nmResp = BaseUtility.RetiraTodosCaracteresEspeciais(dataRow["nmResp"].ToString());
                ideRespInf.cpfResp = dataRow["cpfResp"].ToString();
                ideRespInf.telefone = dataRow["telefone"].ToString();

                // email is optional and left unset when the column is blank or DBNull.
                if (!string.IsNullOrWhiteSpace(dataRow["email"].ToString()))
                    ideRespInf.email = dataRow["email"].ToString();

                evtFechaEvPer.ideRespInf = ideRespInf;

                var infoFech = new ReinfEvtFechaEvPerInfoFech();
                // Only evtServTm is taken from the data; every other flag in infoFech is fixed to
                // "N" here.
                infoFech.evtServTm = dataRow["evtServTm"].ToString();
                infoFech.evtServPr = "N";
                infoFech.evtAssDespRec = "N";
                infoFech.evtAssDespRep = "N";
                infoFech.evtComProd = "N";
                infoFech.evtCPRB = "N";
                infoFech.evtAquis = "N";

                evtFechaEvPer.infoFech = infoFech;

                reinf.evtFechaEvPer = evtFechaEvPer;

                return reinf;
            }
            catch (Exception ex)
            {
                throw new Exception("[R2099.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
