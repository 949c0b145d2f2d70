/*
 * Builds an R2010 service-taker event from four DataSet tables: table 0 row 0 holds the header and
 * totals, table 1 the invoices, table 2 the principal-retention process rows and table 3 the
 * additional-retention rows. Operacao chooses between original and rectifying sends, and perApur
 * sets processo.Data_Inicial. Optional amounts are sent only when they are non-blank and non-zero,
 * and process lists only when the matching header total is positive. Errors are rethrown with an
 * "[R2010.MontaArquivo]" prefix.
 */
using System;
using System.Linq;

namespace RenriRo.Eventos.v15
{
    /// <summary>
    /// Holds no state between calls.
    /// </summary>
    public class R2010
    {
        /// <summary>
        /// dsDados needs at least four tables. A missing table throws when accessed and is
        /// rewrapped by the catch.
        /// </summary>
        public evtTomadorServicos.v15.Reinf Gerar(System.Data.DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Only the first header row is read.
                System.Data.DataRow _eve = dsDados.Tables[0].Rows[0];
                // DataTable.Copy yields separate tables with the same schema and rows, so the
                // queries below enumerate these copies and nothing here changes dsDados.
                System.Data.DataTable _nfs = dsDados.Tables[1].Copy();
                System.Data.DataTable _infoProcRetPr = dsDados.Tables[2].Copy();
                // The process arrays are sent only when their table has rows and the header total
                // of non-withheld amounts for that kind is non-blank and above zero. For example,
                // two rows in table 2 with vlrTotalNRetPrinc "0" give a null infoProcRetPr, and a
                // negative total gives null too.
                System.Data.DataTable _infoProcRetAd = dsDados.Tables[3].Copy();

                //Gera o evento R2010
                evtTomadorServicos.v15.Reinf _R2010 = new evtTomadorServicos.v15.Reinf();
                _R2010.evtServTom = new evtTomadorServicos.v15.ReinfEvtServTom();
                _R2010.evtServTom.id = idEvento;
                // indRetif is 1 only for 'I', and every other operation, including deletions, is
                // sent as 2. nrRecibo is read only for 'U' and is otherwise null.
                _R2010.evtServTom.ideEvento = new evtTomadorServicos.v15.ReinfEvtServTomIdeEvento()
                {
                    indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2),
                    nrRecibo = processo.Operacao == 'U' ? _eve["nrRecibo"].ToString() : null,
                    perApur = _eve["perApur"].ToString(),
                    tpAmb = (uint)processo.Ambiente_Reinf.Value,//Tipo de ambiente (1-produção //2-Homologação)
                    procEmi = Convert.ToByte(1),
                    verProc = Reinf._verProc
                };
                // perApur is read as year-month: characters 0-3 and 5-6, day 1. For example,
                // "2019-03" gives 1 March 2019.
                processo.Data_Inicial = new DateTime(int.Parse(_eve["perApur"].ToString().Substring(0, 4)), int.Parse(_eve["perApur"].ToString().Substring(5, 2)), 1);
                _R2010.evtServTom.ideContri = new evtTomadorServicos.v15.ReinfEvtServTomIdeContri()
                {
                    tpInsc = processo.Contribuinte_Tp_Insc,
                    nrInsc = processo.Contribuinte_Nro_Insc
                };

