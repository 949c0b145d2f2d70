/*
 * Builds a Reinf 4020 event tree (evtRetPJ) from a DataSet whose first four tables are, in order,
 * one header row, the idePgto rows, the infoPgto rows and the infoProcRet rows. Gerar fills the
 * fixed header groups from the header row and from processo. It then nests the detail rows by key:
 * infoPgto rows are picked by natRend for each idePgto row, and infoProcRet rows are picked by
 * nro_lancto for each infoPgto row. As a side effect it writes the period start into
 * processo.Data_Inicial. Any failure is rethrown as a plain Exception tagged with the class name.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Schema;
using System.Dynamic;
using evt4020PagtoBeneficiarioPJ.v2_01_02;

namespace RenriRo.Eventos.v2_01_02
{
    public class R4020
    {
        /// <summary>
        /// Needs tables 0 to 3 in dsDados and at least one row in table 0, or the indexing throws
        /// and the catch rewraps it. idEvento is only read, to become the event id.
        /// </summary>
        public evt4020PagtoBeneficiarioPJ.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                //Cabeçalho (1-1)
                DataRow dr = dsDados.Tables[0].Rows[0];
                // Copy duplicates each detail table, so the Select filters below run on copies and
                // dsDados is left untouched.
                DataTable dtIdePgto = dsDados.Tables[1].Copy();
                DataTable dtIdePgtoInfoPgto = dsDados.Tables[2].Copy();
                DataTable dtIdePgtoInfoProcRet = dsDados.Tables[3].Copy();

                evt4020PagtoBeneficiarioPJ.v2_01_02.Reinf root = new evt4020PagtoBeneficiarioPJ.v2_01_02.Reinf();

                #region evtRetPJ
                ReinfEvtRetPJ ReinfEvtRetPJ = new ReinfEvtRetPJ();

                ReinfEvtRetPJ.id = idEvento;
                root.evtRetPJ = ReinfEvtRetPJ;

                #region evtRetPJ/ideEvento
                ReinfEvtRetPJIdeEvento ReinfEvtRetPJIdeEventoType = new ReinfEvtRetPJIdeEvento();

                // Any Operacao other than 'I' yields 2. Only 'U' also sets the receipt number, so
                // any other non-'I' code produces a 2 with no nrRecibo.
                ReinfEvtRetPJIdeEventoType.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2); //1 - Original; 2 - Retificadora
                if (processo.Operacao == 'U') ReinfEvtRetPJIdeEventoType.nrRecibo = dr["nrRecibo"].ToString();
                // perApur is sent as text and also parsed into Data_Inicial: characters 0-3 give
                // the year and characters 5-6 the month, with the day fixed at 1. A value shorter
                // than seven characters or with non-digits there makes Substring or int.Parse
                // throw.
                ReinfEvtRetPJIdeEventoType.perApur = dr["perApur"].ToString();

                //auxiliar do balcão virtual
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1);
                
                ReinfEvtRetPJIdeEventoType.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value); //1 - Produção; 2 - Produção restrita
                ReinfEvtRetPJIdeEventoType.procEmi = Convert.ToByte("1"); //1 – Aplicativo do Contribuinte
                ReinfEvtRetPJIdeEventoType.verProc = Reinf._verProc;
                ReinfEvtRetPJ.ideEvento = ReinfEvtRetPJIdeEventoType;
                #endregion

                #region evtRetPJ/ideContri
                ReinfEvtRetPJIdeContri ReinfEvtRetPJIdeContriType = new ReinfEvtRetPJIdeContri();

                // The contributor comes from processo, while the establishment below comes from
                // the header row.
                ReinfEvtRetPJIdeContriType.tpInsc = processo.Contribuinte_Tp_Insc;
                ReinfEvtRetPJIdeContriType.nrInsc = processo.Contribuinte_Nro_Insc;
                ReinfEvtRetPJ.ideContri = ReinfEvtRetPJIdeContriType;
                #endregion

                #region evtRetPJ/ideEstab  (1-1)
                ReinfEvtRetPJIdeEstab ReinfEvtRetPJIdeEstabType = new ReinfEvtRetPJIdeEstab();

                // Convert.ToByte on the raw field accepts a number or numeric text. DBNull throws
                // InvalidCastException, and a value above 255 throws OverflowException.
                ReinfEvtRetPJIdeEstabType.tpInscEstab = Convert.ToByte(dr["tpInscEstab"]);
                ReinfEvtRetPJIdeEstabType.nrInscEstab = dr["nrInscEstab"].ToString();
                ReinfEvtRetPJ.ideEstab = ReinfEvtRetPJIdeEstabType;
                #endregion

                #region evtRetPJ/ideEstab/ideBenef (1-1)
                ReinfEvtRetPJIdeEstabIdeBenef ReinfEvtRetPJIdeEstabIdeBenefType = new ReinfEvtRetPJIdeEstabIdeBenef();

                // A non-empty cnpjBenef takes precedence. Only when it is empty, including DBNull,
                // whose ToString is empty, is the beneficiary given by name, with special
                // characters stripped.
                if (!string.IsNullOrEmpty(dr["cnpjBenef"].ToString()))
                    ReinfEvtRetPJIdeEstabIdeBenefType.cnpjBenef = dr["cnpjBenef"].ToString();
                else
                    ReinfEvtRetPJIdeEstabIdeBenefType.nmBenef = BaseUtility.RetiraTodosCaracteresEspeciais(dr["nomeBenef"].ToString());

                ReinfEvtRetPJIdeEstabIdeBenefType.isenImun = Convert.ToByte(1);
                ReinfEvtRetPJIdeEstabType.ideBenef = ReinfEvtRetPJIdeEstabIdeBenefType;
                #endregion

                #region 4020/evtRetPJ/ideEstab/ideBenef/idePgto (1-n)

                //Monta a estrutura "idePgto"

                ReinfEvtRetPJIdeEstabIdeBenefIdePgto[] IdePgtoList = new ReinfEvtRetPJIdeEstabIdeBenefIdePgto[dtIdePgto.Rows.Count];
                ReinfEvtRetPJIdeEstabIdeBenefIdePgto IdePgtoType;
                // The array is attached before it is filled, so the loop writes into the very
                // instance the tree already holds, one slot per idePgto row.
                ReinfEvtRetPJIdeEstabIdeBenefType.idePgto = IdePgtoList;

                foreach (DataRow row in dtIdePgto.Rows)
                {
                    // IndexOf gives the row's position in dtIdePgto, so the slot order follows
                    // table order: the third row fills IdePgtoList[2].
                    int nIndex = dtIdePgto.Rows.IndexOf(row);

                    IdePgtoType = new ReinfEvtRetPJIdeEstabIdeBenefIdePgto
                    {
                        natRend = row["natRend"].ToString(),
                    };
                    IdePgtoList[nIndex] = IdePgtoType;
                    // observ stays unset when observacoes is blank or DBNull.
                    if (!string.IsNullOrWhiteSpace(row["observacoes"].ToString()))
                        IdePgtoType.observ = row["observacoes"].ToString();


                    #region 4020/evtRetPJ/ideEstab/ideBenef/idePgto/infoPgto
                    // natRend is concatenated unquoted into the filter text. CopyToDataTable
                    // throws InvalidOperationException when no infoPgto row matches, so every
                    // idePgto row needs at least one infoPgto row with the same natRend.
                    DataTable dtIdePgtoInfoPgto2 = dtIdePgtoInfoPgto.Select("natRend = " + row["natRend"].ToString()).CopyToDataTable();

                    //Monta a estrutura "infoPgto" (ideBenef/idePgto[nIndex]/infoPgto)

                    ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgto[] InfoPgtoList = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgto[dtIdePgtoInfoPgto2.Rows.Count];
                    ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgto InfoPgtoType;

                    // IdePgtoList[nIndex] is the same object as IdePgtoType, so this attaches the
                    // payment array to the current idePgto.
                    IdePgtoList[nIndex].infoPgto = InfoPgtoList;

                    foreach (DataRow row2 in dtIdePgtoInfoPgto2.Rows)
                    {
                        // nIndex2 is the position in the filtered copy, so it runs from 0 to n-1
                        // and fills InfoPgtoList with no gaps.
                        int nIndex2 = dtIdePgtoInfoPgto2.Rows.IndexOf(row2);

                        // Amounts pass through as their ToString text, not reformatted. indJud is
                        // fixed to "N" for every payment.
                        InfoPgtoType = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgto
                        {
                            dtFG = Convert.ToDateTime(row2["dtFatoGerador"]),
                            vlrBruto = row2["vlrBruto"].ToString(),
                            indJud = "N",
                        };
                        InfoPgtoList[nIndex2] = InfoPgtoType;

                        #region 4020/evtRetPJ/ideEstab/ideBenef/idePgto/infoPgto/retencoes
                        // retencoes is always attached, even when every tax below is zero, in
                        // which case it carries no values.
                        ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoRetencoes RetencoesType = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoRetencoes();
                        InfoPgtoType.retencoes = RetencoesType;

                        // Each tax pair is written only when its amount is non-blank and non-zero.
                        // For example, vlrIR 0 leaves both vlrBaseIR and vlrIR unset, while vlrIR
                        // 150 with a base of 1000 sets both. The base itself is copied without its
                        // own check.
                        if (!string.IsNullOrWhiteSpace(row2["vlrIR"].ToString()) && Convert.ToDecimal(row2["vlrIR"]) != 0)
                        {
                            RetencoesType.vlrBaseIR = row2["vlrBaseIR"].ToString();
                            RetencoesType.vlrIR = row2["vlrIR"].ToString();
                        }

                        // The aggregated pair follows the same non-blank, non-zero rule, and so do
                        // CSLL, Cofins and PP below.
                        if (!string.IsNullOrWhiteSpace(row2["vlrAgreg"].ToString()) && Convert.ToDecimal(row2["vlrAgreg"]) != 0)
                        {
                            RetencoesType.vlrBaseAgreg = row2["vlrBaseAgreg"].ToString();
                            RetencoesType.vlrAgreg = row2["vlrAgreg"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(row2["vlrCSLL"].ToString()) && Convert.ToDecimal(row2["vlrCSLL"]) != 0)
                        {
                            RetencoesType.vlrBaseCSLL = row2["vlrBaseCSLL"].ToString();
                            RetencoesType.vlrCSLL = row2["vlrCSLL"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(row2["vlrCofins"].ToString()) && Convert.ToDecimal(row2["vlrCofins"]) != 0)
                        {
                            RetencoesType.vlrBaseCofins = row2["vlrBaseCofins"].ToString();
                            RetencoesType.vlrCofins = row2["vlrCofins"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(row2["vlrPP"].ToString()) && Convert.ToDecimal(row2["vlrPP"]) != 0)
                        {
                            RetencoesType.vlrBasePP = row2["vlrBasePP"].ToString();
                            RetencoesType.vlrPP = row2["vlrPP"].ToString();
                        }
                        #endregion

                        #region 4020/evtRetPJ/ideEstab/ideBenef/idePgto/infoPgto/infoProcRet
                        // infoProcRet is added only when some process row shares this payment's
                        // nro_lancto. With no match the element stays null.
                        if (dtIdePgtoInfoProcRet.Select("nro_lancto = " + row2["nro_lancto"].ToString()).Length > 0)
                        {
                            //Monta a estrutura "InfoProcRet" (ideBenef/idePgto[nIndex]/infoPgto/infoProcRet
                            ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet[] InfoProcRetList = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet[dtIdePgtoInfoProcRet.Rows.Count];
                            // The array above is sized from the whole process table, and each
                            // matching row is stored at its position in that full table. For
                            // example, with 4 process rows and one match at row 2, the array has 4
                            // slots and slot 2 is set.
                            ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet InfoProcRetType;

                            //Acrescenta o elemento "infoProcRet" à estrutura "infoProcRet" (ideBenef/idePgto[nIndex]/infoProcRet)
                            InfoPgtoType.infoProcRet = InfoProcRetList;

                            // The same nro_lancto filter runs again, here to enumerate the
                            // matching rows.
                            foreach (DataRow row3 in dtIdePgtoInfoProcRet.Select("nro_lancto = " + row2["nro_lancto"].ToString()))
                            {
                                // nIndex3 is the position in the full dtIdePgtoInfoProcRet, not in
                                // the filtered result.
                                int nIndex3 = dtIdePgtoInfoProcRet.Rows.IndexOf(row3);

                                InfoProcRetType = new ReinfEvtRetPJIdeEstabIdeBenefIdePgtoInfoPgtoInfoProcRet
                                {
                                    tpProcRet = Convert.ToByte(row3["tpProcRet"]), //Tipo de Processo Administrativo / Judicial: 1 – Administrativo, 2 – Judicial
                                    nrProcRet = Convert.ToString(row3["nrProcRet"]), //Número do Processo Administrativo / Judicial ao qual a informação está vinculada
                                    codSusp = Convert.ToString(row3["codSusp"]), //Código de suspensão da exigibilidade do imposto retido
                                };
                                InfoProcRetList[nIndex3] = InfoProcRetType;

                                // tipo_imposto chooses which pair receives valor_base and
                                // valor_nao_a_pagar: "3" for IR, "5" for CSLL, "6" for Cofins, "7"
                                // for PP. Any other code leaves every suspended amount unset and
                                // keeps only the process fields.
                                if (row3["tipo_imposto"].ToString() == "3") {
                                    InfoProcRetType.vlrBaseSuspIR = row3["valor_base"].ToString();
                                    InfoProcRetType.vlrNIR = row3["valor_nao_a_pagar"].ToString(); }
                                else if (row3["tipo_imposto"].ToString() == "5") {
                                    InfoProcRetType.vlrBaseSuspCSLL = row3["valor_base"].ToString();
                                    InfoProcRetType.vlrNCSLL = row3["valor_nao_a_pagar"].ToString(); }
                                else if (row3["tipo_imposto"].ToString() == "6") {
                                    InfoProcRetType.vlrBaseSuspCofins = row3["valor_base"].ToString();
                                    InfoProcRetType.vlrNCofins = row3["valor_nao_a_pagar"].ToString(); }
                                else if (row3["tipo_imposto"].ToString() == "7") {
                                    InfoProcRetType.vlrBaseSuspPP = row3["valor_base"].ToString();
                                    InfoProcRetType.vlrNPP = row3["valor_nao_a_pagar"].ToString(); }
                            }
                        }
                        #endregion

                    }
                    #endregion

                }
                #endregion

                #endregion

                return root;
            }
            catch (Exception ex)
            {
                // Any failure is replaced by a new Exception holding the tag and the
                // Global.errorMsg text. The original is not passed as an inner exception, so its
                // stack trace is not attached.
                throw new Exception("[R4020.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
