/*
 * Builds a Reinf 4040 event tree (evtBenefNId) from a DataSet holding one header row in table 0,
 * one row per ideNat in table 1 and the infoProcRet rows in table 2. Gerar fills the header groups
 * from the header row and from processo. It then turns each ideNat row into exactly one infoPgto
 * and attaches the process rows whose nro_lancto matches that row. It also sets
 * processo.Data_Inicial from perApur and rewraps any failure with the class tag.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Schema;
using System.Dynamic;
using evt4040PagtoBenefNaoIdentificado.v2_01_02;

namespace RenriRo.Eventos.v2_01_02
{
    public class R4040
    {
        /// <summary>
        /// Reads tables 0 to 2 and needs row 0 of table 0. idEvento is only read.
        /// </summary>
        public evt4040PagtoBenefNaoIdentificado.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                //Cabeçalho (1-1)
                DataRow dr = dsDados.Tables[0].Rows[0];
                DataTable dtIdeNat = dsDados.Tables[1].Copy();
                DataTable dtInfoProcRet = dsDados.Tables[2].Copy();

                evt4040PagtoBenefNaoIdentificado.v2_01_02.Reinf root = new evt4040PagtoBenefNaoIdentificado.v2_01_02.Reinf();

                #region evtBenefNId
                ReinfEvtBenefNId ReinfEvtBenefNid = new ReinfEvtBenefNId();

                ReinfEvtBenefNid.id = idEvento;
                root.evtBenefNId = ReinfEvtBenefNid;

                #region evtBenefNId/ideEvento (1-1)
                ReinfEvtBenefNIdIdeEvento ReinfEvtBenefNIdIdeEventoType = new ReinfEvtBenefNIdIdeEvento();

                // 'I' yields 1 and every other Operacao yields 2. nrRecibo is added only for 'U'.
                ReinfEvtBenefNIdIdeEventoType.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2); //1 - Original; 2 - Retificadora
                if (processo.Operacao == 'U') ReinfEvtBenefNIdIdeEventoType.nrRecibo = dr["nrRecibo"].ToString();

                // Data_Inicial is parsed from perApur: characters 0-3 give the year and characters
                // 5-6 the month, with the day fixed at 1. A shorter or non-numeric value throws.
                ReinfEvtBenefNIdIdeEventoType.perApur = dr["perApur"].ToString();
                //auxiliar do balcão virtual
                processo.Data_Inicial = new DateTime(int.Parse(dr["perApur"].ToString().Substring(0, 4)), int.Parse(dr["perApur"].ToString().Substring(5, 2)), 1);

                ReinfEvtBenefNIdIdeEventoType.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value); //1 - Produção; 2 - Produção restrita
                ReinfEvtBenefNIdIdeEventoType.procEmi = Convert.ToByte("1"); //1 – Aplicativo do Contribuinte
                ReinfEvtBenefNIdIdeEventoType.verProc = Reinf._verProc;
                ReinfEvtBenefNid.ideEvento = ReinfEvtBenefNIdIdeEventoType;
                #endregion

                #region evtBenefNId/ideContri (1-1)
                ReinfEvtBenefNIdIdeContri ReinfEvtBenefNIdIdeContriType = new ReinfEvtBenefNIdIdeContri();
                ReinfEvtBenefNIdIdeContriType.tpInsc = processo.Contribuinte_Tp_Insc;
                ReinfEvtBenefNIdIdeContriType.nrInsc = processo.Contribuinte_Nro_Insc;

                ReinfEvtBenefNid.ideContri = ReinfEvtBenefNIdIdeContriType;
                #endregion

                #region 4040/evtBenefNId/ideEstab (1-1)
                ReinfEvtBenefNIdIdeEstab ReinfEvtBenefNIdIdeEstabType = new ReinfEvtBenefNIdIdeEstab();

                ReinfEvtBenefNIdIdeEstabType.tpInscEstab = Convert.ToByte(dr["tpInscEstab"]); // 1 - CNPJ; 2 - CPF
                ReinfEvtBenefNIdIdeEstabType.nrInscEstab = dr["nrInscEstab"].ToString();
                ReinfEvtBenefNid.ideEstab = ReinfEvtBenefNIdIdeEstabType;
                #endregion

                #region 4040/evtBenefNId/ideEstab/ideNat (1-n)

                //Monta a estrutura "ideNat"

                ReinfEvtBenefNIdIdeEstabIdeNat[] IdeNatList = new ReinfEvtBenefNIdIdeEstabIdeNat[dtIdeNat.Rows.Count];
                ReinfEvtBenefNIdIdeEstabIdeNat IdeNatType;
                ReinfEvtBenefNIdIdeEstabType.ideNat = IdeNatList;

                foreach (DataRow row in dtIdeNat.Rows)
                {
                    // The slot follows the row's position in dtIdeNat.
                    int nIndex = dtIdeNat.Rows.IndexOf(row);

                    IdeNatType = new ReinfEvtBenefNIdIdeEstabIdeNat
                    {
                        natRend = row["natRend"].ToString(),
                    };

                    //Monta a estrutura "infoPgto" (ideEstab/ideNat[nIndex]/infoPgto)

                    ReinfEvtBenefNIdIdeEstabIdeNatInfoPgto[] InfoPgtoList = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgto[1];
                    // Each ideNat gets a one-element infoPgto array whose payment data comes from
                    // the ideNat row itself, not from a separate table.
                    ReinfEvtBenefNIdIdeEstabIdeNatInfoPgto InfoPgtoType = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgto();

                    IdeNatType.infoPgto = InfoPgtoList;

                    InfoPgtoType.dtFG = Convert.ToDateTime(row["dtFG"]);
                    // vlrLiq, vlrBaseIR and vlrIR are copied as text with no blank or zero check.
                    // Only descr is skipped when blank.
                    InfoPgtoType.vlrLiq = row["vlrLiq"].ToString();
                    InfoPgtoType.vlrBaseIR = row["vlrBaseIR"].ToString();
                    InfoPgtoType.vlrIR = row["vlrIR"].ToString();
                    if (!string.IsNullOrWhiteSpace(row["descr"].ToString()))
                        InfoPgtoType.descr = row["descr"].ToString();

                    InfoPgtoList[0] = InfoPgtoType;

                    #region 4040/evtBenefNId/ideEstab/ideNat[nIndex]/infoPgto/infoProcRet
                    // Process rows are tied to the payment by nro_lancto, inserted unquoted into
                    // the filter. With no match, infoProcRet stays null.
                    if (dtInfoProcRet.Select("nro_lancto = " + row["nro_lancto"].ToString()).Length > 0)
                    {
                        //Monta a estrutura "InfoProcRet" (ideEstab/ideNat[nIndex]/infoPgto/infoProcRet
                        ReinfEvtBenefNIdIdeEstabIdeNatInfoPgtoInfoProcRet[] InfoProcRetList = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgtoInfoProcRet[dtInfoProcRet.Rows.Count];
                        // The array above is sized from the whole process table and is filled at
                        // each row's full-table position, nIndex2 below.
                        ReinfEvtBenefNIdIdeEstabIdeNatInfoPgtoInfoProcRet InfoProcRetType;

                        //Acrescenta o elemento "infoProcRet" à estrutura "infoProcRet" (ideEstab/ideNat[nIndex]/infoProcRet)
                        InfoPgtoList[0].infoProcRet = InfoProcRetList;

                        foreach (DataRow row2 in dtInfoProcRet.Select("nro_lancto = " + row["nro_lancto"].ToString()))
                        {
                            int nIndex2 = dtInfoProcRet.Rows.IndexOf(row2);

                            InfoProcRetType = new ReinfEvtBenefNIdIdeEstabIdeNatInfoPgtoInfoProcRet();
                            InfoProcRetType.tpProcRet = Convert.ToByte(row2["tpProcRet"]); //Tipo de Processo Administrativo / Judicial: 1 – Administrativo, 2 – Judicial
                            InfoProcRetType.nrProcRet = Convert.ToString(row2["nrProcRet"]); //Número do Processo Administrativo / Judicial ao qual a informação está vinculada
                            InfoProcRetType.codSusp = Convert.ToString(row2["codSusp"]); //Código de suspensão da exigibilidade do imposto retido

                            // Only IR suspension is filled in this event. Its base and non-payable
                            // amount are set only when valor_nao_a_pagar is non-blank and
                            // non-zero, so 0 leaves both unset while the process fields are still
                            // sent.
                            if (!string.IsNullOrWhiteSpace(row2["valor_nao_a_pagar"].ToString()) && Convert.ToDecimal(row2["valor_nao_a_pagar"]) != 0)
                            {
                                InfoProcRetType.vlrBaseSuspIR = row2["valor_base"].ToString();
                                InfoProcRetType.vlrNIR = row2["valor_nao_a_pagar"].ToString();
                            }

                            InfoProcRetList[nIndex2] = InfoProcRetType;
                        }
                    }
                    #endregion

                    // The ideNat is stored only after its infoPgto and any infoProcRet are
                    // complete.
                    IdeNatList[nIndex] = IdeNatType;
                }
                #endregion

                #endregion

                return root;
            }
            catch (Exception ex)
            {
                // Rewraps any failure with the class tag and Global.errorMsg text, without keeping
                // the original as an inner exception.
                throw new Exception("[R4040.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
