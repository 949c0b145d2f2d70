/*
 * Builds an R1000 contributor-information event from the first row of the DataSet's first table
 * and from the contributor, environment and operation fields of processo. The operation picks one
 * of three payloads: inclusion for 'I' or when Remover_Contribuinte_Base_Teste is set, alteration
 * for 'U', and exclusion for anything else. As a side effect the method writes
 * processo.Data_Inicial, and sometimes processo.Data_Final, so callers can read the period back
 * after the call. Any failure is rethrown as a plain Exception built from Global.errorMsg.
 */
using System;

namespace RenriRo.Eventos.v14
{
    /// <summary>
    /// Has no fields, so each call to Gerar depends only on its arguments and one instance can be
    /// reused.
    /// </summary>
    public class R1000
    {
        /// <summary>
        /// Requires dsDados.Tables[0] to have at least one row with the columns read below, and
        /// processo.Ambiente_Reinf to carry a Value that casts to uint. idEvento is passed by ref
        /// but is only read here.
        /// </summary>
        public evtInfoContribuinte.v14.Reinf Gerar(System.Data.DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Only the first row is used and any further rows are ignored. An empty table
                // makes this index throw, and the catch below rewraps that error.
                System.Data.DataRow _eve = dsDados.Tables[0].Rows[0];

                //Gera o evento R1000
                evtInfoContribuinte.v14.Reinf _R1000 = new evtInfoContribuinte.v14.Reinf();
                _R1000.evtInfoContri = new evtInfoContribuinte.v14.ReinfEvtInfoContri();
                // The event id is copied as given, so the caller must build it before calling.
                _R1000.evtInfoContri.id = idEvento;
                //Id do evento 	
                _R1000.evtInfoContri.ideEvento = new evtInfoContribuinte.v14.ReinfEvtInfoContriIdeEvento()
                {
                    tpAmb = (uint)processo.Ambiente_Reinf.Value,//Tipo de ambiente (1-produção //2-Homologação)
                    procEmi = 1,
                    verProc = processo.Remover_Contribuinte_Base_Teste == true ? "RemoverContribuinte" : Reinf._verProc
                };
                // The contributor identity comes from processo, not from the DataSet, so the same
                // row can be sent under whichever contributor processo carries.
                _R1000.evtInfoContri.ideContri = new evtInfoContribuinte.v14.ReinfEvtInfoContriIdeContri()
                {
                    tpInsc = processo.Contribuinte_Tp_Insc,//Tipo de inscrição do órgão que está gerando o R1000 //(1-CNPJ//2-CPF)
                    nrInsc = processo.Contribuinte_Nro_Insc,//Número da inscrição do órgão que está gerando o R1000
                };

                // Item is filled by exactly one of the three branches below, and its runtime type
                // tells inclusion, alteration and exclusion apart.
                _R1000.evtInfoContri.infoContri = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContri();

                // The test-base removal flag forces the inclusion payload even when Operacao is
                // 'U' or something else. That flag also switched verProc to "RemoverContribuinte"
                // above.
                if ((processo.Operacao == 'I') || (processo.Remover_Contribuinte_Base_Teste == true))
                {
                    // iniValid must follow a year-month layout: characters 0-3 give the year and
                    // 5-6 give the month, and the day is always 1. For example, "2018-05" gives 1
                    // May 2018. A string shorter than 7 characters throws inside Substring.
                    processo.Data_Inicial = new DateTime(int.Parse(_eve["iniValid"].ToString().Substring(0, 4)), int.Parse(_eve["iniValid"].ToString().Substring(5, 2)), 1);
                    // Blank fimValid, phone and email values become null, so those optional values
                    // are left unset. classTrib is left-padded to two digits, so "1" becomes "01".
                    // indEscrituracao must be text that Convert.ToBoolean accepts
                    // ("True"/"False"), which is then mapped to 1 or 0; "1" would throw. indSitPJ
                    // is read and marked as specified only when Contribuinte_Tp_Insc is 1.
                    // Otherwise it is 0, and the indSitPJ column is not read at all.
                    _R1000.evtInfoContri.infoContri.Item = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriInclusao()
                    {
                        idePeriodo = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriInclusaoIdePeriodo()
                        {
                            iniValid = _eve["iniValid"].ToString(),
                            fimValid = string.IsNullOrWhiteSpace(_eve["fimValid"].ToString()) ? null : _eve["fimValid"].ToString()
                        },
                        infoCadastro = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriInclusaoInfoCadastro()
                        {
                            classTrib = _eve["classTrib"].ToString().PadLeft(2, '0'),
                            indEscrituracao = System.Convert.ToBoolean(_eve["indEscrituracao"].ToString()) == true ? uint.Parse("1") : uint.Parse("0"),
                            indDesoneracao = uint.Parse(_eve["indDesoneracao"].ToString()),
                            indAcordoIsenMulta = uint.Parse(_eve["indAcordoIsenMulta"].ToString()),
                            indSitPJSpecified = processo.Contribuinte_Tp_Insc == 1,
                            indSitPJ = processo.Contribuinte_Tp_Insc == 1 ? uint.Parse(_eve["indSitPJ"].ToString()) : 0,//Campo apenas para CNPJ
                            contato = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroContato()
                            {
                                nmCtt = _eve["nmCtt"].ToString(),
                                cpfCtt = _eve["cpfCtt"].ToString(),
                                foneFixo = string.IsNullOrWhiteSpace(_eve["foneFixo"].ToString()) ? null : _eve["foneFixo"].ToString(),
                                foneCel = string.IsNullOrWhiteSpace(_eve["foneCel"].ToString()) ? null : _eve["foneCel"].ToString(),
                                email = string.IsNullOrWhiteSpace(_eve["email"].ToString()) ? null : _eve["email"].ToString()
                            },
                            softHouse = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse[]
                            {
                                new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse()
                                {
                                    // The software-house block is filled with literal values in
                                    // code rather than from the row.
                                    cnpjSoftHouse = "11222333000181",//CNPJ da empresa que desenvolveu o sistema de pessoal
                                    nmRazao = "EXEMPLO SISTEMAS S.A.",//Nome Empresarial da empresa de desenvolveu o sistema de pessoal
                                    nmCont = "Fulano de Tal",//Nome do contato da empresa que desenvolveu o sistema de pessoal
                                    telefone = "1100000000"//Telefone da empresa que desenvolveu o sistema de pessoal
                                }
                            }
                        }
                    };
                }
                else if (processo.Operacao == 'U')
                {
                    // Same year-month parsing of iniValid as in the inclusion branch, for example
                    // "2019-11" gives 1 November 2019.
                    processo.Data_Inicial = new DateTime(int.Parse(_eve["iniValid"].ToString().Substring(0, 4)), int.Parse(_eve["iniValid"].ToString().Substring(5, 2)), 1);
                    // Carries the same period and registration data as the inclusion payload.
                    // novaValidade is added only when iniValid_Nova is non-blank, and its fimValid
                    // stays null when fimValid_Nova is blank.
                    _R1000.evtInfoContri.infoContri.Item = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriAlteracao()
                    {
                        idePeriodo = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriAlteracaoIdePeriodo()
                        {
                            iniValid = _eve["iniValid"].ToString(),
                            fimValid = string.IsNullOrWhiteSpace(_eve["fimValid"].ToString()) ? null : _eve["fimValid"].ToString()
                        },
                        infoCadastro = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastro()
                        {
                            classTrib = _eve["classTrib"].ToString().PadLeft(2, '0'),
                            indEscrituracao = System.Convert.ToBoolean(_eve["indEscrituracao"].ToString()) == true ? uint.Parse("1") : uint.Parse("0"),
                            indDesoneracao = uint.Parse(_eve["indDesoneracao"].ToString()),
                            indAcordoIsenMulta = uint.Parse(_eve["indAcordoIsenMulta"].ToString()),
                            indSitPJSpecified = processo.Contribuinte_Tp_Insc == 1,
                            indSitPJ = processo.Contribuinte_Tp_Insc == 1 ? uint.Parse(_eve["indSitPJ"].ToString()) : 0,//Campo apenas para CNPJ
                            contato = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroContato()
                            {
                                nmCtt = _eve["nmCtt"].ToString(),
                                cpfCtt = _eve["cpfCtt"].ToString(),
                                foneFixo = string.IsNullOrWhiteSpace(_eve["foneFixo"].ToString()) ? null : _eve["foneFixo"].ToString(),
                                foneCel = string.IsNullOrWhiteSpace(_eve["foneCel"].ToString()) ? null : _eve["foneCel"].ToString(),
                                email = string.IsNullOrWhiteSpace(_eve["email"].ToString()) ? null : _eve["email"].ToString()
                            },
                            softHouse = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse[]
                            {
                                new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse()
                                {
                                    // This alteration payload has its own copy of the
                                    // software-house literals, so editing the inclusion branch
                                    // does not change these.
                                    cnpjSoftHouse = "11222333000181",//CNPJ da empresa que desenvolveu o sistema de pessoal
                                    nmRazao = "Exemplo Sistemas S.A.",//Nome Empresarial da empresa de desenvolveu o sistema de pessoal
                                    nmCont = "Fulano de Tal",//Nome do contato da empresa que desenvolveu o sistema de pessoal
                                    telefone = "1100000000"//Telefone da empresa que desenvolveu o sistema de pessoal
                                }
                            }
                        },
                        novaValidade = string.IsNullOrWhiteSpace(_eve["iniValid_Nova"].ToString()) ? null : new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriAlteracaoNovaValidade()
                        {
                            iniValid = _eve["iniValid_Nova"].ToString(),
                            fimValid = string.IsNullOrWhiteSpace(_eve["fimValid_Nova"].ToString()) ? null : _eve["fimValid_Nova"].ToString()
                        }
                    };
                    // When there is a new validity with an end and the send type is 2, the period end
                    // is taken from fimValid_Nova in the same year-month layout.
                    if (!string.IsNullOrWhiteSpace(_eve["iniValid_Nova"].ToString()) && processo.Tipo_Envio == 2 && !string.IsNullOrWhiteSpace(_eve["fimValid_Nova"].ToString()))
                        processo.Data_Final = new DateTime(int.Parse(_eve["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(_eve["fimValid_Nova"].ToString().Substring(5, 2)), 1);
                }
                else
                {
                    // Reached for any Operacao other than 'I' or 'U' when the removal flag is
                    // false. Only the period is sent, and Data_Inicial is not touched here, so
                    // processo keeps whatever value it already had.
                    _R1000.evtInfoContri.infoContri.Item = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriExclusao()
                    {
                        idePeriodo = new evtInfoContribuinte.v14.ReinfEvtInfoContriInfoContriExclusaoIdePeriodo()
                        {
                            iniValid = _eve["iniValid"].ToString(),
                            fimValid = string.IsNullOrWhiteSpace(_eve["fimValid"].ToString()) ? null : _eve["fimValid"].ToString()
                        }
                    };
                }

                // Returns the object tree only. Turning it into XML and sending it happen
                // elsewhere.
                return _R1000;
            }
            catch (Exception ex)
            {
                // Global.errorMsg turns the caught exception into text, whatever step failed.
                string strErro = Global.errorMsg(ex);
                // The new exception carries only that text and does not attach the caught one as
                // InnerException. Unlike the v15 builders, no event-name prefix is added.
                throw new Exception(strErro);
            }
        }
    }
}
