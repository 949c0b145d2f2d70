/*
 * Builds an evtTabProcesso Reinf object from row 0 of the first DataSet table, plus an optional
 * second table whose rows become suspension entries. Gerar fills the event header and contributor
 * identification. It then builds an inclusion for Operacao 'I', an alteration for 'U', and an
 * exclusion for any other value. Inclusion and alteration write processo.Data_Inicial from
 * iniValid. An alteration with a new validity overwrites Data_Inicial and may also set Data_Final.
 * Errors are rethrown with an "[R1070.MontaArquivo]" prefix in front of the Global.errorMsg text.
 */
using RenriRo.Eventos.v2_01_01.Auxiliar;
using evtTabProcesso.v2_01_02;
using System;
using System.Data;

namespace RenriRo.Eventos.v2_01_02
{
    public class R1070
    {
        /// <summary>
        /// Table 0 must have at least one row, and only its first row is used. idEvento is passed
        /// by ref but is only read, never reassigned.
        /// </summary>
        public evtTabProcesso.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                DataRow dr = dsDados.Tables[0].Rows[0];

                evtTabProcesso.v2_01_02.Reinf r1070 = new evtTabProcesso.v2_01_02.Reinf();


                // EvtTabProcesso
                ReinfEvtTabProcesso EvtTabProcesso = new ReinfEvtTabProcesso();
                EvtTabProcesso.id = idEvento;

                // EvtTabProcesso/ideEvento
                ReinfEvtTabProcessoIdeEvento IdeEvento = new ReinfEvtTabProcessoIdeEvento();
                IdeEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                IdeEvento.procEmi = Convert.ToByte(Tipo_de_Processo.Aplicativo_do_Contribuinte);
                // There is no removal flag here, so verProc is always Reinf._verProc.
                IdeEvento.verProc = Reinf._verProc;
                EvtTabProcesso.ideEvento = IdeEvento;

                // EvtTabProcesso/IdeContri
                ReinfEvtTabProcessoIdeContri IdeContri = new ReinfEvtTabProcessoIdeContri();
                IdeContri.tpInsc = (byte)processo.Contribuinte_Tp_Insc;
                IdeContri.nrInsc = processo.Contribuinte_Nro_Insc;
                EvtTabProcesso.ideContri = IdeContri;

                ReinfEvtTabProcessoInfoProcesso InfoProcesso = new ReinfEvtTabProcessoInfoProcesso();

