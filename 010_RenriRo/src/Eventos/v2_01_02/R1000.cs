/*
 * Builds an evtInfoContri Reinf object from the first row of the first table in a DataSet plus the
 * settings carried by a ProcessosEntidade. Gerar fills the event header and the contributor
 * identification first. It then attaches one of an inclusion, an alteration or an exclusion to
 * infoContri, chosen from processo.Operacao and the test-base removal flag. As a side effect it
 * writes Data_Inicial, and in one alteration case Data_Final, back onto processo, so the caller
 * sees those dates change. Any failure is rethrown as a plain Exception whose message comes from
 * Global.errorMsg.
 */
using RenriRo.Eventos.v2_01_01.Auxiliar;
using evtInfoContribuinte.v2_01_02;
using System;
using System.Data;

namespace RenriRo.Eventos.v2_01_02
{
    public class R1000
    {
        /// <summary>
        /// Only row 0 of table 0 is read, so an empty first table throws before anything is built.
        /// idEvento is passed by ref but is only read here and never reassigned.
        /// </summary>
        public evtInfoContribuinte.v2_01_02.Reinf Gerar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo)
        {
            try
            {
                // Every column named below must exist in this row. A missing column makes the
                // indexer throw, and the catch at the end rewraps that error.
                DataRow dr = dsDados.Tables[0].Rows[0];

                evtInfoContribuinte.v2_01_02.Reinf r1000 = new evtInfoContribuinte.v2_01_02.Reinf();

                // EvtInfoContri
                ReinfEvtInfoContri EvtInfoContri = new ReinfEvtInfoContri();
                EvtInfoContri.id = idEvento;

                // EvtInfoContri/IdeEvento
                ReinfEvtInfoContriIdeEvento IdeEvento = new ReinfEvtInfoContriIdeEvento();
                IdeEvento.tpAmb = Convert.ToByte(processo.Ambiente_Reinf.Value);
                IdeEvento.procEmi = Convert.ToByte(Tipo_de_Processo.Aplicativo_do_Contribuinte);
                // When the removal flag is set, the version field carries a fixed marker instead
                // of Reinf._verProc. The same flag also forces the inclusion branch below.
                if (processo.Remover_Contribuinte_Base_Teste == true)
                    IdeEvento.verProc = "RemoverContribuinte";
                else
                    IdeEvento.verProc = Reinf._verProc;
                EvtInfoContri.ideEvento = IdeEvento;

                // EvtInfoContri/IdeContri
                ReinfEvtInfoContriIdeContri IdeContri = new ReinfEvtInfoContriIdeContri();
                IdeContri.tpInsc = (byte)processo.Contribuinte_Tp_Insc;
                IdeContri.nrInsc = processo.Contribuinte_Nro_Insc;
                EvtInfoContri.ideContri = IdeContri;

                ReinfEvtInfoContriInfoContri InfoContri = new ReinfEvtInfoContriInfoContri();

                // The removal flag takes priority over Operacao. Even a 'U' goes down this
                // inclusion path when the flag is true.
                if (processo.Operacao == 'I' || processo.Remover_Contribuinte_Base_Teste == true)
                {
                    ReinfEvtInfoContriInfoContriInclusao InfoInclusao = new ReinfEvtInfoContriInfoContriInclusao();

                    ReinfEvtInfoContriInfoContriInclusaoIdePeriodo IdePeriodo = new ReinfEvtInfoContriInfoContriInclusaoIdePeriodo();
                    // iniValid is expected in yyyy-MM form. Besides being sent as text, its first
                    // four characters and characters 5–6 are parsed into processo.Data_Inicial as
                    // the first day of that month: "2018-05" gives 1 May 2018. A shorter or
                    // non-numeric value throws.
                    IdePeriodo.iniValid = dr["iniValid"].ToString();
                    // fimValid stays null when the column is blank or whitespace.
                    if (!string.IsNullOrWhiteSpace(dr["fimValid"].ToString()))
                    {
                        IdePeriodo.fimValid = dr["fimValid"].ToString();
                    }

                    // Grava data na tabela de processos
                    processo.Data_Inicial = new DateTime(int.Parse(dr["iniValid"].ToString().Substring(0, 4)), int.Parse(dr["iniValid"].ToString().Substring(5, 2)), 1);

                    InfoInclusao.idePeriodo = IdePeriodo;

                    ReinfEvtInfoContriInfoContriInclusaoInfoCadastroContato InfoContato = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastroContato();
                    // For inclusion, the contact name is passed through
                    // BaseUtility.RetiraTodosCaracteresEspeciais before it is sent.
                    InfoContato.nmCtt = BaseUtility.RetiraTodosCaracteresEspeciais(dr["nmCtt"].ToString());
                    InfoContato.cpfCtt = dr["cpfCtt"].ToString();
                    // The two phones and the email are optional. Each one is assigned only when
                    // its column holds non-blank text and otherwise stays null.
                    if (!string.IsNullOrWhiteSpace(dr["foneFixo"].ToString()))
                    {
                        InfoContato.foneFixo = dr["foneFixo"].ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dr["foneCel"].ToString()))
                    {
                        InfoContato.foneCel = dr["foneCel"].ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dr["email"].ToString()))
                    {
                        InfoContato.email = dr["email"].ToString();
                    }

                    // The softHouse array always holds exactly one entry.
                    ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse[] softHouse = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse[1];
                    softHouse[0] = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastroSoftHouse();

                    // When softhouse_cnpj is blank, the other softhouse columns are not read. The
                    // entry is filled with the fixed literals below, and its email is left unset.
                    if (!string.IsNullOrWhiteSpace(dr["softhouse_cnpj"].ToString()))
                    {
                        softHouse[0].cnpjSoftHouse = dr["softhouse_cnpj"].ToString();
                        softHouse[0].nmRazao = dr["softhouse_razao_social"].ToString();
                        softHouse[0].nmCont = dr["softhouse_contato"].ToString();
                        softHouse[0].telefone = dr["softhouse_telefone"].ToString();
                        softHouse[0].email = dr["softhouse_email"].ToString();
                    }
                    else
                    {
                        softHouse[0].cnpjSoftHouse = "11222333000181";
                        softHouse[0].nmRazao = "EXEMPLO SISTEMAS LTDA";
                        softHouse[0].nmCont = "Contato Exemplo";
                        softHouse[0].telefone = "1100000000";
                    }


                    // Condominio
                    ReinfEvtInfoContriInfoContriInclusaoInfoCadastro InfoCadastro = new ReinfEvtInfoContriInfoContriInclusaoInfoCadastro();
                    // A one-digit class is zero-padded to two characters: "1" becomes "01", while
                    // "99" is unchanged.
                    InfoCadastro.classTrib = dr["classTrib"].ToString().PadLeft(2, '0');
                    // Convert.ToBoolean on text accepts only "True" or "False", in any case. A
                    // "1", a "0" or a blank cell throws FormatException. True maps to 1 and false
                    // to 0.
                    InfoCadastro.indEscrituracao = Convert.ToBoolean(dr["indEscrituracao"].ToString()) ? byte.Parse("1") : byte.Parse("0");
                    // byte.Parse requires a numeric text from 0 to 255. A blank cell or a larger
                    // number throws.
                    InfoCadastro.indDesoneracao = byte.Parse(dr["indDesoneracao"].ToString());
                    InfoCadastro.indAcordoIsenMulta = byte.Parse(dr["indAcordoIsenMulta"].ToString());

                    // Tipo PJ (Condominio)
                    if (processo.Contribuinte_Tp_Insc == 1)
                    {
                        // Setting the Specified flag makes the serializer emit indSitPJ. For any
                        // other inscription type the flag stays false and the indSitPJ column is
                        // never read.
                        InfoCadastro.indSitPJSpecified = true;
                        InfoCadastro.indSitPJ = byte.Parse(dr["indSitPJ"].ToString());
                    }

                    InfoCadastro.contato = InfoContato;
                    InfoCadastro.softHouse = softHouse;

                    InfoInclusao.infoCadastro = InfoCadastro;

                    // InfoContri.Item holds whichever of the three operation objects was built, so
                    // exactly one of them ends up in the event.
                    InfoContri.Item = InfoInclusao;
                }
                else if (processo.Operacao == 'U')
                {
                    ReinfEvtInfoContriInfoContriAlteracao InfoAlteracao = new ReinfEvtInfoContriInfoContriAlteracao();

                    ReinfEvtInfoContriInfoContriAlteracaoIdePeriodo IdePeriodo = new ReinfEvtInfoContriInfoContriAlteracaoIdePeriodo();
                    IdePeriodo.iniValid = dr["iniValid"].ToString();
                    if (!string.IsNullOrWhiteSpace(dr["fimValid"].ToString()))
                    {
                        IdePeriodo.fimValid = dr["fimValid"].ToString();
                    }

                    // Grava data na tabela de processos
                    processo.Data_Inicial = new DateTime(int.Parse(dr["iniValid"].ToString().Substring(0, 4)), int.Parse(dr["iniValid"].ToString().Substring(5, 2)), 1);

                    InfoAlteracao.idePeriodo = IdePeriodo;

                    ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroContato InfoContato = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroContato();
                    // In the alteration branch the name is sent exactly as stored, without the
                    // character stripping applied for inclusion.
                    InfoContato.nmCtt = dr["nmCtt"].ToString();
                    InfoContato.cpfCtt = dr["cpfCtt"].ToString();
                    if (!string.IsNullOrWhiteSpace(dr["foneFixo"].ToString()))
                    {
                        InfoContato.foneFixo = dr["foneFixo"].ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dr["foneCel"].ToString()))
                    {
                        InfoContato.foneCel = dr["foneCel"].ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dr["email"].ToString()))
                    {
                        InfoContato.email = dr["email"].ToString();
                    }

                    ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse[] softHouse = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse[1];
                    softHouse[0] = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastroSoftHouse();

                    // This uses the same single-entry fallback as the inclusion branch: the fixed
                    // literals are used when softhouse_cnpj is blank.
                    if (!string.IsNullOrWhiteSpace(dr["softhouse_cnpj"].ToString()))
                    {
                        softHouse[0].cnpjSoftHouse = dr["softhouse_cnpj"].ToString();
                        softHouse[0].nmRazao = dr["softhouse_razao_social"].ToString();
                        softHouse[0].nmCont = dr["softhouse_contato"].ToString();
                        softHouse[0].telefone = dr["softhouse_telefone"].ToString();
                        softHouse[0].email = dr["softhouse_email"].ToString();
                    }
                    else
                    {
                        softHouse[0].cnpjSoftHouse = "11222333000181";
                        softHouse[0].nmRazao = "EXEMPLO SISTEMAS LTDA";
                        softHouse[0].nmCont = "Contato Exemplo";
                        softHouse[0].telefone = "1100000000";
                    }


                    // Condominio
                    ReinfEvtInfoContriInfoContriAlteracaoInfoCadastro InfoCadastro = new ReinfEvtInfoContriInfoContriAlteracaoInfoCadastro();
                    InfoCadastro.classTrib = dr["classTrib"].ToString().PadLeft(2, '0');
                    InfoCadastro.indEscrituracao = Convert.ToBoolean(dr["indEscrituracao"].ToString()) ? byte.Parse("1") : byte.Parse("0");
                    InfoCadastro.indDesoneracao = byte.Parse(dr["indDesoneracao"].ToString());
                    InfoCadastro.indAcordoIsenMulta = byte.Parse(dr["indAcordoIsenMulta"].ToString());

                    // Tipo PJ (Condominio)
                    if (processo.Contribuinte_Tp_Insc == 1)
                    {
                        InfoCadastro.indSitPJSpecified = true;
                        InfoCadastro.indSitPJ = byte.Parse(dr["indSitPJ"].ToString());
                    }

                    InfoCadastro.contato = InfoContato;
                    InfoCadastro.softHouse = softHouse;

                    InfoAlteracao.infoCadastro = InfoCadastro;

                    ReinfEvtInfoContriInfoContriAlteracaoNovaValidade NovaValidade = new ReinfEvtInfoContriInfoContriAlteracaoNovaValidade();
                    // novaValidade is attached only when iniValid_Nova is filled. Without it, the
                    // alteration carries no new validity, and fimValid_Nova on its own is ignored.
                    if (!string.IsNullOrWhiteSpace(dr["iniValid_Nova"].ToString()))
                    {
                        NovaValidade.iniValid = dr["iniValid_Nova"].ToString();
                        if (!string.IsNullOrWhiteSpace(dr["fimValid_Nova"].ToString()))
                        {
                            NovaValidade.fimValid = dr["fimValid_Nova"].ToString();
                        }

                        InfoAlteracao.novaValidade = NovaValidade;

                        // For Tipo_Envio 2, Data_Final is read from fimValid_Nova when it is filled,
                        // in the yyyy-MM layout.
                        if (processo.Tipo_Envio == 2 && !string.IsNullOrWhiteSpace(dr["fimValid_Nova"].ToString()))
                        {
                            // This uses the same yyyy-MM slicing as Data_Inicial, so "2019-12"
                            // gives 1 December 2019. Data_Inicial itself is not changed by the
                            // new-validity columns here.
                            processo.Data_Final = new DateTime(int.Parse(dr["fimValid_Nova"].ToString().Substring(0, 4)), int.Parse(dr["fimValid_Nova"].ToString().Substring(5, 2)), 1);
                        }
                    }

                    InfoContri.Item = InfoAlteracao;
                }
                else
                {
                    // Any Operacao other than 'I' or 'U', with the removal flag off, yields an
                    // exclusion that carries only the period. Data_Inicial and Data_Final on
                    // processo keep their previous values.
                    ReinfEvtInfoContriInfoContriExclusao InfoExclusao = new ReinfEvtInfoContriInfoContriExclusao();

                    ReinfEvtInfoContriInfoContriExclusaoIdePeriodo IdePeriodo = new ReinfEvtInfoContriInfoContriExclusaoIdePeriodo();
                    IdePeriodo.iniValid = dr["iniValid"].ToString();
                    if (!string.IsNullOrWhiteSpace(dr["fimValid"].ToString()))
                    {
                        IdePeriodo.fimValid = dr["fimValid"].ToString();
                    }

                    InfoExclusao.idePeriodo = IdePeriodo;

                    InfoContri.Item = InfoExclusao;
                }


                EvtInfoContri.infoContri = InfoContri;
                r1000.evtInfoContri = EvtInfoContri;

                return r1000;
            }
            catch (Exception ex)
            {
                // The original exception is not attached as InnerException, so only the text
                // produced by Global.errorMsg reaches the caller.
                throw new Exception(global::RenriRo.Global.errorMsg(ex));
            }
        }
    }
}
