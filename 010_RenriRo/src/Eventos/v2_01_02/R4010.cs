/*
 * Builds a payment-to-individual event from three tables. Table 0 holds one header row with the
 * period, establishment and beneficiary, table 1 the payments, and table 2 the retention processes
 * linked to payments by nro_lancto. The identification and contributor blocks follow the same
 * pattern as the service-taker event, including writing the period start into
 * processo.Data_Inicial. Each payment row yields one idePgto with a single infoPgto, and its
 * matching process rows are attached beneath it. Failures are rethrown with a class-name tag.
 */
using System;
using System.Data;
using evt4010PagtoBeneficiarioPF.v2_01_02;

namespace RenriRo.Eventos.v2_01_02
{
    public class R4010
    {
        public evt4010PagtoBeneficiarioPF.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dataRow = dsDados.Tables[0].Rows[0];

                var implBenef = dsDados.Tables[1].Copy();

                var implPagto = dsDados.Tables[2].Copy();

                var reinf = new evt4010PagtoBeneficiarioPF.v2_01_02.Reinf();

                var evtRetPF = new ReinfEvtRetPF();
                evtRetPF.id = idEvento;

                var ideEvento = new ReinfEvtRetPFIdeEvento();
                // indRetif is 1 for Operacao 'I' and 2 otherwise. nrRecibo is added only for 'U'.
                ideEvento.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2);

                //se for retificação - deve ser enviado valor do protocolo
                if (processo.Operacao == 'U')
                {
                    ideEvento.nrRecibo = dataRow["nrRecibo"].ToString();
                }

                ideEvento.perApur = dataRow["perApur"].ToString();
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;

                evtRetPF.ideEvento = ideEvento;

                var ideContri = new ReinfEvtRetPFIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;

                evtRetPF.ideContri = ideContri;

                var ideEstab = new ReinfEvtRetPFIdeEstab();
                ideEstab.tpInscEstab = Convert.ToByte(dataRow["tpInscEstab"]);
                ideEstab.nrInscEstab = dataRow["nrInscEstab"].ToString();

                evtRetPF.ideEstab = ideEstab;

                var ideBenef = new ReinfEvtRetPFIdeEstabIdeBenef();
                // The beneficiary is identified by CPF when that column is non-empty. Otherwise
                // only the name, passed through RetiraTodosCaracteresEspeciais, is sent. Because
                // the test is IsNullOrEmpty, a CPF of only spaces still counts as present.
                if (!string.IsNullOrEmpty(dataRow["cpfBenef"].ToString()))
                {
                    ideBenef.cpfBenef = dataRow["cpfBenef"].ToString();
                }
                else
                {
                    ideBenef.nmBenef = BaseUtility.RetiraTodosCaracteresEspeciais(dataRow["nomeBenef"].ToString());
                }

                ideEstab.ideBenef = ideBenef;

                // The array is sized from table 1 and attached before the loop fills it. Being a
                // reference, the later assignments are visible through ideBenef. With no payment
                // rows it stays a zero-length array.
                var idePgto = new ReinfEvtRetPFIdeEstabIdeBenefIdePgto[implBenef.Rows.Count];

                ideBenef.idePgto = idePgto;

                foreach (DataRow dr in implBenef.Rows)
                {
                    int i = implBenef.Rows.IndexOf(dr);

                    idePgto[i] = new ReinfEvtRetPFIdeEstabIdeBenefIdePgto();

                    idePgto[i].natRend = dr["natRend"].ToString();

                    if (!string.IsNullOrWhiteSpace(dr["observacoes"].ToString()))
                    {
                        idePgto[i].observ = dr["observacoes"].ToString();
                    }

                    ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgto[] infoPgto = new ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgto[1];
                    infoPgto[0] = new ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgto();

                    // dtFatoGerador must convert to DateTime. vlrBaseIR feeds vlrRendTrib, and the
                    // other amounts are copied as text.
                    infoPgto[0].dtFG = Convert.ToDateTime(dr["dtFatoGerador"]);
                    infoPgto[0].vlrRendBruto = dr["vlrRendBruto"].ToString();
                    infoPgto[0].vlrRendTrib = dr["vlrBaseIR"].ToString();
                    infoPgto[0].vlrIR = dr["vlrIR"].ToString();

                    // The Select filter is built by concatenation, so a payment with nro_lancto 15
                    // gives the expression "nro_lancto = 15". The value is compared unquoted. A
                    // payment with no matching process rows gets no infoProcRet.
                    if (implPagto.Select("nro_lancto = " + dr["nro_lancto"].ToString()).Length > 0)
                    {
                        var infoProcRet = new ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet[implPagto.Rows.Count];

                        foreach (DataRow dr2 in implPagto.Select("nro_lancto = " + dr["nro_lancto"].ToString()))
                        {
                            int j = implPagto.Rows.IndexOf(dr2);

                            infoProcRet[j] = new ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet();

                            infoProcRet[j].tpProcRet = Convert.ToByte(dr2["tpProcRet"]);
                            infoProcRet[j].nrProcRet = dr2["nrProcRet"].ToString();
                            // codSusp is copied even when blank, and vlrNRetido comes from the
                            // valor_nao_a_pagar column.
                            infoProcRet[j].codSusp = dr2["codSusp"].ToString();
                            infoProcRet[j].vlrNRetido = dr2["valor_nao_a_pagar"].ToString();
                        }

                        infoPgto[0].infoProcRet = infoProcRet;
                    }

                    idePgto[i].infoPgto = infoPgto;
                }

                reinf.evtRetPF = evtRetPF;

                return reinf;
            }
            catch (Exception ex)
            {
                throw new Exception("[R4010.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
