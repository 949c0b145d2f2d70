/*
 * Builds the object tree for a service-taker event from a DataSet with four tables. Table 0 holds
 * one header row with the period, establishment, provider and totals. Table 1 holds the invoices,
 * table 2 the principal retention processes and table 3 the additional ones. The header and the
 * caller's ProcessosEntidade fill the identification and contributor blocks, each invoice row
 * becomes an nfs entry, and a process table is attached only when its non-retained total is
 * positive. Gerar also writes the period start back into processo.Data_Inicial, and any failure
 * surfaces as an Exception tagged with the class name.
 */
using System;
using System.Data;
using evtTomadorServicos.v2_01_02;

namespace RenriRo.Eventos.v2_01_02
{
    public class R2010
    {
        /// <summary>
        /// idEvento is only read here and becomes the event id. Only the first row of table 0 is
        /// used, so an empty table 0 throws and is reported through the catch below.
        /// </summary>
        public evtTomadorServicos.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                var dataRow = dsDados.Tables[0].Rows[0];

                // The detail tables are copied, and the loops index rows of these copies. Row
                // positions 0..n-1 line up with the arrays sized from Rows.Count.
                var implNfs = dsDados.Tables[1].Copy();

                var implRetPrinc = dsDados.Tables[2].Copy();

                var implRetAdic = dsDados.Tables[3].Copy();

                var reinf = new evtTomadorServicos.v2_01_02.Reinf();

                var evtServTm = new ReinfEvtServTom();
                evtServTm.id = idEvento;

                var ideEvento = new ReinfEvtServTomIdeEvento();
                // indRetif is 1 for Operacao 'I' and 2 for any other code. Only 'U' also carries
                // the receipt number taken from the header row.
                ideEvento.indRetif = Convert.ToByte(processo.Operacao == 'I' ? 1 : 2);

                //se for retificação - deve ser enviado valor do protocolo
                if (processo.Operacao == 'U')
                {
                    ideEvento.nrRecibo = dataRow["nrRecibo"].ToString();
                }

                ideEvento.perApur = dataRow["perApur"].ToString();
                // perApur is parsed by position: characters 0-3 are the year and 5-6 the month,
                // with position 4 skipped. A value shaped yyyy-MM sets Data_Inicial to day 1 of
                // that month, while a shorter or non-numeric value throws here.
                processo.Data_Inicial = new DateTime(int.Parse(dataRow["perApur"].ToString().Substring(0, 4)), int.Parse(dataRow["perApur"].ToString().Substring(5, 2)), 1);
                // The environment code is cast to the Ambiente enum and then converted to its byte
                // value.
                ideEvento.tpAmb = Convert.ToByte((Ambiente)processo.Ambiente_Reinf);
                // procEmi is fixed at 1 for this event, and verProc comes from the shared
                // Reinf._verProc.
                ideEvento.procEmi = Convert.ToByte(1);
                ideEvento.verProc = Reinf._verProc;

                evtServTm.ideEvento = ideEvento;

                var ideContri = new ReinfEvtServTomIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;

                evtServTm.ideContri = ideContri;

                var infoServTm = new ReinfEvtServTomInfoServTom();

                var ideEstabObra = new ReinfEvtServTomInfoServTomIdeEstabObra();
                // Convert.ToByte throws on a DBNull or non-numeric column, so tpInscEstab, indObra
                // and indCPRB must always be filled.
                ideEstabObra.tpInscEstab = Convert.ToByte(dataRow["tpInscEstab"]);
                ideEstabObra.nrInscEstab = dataRow["nrInscEstab"].ToString();
                ideEstabObra.indObra = Convert.ToByte(dataRow["indObra"]);

                var idePrestServ = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServ();
                idePrestServ.cnpjPrestador = dataRow["cnpjPrestador"].ToString();
                idePrestServ.vlrTotalBruto = dataRow["vlrTotalBruto"].ToString();
                idePrestServ.vlrTotalBaseRet = dataRow["vlrTotalBaseRet"].ToString();
                idePrestServ.vlrTotalRetPrinc = dataRow["vlrTotalRetPrinc"].ToString();

