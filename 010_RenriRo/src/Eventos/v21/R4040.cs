/*
 * Builds and returns a nested R-4040 event object from a DataSet with three tables. Table 0 is a
 * single header row, table 1 gives one natRend group per row, each carrying exactly one payment,
 * and table 2 holds process rows matched to each payment by nro_lancto. The header is filled the
 * same way as in R4020: indRetif comes from processo.Operacao, and processo.Data_Inicial is set
 * from perApur. Any failure is rethrown as a plain Exception tagged with the class name.
 */
using System;
using System.Data;
using System.Linq;
using evt4040PagtoBenefNaoIdentificado.v21;

namespace RenriRo.Eventos.v21
{
    public class R4040
    {
        /// <summary>
        /// dsDados must hold at least three tables, and table 0 must have at least one row.
        /// idEvento is only read, and processo.Data_Inicial is overwritten.
        /// </summary>
        public evt4040PagtoBenefNaoIdentificado.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dr = dsDados.Tables[0].Rows[0];
                DataTable dtPgto = dsDados.Tables[1].Copy();
                DataTable dtProcRet = dsDados.Tables[2].Copy();
                
                evt4040PagtoBenefNaoIdentificado.v21.Reinf reinf = new evt4040PagtoBenefNaoIdentificado.v21.Reinf();
                
                ReinfEvtBenefNId evtBenefNid = new ReinfEvtBenefNId();
                evtBenefNid.id = idEvento;
                reinf.evtBenefNId = evtBenefNid;
                
                ReinfEvtBenefNIdIdeEvento ideEvento = new ReinfEvtBenefNIdIdeEvento();
                // Operacao 'I' gives 1 and every other value gives 2; nrRecibo is added only for
                // 'U'.
                ideEvento.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2);
                if (processo.Operacao == 'U')
                    ideEvento.nrRecibo = dr["nrRecibo"].ToString();
                ideEvento.perApur = dr["perApur"].ToString();
                // perApur is read as year from characters 0-3 and month from characters 5-6. The
                // result is the first day of that month; a malformed value throws.
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1) as DateTime?;
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1u);//reinf no proprio sistema
                ideEvento.verProc = Reinf._verProc;
                evtBenefNid.ideEvento = ideEvento;

                ReinfEvtBenefNIdIdeContri ideContri = new ReinfEvtBenefNIdIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtBenefNid.ideContri = ideContri;

                ReinfEvtBenefNIdIdeEstab ideEstab = new ReinfEvtBenefNIdIdeEstab();
                ideEstab.tpInscEstab = Convert.ToByte(dr["tpInscEstab"]);
                ideEstab.nrInscEstab = dr["nrInscEstab"].ToString();
                evtBenefNid.ideEstab = ideEstab;

                // Each row of table 1 becomes its own ideNat, stored at that row's position, even
                // when two rows share a natRend.
                ReinfEvtBenefNIdIdeEstabIdeNat[] ideNat = new ReinfEvtBenefNIdIdeEstabIdeNat[dtPgto.Rows.Count];
                ideEstab.ideNat = ideNat;

                foreach (DataRow row in dtPgto.Rows)
                {
                    int index = dtPgto.Rows.IndexOf(row);
                    ideNat[index] = new ReinfEvtBenefNIdIdeEstabIdeNat();
                    ideNat[index].natRend = row["natRend"].ToString();

                    // Each natRend entry carries a single payment, built straight from the same
                    // row of table 1.
                    ReinfEvtBenefNIdIdeEstabIdeNatInfoPgto[] infoPgto = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgto[1];
                    infoPgto[0] = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgto();
                    infoPgto[0].dtFG = Convert.ToDateTime(row["dtFG"]);
                    infoPgto[0].vlrLiq = row["vlrLiq"].ToString();
                    // Unlike the tax pairs in R4020, vlrBaseIR and vlrIR are copied here without a
                    // blank-or-zero check.
                    infoPgto[0].vlrBaseIR = row["vlrBaseIR"].ToString();
                    infoPgto[0].vlrIR = row["vlrIR"].ToString();

                    if (!string.IsNullOrWhiteSpace(row["descr"].ToString()))
                        infoPgto[0].descr = row["descr"].ToString();

                    // infoPgto.infoProcRet is assigned only when at least one process row has this
                    // nro_lancto; otherwise it stays unset.
                    if (dtProcRet.Select("nro_lancto = " + row["nro_lancto"].ToString()).Length > 0)
                    {
                        // The array is sized to all rows of table 2, and each matching row is
                        // written at its own position in that table.
                        ReinfEvtBenefNIdIdeEstabIdeNatInfoPgtoInfoProcRet[] infoProcRet = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgtoInfoProcRet[dtProcRet.Rows.Count];
                        foreach (DataRow dw in dtProcRet.Select("nro_lancto = " + row["nro_lancto"].ToString()))
                        {
                            int index2 = dtProcRet.Rows.IndexOf(dw);
                            infoProcRet[index2] = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgtoInfoProcRet();
                            infoProcRet[index2].tpProcRet = Convert.ToByte(dw["tpProcRet"]);
                            infoProcRet[index2].nrProcRet = dw["nrProcRet"].ToString();
                            infoProcRet[index2].codSusp = dw["codSusp"].ToString();
                            // Only IR suspension values exist here. The base and the unpaid value
                            // are set together, and only when valor_nao_a_pagar is non-blank and
                            // non-zero.
                            if (!string.IsNullOrWhiteSpace(dw["valor_nao_a_pagar"].ToString()) && Convert.ToDecimal(dw["valor_nao_a_pagar"]) != 0)
                            {
                                infoProcRet[index2].vlrBaseSuspIR = dw["valor_base"].ToString();
                                infoProcRet[index2].vlrNIR = dw["valor_nao_a_pagar"].ToString();
                            }
                        }
                        infoPgto[0].infoProcRet = infoProcRet;
                    }
                    ideNat[index].infoPgto = infoPgto;
                }

                return reinf;
            }
            catch (Exception ex)
            {
                // Only the tag and the Global.errorMsg text survive; the caught exception is not
                // chained.
                throw new Exception("[R4040.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
