/*
 * Builds the service-taker event object tree from a DataSet. Table 0 row 0 supplies the header and
 * totals, and table 1 supplies one invoice per row. Tables 2 and 3 supply lawsuit entries for the
 * principal and additional withholding. Column values are copied into nested Reinf objects, mostly
 * as strings, and optional amounts are left unset when they are blank or zero. As a side effect
 * the method writes the period start into processo.Data_Inicial. Any failure, including a missing
 * table or row, is rethrown as a new Exception prefixed with the class tag.
 */
using evtTomadorServicos.v21;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RenriRo.Eventos.v21
{
    public class R2010
    {
        /// <summary>
        /// The DataSet needs at least four tables and one row in table 0, otherwise the indexers
        /// throw and the catch below converts the error. idEvento is read into the event id.
        /// </summary>
        public evtTomadorServicos.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dadosMestre = dsDados.Tables[0].Rows[0];
                // The child tables are taken as copies, so the loops below read detached tables
                // rather than the caller's DataSet.
                var dtDemandantes = dsDados.Tables[1].Copy();
                var dtProcessos = dsDados.Tables[2].Copy();
                var dtSuspensoes = dsDados.Tables[3].Copy();

                var arq = new evtTomadorServicos.v21.Reinf();

                var inclusao = new ReinfEvtServTom();
                inclusao.id = idEvento;

                var ideEvento = new ReinfEvtServTomIdeEvento();
                // Operacao 'I' gives indRetif 1, and every other code, including 'U', gives 2.
                ideEvento.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2);
                // The receipt number is copied only when Operacao is 'U'.
                if (processo.Operacao == 'U')
                {
                    ideEvento.nrRecibo = dadosMestre["nrRecibo"].ToString();
                }
                ideEvento.perApur = dadosMestre["perApur"].ToString();
                // perApur is parsed by position: characters 0–3 are the year and characters 5–6
                // are the month, so a yyyy-MM value yields day 1 of that month. A shorter string
                // makes Substring throw, and a non-numeric part makes int.Parse throw.
                processo.Data_Inicial = new DateTime(int.Parse(dadosMestre["perApur"].ToString().Substring(0, 4))
                                                    , int.Parse(dadosMestre["perApur"].ToString().Substring(5, 2)), 1);
                // Ambiente_Reinf is nullable, and .Value throws when it holds no value.
                ideEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;
                inclusao.ideEvento = ideEvento;

                var ideContri = new ReinfEvtServTomIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                inclusao.ideContri = ideContri;

                var infoServtom = new ReinfEvtServTomInfoServTom();

                var ideEstabObra = new ReinfEvtServTomInfoServTomIdeEstabObra();
                // Convert.ToByte throws on DBNull or on values above 255, so these master columns
                // must be filled.
                ideEstabObra.tpInscEstab = Convert.ToByte(dadosMestre["tpInscEstab"]);
                ideEstabObra.nrInscEstab = dadosMestre["nrInscEstab"].ToString();
                ideEstabObra.indObra = Convert.ToByte(dadosMestre["indObra"]);

                var idePrestServ = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServ();
                idePrestServ.cnpjPrestador = dadosMestre["cnpjPrestador"].ToString();
                idePrestServ.vlrTotalBruto = dadosMestre["vlrTotalBruto"].ToString();
                idePrestServ.vlrTotalBaseRet = dadosMestre["vlrTotalBaseRet"].ToString();
                idePrestServ.vlrTotalRetPrinc = dadosMestre["vlrTotalRetPrinc"].ToString();
                // An optional total is set only when its column text is non-blank and its decimal
                // value is not zero. A DBNull column becomes an empty string through ToString, so
                // the && keeps Convert.ToDecimal from running on it. A value of 0 or 0.00 leaves
                // the field unset.
                if (!string.IsNullOrWhiteSpace(dadosMestre["vlrTotalRetAdic"].ToString()) && Convert.ToDecimal(dadosMestre["vlrTotalRetAdic"]) != decimal.Zero)
                {
                    idePrestServ.vlrTotalRetAdic = dadosMestre["vlrTotalRetAdic"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dadosMestre["vlrTotalNRetPrinc"].ToString()) && Convert.ToDecimal(dadosMestre["vlrTotalNRetPrinc"]) != decimal.Zero)
                {
                    idePrestServ.vlrTotalNRetPrinc = dadosMestre["vlrTotalNRetPrinc"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dadosMestre["vlrTotalNRetAdic"].ToString()) && Convert.ToDecimal(dadosMestre["vlrTotalNRetAdic"]) != decimal.Zero)
                {
                    idePrestServ.vlrTotalNRetAdic = dadosMestre["vlrTotalNRetAdic"].ToString();
                }
                idePrestServ.indCPRB = Convert.ToByte(dadosMestre["indCPRB"]);

                // With no invoice rows, nfs stays unset rather than becoming an empty array.
                if (dtDemandantes.Rows.Count > 0)
                {
                    var infoTpServlst = new List<ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs>();
                    // Each table-1 row becomes one nfs entry holding exactly one infoTpServ
                    // element. Three rows give three nfs entries of one element each, even when
                    // rows share serie and numDocto.
                    foreach (DataRow nfs in dtDemandantes.Rows)
                    {
                        var infoTpServ = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs();
                        infoTpServ.serie = nfs["serie"].ToString();
                        infoTpServ.numDocto = nfs["numDocto"].ToString();
                        // Convert.ToDateTime throws on DBNull, so dtEmissaoNF is required on every
                        // row.
                        infoTpServ.dtEmissaoNF = Convert.ToDateTime(nfs["dtEmissaoNF"]);
                        infoTpServ.vlrBruto = nfs["vlrBruto"].ToString();
                        // obs is free text, so it is only checked for blank, not for zero.
                        if (!string.IsNullOrWhiteSpace(nfs["obs"].ToString()))
                        {
                            infoTpServ.obs = nfs["obs"].ToString();
                        }
                        var infoTpServClasselst = new List<ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ>();
                        var infoTpServClasse = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ();
                        infoTpServClasse.tpServico = nfs["tpServico"].ToString();
                        infoTpServClasse.vlrBaseRet = nfs["vlrBaseRet"].ToString();
                        infoTpServClasse.vlrRetencao = nfs["vlrRetencao"].ToString();
                        // The per-invoice optional amounts follow the same blank-or-zero rule as
                        // the totals above.
                        if (!string.IsNullOrWhiteSpace(nfs["vlrRetSub"].ToString()) && Convert.ToDecimal(nfs["vlrRetSub"]) != decimal.Zero)
                        {
                            infoTpServClasse.vlrRetSub = nfs["vlrRetSub"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(nfs["vlrNRetPrinc"].ToString()) && Convert.ToDecimal(nfs["vlrNRetPrinc"]) != decimal.Zero)
                        {
                            infoTpServClasse.vlrNRetPrinc = nfs["vlrNRetPrinc"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(nfs["vlrServicos15"].ToString()) && Convert.ToDecimal(nfs["vlrServicos15"]) != decimal.Zero)
                        {
                            infoTpServClasse.vlrServicos15 = nfs["vlrServicos15"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(nfs["vlrServicos20"].ToString()) && Convert.ToDecimal(nfs["vlrServicos20"]) != decimal.Zero)
                        {
                            infoTpServClasse.vlrServicos20 = nfs["vlrServicos20"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(nfs["vlrServicos25"].ToString()) && Convert.ToDecimal(nfs["vlrServicos25"]) != decimal.Zero)
                        {
                            infoTpServClasse.vlrServicos25 = nfs["vlrServicos25"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(nfs["vlrAdicional"].ToString()) && Convert.ToDecimal(nfs["vlrAdicional"]) != decimal.Zero)
                        {
                            infoTpServClasse.vlrAdicional = nfs["vlrAdicional"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(nfs["vlrNRetAdic"].ToString()) && Convert.ToDecimal(nfs["vlrNRetAdic"]) != decimal.Zero)
                        {
                            infoTpServClasse.vlrNRetAdic = nfs["vlrNRetAdic"].ToString();
                        }
                        infoTpServClasselst.Add(infoTpServClasse);
                        // The one-element list becomes this invoice's array before the invoice is
                        // added to the list.
                        infoTpServ.infoTpServ = infoTpServClasselst.ToArray();
                        infoTpServlst.Add(infoTpServ);
                    }
                    idePrestServ.nfs = infoTpServlst.ToArray();
                }

                // Lawsuit entries for the principal withholding are only sent when the total
                // principal amount not retained is above zero; with a zero or blank total, rows in
                // this table are dropped.
                if (dtProcessos.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dadosMestre["vlrTotalNRetPrinc"].ToString()) && Convert.ToDecimal(dadosMestre["vlrTotalNRetPrinc"]) > decimal.Zero)
                {
                    var infoTpServlst = new List<ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr>();
                    foreach (DataRow infoProcRetPr in dtProcessos.Rows)
                    {
                        var infoTpServ = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr();
                        // tpProcRetPrinc must convert to a byte. codSuspPrinc is dropped when
                        // blank, while nrProcRetPrinc and valorPrinc are always copied as text.
                        infoTpServ.tpProcRetPrinc = Convert.ToByte(infoProcRetPr["tpProcRetPrinc"]);
                        infoTpServ.nrProcRetPrinc = infoProcRetPr["nrProcRetPrinc"].ToString();
                        if (!string.IsNullOrWhiteSpace(infoProcRetPr["codSuspPrinc"].ToString()))
                        {
                            infoTpServ.codSuspPrinc = infoProcRetPr["codSuspPrinc"].ToString();
                        }
                        infoTpServ.valorPrinc = infoProcRetPr["valorPrinc"].ToString();
                        infoTpServlst.Add(infoTpServ);
                    }
                    idePrestServ.infoProcRetPr = infoTpServlst.ToArray();
                }

                // Lawsuit entries for the additional withholding follow the same rule, keyed on a
                // positive vlrTotalNRetAdic.
                if (dtSuspensoes.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dadosMestre["vlrTotalNRetAdic"].ToString()) && Convert.ToDecimal(dadosMestre["vlrTotalNRetAdic"]) > decimal.Zero)
                {
                    var infoTpServlst = new List<ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd>();
                    foreach (DataRow infoProcRetAd in dtSuspensoes.Rows)
                    {
                        var infoTpServ = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd();
                        // Same layout as the principal entries: the type must fit a byte, a blank
                        // suspension code is omitted, and the number and value are copied as text.
                        infoTpServ.tpProcRetAdic = Convert.ToByte(infoProcRetAd["tpProcRetAdic"]);
                        infoTpServ.nrProcRetAdic = infoProcRetAd["nrProcRetAdic"].ToString();
                        if (!string.IsNullOrWhiteSpace(infoProcRetAd["codSuspAdic"].ToString()))
                        {
                            infoTpServ.codSuspAdic = infoProcRetAd["codSuspAdic"].ToString();
                        }
                        infoTpServ.valorAdic = infoProcRetAd["valorAdic"].ToString();
                        infoTpServlst.Add(infoTpServ);
                    }
                    idePrestServ.infoProcRetAd = infoTpServlst.ToArray();
                }

                // Child objects are linked bottom-up. Only references are stored, so the order of
                // filling does not change the result as long as every link is made before the
                // return.
                ideEstabObra.idePrestServ = idePrestServ;

                infoServtom.ideEstabObra = ideEstabObra;
                inclusao.infoServTom = infoServtom;

                arq.evtServTom = inclusao;

                return arq;
            }
            catch (Exception ex) { throw new Exception("[R2010.MontaArquivo] " + Global.errorMsg(ex)); }
        }
    }
}
