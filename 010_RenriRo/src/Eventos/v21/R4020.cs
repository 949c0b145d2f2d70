/*
 * Builds and returns a nested R-4020 event object from a DataSet. The object is filled from four
 * tables: table 0 is a single header row, table 1 holds payment groups keyed by natRend, table 2
 * holds payment details matched to each group by natRend, and table 3 holds process rows matched
 * to each detail by nro_lancto. The event header comes partly from that row and partly from the
 * ProcessosEntidade passed in. The method also writes the first day of the period into
 * processo.Data_Inicial as a side effect. Any failure is rethrown as a plain Exception tagged with
 * the class name.
 */
using System;
using System.Data;
using System.Linq;
using evt4020PagtoBeneficiarioPJ.v21;

namespace RenriRo.Eventos.v21
{
    public class R4020
    {
        /// <summary>
        /// dsDados must hold at least four tables, and table 0 must have at least one row. idEvento
        /// is only read here, even though it is passed by ref. processo is both read and written.
        /// </summary>
        public evt4020PagtoBeneficiarioPJ.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Only the first header row is used; any further rows in table 0 are ignored. An
                // empty table throws, and the catch below rewraps the error.
                DataRow dr = dsDados.Tables[0].Rows[0];
                // The copies keep the source row order, so the positions returned by IndexOf in
                // the loops below follow the order the rows had in the DataSet.
                DataTable dtPgto = dsDados.Tables[1].Copy();
                DataTable dtInfo = dsDados.Tables[2].Copy();
                DataTable dtProcRet = dsDados.Tables[3].Copy();
                
                evt4020PagtoBeneficiarioPJ.v21.Reinf reinf = new evt4020PagtoBeneficiarioPJ.v21.Reinf();

                ReinfEvtRetPJ evtRetPJ = new ReinfEvtRetPJ();
                evtRetPJ.id = idEvento;
                reinf.evtRetPJ = evtRetPJ;

