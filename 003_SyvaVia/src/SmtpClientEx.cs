using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Data.Common;
using System.Data;
using MailKit;
using MailKit.Security;
using MailKit.Net.Smtp;

/// <summary>
/// Sends mail through MailKit, using SMTP settings read per user from GLBSP_USUARIOS_EMAIL_LISTA.
/// The connection is opened in CarregaDadosEmail and disposed after each send, so every Enviar call
/// connects again.
/// </summary>
public class SmtpClientEx
{
    private MailKit.Net.Smtp.SmtpClient _Smtp;
    private string _Email = string.Empty;
    private string _Nome = string.Empty;
    private string _Username = string.Empty;
    private string _Senha = string.Empty;

    /// <summary>
    /// Construtor
    /// </summary>
    public SmtpClientEx() { }

    /// <summary>
    /// Valida se o usuário está configurado para envio de e-mail
    /// </summary>
    /// <param name="Usuario">Usuário no sistema Telmerix</param>
    /// <returns>True - Usuário está configurado; False - Usuário não está configurado</returns>
    public bool ContaConfigurada(string Usuario)
    {
        DataTable dtContas = null;
        try
        {
            dtContas = UsuarioEmail_Lista(Usuario);
            if (dtContas.Rows.Count == 0)
            {
                return false;
            }
            // DBNull.ToString() is empty, so a null smtp column and an empty one both count as not
            // configured.
            if (dtContas.Rows[0]["smtp"].ToString() == "")
            {
                return false;
            }
            return true;
        }
        catch (GoException ex){throw new GoException(ex.Message);}
        catch (GoExceptionOperacional ex){throw new GoExceptionOperacional(ex.Message);}
        catch (Exception ex){throw new Exception(ex.Message);}
        finally
        {
            if (dtContas != null)
            {
                dtContas.Dispose();    
            }
        }
    }

    /// <summary>
    /// Recupera dados do usuário e monta SMTP para envio de e-mail
    /// </summary>
    /// <param name="Usuario">Usuário do sistema Telmerix</param>
    /// <param name="EmailPadraoSistema">Utilizar portal padrão do sistema</param>
    protected void CarregaDadosEmail(string Usuario, bool EmailPadraoSistema)
    {
        DataTable dtUsuario = null;

        try
        {
            //Carrega dados do usuario
            if (Usuario == string.Empty && EmailPadraoSistema == false)
            {
                // An empty user name means the logged-in Membership user, and GetUser() needs an
                // authenticated request here.
                dtUsuario = UsuarioEmail_Lista(System.Web.Security.Membership.GetUser().UserName);
            }
            else if (Usuario == string.Empty && EmailPadraoSistema == true)
            {
                // The system default account is read with a null user and cadastro true.
                dtUsuario = UsuarioEmail_Lista(null, true);
            }
            else
            {
                // Reached by any non-empty Usuario, whatever EmailPadraoSistema says. A null
                // Usuario also lands here, since null is not string.Empty.
                dtUsuario = UsuarioEmail_Lista(Usuario);
            }
            // Only DBNull is rejected for smtp. The email and nome columns are read as they are.
            if (dtUsuario.Rows.Count == 0
                || dtUsuario.Rows[0]["smtp"] == DBNull.Value)
            {
                throw new GoExceptionOperacional("Definições para envio de e-mail não informadas.");
            }
            _Email = dtUsuario.Rows[0]["email"].ToString();
            _Nome = dtUsuario.Rows[0]["nome"].ToString();
            _Username = dtUsuario.Rows[0]["username"].ToString();
            // An empty stored password stays empty and is not passed to Decrypt.
            _Senha = dtUsuario.Rows[0]["senha"].ToString() == "" ? "" : SolvaDex.CryptorEngine.Decrypt(dtUsuario.Rows[0]["senha"].ToString(), false);

            _Smtp = new MailKit.Net.Smtp.SmtpClient();
            string host = dtUsuario.Rows[0]["smtp"].ToString();
            // porta, ssl and tls must hold values. An empty or DBNull column gives "", Convert
            // then throws FormatException, and it surfaces as a plain Exception. ssl and tls must
            // be text that Convert.ToBoolean accepts, such as "True" or "False".
            int port = Convert.ToInt32(dtUsuario.Rows[0]["porta"].ToString());
            bool ssl = Convert.ToBoolean(dtUsuario.Rows[0]["ssl"].ToString());
            bool tls = Convert.ToBoolean(dtUsuario.Rows[0]["tls"].ToString());
            SecureSocketOptions cSslOps = SecureSocketOptions.None;
            // With both flags set the result is StartTls, the same as tls alone. ssl alone uses
            // TLS from the moment of connecting. With neither flag set, None is used and the
            // connection has no TLS.
            if (ssl && tls)
            {
                cSslOps = SecureSocketOptions.StartTls;
            }
            else if (ssl)
            {
                cSslOps = SecureSocketOptions.SslOnConnect;
            }
            else if (tls)
            {
                cSslOps = SecureSocketOptions.StartTls;
            }
            // The connection is made before the sender is set, so a bad host or port fails here
            // and Mensagem is left unchanged.
            _Smtp.Connect(host, port, cSslOps);
            // Note: since we don't have an OAuth2 token, disable
            // the XOAUTH2 authentication mechanism.
            _Smtp.AuthenticationMechanisms.Remove("XOAUTH2");

            //Requer autenticação?
            if (!string.IsNullOrEmpty(_Username))
            {
                // An account with no username connects and sends without authenticating.
                _Smtp.Authenticate(_Username, _Senha);
            }
        }
        catch (GoException ex){throw new GoException(ex.Message);}
        catch (GoExceptionOperacional ex){throw new GoExceptionOperacional(ex.Message);}
        catch (Exception ex){throw new Exception(ex.Message);}
        finally
        {
            if (dtUsuario != null)
            {
                dtUsuario.Dispose();
            }
        }
    }

