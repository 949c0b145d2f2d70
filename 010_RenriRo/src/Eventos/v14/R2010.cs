/*
 * Builds the service-taker event object tree for one establishment and one provider from a
 * four-table DataSet. Row 0 of table 0 gives the header and the provider totals, table 1 the
 * invoices, and tables 2 and 3 the process rows for the principal and additional not-withheld
 * amounts. All four tables must exist. Optional amounts are omitted when blank or zero, and each
 * process array is attached only when its matching header total is positive. As a side effect
 * processo.Data_Inicial is set to the first day of perApur's month, and any failure is rethrown
 * tagged with the class name.
 */
using System;
using System.Data;

namespace RenriRo.Eventos.v14
{
    /// <summary>
    /// Keeps no fields between calls.
    /// </summary>
    public class R2010
    {

        /// <summary>
        /// Gera XML do evento R2010 de 07/2022
        /// </summary>
        /// <returns></returns>
        public evtTomadorServicos.v14.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Only row 0 is used, so any further rows are ignored; an empty first table throws
                // here.
                DataRow dataRow = dsDados.Tables[0].Rows[0];
                // Tables 1 to 3 are read by index and copied. If the DataSet has fewer than four
                // tables, the indexer throws before any object is built.
                DataTable dtNotasFiscais = dsDados.Tables[1].Copy();
                DataTable dtProcsJudComAdiDet = dsDados.Tables[2].Copy();
                DataTable dtProcsAdm = dsDados.Tables[3].Copy();


                evtTomadorServicos.v14.Reinf r2010 = new evtTomadorServicos.v14.Reinf();

                evtTomadorServicos.v14.ReinfEvtServTom evtServTom = new evtTomadorServicos.v14.ReinfEvtServTom();
                evtServTom.id = idEvento;

                evtTomadorServicos.v14.ReinfEvtServTomIdeEvento ideEvento = new evtTomadorServicos.v14.ReinfEvtServTomIdeEvento();
                // indRetif is 1 only for 'I' and 2 for every other Operacao. nrRecibo is filled
                // only for 'U', so any other value gives 2 with no receipt.
                ideEvento.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2);
                if (processo.Operacao == 'U')
                {
                    ideEvento.nrRecibo = dataRow["nrRecibo"].ToString();
                }
                ideEvento.perApur = dataRow["perApur"].ToString();