                // Optional totals follow one rule: they are set only when the column is non-blank
                // and its decimal value is not zero. DBNull turns into an empty string and is
                // skipped, and "0" is skipped, while "150" is copied as its ToString() text. A
                // non-numeric string makes Convert.ToDecimal throw.
                if (!string.IsNullOrWhiteSpace(dataRow["vlrTotalRetAdic"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalRetAdic"]) != 0)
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

                idePrestServ.indCPRB = Convert.ToByte(dataRow["indCPRB"]);

                // With no invoice rows, nfs is left unset. Otherwise each row of table 1 becomes
                // the nfs entry at the same position.
                if (implNfs.Rows.Count > 0)
                {
                    var nfs = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs[implNfs.Rows.Count];

                    foreach (DataRow dr in implNfs.Rows)
                    {
                        nfs[implNfs.Rows.IndexOf(dr)] = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfs();

                        nfs[implNfs.Rows.IndexOf(dr)].serie = dr["serie"].ToString();
                        nfs[implNfs.Rows.IndexOf(dr)].numDocto = dr["numDocto"].ToString();
                        // dtEmissaoNF must convert to DateTime, while the amounts are passed on as
                        // text.
                        nfs[implNfs.Rows.IndexOf(dr)].dtEmissaoNF = Convert.ToDateTime(dr["dtEmissaoNF"]);
                        nfs[implNfs.Rows.IndexOf(dr)].vlrBruto = dr["vlrBruto"].ToString();

                        if (!string.IsNullOrWhiteSpace(dr["obs"].ToString()))
                        {
                            nfs[implNfs.Rows.IndexOf(dr)].obs = dr["obs"].ToString();
                        }

                        // Each invoice carries exactly one service-type entry, built from columns
                        // of the same invoice row.
                        var infoTpServ = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ[1];
                        infoTpServ[0] = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServNfsInfoTpServ();

                        infoTpServ[0].tpServico = dr["tpServico"].ToString();
                        infoTpServ[0].vlrBaseRet = dr["vlrBaseRet"].ToString();
                        infoTpServ[0].vlrRetencao = dr["vlrRetencao"].ToString();

                        // Each optional value below uses the same non-blank, non-zero test as the
                        // header totals.
                        if (!string.IsNullOrWhiteSpace(dr["vlrRetSub"].ToString()) && Convert.ToDecimal(dr["vlrRetSub"]) != 0)
                        {
                            infoTpServ[0].vlrRetSub = dr["vlrRetSub"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(dr["vlrNRetPrinc"].ToString()) && Convert.ToDecimal(dr["vlrNRetPrinc"]) != 0)
                        {
                            infoTpServ[0].vlrNRetPrinc = dr["vlrNRetPrinc"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(dr["vlrServicos15"].ToString()) && Convert.ToDecimal(dr["vlrServicos15"]) != 0)
                        {
                            infoTpServ[0].vlrServicos15 = dr["vlrServicos15"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(dr["vlrServicos20"].ToString()) && Convert.ToDecimal(dr["vlrServicos20"]) != 0)
                        {
                            infoTpServ[0].vlrServicos20 = dr["vlrServicos20"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(dr["vlrServicos25"].ToString()) && Convert.ToDecimal(dr["vlrServicos25"]) != 0)
                        {
                            infoTpServ[0].vlrServicos25 = dr["vlrServicos25"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(dr["vlrAdicional"].ToString()) && Convert.ToDecimal(dr["vlrAdicional"]) != 0)
                        {
                            infoTpServ[0].vlrAdicional = dr["vlrAdicional"].ToString();
                        }

                        if (!string.IsNullOrWhiteSpace(dr["vlrNRetAdic"].ToString()) && Convert.ToDecimal(dr["vlrNRetAdic"]) != 0)
                        {
                            infoTpServ[0].vlrNRetAdic = dr["vlrNRetAdic"].ToString();
                        }

                        nfs[implNfs.Rows.IndexOf(dr)].infoTpServ = infoTpServ;
                    }

                    idePrestServ.nfs = nfs;
                }

                // Principal retention processes are attached only when table 2 has rows and
                // vlrTotalNRetPrinc is positive. For example, with two process rows and a total of
                // 0, both rows are ignored and infoProcRetPr stays unset.
                if (implRetPrinc.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dataRow["vlrTotalNRetPrinc"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalNRetPrinc"]) > 0)
                {
                    var infoProcRetPr = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr[implRetPrinc.Rows.Count];

                    foreach (DataRow dr in implRetPrinc.Rows)
                    {
                        infoProcRetPr[implRetPrinc.Rows.IndexOf(dr)] = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetPr();

                        infoProcRetPr[implRetPrinc.Rows.IndexOf(dr)].tpProcRetPrinc = Convert.ToByte(dr["tpProcRetPrinc"]);
                        infoProcRetPr[implRetPrinc.Rows.IndexOf(dr)].nrProcRetPrinc = dr["nrProcRetPrinc"].ToString();

                        // codSuspPrinc is optional and left unset when blank. tpProcRetPrinc must
                        // convert to a byte, and valorPrinc is always copied.
                        if (!string.IsNullOrWhiteSpace(dr["codSuspPrinc"].ToString()))
                        {
                            infoProcRetPr[implRetPrinc.Rows.IndexOf(dr)].codSuspPrinc = dr["codSuspPrinc"].ToString();
                        }

                        infoProcRetPr[implRetPrinc.Rows.IndexOf(dr)].valorPrinc = dr["valorPrinc"].ToString();
                    }

                    idePrestServ.infoProcRetPr = infoProcRetPr;
                }

                // Same rule for additional retention: rows in table 3 are dropped unless
                // vlrTotalNRetAdic is greater than zero.
                if (implRetAdic.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dataRow["vlrTotalNRetAdic"].ToString()) && Convert.ToDecimal(dataRow["vlrTotalNRetAdic"]) > 0)
                {
                    // Each additional-retention row maps to the entry at its own position, with
                    // codSuspAdic optional as in the principal loop.
                    var infoProcRetAd = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd[implRetAdic.Rows.Count];

                    foreach (DataRow dr in implRetAdic.Rows)
                    {
                        infoProcRetAd[implRetAdic.Rows.IndexOf(dr)] = new ReinfEvtServTomInfoServTomIdeEstabObraIdePrestServInfoProcRetAd();

                        infoProcRetAd[implRetAdic.Rows.IndexOf(dr)].tpProcRetAdic = Convert.ToByte(dr["tpProcRetAdic"]);
                        infoProcRetAd[implRetAdic.Rows.IndexOf(dr)].nrProcRetAdic = dr["nrProcRetAdic"].ToString();

                        if (!string.IsNullOrWhiteSpace(dr["codSuspAdic"].ToString()))
                        {
                            infoProcRetAd[implRetAdic.Rows.IndexOf(dr)].codSuspAdic = dr["codSuspAdic"].ToString();
                        }

                        infoProcRetAd[implRetAdic.Rows.IndexOf(dr)].valorAdic = dr["valorAdic"].ToString();
                    }

                    idePrestServ.infoProcRetAd = infoProcRetAd;
                }

                // The nested blocks are linked from the inside out. Because they are references,
                // any block filled earlier appears in the final tree as long as it is attached
                // before reinf is returned.
                ideEstabObra.idePrestServ = idePrestServ;

                infoServTm.ideEstabObra = ideEstabObra;

                evtServTm.infoServTom = infoServTm;

                reinf.evtServTom = evtServTm;

                return reinf;
            }
            catch (Exception ex)
            {
                // Every exception, including the parse and conversion failures above, is rethrown
                // as a plain Exception. Its message starts with the tag and continues with the
                // text Global.errorMsg builds from the original error.
                throw new Exception("[R2010.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
