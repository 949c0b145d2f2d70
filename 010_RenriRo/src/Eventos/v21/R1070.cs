/*
 * Builds a v2.1 process-table event object from a DataSet. Row 0 of the first table holds the
 * process, and an optional second table lists suspension entries. Gerar fills the id, header and
 * contributor from processo. It then sets infoProcesso.Item to an inclusion ('I'), an alteration
 * ('U') or a deletion (any other Operacao). Inclusion and alteration set processo.Data_Inicial. An
 * alteration with a new validity may overwrite that date and also set Data_Final. Failures are
 * rethrown as a plain Exception prefixed with the class and method tag.
 */
using System;
using System.Data;
namespace RenriRo.Eventos.v21
{
    public class R1070
    {
        /// <summary>
        /// Returns the populated Reinf root. Row 0 of table 0 must exist, and table 1 is read only
        /// if present.
        /// </summary>
        public evtTabProcesso.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dtrDados = dsDados.Tables[0].Rows[0];

                evtTabProcesso.v21.Reinf reinf                                      = new evtTabProcesso.v21.Reinf();
                evtTabProcesso.v21.ReinfEvtTabProcesso tabProcesso                  = new evtTabProcesso.v21.ReinfEvtTabProcesso();
                evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcesso infoProcesso     = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcesso();
                // All three body objects are created up front, but only the one matching Operacao
                // is attached to infoProcesso.Item. The other two are discarded.
                evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusao inclusao = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusao();
                evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracao alteracao = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracao();
                evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoExclusao exclusao = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoExclusao();
    