                if (processo.Operacao == 'I')
                {
                    ReinfEvtTabProcessoInfoProcessoInclusao EvtInfoProcessoInclusao = new ReinfEvtTabProcessoInfoProcessoInclusao();

                    ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso EvtIdeProcesso = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso();
                    // Convert.ToByte works on the raw cell, so numeric values and numeric text
                    // both convert. A DBNull cell throws InvalidCastException, and a value above
                    // 255 overflows.
                    EvtIdeProcesso.tpProc = Convert.ToByte(dr["tpProc"]);
                    EvtIdeProcesso.nrProc = dr["nrProc"].ToString();
                    // iniValid must be in yyyy-MM form, because it is also sliced into
                    // processo.Data_Inicial as the first day of the month: "2020-03" gives 1 March
                    // 2020.
                    EvtIdeProcesso.iniValid = dr["iniValid"].ToString();
                    EvtIdeProcesso.indAutoria = Convert.ToByte(dr["indAutoria"]);
                    // The Specified flag is set unconditionally, so indAutoria is always emitted
                    // for inclusion and alteration.
                    EvtIdeProcesso.indAutoriaSpecified = true;
                    // Grava data na tabela de processos
                    processo.Data_Inicial = new DateTime(int.Parse(dr["iniValid"].ToString().Substring(0, 4)), int.Parse(dr["iniValid"].ToString().Substring(5, 2)), 1);

                    // The suspension table is optional. If there is no second table, or it has no
                    // rows, infoSusp stays null.
                    if(dsDados.Tables.Count > 1)
                    {
                        if(dsDados.Tables[1].Rows.Count > 0)
                        {
                            // The array is sized to the row count. Each row's IndexOf position is
                            // its slot, so entries keep the table's row order with no gaps.
                            ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[] InfoSusp = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];

                            foreach (DataRow drTributo in dsDados.Tables[1].Rows)
                            {
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)] = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp();
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].codSusp = drTributo["codSusp"].ToString();
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].indSusp = drTributo["indSusp"].ToString();
                                // DateTime.Parse uses the current culture to read dtDecisao. A
                                // blank or unparseable value throws and aborts the whole event.
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].dtDecisao = DateTime.Parse(drTributo["dtDecisao"].ToString());
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].indDeposito = drTributo["indDeposito"].ToString();
                            }

                            EvtIdeProcesso.infoSusp = InfoSusp;
                        }
                    }

                    // Judicial data is attached only when tpProc's text is exactly "2". For any
                    // other value, dadosProcJud stays null and ufVara, codMunic and idVara are
                    // never read.
                    if (dr["tpProc"].ToString() == "2")
                    {
                        ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud DadosProcJud = new ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud();
                        DadosProcJud.ufVara = dr["ufVara"].ToString();
                        DadosProcJud.codMunic = dr["codMunic"].ToString();
                        DadosProcJud.idVara = dr["idVara"].ToString();

                        EvtIdeProcesso.dadosProcJud = DadosProcJud;
                    }

                    EvtInfoProcessoInclusao.ideProcesso = EvtIdeProcesso;

                    InfoProcesso.Item = EvtInfoProcessoInclusao;
                }
                else if (processo.Operacao == 'U')
                {
                    ReinfEvtTabProcessoInfoProcessoAlteracao EvtInfoProcessoAlteracao = new ReinfEvtTabProcessoInfoProcessoAlteracao();

                    ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso EvtIdeProcesso = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso();
                    EvtIdeProcesso.tpProc = Convert.ToByte(dr["tpProc"]);
                    EvtIdeProcesso.nrProc = dr["nrProc"].ToString();
                    EvtIdeProcesso.iniValid = dr["iniValid"].ToString();
                    EvtIdeProcesso.indAutoria = Convert.ToByte(dr["indAutoria"]);
                    EvtIdeProcesso.indAutoriaSpecified = true;
                    // Grava data na tabela de processos
                    processo.Data_Inicial = new DateTime(int.Parse(dr["iniValid"].ToString().Substring(0, 4)), int.Parse(dr["iniValid"].ToString().Substring(5, 2)), 1);

                    // Suspension rows are handled the same way as in the inclusion branch, using
                    // the alteration types.
                    if (dsDados.Tables.Count > 1)
                    {
                        if (dsDados.Tables[1].Rows.Count > 0)
                        {
                            ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[] InfoSusp = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];

                            foreach (DataRow drTributo in dsDados.Tables[1].Rows)
                            {
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)] = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp();
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].codSusp = drTributo["codSusp"].ToString();
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].indSusp = drTributo["indSusp"].ToString();
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].dtDecisao = DateTime.Parse(drTributo["dtDecisao"].ToString());
                                InfoSusp[dsDados.Tables[1].Rows.IndexOf(drTributo)].indDeposito = drTributo["indDeposito"].ToString();
                            }

                            EvtIdeProcesso.infoSusp = InfoSusp;
                        }
                    }

                    if (dr["tpProc"].ToString() == "2")
                    {
                        ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud DadosProcJud = new ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud();
                        DadosProcJud.ufVara = dr["ufVara"].ToString();
                        DadosProcJud.codMunic = dr["codMunic"].ToString();
                        DadosProcJud.idVara = dr["idVara"].ToString();

                        EvtIdeProcesso.dadosProcJud = DadosProcJud;
                    }

                    ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade NovaValidade = new ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade();
                    // When iniValid_Nova is filled, Data_Inicial is overwritten with the new
                    // start: "2021-01" replaces whatever iniValid produced earlier. Data_Final is
                    // set from fimValid_Nova only when that column is filled, whatever the value
                    // of Tipo_Envio.
                    if (!string.IsNullOrWhiteSpace(dr["iniValid_Nova"].ToString()))
                    {
                        NovaValidade.iniValid = dr["iniValid_Nova"].ToString();
                        if (!string.IsNullOrWhiteSpace(dr["fimValid_Nova"].ToString()))
                        {
                            NovaValidade.fimValid = dr["fimValid_Nova"].ToString();
                        }

                        // Grava data na tabela de processos
                        processo.Data_Inicial = new DateTime(int.Parse(dr["iniValid_Nova"].ToString().Substring(0, 4)), int.Parse(dr["iniValid_Nova"].ToString().Substring(5, 2)), 1);
                        if (!string.IsNullOrWhiteSpace(dr["fimValid_Nova"].ToString()))
                        {
                            processo.Data_Final = new DateTime(int.Parse(dr["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(dr["fimValid_Nova"].ToString().Substring(5, 2)), 1);
                        }

                        EvtInfoProcessoAlteracao.novaValidade = NovaValidade;
                    }

                    EvtInfoProcessoAlteracao.ideProcesso = EvtIdeProcesso;

                    InfoProcesso.Item = EvtInfoProcessoAlteracao;
                }
                else
                {
                    // Any other Operacao produces a deletion that sends tpProc, nrProc and iniValid
                    // and leaves the dates on processo untouched.
                    ReinfEvtTabProcessoInfoProcessoExclusao EvtInfoProcessoExclusao = new ReinfEvtTabProcessoInfoProcessoExclusao();

                    ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso EvtIdeProcesso = new ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso();
                    EvtIdeProcesso.tpProc = Convert.ToByte(dr["tpProc"]);
                    EvtIdeProcesso.nrProc = dr["nrProc"].ToString();
                    EvtIdeProcesso.iniValid = dr["iniValid"].ToString();

                    EvtInfoProcessoExclusao.ideProcesso = EvtIdeProcesso;

                    InfoProcesso.Item = EvtInfoProcessoExclusao;
                }



                EvtTabProcesso.infoProcesso = InfoProcesso;
                r1070.evtTabProcesso = EvtTabProcesso;

                return r1070;
            }
            catch (Exception ex)
            {
                // The prefix marks where the error came from. The original exception is not kept
                // as InnerException, so only the formatted text survives.
                throw new Exception("[R1070.MontaArquivo] " + global::RenriRo.Global.errorMsg(ex));
            }
        }
    }
}
