/*
 * Builds the in-memory object tree for one process-table event from a DataSet and the caller's
 * ProcessosEntidade. Row 0 of table 0 holds the process fields, and an optional second table
 * supplies one suspension entry per row. The Operacao character picks inclusion, alteration or
 * exclusion. For inclusion and alteration the method also writes the validity month back into
 * processo.Data_Inicial, and into Data_Final for an alteration with a new end, so callers that
 * read those fields must call Gerar first. Any failure is rethrown as a plain Exception tagged
 * with the class name.
 */
using System;
using System.Data;

namespace RenriRo.Eventos.v14
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public class R1070
    {

        /// <summary>
        /// Gera XML do evento R1070 para leiaute versão 1_04_00 de 07/2022
        /// </summary>
        /// <returns></returns>
        public evtTabProcesso.v14.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            // Any failure below, such as a missing table or column or a value that cannot be
            // converted, is caught and rethrown at the end.
            try
            {
                // Only the first row of the first table is read, and an empty table throws here.
                // idEvento is passed by ref but is only read.
                DataRow dataRow = dsDados.Tables[0].Rows[0];

                evtTabProcesso.v14.Reinf r1070 = new evtTabProcesso.v14.Reinf();

                evtTabProcesso.v14.ReinfEvtTabProcesso evtTabProcesso = new evtTabProcesso.v14.ReinfEvtTabProcesso();
                evtTabProcesso.id = idEvento;


                evtTabProcesso.v14.ReinfEvtTabProcessoIdeEvento ideEvento = new evtTabProcesso.v14.ReinfEvtTabProcessoIdeEvento();
                // tpAmb is the value of processo.Ambiente_Reinf cast to uint.
                ideEvento.tpAmb = (uint)processo.Ambiente_Reinf.Value;
                ideEvento.procEmi = Convert.ToByte(1);// Aplicativo do Contribuinte
                // verProc comes from the static Reinf._verProc, so every event built here carries
                // the same value.
                ideEvento.verProc = Reinf._verProc;
                evtTabProcesso.ideEvento = ideEvento;

                evtTabProcesso.v14.ReinfEvtTabProcessoIdeContri ideContri = new evtTabProcesso.v14.ReinfEvtTabProcessoIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtTabProcesso.ideContri = ideContri;

                evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcesso infoProcesso = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcesso();

                // Only 'I' and 'U' are matched; any other value falls to the exclusion branch.
                switch (processo.Operacao)
                {
                    case 'I':
                        evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusao inclusao = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusao();

                        evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso ideProcesso = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcesso();
                        // Convert.ToByte throws on DBNull and on values outside 0–255, and the
                        // catch below wraps that exception.
                        ideProcesso.tpProc = Convert.ToByte(dataRow["tpProc"]);
                        ideProcesso.nrProc = dataRow["nrProc"].ToString();
                        // iniValid is passed through as text; only its year and month are parsed
                        // below.
                        ideProcesso.iniValid = dataRow["iniValid"].ToString();
                        ideProcesso.indAutoria = Convert.ToByte(dataRow["indAutoria"]); ;

						// Data_Inicial is the first day of the iniValid month: the year comes from
						// characters 0–3 and the month from characters 5–6, so a "yyyy-MM" value
						// works, a string shorter than 7 characters throws, and the character at
						// position 4 is never checked.
						processo.Data_Inicial = new DateTime(int.Parse(dataRow["iniValid"].ToString().Substring(0, 4)), int.Parse(dataRow["iniValid"].ToString().Substring(5, 2)), 1);

						// The suspension table is optional: a DataSet with one table, or an empty
						// second table, leaves infoSusp unset.
						if (dsDados.Tables.Count >1 && dsDados.Tables[1].Rows.Count > 0)
                        {

                            evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[] infoSusp = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];
                            // The position IndexOf returns for each row picks its array slot, so
                            // the array keeps the table's row order and every slot is filled.
                            foreach (DataRow rowSusp in dsDados.Tables[1].Rows)
                            {
                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)] = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoInfoSusp();

                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].codSusp = rowSusp["codSusp"].ToString();

                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].indSusp = rowSusp["indSusp"].ToString();

                                // DateTime.Parse uses the current culture, so the text of
                                // dtDecisao must match that culture's date format.
                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].dtDecisao = DateTime.Parse(rowSusp["dtDecisao"].ToString());

                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].indDeposito = rowSusp["indDeposito"].ToString();
                            }

                            ideProcesso.infoSusp = infoSusp;
                        }

                        // dadosProcJud is built only when the text of tpProc is exactly "2"; for
                        // any other value it stays null and ufVara, codMunic and idVara are never
                        // read.
                        if (dataRow["tpProc"].ToString() == "2")
                        {
                            evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud dadosProcJud = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoInclusaoIdeProcessoDadosProcJud();

                            dadosProcJud.ufVara = dataRow["ufVara"].ToString();
                            dadosProcJud.codMunic = dataRow["codMunic"].ToString();
                            dadosProcJud.idVara = dataRow["idVara"].ToString();

                            ideProcesso.dadosProcJud = dadosProcJud;
                        }

                        inclusao.ideProcesso = ideProcesso;

                        // Item holds whichever of the three operation objects was built, and
                        // infoProcesso is attached to the event after the switch.
                        infoProcesso.Item = inclusao;
                        break;

                    case 'U':
                        evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracao alteracao = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracao();

                        evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso alteracaoIdeProcesso = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcesso();

                        // This branch maps the same columns as the inclusion branch but onto the
                        // separate Alteracao types, so a column added to one branch is not picked
                        // up by the other.
                        alteracaoIdeProcesso.tpProc = Convert.ToByte(dataRow["tpProc"]);
                        alteracaoIdeProcesso.nrProc = dataRow["nrProc"].ToString();
                        alteracaoIdeProcesso.iniValid = dataRow["iniValid"].ToString();
                        alteracaoIdeProcesso.indAutoria = Convert.ToByte(dataRow["indAutoria"]);

						// Set from iniValid first, then overwritten below when iniValid_Nova is
						// present.
						processo.Data_Inicial = new DateTime(int.Parse(dataRow["iniValid"].ToString().Substring(0, 4)), int.Parse(dataRow["iniValid"].ToString().Substring(5, 2)), 1);
						
						if (dsDados.Tables.Count > 1 && dsDados.Tables[1].Rows.Count > 0)
                        {
                            
                            evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[] infoSusp = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp[dsDados.Tables[1].Rows.Count];
                            foreach (DataRow rowSusp in dsDados.Tables[1].Rows)
                            {
                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)] = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoInfoSusp();

                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].codSusp = rowSusp["codSusp"].ToString();

                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].indSusp = rowSusp["indSusp"].ToString();

                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].dtDecisao = DateTime.Parse(rowSusp["dtDecisao"].ToString());

                                infoSusp[dsDados.Tables[1].Rows.IndexOf(rowSusp)].indDeposito = rowSusp["indDeposito"].ToString();
                            }

                            alteracaoIdeProcesso.infoSusp = infoSusp;
                        }

                        if (dataRow["tpProc"].ToString() == "2")
                        {
                            evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud dadosProcJud = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoIdeProcessoDadosProcJud();

                            dadosProcJud.ufVara = dataRow["ufVara"].ToString();
                            dadosProcJud.codMunic = dataRow["codMunic"].ToString();
                            dadosProcJud.idVara = dataRow["idVara"].ToString();

                            alteracaoIdeProcesso.dadosProcJud = dadosProcJud;
                        }

                        alteracao.ideProcesso = alteracaoIdeProcesso;

                        // A blank iniValid_Nova, including DBNull (whose ToString gives an empty
                        // string), leaves novaValidade out entirely, and fimValid_Nova is then
                        // ignored as well.
                        if (!string.IsNullOrWhiteSpace(dataRow["iniValid_Nova"].ToString()))
                        {
                            evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade novaValidade = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoAlteracaoNovaValidade();
                            novaValidade.iniValid = dataRow["iniValid_Nova"].ToString();
                            if (!string.IsNullOrWhiteSpace(dataRow["fimValid_Nova"].ToString()))
                            {
                                novaValidade.fimValid = dataRow["fimValid_Nova"].ToString();
                            }

							// Data_Inicial now follows the new start month, replacing the value
							// taken from iniValid.
							processo.Data_Inicial = new DateTime(int.Parse(dataRow["iniValid_Nova"].ToString().Substring(0, 4)), int.Parse(dataRow["iniValid_Nova"].ToString().Substring(5, 2)), 1);
							if (!string.IsNullOrWhiteSpace(dataRow["fimValid_Nova"].ToString()))
							{
								// Data_Final is written only when a new end is given; otherwise
								// the value the caller already had stays unchanged.
								processo.Data_Final = new DateTime(int.Parse(dataRow["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(dataRow["fimValid_Nova"].ToString().Substring(5, 2)), 1);
							}

							alteracao.novaValidade = novaValidade;
                        }

                        infoProcesso.Item = alteracao;
                        break;

                    default:
                        // Exclusion identifies the process by type, number and start of validity and
                        // leaves Data_Inicial unchanged.
                        evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoExclusao exclusao = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoExclusao();

                        evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso exclusaoWIdeProcesso = new evtTabProcesso.v14.ReinfEvtTabProcessoInfoProcessoExclusaoIdeProcesso();
                        // Exclusion reads no other columns of the row and never looks at the
                        // suspension table.
                        exclusaoWIdeProcesso.tpProc = Convert.ToByte(dataRow["tpProc"]);
                        exclusaoWIdeProcesso.nrProc = dataRow["nrProc"].ToString();
                        exclusaoWIdeProcesso.iniValid = dataRow["iniValid"].ToString();
                        exclusao.ideProcesso = exclusaoWIdeProcesso;

                        infoProcesso.Item = exclusao;
                        break;
                }

                evtTabProcesso.infoProcesso = infoProcesso;
                r1070.evtTabProcesso = evtTabProcesso;

                return r1070;
            }
            catch (Exception ex)
            {
                // The new Exception's message is the "[R1070.MontaArquivo]" prefix followed by
                // Global.errorMsg(ex); ex itself is not attached as InnerException.
                throw new Exception("[R1070.MontaArquivo] " + Global.errorMsg(ex));
            }
        }
    }
}
