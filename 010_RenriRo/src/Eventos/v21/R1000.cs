/*
 * Builds a v2.1 contributor-information event object from row 0 of the first table in dsDados and
 * from the settings held in processo. Gerar fills the event id, header and contributor identity
 * from processo. It then picks one body for infoContri.Item: inclusion, alteration or deletion,
 * based on processo.Operacao and the test-base removal flag. Inclusion and alteration also write
 * processo.Data_Inicial, and some alterations write Data_Final, so a caller that needs those dates
 * reads them from processo after Gerar returns. Any exception is rethrown as a plain Exception
 * whose message comes from Global.errorMsg.
 */
using System;
using System.Data;
namespace RenriRo.Eventos.v21
{
    public class R1000
    {
        /// <summary>
        /// Returns the populated Reinf root object. Only row 0 of table 0 is read, so an empty
        /// DataSet or an empty table throws and comes back as the rewrapped exception. The idEvento
        /// text becomes the event id.
        /// </summary>
        public evtInfoContribuinte.v21.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Every column read below comes from this single row. Each column name must exist
                // in the table, or the DataRow indexer throws.
                DataRow dtrDados = dsDados.Tables[0].Rows[0];
                evtInfoContribuinte.v21.Reinf reinf = new evtInfoContribuinte.v21.Reinf();
                evtInfoContribuinte.v21.ReinfEvtInfoContri evtInfoContri = new evtInfoContribuinte.v21.ReinfEvtInfoContri();
                evtInfoContri.id = idEvento;
                // Ambiente_Reinf must hold a value for .Value to succeed. When the test-base
                // removal flag is true, verProc carries a fixed marker text instead of
                // Reinf._verProc.
                evtInfoContribuinte.v21.ReinfEvtInfoContriIdeEvento ideEvento = new evtInfoContribuinte.v21.ReinfEvtInfoContriIdeEvento
                {
                    tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value),
                    procEmi = Convert.ToByte(1),
                    verProc = processo.Remover_Contribuinte_Base_Teste == true ? "RemoverContribuinte" : Reinf._verProc
                }; 
                evtInfoContri.ideEvento = ideEvento;
                // Preencher os dados do Cabeçalho
                evtInfoContribuinte.v21.ReinfEvtInfoContriIdeContri ideContri = new evtInfoContribuinte.v21.ReinfEvtInfoContriIdeContri();
                ideContri.tpInsc = processo.Contribuinte_Tp_Insc;
                ideContri.nrInsc = processo.Contribuinte_Nro_Insc;
                evtInfoContri.ideContri = ideContri;

                evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContri infoContri = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContri();
                // The removal flag forces this inclusion branch whatever Operacao holds. An
                // Operacao other than 'I' or 'U', without the flag, falls through to the deletion
                // branch.
                if (processo.Operacao == 'I' || processo.Remover_Contribuinte_Base_Teste == true)
                {
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusao infoContriInclusao = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusao();
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoIdePeriodo idePeriodoInclusao = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoIdePeriodo();
                    idePeriodoInclusao.iniValid = dtrDados["iniValid"].ToString();
                    // fimValid is optional and is left unset when blank. Data_Inicial below uses
                    // only the year (characters 0-3) and the month (characters 5-6) of iniValid,
                    // with day 1. For example, "2018-05" gives 1 May 2018. An iniValid shorter
                    // than 7 characters, or one that is not numeric in those positions, throws.
                    if (!String.IsNullOrWhiteSpace(dtrDados["fimValid"].ToString()))
                    {
                        idePeriodoInclusao.fimValid = dtrDados["fimValid"].ToString();
                    }
                    // Seta a data inicial
                    processo.Data_Inicial = new DateTime(int.Parse(dtrDados["iniValid"].ToString().Substring(0, 4)), int.Parse(dtrDados["iniValid"].ToString().Substring(5, 2)), 1);

                    infoContriInclusao.idePeriodo = idePeriodoInclusao;

                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroContato infoCadastroContato = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroContato();
                    // nmCtt and cpfCtt are copied even when blank. The three optional contact
                    // fields below are assigned only when they hold non-whitespace text.
                    infoCadastroContato.nmCtt = dtrDados["nmCtt"].ToString();
                    infoCadastroContato.cpfCtt = dtrDados["cpfCtt"].ToString();
                    if (!String.IsNullOrWhiteSpace(dtrDados["foneFixo"].ToString()))
                    {
                        infoCadastroContato.foneFixo = dtrDados["foneFixo"].ToString();
                    }
                    if (!String.IsNullOrWhiteSpace(dtrDados["foneCel"].ToString()))
                    {
                        infoCadastroContato.foneCel = dtrDados["foneCel"].ToString();
                    }
                    if (!String.IsNullOrWhiteSpace(dtrDados["email"].ToString()))
                    {
                        infoCadastroContato.email = dtrDados["email"].ToString();
                    }
                    // The softhouse array always has exactly one entry. When softhouse_cnpj is
                    // blank, the other softhouse_* columns are not read and fixed literal values
                    // are written instead, with no email.
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse[] infoCadastroSoftHouse = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse[1];
                    infoCadastroSoftHouse[0] = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse();
                    if (!String.IsNullOrWhiteSpace(dtrDados["softhouse_cnpj"].ToString()))
                    {
                        infoCadastroSoftHouse[0].cnpjSoftHouse = dtrDados["softhouse_cnpj"].ToString();
                        infoCadastroSoftHouse[0].nmRazao = dtrDados["softhouse_razao_social"].ToString();
                        infoCadastroSoftHouse[0].nmCont = dtrDados["softhouse_contato"].ToString();
                        infoCadastroSoftHouse[0].telefone = dtrDados["softhouse_telefone"].ToString();
                        infoCadastroSoftHouse[0].email = dtrDados["softhouse_email"].ToString();
                    }
                    else
                    {
                        infoCadastroSoftHouse[0].cnpjSoftHouse = "11222333000181";
                        infoCadastroSoftHouse[0].nmRazao = "EXEMPLO SISTEMAS LTDA.";
                        infoCadastroSoftHouse[0].nmCont = "Contato Exemplo";
                        infoCadastroSoftHouse[0].telefone = "1100000000";
                    }

                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoInfoCadastro infoCadastro = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriInclusaoInfoCadastro();
                    // classTrib is left-padded to two characters with '0', so "1" becomes "01". A
                    // value that already has two or more characters is unchanged.
                    infoCadastro.classTrib = dtrDados["classTrib"].ToString().PadLeft(2, '0');
                    // The indEscrituracao text must parse as a boolean ("True" or "False",
                    // case-insensitive), or Convert.ToBoolean throws. True is stored as 1 and
                    // false as 0.
                    infoCadastro.indEscrituracao = Convert.ToBoolean(dtrDados["indEscrituracao"].ToString()) == true ? byte.Parse("1") : byte.Parse("0");
                    // byte.Parse accepts only integer text from 0 to 255. Blank or DBNull cells
                    // (which become "") throw here and in the next line.
                    infoCadastro.indDesoneracao = byte.Parse(dtrDados["indDesoneracao"].ToString());
                    infoCadastro.indAcordoIsenMulta = byte.Parse(dtrDados["indAcordoIsenMulta"].ToString());

                    // indSitPJ is read and marked as specified only when the inscription type is
                    // 1. For any other type, the column is not read and the Specified flag is not
                    // set here.
                    if (processo.Contribuinte_Tp_Insc == 1)
                    {
                        infoCadastro.indSitPJSpecified = true;
                        infoCadastro.indSitPJ = byte.Parse(dtrDados["indSitPJ"].ToString());
                    }
                    // Contact and the softhouse array are attached last, after all their fields
                    // have been filled.
                    infoCadastro.contato = infoCadastroContato;
                    infoCadastro.softHouse = infoCadastroSoftHouse;

                    infoContriInclusao.infoCadastro = infoCadastro;
                    // Item holds whichever single body object the branch built. The same pattern
                    // is used for alteration and deletion below.
                    infoContri.Item = infoContriInclusao;

                }
                else if (processo.Operacao == 'U' && processo.Remover_Contribuinte_Base_Teste != true)
                {
                    // This branch is reached only for 'U' without the removal flag. It repeats the
                    // inclusion mapping field by field, using the Alteracao types, so a change to
                    // one branch's column handling must be copied into the other.
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracao infoContriAlteracao = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracao();
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoIdePeriodo idePeriodoAlteracao = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoIdePeriodo();
                    // As in inclusion, iniValid is copied as text and also feeds Data_Inicial
                    // (year and month, day 1).
                    idePeriodoAlteracao.iniValid = dtrDados["iniValid"].ToString();
                    if (!String.IsNullOrWhiteSpace(dtrDados["fimValid"].ToString()))
                    {
                        idePeriodoAlteracao.fimValid = dtrDados["fimValid"].ToString();
                    }
                    // Seta a data inicial
                    processo.Data_Inicial = new DateTime(int.Parse(dtrDados["iniValid"].ToString().Substring(0, 4)), int.Parse(dtrDados["iniValid"].ToString().Substring(5, 2)), 1);

                    infoContriAlteracao.idePeriodo = idePeriodoAlteracao;

                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroContato infoCadastroContato = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroContato();
                    infoCadastroContato.nmCtt = dtrDados["nmCtt"].ToString();
                    infoCadastroContato.cpfCtt = dtrDados["cpfCtt"].ToString();
                    if (!String.IsNullOrWhiteSpace(dtrDados["foneFixo"].ToString()))
                    {
                        infoCadastroContato.foneFixo = dtrDados["foneFixo"].ToString();
                    }
                    if (!String.IsNullOrWhiteSpace(dtrDados["foneCel"].ToString()))
                    {
                        infoCadastroContato.foneCel = dtrDados["foneCel"].ToString();
                    }
                    if (!String.IsNullOrWhiteSpace(dtrDados["email"].ToString()))
                    {
                        infoCadastroContato.email = dtrDados["email"].ToString();
                    }
                    // The same single-entry softhouse rule applies: fixed values are used when
                    // softhouse_cnpj is blank.
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse[] infoCadastroSoftHouse = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse[1];
                    infoCadastroSoftHouse[0] = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse();
                    if (!String.IsNullOrWhiteSpace(dtrDados["softhouse_cnpj"].ToString()))
                    {
                        infoCadastroSoftHouse[0].cnpjSoftHouse = dtrDados["softhouse_cnpj"].ToString();
                        infoCadastroSoftHouse[0].nmRazao = dtrDados["softhouse_razao_social"].ToString();
                        infoCadastroSoftHouse[0].nmCont = dtrDados["softhouse_contato"].ToString();
                        infoCadastroSoftHouse[0].telefone = dtrDados["softhouse_telefone"].ToString();
                        infoCadastroSoftHouse[0].email = dtrDados["softhouse_email"].ToString();
                    }
                    else
                    {
                        infoCadastroSoftHouse[0].cnpjSoftHouse = "11222333000181";
                        infoCadastroSoftHouse[0].nmRazao = "EXEMPLO SISTEMAS LTDA.";
                        infoCadastroSoftHouse[0].nmCont = "Contato Exemplo";
                        infoCadastroSoftHouse[0].telefone = "1100000000";
                    }

                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastro infoCadastro = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoInfoCadastro();
                    // classTrib padding, boolean mapping and byte parsing match the inclusion
                    // branch exactly.
                    infoCadastro.classTrib = dtrDados["classTrib"].ToString().PadLeft(2, '0');
                    infoCadastro.indEscrituracao = Convert.ToBoolean(dtrDados["indEscrituracao"].ToString()) == true ? byte.Parse("1") : byte.Parse("0");
                    infoCadastro.indDesoneracao = byte.Parse(dtrDados["indDesoneracao"].ToString());
                    infoCadastro.indAcordoIsenMulta = byte.Parse(dtrDados["indAcordoIsenMulta"].ToString());

                    // indSitPJ is again limited to inscription type 1.
                    if (processo.Contribuinte_Tp_Insc == 1)
                    {
                        infoCadastro.indSitPJSpecified = true;
                        infoCadastro.indSitPJ = byte.Parse(dtrDados["indSitPJ"].ToString());
                    }
                    infoCadastro.contato = infoCadastroContato;
                    infoCadastro.softHouse = infoCadastroSoftHouse;

                    infoContriAlteracao.infoCadastro = infoCadastro;

                    // novaValidade is built only when iniValid_Nova holds text. fimValid_Nova is
                    // optional inside it. Data_Inicial is not recomputed from iniValid_Nova in
                    // this event.
                    if (!String.IsNullOrWhiteSpace(dtrDados["iniValid_Nova"].ToString()))
                    {
                        evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoNovaValidade novaValidade = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriAlteracaoNovaValidade();
                        novaValidade.iniValid = dtrDados["iniValid_Nova"].ToString();
                        if (!String.IsNullOrWhiteSpace(dtrDados["fimValid_Nova"].ToString()))
                        {
                            novaValidade.fimValid = dtrDados["fimValid_Nova"].ToString();
                        }
                            
                        // Seta a data final
                        if (processo.Tipo_Envio == 2 && !String.IsNullOrWhiteSpace(dtrDados["fimValid_Nova"].ToString()))
                        {
                            // Data_Final is set only when Tipo_Envio is 2 and fimValid_Nova is
                            // present. It uses that value's year and month with day 1, so
                            // "2019-12" gives 1 Dec 2019. Otherwise Data_Final keeps whatever
                            // processo already held.
                            processo.Data_Final = new DateTime(int.Parse(dtrDados["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(dtrDados["fimValid_Nova"].ToString().Substring(5, 2)), 1);
                        }

                        infoContriAlteracao.novaValidade = novaValidade;
                    }

                    infoContri.Item = infoContriAlteracao;
                }
                else
                {
                    // Deletion carries only the validity period. No contact or softhouse data is
                    // sent, and processo's dates are left untouched.
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriExclusao infoContriExclusao = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriExclusao();
                    evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriExclusaoIdePeriodo idePeriodo = new evtInfoContribuinte.v21.ReinfEvtInfoContriInfoContriExclusaoIdePeriodo();
                    idePeriodo.iniValid = dtrDados["iniValid"].ToString();
                    if (!String.IsNullOrWhiteSpace(dtrDados["fimValid"].ToString()))
                    {
                        idePeriodo.fimValid = dtrDados["fimValid"].ToString();
                    }

                    infoContriExclusao.idePeriodo = idePeriodo;

                    infoContri.Item = infoContriExclusao;
                }
                
                // The body, header and contributor are assembled into the root only after the
                // branch has finished, so a throw inside a branch returns no partial object.
                evtInfoContri.infoContri = infoContri;
                reinf.evtInfoContri = evtInfoContri;

                return reinf;
            }
            catch (Exception ex)
            {
                // The caller receives a new Exception carrying only Global.errorMsg's text. The
                // original exception is not passed as InnerException.
                throw new Exception(Global.errorMsg(ex));
            }
        }
    }
}