    public string DadosEmailCloud(string Usuario, bool EmailPadraoSistema)
    {
        DataTable dtUsuario = null;

        try
        {
            //Carrega dados do usuario
            if (Usuario == string.Empty && EmailPadraoSistema == false)
            {
                dtUsuario = UsuarioEmail_Lista(System.Web.Security.Membership.GetUser().UserName);
            }
            else if (Usuario == string.Empty && EmailPadraoSistema == true)
            {
                dtUsuario = UsuarioEmail_Lista(null, true);
            }
            else
            {
                dtUsuario = UsuarioEmail_Lista(Usuario);
            }
            if (dtUsuario.Rows.Count == 0
                || dtUsuario.Rows[0]["smtp"] == DBNull.Value)
            {
                throw new GoExceptionOperacional("Definições para envio de e-mail não informadas.");
            }
            // Only non-empty text passwords are decrypted in the row. DBNull and empty values are
            // serialized unchanged. The table is disposed only after serialization, in finally.
            if (dtUsuario.Rows[0]["senha"] is string strSenha && !string.IsNullOrEmpty(strSenha))
            {
                dtUsuario.Rows[0]["senha"] = SolvaDex.CryptorEngine.Decrypt(strSenha, false);
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dtUsuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            if (dtUsuario != null)
            {
                dtUsuario.Dispose();
            }
        }
    }

    /// <summary>
    /// Enviar e-mail
    /// </summary>
    /// <param name="Mensagem">Dados do e-mail</param>
    public void Enviar(MailMessage Mensagem)
    {
        try
        {
            // An empty user name makes CarregaDadosEmail use the logged-in Membership user.
            Enviar(Mensagem, string.Empty);
        }
        catch (GoException ex){throw new GoException(ex.Message);}
        catch (GoExceptionOperacional ex){throw new GoExceptionOperacional(ex.Message);}
        catch (Exception ex){throw new Exception(ex.Message);}
    }

    /// <summary>
    /// Enviar e-mail
    /// </summary>
    /// <param name="Mensagem">Dados do e-mail</param>
    /// <param name="Usuario">Usuario do sistema Telmerix</param>
    public void Enviar(MailMessage Mensagem, string Usuario)
    {
        try
        {
            CarregaDadosEmail(Usuario, false);
            // Any sender already set on Mensagem is replaced with the configured account's address
            // and name.
            Mensagem.From = new MailAddress(_Email, _Nome);
            // The cast uses MimeKit's explicit conversion from System.Net.Mail.MailMessage.
            _Smtp.Send((MimeKit.MimeMessage)Mensagem);
        }
        catch (GoException ex){throw new GoException(ex.Message);}
        catch (GoExceptionOperacional ex){throw new GoExceptionOperacional(ex.Message);}
        catch (Exception ex){throw new Exception(ex.Message);}
        finally
        {
            // The client is disposed after every send, so the next call builds a new one. _Smtp is
            // still null here if CarregaDadosEmail failed before creating it on a first call.
            if (_Smtp != null)
            {
                _Smtp.Dispose();
            }
        }
    }

    /// <summary>
    /// Enviar e-mail somente com conta padrão do sistema
    /// </summary>
    /// <param name="Mensagem">Dados do e-mail</param>
    public void Enviar_Com_ContaPadrao(MailMessage Mensagem)
    {
        try
        {
            // Always uses the system default account, independent of the logged-in user.
            CarregaDadosEmail(string.Empty, true);
            Mensagem.From = new MailAddress(_Email, _Nome);
            _Smtp.Send((MimeKit.MimeMessage)Mensagem);
        }
        catch (GoException ex){throw new GoException(ex.Message);}
        catch (GoExceptionOperacional ex){throw new GoExceptionOperacional(ex.Message);}
        catch (Exception ex){throw new Exception(ex.Message);}
        finally
        {
            if (_Smtp != null)
            {
                _Smtp.Dispose();
            }
        }
    }

    /// <summary>
    /// Trazer lista de dados do usuário
    /// </summary>
    /// <param name="usuario">Usuario do sistema Telmerix</param>
    /// <param name="cadastro">False - Dados da tabela usuarios, True - Dados da tabela usuarios_email</param>
    public DataTable UsuarioEmail_Lista(string usuario, bool cadastro)
    {
        DataTable Dados = new DataTable();

        DALTelmerix.csDALTelmerix cDados = new DALTelmerix.csDALTelmerix();
        DbCommand cCmd = cDados.Cria_Comando("GLBSP_USUARIOS_EMAIL_LISTA");
        cCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] cPrm = new DbParameter[2];
        cPrm[0] = cDados.Cria_Parametro("@p_USUARIO");
        cPrm[1] = cDados.Cria_Parametro("@p_CONTROLE");

        // Both parameters are nullable, so the default account can be read with a null user.
        for (int i = 0; i < cPrm.Length; i++) { cPrm[i].IsNullable = true; }

        cPrm[0].Value = usuario;
        // @p_CONTROLE receives the negation of cadastro: the default call, with cadastro false,
        // sends true.
        cPrm[1].Value = cadastro == true ? false : true;
        cCmd.Parameters.AddRange(cPrm);
        try
        {
            cDados.ExecuteQuery(ref cCmd, ref Dados);
            return Dados;
        }
        catch (GoException ex){throw new GoException(ex.Message);}
        catch (GoExceptionOperacional ex){throw new GoExceptionOperacional(ex.Message);}
        catch (Exception ex){throw new Exception(ex.Message);}
    }