                tabProcesso.id                      = idEvento;
                // ideEvento
                evtTabProcesso.v21.ReinfEvtTabProcessoIdeEvento ideEvento               = new evtTabProcesso.v21.ReinfEvtTabProcessoIdeEvento
                {
                    tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value),
                    procEmi = Convert.ToByte(1),
                    verProc = Reinf._verProc
                };
                tabProcesso.ideEvento               = ideEvento;
                // ideContri
                evtTabProcesso.v21.ReinfEvtTabProcessoIdeContri ideContri               = new evtTabProcesso.v21.ReinfEvtTabProcessoIdeContri();
                ideContri.tpInsc                    = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc                    = processo.Contribuinte_Nro_Insc;
                tabProcesso.ideContri               = ideContri;
                // infoProcesso
                if (processo.Operacao == 'I')
                {
                    evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso ideProcesso = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso();
                    // Convert.ToByte on the raw cell accepts numeric values and numeric strings. A
                    // DBNull cell or a value above 255 throws.
                    ideProcesso.tpProc = Convert.ToByte(dtrDados["tpProc"]);
                    ideProcesso.nrProc = dtrDados["nrProc"].ToString();
                    // iniValid is sent as text and also parsed for Data_Inicial: year from
                    // characters 0-3, month from characters 5-6, day 1. For example, "2018-03"
                    // gives 1 Mar 2018.
                    ideProcesso.iniValid = dtrDados["iniValid"].ToString();
                    ideProcesso.indAutoria = Convert.ToByte(dtrDados["indAutoria"]);
                    // indAutoria is always marked as specified in both inclusion and alteration.
                    ideProcesso.indAutoriaSpecified = true;
                    // Seta a data inicial
                    processo.Data_Inicial = new DateTime(int.Parse(dtrDados["iniValid"].ToString().Substring(0, 4)), int.Parse(dtrDados["iniValid"].ToString().Substring(5, 2)), 1);
                    // Suspensions are read only when a second table exists and has rows; otherwise
                    // infoSusp stays unset. The array is sized to the row count, and each row's
                    // IndexOf position chooses its slot, so the output order follows the table's
                    // row order.
                    if (dsDados.Tables.Count > 1 && dsDados.Tables[1].Rows.Count > 0)
                    {
                        evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[] infoSusp = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];
                        foreach (DataRow dtrSusp in dsDados.Tables[1].Rows)
                        {
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)] = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp();
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].codSusp = dtrSusp["codSusp"].ToString();
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].indSusp = dtrSusp["indSusp"].ToString();
                            // DateTime.Parse uses the current culture, so the dtDecisao text must
                            // be in a format that culture accepts, or it throws.
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].dtDecisao = DateTime.Parse(dtrSusp["dtDecisao"].ToString());
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].indDeposito = dtrSusp["indDeposito"].ToString();
                        }
                        ideProcesso.infoSusp = infoSusp;
                    }
                    // Judicial court data is added only when tpProc's text form is exactly "2".
                    // The comparison is on the string, so a value such as "02" does not match.
                    if (dtrDados["tpProc"].ToString() == "2")
                    {
                        evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud dadosProcJud = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud();
                        dadosProcJud.ufVara = dtrDados["ufVara"].ToString();
                        dadosProcJud.codMunic = dtrDados["codMunic"].ToString();
                        dadosProcJud.idVara = dtrDados["idVara"].ToString();
                        ideProcesso.dadosProcJud = dadosProcJud;
                    }
                    inclusao.ideProcesso = ideProcesso;
                    infoProcesso.Item = inclusao;
                }
                else if (processo.Operacao == 'U')
                {
                    // Alteration repeats the inclusion mapping with the Alteracao types, including
                    // the same suspension and judicial-data rules.
                    evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso ideProcesso = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso();
                    ideProcesso.tpProc = Convert.ToByte(dtrDados["tpProc"]);
                    ideProcesso.nrProc = dtrDados["nrProc"].ToString();
                    ideProcesso.iniValid = dtrDados["iniValid"].ToString();
                    ideProcesso.indAutoria = Convert.ToByte(dtrDados["indAutoria"]);
                    ideProcesso.indAutoriaSpecified = true;
                    // Seta a data inicial
                    processo.Data_Inicial = new DateTime(int.Parse(dtrDados["iniValid"].ToString().Substring(0, 4)), int.Parse(dtrDados["iniValid"].ToString().Substring(5, 2)), 1);
                    // Suspension rows are mapped exactly as in inclusion, slot by IndexOf
                    // position.
                    if (dsDados.Tables.Count > 1 && dsDados.Tables[1].Rows.Count > 0)
                    {
                        evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[] infoSusp = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];
                        foreach (DataRow dtrSusp in dsDados.Tables[1].Rows)
                        {
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)] = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp();
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].codSusp = dtrSusp["codSusp"].ToString();
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].indSusp = dtrSusp["indSusp"].ToString();
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].dtDecisao = DateTime.Parse(dtrSusp["dtDecisao"].ToString());
                            infoSusp[dsDados.Tables[1].Rows.IndexOf(dtrSusp)].indDeposito = dtrSusp["indDeposito"].ToString();
                        }
                        ideProcesso.infoSusp = infoSusp;
                    }
                    if (dtrDados["tpProc"].ToString() == "2")
                    {
                        evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud dadosProcJud = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud();
                        dadosProcJud.ufVara = dtrDados["ufVara"].ToString();
                        dadosProcJud.codMunic = dtrDados["codMunic"].ToString();
                        dadosProcJud.idVara = dtrDados["idVara"].ToString();
                        ideProcesso.dadosProcJud = dadosProcJud;
                    }
                    // When iniValid_Nova holds text, Data_Inicial is overwritten from it,
                    // replacing the value taken from iniValid above. Data_Final is set from
                    // fimValid_Nova when that is present, whatever Tipo_Envio is. For example,
                    // iniValid "2018-01" with iniValid_Nova "2018-06" leaves Data_Inicial at 1 Jun
                    // 2018.
                    if (!String.IsNullOrWhiteSpace(dtrDados["iniValid_Nova"].ToString()))
                    {
                        evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade novaValidade = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade();
                        novaValidade.iniValid = dtrDados["iniValid_Nova"].ToString();
                        if (!String.IsNullOrWhiteSpace(dtrDados["fimValid_Nova"].ToString()))
                        {
                            novaValidade.fimValid = dtrDados["fimValid_Nova"].ToString();
                        }
                        // Seta a data inicial
                        processo.Data_Inicial = new DateTime(int.Parse(dtrDados["iniValid_Nova"].ToString().Substring(0, 4)), int.Parse(dtrDados["iniValid_Nova"].ToString().Substring(5, 2)), 1);
                        if (!String.IsNullOrWhiteSpace(dtrDados["fimValid_Nova"].ToString()))
                        {
                            processo.Data_Final = new DateTime(int.Parse(dtrDados["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(dtrDados["fimValid_Nova"].ToString().Substring(5, 2)), 1);
                        }

                        alteracao.novaValidade = novaValidade;
                    }
                    // ideProcesso and the optional novaValidade are both attached to the same
                    // alteracao object before it becomes the Item.
                    alteracao.ideProcesso = ideProcesso;
                    infoProcesso.Item = alteracao;
                }
                else
                {
                    // Deletion identifies the process by type, number and start of validity.
                    evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso ideProcesso = new evtTabProcesso.v21.ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso();
                    ideProcesso.tpProc = Convert.ToByte(dtrDados["tpProc"]);
                    ideProcesso.nrProc = dtrDados["nrProc"].ToString();
                    ideProcesso.iniValid = dtrDados["iniValid"].ToString();
                    // Deletion leaves processo's dates untouched and sends no indAutoria,
                    // suspensions or judicial data.
                    exclusao.ideProcesso = ideProcesso;
                    infoProcesso.Item = exclusao;
                }
                tabProcesso.infoProcesso            = infoProcesso;
                reinf.evtTabProcesso                = tabProcesso;
                return reinf;
            }
            catch (Exception ex)
            {
                // The tag prefix tells this event's failures apart from others. The original
                // exception is not kept as InnerException.
                throw new Exception("[R1070.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
