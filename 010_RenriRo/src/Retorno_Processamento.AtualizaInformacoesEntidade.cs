/*
 * Reads a returned XML result for one processing request and records the outcome on the
 * ProcessosEntidade: processing date, sync flag, receipt number and totalizer rows. The version
 * string picks the generated schema type, which is created by reflection and filled through
 * ManipulaXml. Version "2.01.02" reads an asynchronous batch result and branches on event 2099 or
 * 4099. Any other version reads a contributor-totalizer result directly. A still-pending status
 * sets Somente_Consulta and throws "aguardando.processamento", so callers must catch it to tell
 * waiting apart from failure. Totals are persisted through Processos.GravaTotalizadores.
 */
using System;
using System.Data;
using System.Xml;

namespace RenriRo
{
    public partial class Retorno_Processamento : Comunicacao
    {
        /// <summary>
        /// xmlRetorno is passed by ref but only read here; oManipula does all XML-to-object
        /// reading, with the target type chosen per version and event.
        /// </summary>
        private void AtualizaInformacoesEntidade(ManipulaXml oManipula, ProcessosEntidade processo, ref XmlNode xmlRetorno)
        {
            // TotalContribuinte
            DataTable tot_Contrib = null;

            #region (v_1_01_02)

            try
            {
                // Exact string match. Every other value, including null, goes to the else branch,
                // where a null version makes Replace throw.
                if (processo.Versao_Reinf == "2.01.02")
                {
                    // retornoLoteEventosAssincrono
                    dynamic retornoLote = Activator.CreateInstance(Type.GetType("retornoLoteEventosAssincrono.v" + processo.Versao_Reinf.Replace(".", "_") + ".Reinf"));
                    // The schema type is found by name: "2.01.02" becomes
                    // retornoLoteEventosAssincrono.v2_01_02.Reinf. If no such type loads,
                    // Type.GetType returns null and CreateInstance throws, which ends in the catch
                    // below.
                    dynamic retorno = oManipula.LeRetornoLoteEventos(retornoLote, xmlRetorno);

                    // Code 1 means the batch is not processed yet. The date and sync fields stay
                    // untouched, and the thrown message reaches the caller wrapped by the catch
                    // below.
                    if (retorno.retornoLoteEventosAssincrono.status.cdResposta == 1)
                    {
                        processo.Somente_Consulta = true;
                        throw new Exception("aguardando.processamento");
                    }

                    processo.Processamento_Data = DateTime.Now;
                    // Any code other than 1 stamps the date, but only code 2 counts as
                    // synchronized. Other codes leave the flag false and read no events.
                    processo.Processamento_Sincronizado = (retorno.retornoLoteEventosAssincrono.status.cdResposta == 2 ? true : false);

                    if (processo.Processamento_Sincronizado.Value)
                    {
                        // Only events 2099 and 4099 are handled; any other event number stops
                        // after the sync flag.
                        if (processo.Evento == 2099) // EventoTotalContribuinte
                        {
                            // Only the first returned event is read. An empty evento array throws
                            // and is wrapped by the catch.
                            XmlElement evt2099 = retorno.retornoLoteEventosAssincrono.retornoEventos.evento[0].retornoEvento;

                            // evtTotalContrib
                            dynamic retornoEvt2099 = Activator.CreateInstance(Type.GetType("evtTotalContrib.v" + processo.Versao_Reinf.Replace(".", "_") + ".Reinf"));
                            // The same reader is reused on the inner event element, this time with
                            // the event-specific schema type.
                            dynamic evtTotal = oManipula.LeRetornoLoteEventos(retornoEvt2099, evt2099);

                            // Dados do Evento
                            processo.Recibo = evtTotal.evtTotalContrib.infoRecEv.nrRecArqBase;

                            // Column order must match the argument order of Rows.Add below,
                            // because rows are added positionally.
                            tot_Contrib = new DataTable();
                            tot_Contrib.Columns.Add("cnpjPrestador", typeof(String));
                            tot_Contrib.Columns.Add("vlrTotalBaseRet", typeof(decimal));
                            tot_Contrib.Columns.Add("CRTom", typeof(String));
                            tot_Contrib.Columns.Add("vlrCRTom", typeof(decimal));
                            tot_Contrib.Columns.Add("VlrCRTomSusp", typeof(decimal));

                            string cnpj_Prestador = string.Empty;
                            decimal? valor_Base_Imposto = null;

                            if (evtTotal.evtTotalContrib.infoTotalContrib.RTom != null)
                            {
                                // One row is written per infoCRTom entry, repeating the provider's
                                // CNPJ and base. A provider with base 1000 and two CRTom entries
                                // yields two rows that both carry 1000.
                                foreach (dynamic rTom in evtTotal.evtTotalContrib.infoTotalContrib.RTom)
                                {
                                    cnpj_Prestador = rTom.cnpjPrestador.ToString();
                                    valor_Base_Imposto = Convert.ToDecimal(rTom.vlrTotalBaseRet);

                                    Global.GravarLog("Armazenando totalizador. Prestador CNPJ: " + cnpj_Prestador.ToString());

                                    foreach (dynamic info in rTom.infoCRTom)
                                    {
                                        tot_Contrib.Rows.Add(
                                            cnpj_Prestador, valor_Base_Imposto, info.CRTom, Convert.ToDecimal(info.vlrCRTom), Convert.ToDecimal(info.vlrCRTomSusp)
                                        );
                                    }
                                }
                            }

                            // With no rows, when RTom is null or no provider has infoCRTom
                            // entries, the id-only overload is called instead of passing an empty
                            // table.
                            if (tot_Contrib.Rows.Count > 0)
                                (new Processos(Global.CodSistema)).GravaTotalizadores((int)processo.Id, tot_Contrib);
                            else
                                (new Processos(Global.CodSistema)).GravaTotalizadores((int)processo.Id);
                        }
                        else if (processo.Evento == 4099) // ConsultaInformacoesConsolidadas
                        {
                            // Any value other than false takes the full parse path; false only
                            // extracts the receipt number by text search.
                            if (processo.Reabertura != false)
                            {
                                XmlElement evt4099 = retorno.retornoLoteEventosAssincrono.retornoEventos.evento[0].retornoEvento;

                                // evtRetCons
                                dynamic retornoEvt4099 = Activator.CreateInstance(Type.GetType("evtRetCons.v" + processo.Versao_Reinf.Replace(".", "_") + ".Reinf"));
                                dynamic evtRetCons = oManipula.LeRetornoLoteEventos(retornoEvt4099, evt4099);

                                // Dados do Evento
                                processo.Recibo = evtRetCons.evtRetCons.infoRecEv.nrRecArqBase;

                                // Four tables are built: ApurMen and ApurDia come from infoCR_CNR,
                                // and TotApurMen and TotApurDia come from infoTotalCR. The whole
                                // set is saved even if every table stays empty.
                                DataSet tot_Contrib_RetCons = new DataSet();

                                tot_Contrib_RetCons.Tables.Add(new DataTable("ApurMen"));

                                tot_Contrib_RetCons.Tables["ApurMen"].Columns.Add("CRMen", typeof(int));
                                tot_Contrib_RetCons.Tables["ApurMen"].Columns.Add("vlrCRMenInf", typeof(decimal));
                                tot_Contrib_RetCons.Tables["ApurMen"].Columns.Add("vlrCRMenDCTF", typeof(decimal));
                                tot_Contrib_RetCons.Tables["ApurMen"].Columns.Add("natRend", typeof(int));

                                tot_Contrib_RetCons.Tables.Add(new DataTable("ApurDia"));

                                tot_Contrib_RetCons.Tables["ApurDia"].Columns.Add("perApurDia", typeof(int));
                                tot_Contrib_RetCons.Tables["ApurDia"].Columns.Add("crDia", typeof(int));
                                tot_Contrib_RetCons.Tables["ApurDia"].Columns.Add("vlrCRDiaInf", typeof(decimal));
                                tot_Contrib_RetCons.Tables["ApurDia"].Columns.Add("vlrCRDiaDCTF", typeof(decimal));
                                tot_Contrib_RetCons.Tables["ApurDia"].Columns.Add("natRend", typeof(int));

                                tot_Contrib_RetCons.Tables.Add(new DataTable("TotApurMen"));

                                tot_Contrib_RetCons.Tables["TotApurMen"].Columns.Add("CRMen", typeof(int));
                                tot_Contrib_RetCons.Tables["TotApurMen"].Columns.Add("vlrCRMenDCTF", typeof(decimal));

                                tot_Contrib_RetCons.Tables.Add(new DataTable("TotApurDia"));

                                tot_Contrib_RetCons.Tables["TotApurDia"].Columns.Add("perApurDia", typeof(int));
                                tot_Contrib_RetCons.Tables["TotApurDia"].Columns.Add("CRDia", typeof(int));
                                tot_Contrib_RetCons.Tables["TotApurDia"].Columns.Add("vlrCRDiaDCTF", typeof(decimal));

                                // These locals are reused across iterations. TryParse writes 0 on
                                // failure, so an unparsable field becomes 0 in its row rather than
                                // keeping the previous row's value.
                                int crMen = 0;
                                decimal VlrCRMenInf = 0;
                                decimal VlrCRMenDCTF = 0;
                                int natRend = 0;

                                int perApurDia = 0;
                                int crDia = 0;
                                decimal VlrCRDiaInf = 0;
                                decimal VlrCRDiaDCTF = 0;
                                int natRend_Dia = 0;

                                dynamic apurMen = evtRetCons.evtRetCons.infoCR_CNR.totApurMen;
                                dynamic apurDia = evtRetCons.evtRetCons.infoCR_CNR.totApurDia;
                                dynamic totApurMen = evtRetCons.evtRetCons.infoTotalCR.totApurMen;
                                dynamic totApurDia = evtRetCons.evtRetCons.infoTotalCR.totApurDia;

                                // A null collection is skipped and leaves its table empty.
                                if (apurMen != null)
                                {
                                    foreach (dynamic info in apurMen)
                                    {
                                        // Integer fields go through ToString, while the value
                                        // fields are passed to decimal.TryParse as they are.
                                        int.TryParse(info.CRMen.ToString(), out crMen);
                                        decimal.TryParse(info.vlrCRMenInf, out VlrCRMenInf);
                                        decimal.TryParse(info.vlrCRMenDCTF, out VlrCRMenDCTF);
                                        int.TryParse(info.natRend.ToString(), out natRend);

                                        tot_Contrib_RetCons.Tables["ApurMen"].Rows.Add(
                                            crMen, VlrCRMenInf, VlrCRMenDCTF, natRend
                                        );
                                    }
                                }

                                if (apurDia != null)
                                {
                                    foreach (dynamic info in apurDia)
                                    {
                                        int.TryParse(info.perApurDia.ToString(), out perApurDia);
                                        int.TryParse(info.CRDia.ToString(), out crDia);
                                        decimal.TryParse(info.vlrCRDiaInf, out VlrCRDiaInf);
                                        decimal.TryParse(info.vlrCRDiaDCTF, out VlrCRDiaDCTF);
                                        int.TryParse(info.natRend.ToString(), out natRend_Dia);

                                        tot_Contrib_RetCons.Tables["ApurDia"].Rows.Add(
                                            perApurDia, crDia, VlrCRDiaInf, VlrCRDiaDCTF, natRend_Dia
                                        );
                                    }
                                }

                                if (totApurMen != null)
                                {
                                    foreach (dynamic info in totApurMen)
                                    {
                                        int.TryParse(info.CRMen.ToString(), out crMen);
                                        decimal.TryParse(info.vlrCRMenDCTF, out VlrCRMenDCTF);

                                        tot_Contrib_RetCons.Tables["TotApurMen"].Rows.Add(
                                            crMen, VlrCRMenDCTF
                                        );
                                    }
                                }

                                if (totApurDia != null)
                                {
                                    foreach (dynamic info in totApurDia)
                                    {
                                        int.TryParse(info.perApurDia.ToString(), out perApurDia);
                                        int.TryParse(info.CRDia.ToString(), out crDia);
                                        decimal.TryParse(info.vlrCRDiaDCTF, out VlrCRDiaDCTF);

                                        tot_Contrib_RetCons.Tables["TotApurDia"].Rows.Add(
                                            perApurDia, crDia, VlrCRDiaDCTF
                                        );
                                    }
                                }

                                (new Processos(Global.CodSistema)).GravaTotalizadores((int)processo.Id, tot_Contrib_RetCons);
                            }
                            else
                            {
                                // No schema parse on this path; the receipt is cut from the raw
                                // XML text, and only the first occurrence is used.
                                if (xmlRetorno.InnerXml.Contains("<nrRecArqBase>"))
                                {
                                    processo.Recibo = "";

                                    // 14 is the length of "<nrRecArqBase>", and "greater" is a
                                    // length, not a position. With the opening tag at index 10 and
                                    // "ABC" inside, less is 24, the closing tag is at 27, greater
                                    // is 3, and the result is "ABC". If the closing tag is absent,
                                    // the length is negative, Substring throws, and Recibo stays
                                    // empty.
                                    int less = xmlRetorno.InnerXml.IndexOf("<nrRecArqBase>") + 14;
                                    int greater = xmlRetorno.InnerXml.IndexOf("</nrRecArqBase>") - less;

                                    processo.Recibo = xmlRetorno.InnerXml.Substring(less, greater);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // retornoTotalizadorContribuinte
                    dynamic retornoEvt2099 = Activator.CreateInstance(Type.GetType("retornoTotalizadorContribuinte.v" + processo.Versao_Reinf.Replace(".", "") + ".Reinf"));
                    // Unlike the 2.01.02 path, the type name drops the dots instead of replacing
                    // them, so a version x.y.z maps to vxyz.
                    dynamic retornoEnvioLote = oManipula.LeRetornoTotalizadorContribuinte(retornoEvt2099, xmlRetorno);

                    // This schema uses different codes: 2 means pending and 0 means synchronized.
                    if (retornoEnvioLote.evtTotalContrib.ideRecRetorno.ideStatus.cdRetorno == 2)
                    {
                        processo.Somente_Consulta = true;
                        throw new Exception("aguardando.processamento");
                    }

                    processo.Processamento_Data = DateTime.Now;
                    processo.Processamento_Sincronizado = (retornoEnvioLote.evtTotalContrib.ideRecRetorno.ideStatus.cdRetorno == 0 ? true : false);

                    // Recibo is set only when synchronized, but the totalizer rows below are built
                    // and saved whatever the status.
                    if (processo.Processamento_Sincronizado == true)
                    {
                        // Dados do Evento
                        processo.Recibo = retornoEnvioLote.evtTotalContrib.infoTotalContrib.nrRecArqBase;
                    }

                    tot_Contrib = new DataTable();
                    tot_Contrib.Columns.Add("cnpjPrestador", typeof(String));
                    tot_Contrib.Columns.Add("vlrTotalBaseRet", typeof(decimal));
                    tot_Contrib.Columns.Add("CRTom", typeof(String));
                    tot_Contrib.Columns.Add("vlrCRTom", typeof(decimal));
                    tot_Contrib.Columns.Add("VlrCRTomSusp", typeof(decimal));

                    string cnpj_Prestador = string.Empty;
                    decimal? valor_Base_Imposto = null;

                    if (retornoEnvioLote.evtTotalContrib.infoTotalContrib.RTom != null)
                    {
                        foreach (dynamic rTom in retornoEnvioLote.evtTotalContrib.infoTotalContrib.RTom)
                        {
                            // Member names differ between the generated types (vlrCRTom here is
                            // VlrCRTom), so each branch must use its own schema's spelling.
                            cnpj_Prestador = rTom.cnpjPrestador;
                            valor_Base_Imposto = Convert.ToDecimal(rTom.vlrTotalBaseRet);

                            Global.GravarLog("Armazenando totalizador. Prestador CNPJ: " + cnpj_Prestador.ToString());

                            foreach (dynamic info in rTom.infoCRTom)
                            {
                                tot_Contrib.Rows.Add(cnpj_Prestador, valor_Base_Imposto, info.CRTom, Convert.ToDecimal(info.VlrCRTom), Convert.ToDecimal(info.VlrCRTomSusp));
                            }
                        }
                    }

                    // Same rule as the 2099 path: the id-only overload is used when no rows were
                    // produced.
                    if (tot_Contrib.Rows.Count > 0)
                        (new Processos(Global.CodSistema)).GravaTotalizadores((int)processo.Id, tot_Contrib);
                    else
                        (new Processos(Global.CodSistema)).GravaTotalizadores((int)processo.Id);
                }
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception whose message is this method's
                // tag followed by Global.errorMsg of the original, including the pending signal,
                // so callers must match on the message text.
                throw new Exception("[Retorno_Processamento.AtualizaInformacoesEntidade] " + Global.errorMsg(ex));
            }
            finally
            {
                oManipula = null;

                // Only the DataTable is disposed here, and only if a branch created it before any
                // throw.
                if (tot_Contrib != null)
                    tot_Contrib.Dispose();
            }

            #endregion

        }

    }
}
