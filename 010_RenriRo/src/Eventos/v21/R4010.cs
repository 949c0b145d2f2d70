/*
 * Builds the payment-to-individual event from a DataSet. Table 0 row 0 gives the header, the
 * establishment and the beneficiary, and table 1 gives one payment per row. Table 2 holds lawsuit
 * entries linked to payments by nro_lancto. Each payment row becomes one idePgto with one
 * infoPgto, and the matching lawsuit rows are nested under that infoPgto. Like the other
 * generators, it sets processo.Data_Inicial from perApur and wraps any failure in a tagged
 * Exception.
 */
using evt4010PagtoBeneficiarioPF.v21;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RenriRo.Eventos.v21
{
    public class R4010
    {
        public evt4010PagtoBeneficiarioPF.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dadosMestre = dsDados.Tables[0].Rows[0];
                var dtPagtos = dsDados.Tables[1].Copy();
                var dtProcessos = dsDados.Tables[2].Copy();

                var arq = new evt4010PagtoBeneficiarioPF.v21.Reinf();

                var evtRetPF = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPF();
                evtRetPF.id = idEvento;
                // The event is attached to arq before it is filled. Later assignments to the same
                // objects still appear in the returned tree, because only references are stored.
                arq.evtRetPF = evtRetPF;

                var ideEvento = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEvento();
                // 'I' gives indRetif 1 and any other code gives 2. nrRecibo is read only for 'U'.
                ideEvento.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2);
                if (processo.Operacao == 'U')
                {
                    ideEvento.nrRecibo = dadosMestre["nrRecibo"].ToString();
                }
                ideEvento.perApur = dadosMestre["perApur"].ToString();
                // Characters 0–3 of perApur are the year and 5–6 the month, and the result is day
                // 1 of that month.
                processo.Data_Inicial = new DateTime(int.Parse(dadosMestre["perApur"].ToString().Substring(0, 4))
                    , int.Parse(dadosMestre["perApur"].ToString().Substring(5, 2)), 1);
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;
                evtRetPF.ideEvento = ideEvento;

                var ideContri = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtRetPF.ideContri = ideContri;

                var ideEstab = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstab();
                ideEstab.tpInscEstab = Convert.ToByte(dadosMestre["tpInscEstab"]);
                ideEstab.nrInscEstab = dadosMestre["nrInscEstab"].ToString();
                evtRetPF.ideEstab = ideEstab;

                var ideBenef = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstabIdeBenef();
                // The beneficiary is identified by CPF when cpfBenef is non-empty, otherwise by
                // nomeBenef. The check is IsNullOrEmpty, so a whitespace-only CPF is still sent as
                // the CPF.
                if (!string.IsNullOrEmpty(dadosMestre["cpfBenef"].ToString()))
                {
                    ideBenef.cpfBenef = dadosMestre["cpfBenef"].ToString();
                }
                else
                {
                    ideBenef.nmBenef = dadosMestre["nomeBenef"].ToString();
                }

                // The payment list is built even when table 1 has no rows, which gives an empty
                // idePgto array.
                var idePgtolst = new List<evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstabIdeBenefIdePgto>();
                foreach (DataRow nfs in dtPagtos.Rows)
                {
                    var idePgto = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstabIdeBenefIdePgto();
                    idePgto.natRend = nfs["natRend"].ToString();
                    if (!string.IsNullOrWhiteSpace(nfs["observacoes"].ToString())) { idePgto.observ = nfs["observacoes"].ToString(); }
                    var infoPgtolst = new List<evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgto>();
                    var infoPgto = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgto();
                    // dtFG comes from dtFatoGerador, and ToDateTime throws if that column is
                    // DBNull. vlrRendTrib below is taken from the vlrBaseIR column.
                    infoPgto.dtFG = Convert.ToDateTime(nfs["dtFatoGerador"]);
                    infoPgto.vlrRendBruto = nfs["vlrRendBruto"].ToString();
                    infoPgto.vlrRendTrib = nfs["vlrBaseIR"].ToString();
                    infoPgto.vlrIR = nfs["vlrIR"].ToString();
                    // The nro_lancto value is written as a literal into a DataTable.Select filter.
                    // For nro_lancto 15 the filter is "nro_lancto = 15", and it returns the
                    // table-2 rows with that key. An empty value leaves an incomplete expression,
                    // and Select throws. The filter is evaluated once here for the count and again
                    // for the loop.
                    if (dtProcessos.Select("nro_lancto = " + nfs["nro_lancto"].ToString()).Length > 0)
                    {
                        var infoProcReTlst = new List<evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet>();
                        foreach (DataRow sub in dtProcessos.Select("nro_lancto = " + nfs["nro_lancto"].ToString()))
                        {
                            var infoProcRet = new evt4010PagtoBeneficiarioPF.v21.ReinfEvtRetPFIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet();
                            infoProcRet.tpProcRet = Convert.ToByte(sub["tpProcRet"]);
                            infoProcRet.nrProcRet = sub["nrProcRet"].ToString();
                            // codSusp is copied even when blank, and vlrNRetido comes from the
                            // valor_nao_a_pagar column.
                            infoProcRet.codSusp = sub["codSusp"].ToString();
                            infoProcRet.vlrNRetido = sub["valor_nao_a_pagar"].ToString();
                            infoProcReTlst.Add(infoProcRet);
                        }
                        infoPgto.infoProcRet = infoProcReTlst.ToArray();
                    }
                    infoPgtolst.Add(infoPgto);
                    idePgto.infoPgto = infoPgtolst.ToArray();
                    idePgtolst.Add(idePgto);
                }
                ideBenef.idePgto = idePgtolst.ToArray();
                // ideEstab is already attached to evtRetPF, so linking ideBenef here completes the
                // returned tree.
                ideEstab.ideBenef = ideBenef;

                return arq;
            }
            catch (Exception ex) { throw new Exception("[R4010.MontaArquivo] " + Global.errorMsg(ex)); }
        }
    }
}