    /// <summary>
    /// Trazer lista de dados do usuário do suario do email
    /// </summary>
    /// <param name="Usuario">Usuario do sistema Telmerix</param>
    /// <returns>Dados do usuario</returns>
    public DataTable UsuarioEmail_Lista(string usuario)
    {
        try
        {
            // cadastro is false here, so @p_CONTROLE is sent as true.
            return UsuarioEmail_Lista(usuario, false);
        }
        catch (GoException ex){throw new GoException(ex.Message);}
        catch (GoExceptionOperacional ex){throw new GoExceptionOperacional(ex.Message);}
        catch (Exception ex){throw new Exception(ex.Message);}
    }

    /// <summary>
    /// Operação de cadastro do e-mail do usuário
    /// </summary>
    /// <param name="cTp">I - Incluir, U - Alterar, D - Excluir</param>
    /// <param name="usuario">Usuario do sistema Telmerix</param>
    /// <param name="controle"> False - Dados da tabela usuarios, True - Dados da tabela usuarios_email</param>
    /// <param name="nome">Nome do usuário</param>
    /// <param name="email">E-mail do usuário</param>
    /// <param name="departamento">Departamento</param>
    /// <param name="cargo">Cargo</param>
    /// <param name="telefone">Telefone</param>
    /// <param name="nao_smtp_padrao">Não utilizar SMTP Padrão</param>
    /// <param name="autenticar_usuario">Autenticar usuário</param>
    /// <param name="username">Username</param>
    /// <param name="smtp">SMTP</param>
    /// <param name="porta">Porta</param>
    /// <param name="ssl">SSL</param>
    /// <param name="tls">TLS</param>
    /// <param name="senha">Senha</param>
    /// <param name="ramal">Ramal</param>
    /// <param name="celular">Celular</param>
    /// <param name="usuario_pw">Usuários podem acessar o Portal do Cliente</param>
    /// <param name="acoes">Árvore dos menus específicos e permiões de ação a serem aplicadas ao usuário</param>
    /// <param name="dtNascimento">Data Nascimento</param>
    /// <param name="dataCadastro">Data Cadastro</param>
    private void UsuarioEmail_Operacao(char cTp, string usuario, bool? controle, string nome, string email, string departamento, string cargo,
        string telefone, bool? nao_smtp_padrao, bool? autenticar_usuario, string username, string smtp, int? porta, bool? ssl, bool? tls, string senha, string ramal, string celular, bool? usuario_pw, bool? usuario_jaldatix, string acoes, DateTime? dtNascimento = null, DateTime? dataCadastro = null)
    {
        // One procedure call covers insert, update and delete, and cTp selects which.
        DALTelmerix.csDALTelmerix cDados = new DALTelmerix.csDALTelmerix();
        DbCommand cCmd = cDados.Cria_Comando("GLBSP_USUARIOS_EMAIL_OPERACAO");
        cCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] cPrm = new DbParameter[24];
        cPrm[0] = cDados.Cria_Parametro("@p_TP");
        cPrm[1] = cDados.Cria_Parametro("@p_USUARIO");
        cPrm[2] = cDados.Cria_Parametro("@p_CONTROLE");
        cPrm[3] = cDados.Cria_Parametro("@p_NOME");
        cPrm[4] = cDados.Cria_Parametro("@p_EMAIL");
        cPrm[5] = cDados.Cria_Parametro("@p_DEPARTAMENTO");
        cPrm[6] = cDados.Cria_Parametro("@p_CARGO");
        cPrm[7] = cDados.Cria_Parametro("@p_TELEFONE");
        cPrm[8] = cDados.Cria_Parametro("@p_NAO_SMTP_PADRAO");
        cPrm[9] = cDados.Cria_Parametro("@p_AUTENTICAR_USUARIO");
        cPrm[10] = cDados.Cria_Parametro("@p_USERNAME");
        cPrm[11] = cDados.Cria_Parametro("@p_SMTP");
        cPrm[12] = cDados.Cria_Parametro("@p_PORTA");
        cPrm[13] = cDados.Cria_Parametro("@p_SSL");
        cPrm[14] = cDados.Cria_Parametro("@p_SENHA");
        cPrm[15] = cDados.Cria_Parametro("@p_RAMAL");
        cPrm[16] = cDados.Cria_Parametro("@p_CELULAR");
        cPrm[17] = cDados.Cria_Parametro("@p_USUARIO_PW");
        cPrm[18] = cDados.Cria_Parametro("@p_ACOES");
        cPrm[19] = cDados.Cria_Parametro("@p_DTNASCIMENTO");
        cPrm[20] = cDados.Cria_Parametro("@p_DATACRIACAO");
        cPrm[21] = cDados.Cria_Parametro("@p_TLS");
        cPrm[22] = cDados.Cria_Parametro("@p_USUARIO_JALDATIX");
        cPrm[23] = cDados.Cria_Parametro("@p_Altera_Jaldatix_Usuario");