                // Mandatory totals are sent as the row's text unchanged. Optional totals become
                // null when blank or when their decimal value is 0, so "0.00" is dropped and
                // "12.50" is kept. nfs is null when table 1 is empty. Otherwise each invoice row
                // gives one nfs entry.
                _R2010.evtServTom.infoServTom = new evtTomadorServicos.v15.ReinfEvtServTomInfoServTom()
                {
                    ideEstabObra = new evtTomadorServicos.v15.ReinfEvtServTomInfoServTomIdeEstabObra()
                    {
                        tpInscEstab = Convert.ToByte(_eve["tpInscEstab"]),
                        nrInscEstab = _eve["nrInscEstab"].ToString(),
                        indObra = Convert.ToByte(_eve["indObra"]),
                        idePrestServ = new evtTomadorServicos.v15.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServ()
                        {
                            cnpjPrestador = _eve["cnpjPrestador"].ToString(),
                            vlrTotalBruto = _eve["vlrTotalBruto"].ToString(),
                            vlrTotalBaseRet = _eve["vlrTotalBaseRet"].ToString(),
                            vlrTotalRetPrinc = _eve["vlrTotalRetPrinc"].ToString(),
                            vlrTotalRetAdic = (!string.IsNullOrWhiteSpace(_eve["vlrTotalRetAdic"].ToString()) && Convert.ToDecimal(_eve["vlrTotalRetAdic"]) != 0 ? _eve["vlrTotalRetAdic"].ToString() : null),
                            vlrTotalNRetPrinc = (!string.IsNullOrWhiteSpace(_eve["vlrTotalNRetPrinc"].ToString()) && Convert.ToDecimal(_eve["vlrTotalNRetPrinc"]) != 0 ? _eve["vlrTotalNRetPrinc"].ToString() : null),
                            vlrTotalNRetAdic = (!string.IsNullOrWhiteSpace(_eve["vlrTotalNRetAdic"].ToString()) && Convert.ToDecimal(_eve["vlrTotalNRetAdic"]) != 0 ? _eve["vlrTotalNRetAdic"].ToString() : null),
                            indCPRB = Convert.ToByte(_eve["indCPRB"]),
                            nfs = !(_nfs.Rows.Count > 0) ? null : _nfs.Rows.Cast<System.Data.DataRow>().Select(x => new evtTomadorServicos.v15.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs()
                            {
                                serie = x["serie"].ToString(),
                                numDocto = x["numDocto"].ToString(),
                                dtEmissaoNF = Convert.ToDateTime(x["dtEmissaoNF"]),
                                vlrBruto = x["vlrBruto"].ToString(),
                                obs = string.IsNullOrWhiteSpace(x["obs"].ToString()) ? null : x["obs"].ToString(),
                                infoTpServ = new evtTomadorServicos.v15.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ[]
                                {
                                    new evtTomadorServicos.v15.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ()
                                    {
                                        // Each invoice row yields exactly one infoTpServ, built
                                        // from that same row's columns. The same
                                        // blank-or-zero-to-null rule applies to its optional
                                        // amounts.
                                        tpServico = x["tpServico"].ToString(),
                                        vlrBaseRet = x["vlrBaseRet"].ToString(),
                                        vlrRetencao = x["vlrRetencao"].ToString(),
                                        vlrRetSub = (!string.IsNullOrWhiteSpace(x["vlrRetSub"].ToString()) && Convert.ToDecimal(x["vlrRetSub"]) != 0 ? x["vlrRetSub"].ToString() : null),
                                        vlrNRetPrinc = (!string.IsNullOrWhiteSpace(x["vlrNRetPrinc"].ToString()) && Convert.ToDecimal(x["vlrNRetPrinc"]) != 0 ? x["vlrNRetPrinc"].ToString() : null),
                                        vlrServicos15 = (!string.IsNullOrWhiteSpace(x["vlrServicos15"].ToString()) && Convert.ToDecimal(x["vlrServicos15"]) != 0 ? x["vlrServicos15"].ToString() : null),
                                        vlrServicos20 = (!string.IsNullOrWhiteSpace(x["vlrServicos20"].ToString()) && Convert.ToDecimal(x["vlrServicos20"]) != 0 ? x["vlrServicos20"].ToString() : null),
                                        vlrServicos25 = (!string.IsNullOrWhiteSpace(x["vlrServicos25"].ToString()) && Convert.ToDecimal(x["vlrServicos25"]) != 0 ? x["vlrServicos25"].ToString() : null),
                                        vlrAdicional = (!string.IsNullOrWhiteSpace(x["vlrAdicional"].ToString()) && Convert.ToDecimal(x["vlrAdicional"]) != 0 ? x["vlrAdicional"].ToString() : null),
                                        vlrNRetAdic = (!string.IsNullOrWhiteSpace(x["vlrNRetAdic"].ToString()) && Convert.ToDecimal(x["vlrNRetAdic"]) != 0 ? x["vlrNRetAdic"].ToString() : null)
                                    }
                                }
                            }).ToArray(),
                            infoProcRetPr = !(_infoProcRetPr.Rows.Count > 0 && !string.IsNullOrWhiteSpace(_eve["vlrTotalNRetPrinc"].ToString()) && Convert.ToDecimal(_eve["vlrTotalNRetPrinc"]) > 0) ? null : _infoProcRetPr.Rows.Cast<System.Data.DataRow>().Select(x => new evtTomadorServicos.v15.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr()
                            {
                                tpProcRetPrinc = Convert.ToByte(x["tpProcRetPrinc"]),
                                nrProcRetPrinc = x["nrProcRetPrinc"].ToString(),
                                codSuspPrinc = string.IsNullOrWhiteSpace(x["codSuspPrinc"].ToString()) ? null : x["codSuspPrinc"].ToString(),
                                valorPrinc = x["valorPrinc"].ToString()
                            }).ToArray(),
                            infoProcRetAd = !(_infoProcRetAd.Rows.Count > 0 && !string.IsNullOrWhiteSpace(_eve["vlrTotalNRetAdic"].ToString()) && Convert.ToDecimal(_eve["vlrTotalNRetAdic"]) > 0) ? null : _infoProcRetAd.Rows.Cast<System.Data.DataRow>().Select(x => new evtTomadorServicos.v15.ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd()
                            {
                                tpProcRetAdic = Convert.ToByte(x["tpProcRetAdic"]),
                                nrProcRetAdic = x["nrProcRetAdic"].ToString(),
                                codSuspAdic = string.IsNullOrWhiteSpace(x["codSuspAdic"].ToString()) ? null : x["codSuspAdic"].ToString(),
                                valorAdic = x["valorAdic"].ToString()
                            }).ToArray()//Deve ser apenas informados quando o valor da retenção adicional não efetuada for maior que 0
                        }
                    }
                };

                // The returned object has no link back to the DataSet, because the invoice and
                // process arrays were materialised with ToArray.
                return _R2010;
            }
            catch (Exception ex)
            {
                // The prefix marks R2010 as the source in the message text. The caught exception
                // is not attached.
                throw new Exception("[R2010.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