                ReinfEvtRetPJIdeEvento ideEvento = new ReinfEvtRetPJIdeEvento();
                // indRetif is 1 only for Operacao 'I'; any other character, 'U' included, gives 2.
                ideEvento.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2);
                // The receipt number is read only for 'U', so an operation that is neither 'I' nor
                // 'U' gets indRetif 2 with no nrRecibo.
                if (processo.Operacao == 'U')
                    ideEvento.nrRecibo = dr["nrRecibo"].ToString();
                ideEvento.perApur = dr["perApur"].ToString();
                // perApur must have the year in characters 0-3 and the month in characters 5-6, as
                // in "YYYY-MM", which yields the first day of that month. A shorter string or
                // non-numeric parts throw.
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1) as DateTime?;
                // This throws when Ambiente_Reinf has no value.
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1u);//reinf no proprio sistema
                ideEvento.verProc = Reinf._verProc;
                evtRetPJ.ideEvento = ideEvento;

                ReinfEvtRetPJIdeContri ideContri = new ReinfEvtRetPJIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtRetPJ.ideContri = ideContri;

                ReinfEvtRetPJIdeEstab ideEstab = new ReinfEvtRetPJIdeEstab();
                ideEstab.tpInscEstab = Convert.ToByte(dr["tpInscEstab"]);
                ideEstab.nrInscEstab = dr["nrInscEstab"].ToString();
                evtRetPJ.ideEstab = ideEstab;

                ReinfEvtRetPJIdeEstabIdeBenef ideBenef = new ReinfEvtRetPJIdeEstabIdeBenef();
                // A DBNull cnpjBenef turns into an empty string through ToString, so the
                // beneficiary falls back to being named by nomeBenef.
                if (!string.IsNullOrEmpty(dr["cnpjBenef"].ToString()))
                    ideBenef.cnpjBenef = dr["cnpjBenef"].ToString();
                else
                    ideBenef.nmBenef = dr["nomeBenef"].ToString();
                // isenImun is set to the same fixed value for every beneficiary.
                ideBenef.isenImun = Convert.ToByte(1);
                ideEstab.ideBenef = ideBenef;

                // There is one idePgto per row of table 1, and each one is stored at that row's
                // position in the copied table.
                ReinfEvtRetPJIdeEstabIdeBenefIdePgto[] idePgto = new ReinfEvtRetPJIdeEstabIdeBenefIdePgto[dtPgto.Rows.Count];
                ideBenef.idePgto = idePgto;

                foreach (DataRow row in dtPgto.Rows)
                {
                    int index = dtPgto.Rows.IndexOf(row);
                    idePgto[index] = new ReinfEvtRetPJIdeEstabIdeBenefIdePgto();
                    idePgto[index].natRend = row["natRend"].ToString();
                    // observ stays unset when the note is null, empty or whitespace.
                    if (!string.IsNullOrWhiteSpace(row["observacoes"].ToString()))
                        idePgto[index].observ = row["observacoes"].ToString();

                    // The detail rows are those of table 2 with the same natRend. The value is put
                    // into the filter unquoted. CopyToDataTable throws when no row matches, and
                    // the catch then rewraps the error.
                    DataTable dv = dtInfo.Select("natRend = " + row["natRend"].ToString()).CopyToDataTable();
                    ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgto[] infoPgto = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgto[dv.Rows.Count];
                    idePgto[index].infoPgto = infoPgto;
                    foreach (DataRow dw in dv.Rows)
                    {
                        // index2 runs from 0 to the number of matched rows minus one, so it fills
                        // infoPgto exactly.
                        int index2 = dv.Rows.IndexOf(dw);
                        infoPgto[index2] = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgto();
                        infoPgto[index2].dtFG = Convert.ToDateTime(dw["dtFatoGerador"]);
                        infoPgto[index2].vlrBruto = dw["vlrBruto"].ToString();
                        // indJud is always "N" here.
                        infoPgto[index2].indJud = "N";
                        
                        ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoRetencoes retencoes = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoRetencoes();
                        infoPgto[index2].retencoes = retencoes;
                        // Each base/value pair is set only when the value is non-blank and
                        // non-zero; the base is copied as it is, without its own check. For
                        // example, a vlrIR of 0 leaves both vlrBaseIR and vlrIR unset, even if
                        // vlrBaseIR holds a number.
                        if (!string.IsNullOrWhiteSpace(dw["vlrIR"].ToString()) && Convert.ToDecimal(dw["vlrIR"]) != 0)
                        {
                            retencoes.vlrBaseIR = dw["vlrBaseIR"].ToString();
                            retencoes.vlrIR = dw["vlrIR"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(dw["vlrAgreg"].ToString()) && Convert.ToDecimal(dw["vlrAgreg"]) != 0)
                        {
                            retencoes.vlrBaseAgreg = dw["vlrBaseAgreg"].ToString();
                            retencoes.vlrAgreg = dw["vlrAgreg"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(dw["vlrCSLL"].ToString()) && Convert.ToDecimal(dw["vlrCSLL"]) != 0)
                        {
                            retencoes.vlrBaseCSLL = dw["vlrBaseCSLL"].ToString();
                            retencoes.vlrCSLL = dw["vlrCSLL"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(dw["vlrCofins"].ToString()) && Convert.ToDecimal(dw["vlrCofins"]) != 0)
                        {
                            retencoes.vlrBaseCofins = dw["vlrBaseCofins"].ToString();
                            retencoes.vlrCofins = dw["vlrCofins"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(dw["vlrPP"].ToString()) && Convert.ToDecimal(dw["vlrPP"]) != 0)
                        {
                            retencoes.vlrBasePP = dw["vlrBasePP"].ToString();
                            retencoes.vlrPP = dw["vlrPP"].ToString();
                        }

                        // Process rows are matched to this detail by nro_lancto. infoProcRet stays
                        // unset when nothing matches.
                        if (dtProcRet.Select("nro_lancto = " + dw["nro_lancto"].ToString()).Length > 0)
                        {
                            // The array length is the row count of the whole of table 3. Each
                            // matching row is written at its own position in that table, not
                            // packed from zero.
                            ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet[] infoProcRet = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet[dtProcRet.Rows.Count];
                            infoPgto[index2].infoProcRet = infoProcRet;

                            foreach (DataRow dq in dtProcRet.Select("nro_lancto = " + dw["nro_lancto"].ToString()))
                            {
                                int index3 = dtProcRet.Rows.IndexOf(dq);
                                infoProcRet[index3] = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet();
                                infoProcRet[index3].tpProcRet = Convert.ToByte(dq["tpProcRet"]);
                                infoProcRet[index3].nrProcRet = dq["nrProcRet"].ToString();
                                infoProcRet[index3].codSusp = dq["codSusp"].ToString();

                                // tipo_imposto picks the tax the suspension applies to: "3" for
                                // IR, "5" for CSLL, "6" for Cofins, "7" for PP. Any other code
                                // leaves all the suspended-value fields unset, but tpProcRet,
                                // nrProcRet and codSusp are still filled.
                                if (dq["tipo_imposto"].ToString() == "3")
                                {
                                    infoProcRet[index3].vlrBaseSuspIR = dq["valor_base"].ToString();
                                    infoProcRet[index3].vlrNIR = dq["valor_nao_a_pagar"].ToString();
                                }
                                else if (dq["tipo_imposto"].ToString() == "5")
                                {
                                    infoProcRet[index3].vlrBaseSuspCSLL = dq["valor_base"].ToString();
                                    infoProcRet[index3].vlrNCSLL = dq["valor_nao_a_pagar"].ToString();
                                }
                                else if (dq["tipo_imposto"].ToString() == "6")
                                {
                                    infoProcRet[index3].vlrBaseSuspCofins = dq["valor_base"].ToString();
                                    infoProcRet[index3].vlrNCofins = dq["valor_nao_a_pagar"].ToString();
                                }
                                else if (dq["tipo_imposto"].ToString() == "7")
                                {
                                    infoProcRet[index3].vlrBaseSuspPP = dq["valor_base"].ToString();
                                    infoProcRet[index3].vlrNPP = dq["valor_nao_a_pagar"].ToString();
                                }
                            }
                        }
                    }
                }

                return reinf;
            }
            catch (Exception ex)
            {
                // The original exception is not attached as an inner exception; only the tag and
                // the text from Global.errorMsg are kept.
                throw new Exception("[R4020.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