        // @p_TP and @p_USUARIO stay non-nullable. Every other parameter may carry null.
        for (int i = 2; i < cPrm.Length; i++) { cPrm[i].IsNullable = true; }

        cPrm[0].Value = cTp;
        cPrm[1].Value = usuario;
        cPrm[2].Value = controle;
        // An empty string means the field is not supplied: its value is left unassigned rather
        // than sent as empty text. A null string is not equal to string.Empty, so it is assigned
        // as null.
        if (nome != string.Empty) { cPrm[3].Value = nome; }
        if (email != string.Empty) { cPrm[4].Value = email; }
        if (departamento != string.Empty) { cPrm[5].Value = departamento; }
        if (cargo != string.Empty) { cPrm[6].Value = cargo; }
        if (telefone != string.Empty) { cPrm[7].Value = telefone; }
        cPrm[8].Value = nao_smtp_padrao;
        cPrm[9].Value = autenticar_usuario;
        if (username != string.Empty) { cPrm[10].Value = username; }
        if (smtp != string.Empty) { cPrm[11].Value = smtp; }
        cPrm[12].Value = porta;
        cPrm[13].Value = ssl;
        if (senha != string.Empty) { cPrm[14].Value = senha; }
        if (ramal != string.Empty) { cPrm[15].Value = ramal; }
        if (celular != string.Empty) { cPrm[16].Value = celular; }
        cPrm[17].Value = usuario_pw;
        cPrm[18].Value = acoes;
        cPrm[19].Value = dtNascimento;
        cPrm[20].Value = dataCadastro;
        cPrm[21].Value = tls;
        cPrm[22].Value = usuario_jaldatix;
        // @p_Altera_Jaldatix_Usuario is output only. Its type is set before the command runs so
        // the Boolean can be read back afterwards.
        cPrm[23].Direction = ParameterDirection.Output;
        cPrm[23].DbType = DbType.Boolean;