                // Uses the same year and month slicing as the other events: characters 0–3 and 5–6
                // of perApur, with day 1; a perApur shorter than 7 characters throws.
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);

                ideEvento.tpAmb = (uint)processo.Ambiente_Reinf.Value;
                ideEvento.procEmi = Convert.ToByte(1);// Aplicativo do Contribuinte
                ideEvento.verProc = Reinf._verProc;
                evtServTom.ideEvento = ideEvento;

                evtTomadorServicos.v14.ReinfEvtServTomIdeContri ideContri = new evtTomadorServicos.v14.ReinfEvtServTomIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtServTom.ideContri = ideContri;

                evtTomadorServicos.v14.ReinfEvtServTomInfoServTom infoServTom = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTom();

                evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObra ideEstabObra = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObra();
                // tpInscEstab and indObra go through Convert.ToByte, which throws on DBNull or on
                // values above 255.
                ideEstabObra.tpInscEstab = Convert.ToByte(dataRow["tpInscEstab"]);
                ideEstabObra.nrInscEstab = dataRow["nrInscEstab"].ToString();
                ideEstabObra.indObra = Convert.ToByte(dataRow["indObra"]);


                evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServ idePrestServ = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServ();
                idePrestServ.cnpjPrestador = dataRow["cnpjPrestador"].ToString();
                // The mandatory totals are copied as the text their column value's ToString gives,
                // with no formatting or rounding here.
                idePrestServ.vlrTotalBruto = dataRow["vlrTotalBruto"].ToString();
                idePrestServ.vlrTotalBaseRet = dataRow["vlrTotalBaseRet"].ToString();
                idePrestServ.vlrTotalRetPrinc = dataRow["vlrTotalRetPrinc"].ToString();
                // Each optional total is skipped when its text is blank or when it converts to
                // zero. DBNull gives an empty string, which short-circuits before
                // Convert.ToDecimal, and non-numeric text throws. For example, 0 is left out and
                // 125 is sent as its text.
                if (!string.IsNullOrWhiteSpace(dataRow["vlrTotalRetAdic"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalRetAdic"])!=0)
                {
                    idePrestServ.vlrTotalRetAdic = dataRow["vlrTotalRetAdic"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dataRow["vlrTotalNRetPrinc"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalNRetPrinc"]) != 0)
                {
                    idePrestServ.vlrTotalNRetPrinc = dataRow["vlrTotalNRetPrinc"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dataRow["vlrTotalNRetAdic"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalNRetAdic"]) != 0)
                {
                    idePrestServ.vlrTotalNRetAdic = dataRow["vlrTotalNRetAdic"].ToString();
                }
                // indCPRB is mandatory and is converted like the other byte fields.
                idePrestServ.indCPRB = Convert.ToByte(dataRow["indCPRB"]);

                // With no invoice rows, nfs stays unset.
                if (dtNotasFiscais.Rows.Count > 0)
                {
                    evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs[] nfs = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs[dtNotasFiscais.Rows.Count];
                    // Each row's IndexOf position picks its array slot, which keeps the table
                    // order.
                    foreach (DataRow rowNfs in dtNotasFiscais.Rows)
                    {
                        nfs[dtNotasFiscais.Rows.IndexOf(rowNfs)] = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs();
                        nfs[dtNotasFiscais.Rows.IndexOf(rowNfs)].serie = rowNfs["serie"].ToString();
                        nfs[dtNotasFiscais.Rows.IndexOf(rowNfs)].numDocto = rowNfs["numDocto"].ToString();
                        // Convert.ToDateTime reads string input with the current culture and
                        // throws on DBNull instead of giving a default.
                        nfs[dtNotasFiscais.Rows.IndexOf(rowNfs)].dtEmissaoNF = Convert.ToDateTime(rowNfs["dtEmissaoNF"]);
                        nfs[dtNotasFiscais.Rows.IndexOf(rowNfs)].vlrBruto = rowNfs["vlrBruto"].ToString();
                        if (!string.IsNullOrWhiteSpace(rowNfs["obs"].ToString()))
                        {
                            nfs[dtNotasFiscais.Rows.IndexOf(rowNfs)].obs = rowNfs["obs"].ToString();
                        }

                        // The service-type fields sit on the invoice row itself, so each invoice
                        // row yields one nfs entry with exactly one infoTpServ.
                        evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ[] infoTpServ = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ[1];
                        infoTpServ[0] = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ();
                        infoTpServ[0].tpServico = rowNfs["tpServico"].ToString();
                        infoTpServ[0].vlrBaseRet = rowNfs["vlrBaseRet"].ToString();
                        infoTpServ[0].vlrRetencao = rowNfs["vlrRetencao"].ToString();
                        // The optional per-type amounts follow the same blank-or-zero omission as
                        // the provider totals.
                        if (!string.IsNullOrWhiteSpace(rowNfs["vlrRetSub"].ToString()) && Convert.ToDecimal(rowNfs["vlrRetSub"]) != 0)
                        {
                            infoTpServ[0].vlrRetSub = rowNfs["vlrRetSub"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(rowNfs["vlrNRetPrinc"].ToString()) && Convert.ToDecimal(rowNfs["vlrNRetPrinc"]) != 0)
                        {
                            infoTpServ[0].vlrNRetPrinc = rowNfs["vlrNRetPrinc"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(rowNfs["vlrServicos15"].ToString()) && Convert.ToDecimal(rowNfs["vlrServicos15"]) != 0)
                        {
                            infoTpServ[0].vlrServicos15 = rowNfs["vlrServicos15"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(rowNfs["vlrServicos20"].ToString()) && Convert.ToDecimal(rowNfs["vlrServicos20"]) != 0)
                        {
                            infoTpServ[0].vlrServicos20 = rowNfs["vlrServicos20"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(rowNfs["vlrServicos25"].ToString()) && Convert.ToDecimal(rowNfs["vlrServicos25"]) != 0)
                        {
                            infoTpServ[0].vlrServicos25 = rowNfs["vlrServicos25"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(rowNfs["vlrAdicional"].ToString()) && Convert.ToDecimal(rowNfs["vlrAdicional"]) != 0)
                        {
                            infoTpServ[0].vlrAdicional = rowNfs["vlrAdicional"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(rowNfs["vlrNRetAdic"].ToString()) && Convert.ToDecimal(rowNfs["vlrNRetAdic"]) != 0)
                        {
                            infoTpServ[0].vlrNRetAdic = rowNfs["vlrNRetAdic"].ToString();
                        }
                        nfs[dtNotasFiscais.Rows.IndexOf(rowNfs)].infoTpServ = infoTpServ;
                    }
                    idePrestServ.nfs = nfs;
                }

                // Judicial process rows are sent only when the main not-withheld total is positive;
                // with a zero or blank total they are dropped even if present.
                if (dtProcsJudComAdiDet.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dataRow["vlrTotalNRetPrinc"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalNRetPrinc"]) > 0)
                {
                    // This block is reached only for a positive total. A negative
                    // vlrTotalNRetPrinc, which the != 0 check above would still send, also skips
                    // this block.
                    evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr[] InfoProcRetPr = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr[dtProcsJudComAdiDet.Rows.Count];
                    foreach (DataRow rowInfoProcRetPr in dtProcsJudComAdiDet.Rows)
                    {
                        InfoProcRetPr[dtProcsJudComAdiDet.Rows.IndexOf(rowInfoProcRetPr)] = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr();
                        InfoProcRetPr[dtProcsJudComAdiDet.Rows.IndexOf(rowInfoProcRetPr)].tpProcRetPrinc = Convert.ToByte(rowInfoProcRetPr["tpProcRetPrinc"]);
                        InfoProcRetPr[dtProcsJudComAdiDet.Rows.IndexOf(rowInfoProcRetPr)].nrProcRetPrinc = rowInfoProcRetPr["nrProcRetPrinc"].ToString();
                        // codSuspPrinc stays null when blank; tpProcRetPrinc, nrProcRetPrinc and
                        // valorPrinc are copied for every row.
                        if (!string.IsNullOrWhiteSpace(rowInfoProcRetPr["codSuspPrinc"].ToString()))
                        {
                            InfoProcRetPr[dtProcsJudComAdiDet.Rows.IndexOf(rowInfoProcRetPr)].codSuspPrinc = rowInfoProcRetPr["codSuspPrinc"].ToString();
                        }
                        InfoProcRetPr[dtProcsJudComAdiDet.Rows.IndexOf(rowInfoProcRetPr)].valorPrinc = rowInfoProcRetPr["valorPrinc"].ToString();
                    }

                    idePrestServ.infoProcRetPr = InfoProcRetPr;
                }

                // Administrative process rows depend on a positive additional not-withheld total
                // in the same way.
                if (dtProcsAdm.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dataRow["vlrTotalNRetAdic"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalNRetAdic"]) > 0)
                {
                    // Built the same way as the principal array, from the rows of table 3 in
                    // order.
                    evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd[] infoProcRetAds = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd[dtProcsAdm.Rows.Count];
                    foreach (DataRow rowInfoProcRetAds in dtProcsAdm.Rows)
                    {
                        infoProcRetAds[dtProcsAdm.Rows.IndexOf(rowInfoProcRetAds)] = new evtTomadorServicos.v14.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd();
                        infoProcRetAds[dtProcsAdm.Rows.IndexOf(rowInfoProcRetAds)].tpProcRetAdic = Convert.ToByte(rowInfoProcRetAds["tpProcRetAdic"]);
                        infoProcRetAds[dtProcsAdm.Rows.IndexOf(rowInfoProcRetAds)].nrProcRetAdic = rowInfoProcRetAds["nrProcRetAdic"].ToString();
                        // codSuspAdic is likewise left out when blank.
                        if (!string.IsNullOrWhiteSpace(rowInfoProcRetAds["codSuspAdic"].ToString()))
                        {
                            infoProcRetAds[dtProcsAdm.Rows.IndexOf(rowInfoProcRetAds)].codSuspAdic = rowInfoProcRetAds["codSuspAdic"].ToString();
                        }
                        infoProcRetAds[dtProcsAdm.Rows.IndexOf(rowInfoProcRetAds)].valorAdic = rowInfoProcRetAds["valorAdic"].ToString();

                    }
                    idePrestServ.infoProcRetAd = infoProcRetAds;
                }

                // The single idePrestServ is attached to the single establishment block, so each
                // call yields exactly one establishment with one provider.
                ideEstabObra.idePrestServ = idePrestServ;
                infoServTom.ideEstabObra = ideEstabObra;
                evtServTom.infoServTom = infoServTom;
                r2010.evtServTom = evtServTom;
                return r2010;
            }
            catch (Exception ex)
            {
                // Wrapped the same way as the other events, with the prefix
                // "[R2010.MontaArquivo]"; ex is not kept as InnerException.
                throw new Exception("[R2010.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