        cCmd.Parameters.AddRange(cPrm);

        try
        {
            cDados.ExecuteNonQuery(ref cCmd);
            // The Jaldatix sync is queued only for an update whose output flag is true; DBNull or
            // false skips it. The sync uses the log id held by the data object after this call,
            // and needs a logged-in Membership user.
            if (cTp == 'U' && !Convert.IsDBNull(cPrm[23].Value) && Convert.ToBoolean(cPrm[23].Value) == true)
            {
                Atualiza_Usuario_Jaldatix(cTp, usuario, System.Web.Security.Membership.GetUser().UserName, cDados.IdLog, celular, email);
            }
        }
        finally
        {
            cPrm = null;
            cDados = null;
            cCmd = null;
        }
    }

    public void Atualiza_Usuario_Jaldatix(char operacao, string usuarioErp, string usuario, int id_log, string celular, string email)
    {
        DALTelmerix.csDALTelmerix cDados = new DALTelmerix.csDALTelmerix();
        string cTextSql = string.Empty;
        if (operacao != 'I')
        {
            // For a row with an empty id_jaldatix, any operation except 'D' is stored as 'I'. A
            // 'D' on such a row is stored as already sent (enviado 1) with a success message. In
            // every other case the operation is stored as given, with enviado 0. Every case clears
            // data_proc, reenviar and ocorrencia.
            cTextSql = cTextSql + "Update Jaldatix_Usuarios "
                                + "   Set data_solicit = getdate(), usuario_solicit = @p_Usuario, operacao = Case When ( isnull(id_jaldatix,'') = '' and @p_Operacao <> 'D' ) Then 'I' Else @p_Operacao End, id_log = @p_Id_Log, "
                                + "       data_proc = null, celular = @p_Celular, email = @p_email, enviado = Case When ( isnull(id_jaldatix,'') = '' and @p_Operacao = 'D' ) Then 1 Else 0 End, reenviar = 0, ocorrencia = 0, "
                                + "       msg_ocorrencia = Case When ( isnull(id_jaldatix,'') = '' and @p_Operacao = 'D' ) Then 'Enviado com sucesso' Else 'Aguardando envio' End "
                                + " Where UserName = @p_UserName";
        }

        DbCommand cCmd = cDados.Cria_Comando(cTextSql);
        cCmd.CommandType = CommandType.Text;

        DbParameter[] cPrm = new DbParameter[6];
        cPrm[0] = cDados.Cria_Parametro("@p_Operacao");
        cPrm[1] = cDados.Cria_Parametro("@p_UserName");
        cPrm[2] = cDados.Cria_Parametro("@p_Usuario");
        cPrm[3] = cDados.Cria_Parametro("@p_Id_Log");
        cPrm[4] = cDados.Cria_Parametro("@p_Celular");
        cPrm[5] = cDados.Cria_Parametro("@p_email");

        // @p_Operacao stays non-nullable, and the rest may be null.
        for (int i = 1; i < cPrm.Length; i++) { cPrm[i].IsNullable = true; }

        cPrm[0].Value = operacao;
        cPrm[1].Value = usuarioErp;
        cPrm[2].Value = usuario;
        cPrm[3].Value = id_log;
        cPrm[4].Value = celular;
        cPrm[5].Value = email;

        cCmd.Parameters.AddRange(cPrm);

        try
        {
            cDados.ExecuteNonQuery(ref cCmd);
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally
        {
            cCmd = null;
            cDados = null;
        }
    }

    /// <summary>
    /// Atualizar dados do usuario
    /// </summary>
    /// <param name="usuario">Usuario do sistema Telmerix</param>
    /// <param name="nome">Nome</param>
    /// <param name="email">E-mail</param>
    /// <param name="departamento">Departamento</param>
    /// <param name="cargo">Cargo</param>
    /// <param name="telefone">Telefone</param>
    /// <param name="ramal">Ramal</param>
    /// <param name="celular">Celular</param>
    /// <param name="usuario_pw">Usuários podem acessar o Portal do Cliente</param>
    /// <param name="acoes">Árvore dos menus específicos e permiões de ação a serem aplicadas ao usuário</param>
    /// <param name="dtNascimento">Data Nascimento</param>
    /// <param name="dataCadastro">Data Cadastro</param>
    public void UsuarioEmail_Alterar(string usuario, string nome, string email, string departamento, string cargo, string telefone, string ramal, string celular, bool usuario_pw, bool usuario_jaldatix, string acoes, DateTime? dtNascimento = null, DateTime? dataCadastro = null)
    {
        // Profile update: the SMTP fields are passed as null or "", so this call does not supply
        // them.
        UsuarioEmail_Operacao('U', usuario, false, nome, email, departamento, cargo, telefone, null, null, "", "", null, null, null, "", ramal, celular, usuario_pw, usuario_jaldatix, acoes, dtNascimento, dataCadastro);
    }

    /// <summary>
    /// Excluir dados do usuario
    /// </summary>
    /// <param name="usuario">Usuario do sistema Telmerix</param>
    public void UsuarioEmail_Excluir(string usuario)
    {
        // Only cTp and usuario carry values. Every other field is null or "".
        UsuarioEmail_Operacao('D', usuario, null, "", "", "", "", "", null, null, "", "", null, null, null, "", "", "", null, null, "", null, null);
    }

    /// <summary>
    /// Atualizar dados do smtp do usuario
    /// </summary>
    /// <param name="usuario">Usuario do sistema</param>
    /// <param name="email">E-mail</param>
    /// <param name="nao_smtp_padrao">Não utilizar SMTP Padrão</param>
    /// <param name="autenticar_usuario">Autenticar usuário</param>
    /// <param name="username">Username</param>
    /// <param name="smtp">SMTP</param>
    /// <param name="porta">Porta</param>
    /// <param name="ssl">SSL</param>
    /// <param name="tls">TLS</param>
    /// <param name="senha">Senha</param>
    /// <param name="nome">Nome</param>
    public void UsuarioEmail_Smtp(string usuario, string email, bool? nao_smtp_padrao, bool? autenticar_usuario, string username, string smtp, int? porta, bool? ssl, bool? tls, string senha, string nome)
    {
        // controle is true and profile fields such as departamento are passed as "", so only nome
        // and the mail settings are supplied.
        UsuarioEmail_Operacao('U', usuario, true, nome, email, "", "", "", nao_smtp_padrao, autenticar_usuario, username, smtp, porta, ssl, tls, senha, "", "", null, null, "", null, null);
    }

    /// <summary>
    /// Atualizar dados do smtp do usuario do e-mail padrão
    /// </summary>
    /// <param name="nome">Nome</param>
    /// <param name="email">e-mail</param>
    /// <param name="nao_smtp_padrao">Não utilizar SMTP Padrão</param>
    /// <param name="autenticar_usuario">Autenticar usuário</param>
    /// <param name="username">Username</param>
    /// <param name="smtp">SMTP</param>
    /// <param name="porta">Porta</param>
    /// <param name="ssl">SSL</param>
    /// <param name="tls">TLS</param>
    /// <param name="senha">Senha</param>
    public void UsuarioEmail_Smtp_Padrao(string nome, string email, bool? nao_smtp_padrao, bool? autenticar_usuario, string username, string smtp, int? porta, bool? ssl, bool? tls, string senha)
    {
        // The default account is stored under the fixed user key "#PADRAO#".
        UsuarioEmail_Operacao('U', "#PADRAO#", true, nome, email, "", "", "", nao_smtp_padrao, autenticar_usuario, username, smtp, porta, ssl, tls, senha, "", "", null, null, "", null, null);
    }
}
