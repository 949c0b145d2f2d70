/*
 * Handles user administration on top of ASP.NET Membership and Roles, plus a user table reached
 * through the csDALTelmerix data layer. It lists and filters users, records login and per-system
 * access dates, and reads profile flags. It also runs the password-definition flow.
 * SolicitarDefinicaoSenha stores a one-day token with CriarTokenDefinicaoSenha and emails a link
 * carrying it. The landing page resolves the token with VerificaTokenDefinicaoSenha. AlterarSenha
 * then sets the new password, updates the encrypted "acoes" record and clears the token through
 * ExcluirTokenDefinicaoSenha. Each database method builds its own csDALTelmerix and command, so no
 * state is shared between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web.Security;
using DALTelmerix;

public class Usuario
{
    #region Old Methods
    /// <summary>
    /// Returns the live Membership collection minus the hard-coded account. The loop breaks right
    /// after Remove, so the collection is never enumerated again after it changes.
    /// </summary>
    public MembershipUserCollection GetAllUsuarios()
    {
        MembershipUserCollection collUsers = Membership.GetAllUsers();

        foreach (MembershipUser user in collUsers)
        {
            if (user.UserName == "telmerix_admin")
            {
                collUsers.Remove(user.UserName);
                break;
            }
        }

        return collUsers;
    }

    /// <summary>
    /// Builds a one-column table of user names. A null or blank nome matches everyone; otherwise
    /// the match is a case-insensitive substring check, so nome "dm" matches "Admin".
    /// </summary>
    public DataTable GetAllUsuarios(string nome)
    {
        DataTable dtUsuarios = new DataTable();
        dtUsuarios.Columns.Add("Usuario", typeof(string));
        DataRow newRow;

        MembershipUserCollection usuarios = Membership.GetAllUsers();

        foreach (MembershipUser user in usuarios)
        {
            if (user.UserName != "telmerix_admin" && (nome == null || nome.Trim() == "" || user.UserName.ToUpper().Contains(nome.ToUpper())))
            {
                // When the current system code is 99, only members of the usuario_interno role are
                // kept; for any other code this check is skipped.
                if (BaseUtility.GetCodigoSistema() == 99 && !Roles.IsUserInRole(user.UserName, "usuario_interno")) continue;

                newRow = dtUsuarios.NewRow();
                newRow["Usuario"] = user.UserName;
                dtUsuarios.Rows.Add(newRow);
            }
        }

        return dtUsuarios;
    }

    public DataTable GetUsuarios(string login, string departamento, string cargo, string email)
    {
        string sql =
            @"SELECT u.usuario FROM goUsuarios AS u INNER JOIN aspnet_Users      AS a ON a.UserName = u.usuario INNER JOIN aspnet_Membership AS m ON m.UserId = a.UserId WHERE u.usuario <> 'telmerix_admin' AND ( ISNULL(@p_Usuario,'') = '' OR u.usuario LIKE '%' + @p_Usuario + '%' ) AND ( ISNULL(@p_Departamento,'') = '' OR u.departamento LIKE '%' + @p_Departamento + '%' ) AND ( ISNULL(@p_Cargo,'') = '' OR u.cargo LIKE '%' + @p_Cargo + '%' ) AND ( ISNULL(@p_Email,'') = '' OR u.email LIKE '%' + @p_Email + '%' ) ";

        var csDAL = new csDALTelmerix();

        DbCommand comm = csDAL.Cria_Comando(sql);

        comm.CommandType = CommandType.Text;

        var parametros = new DbParameter[4];
        parametros[0] = csDAL.Cria_Parametro("@p_Usuario");
        parametros[1] = csDAL.Cria_Parametro("@p_Departamento");
        parametros[2] = csDAL.Cria_Parametro("@p_Cargo");
        parametros[3] = csDAL.Cria_Parametro("@p_Email");

        foreach (var param in parametros) param.IsNullable = true;

        // Null arguments are sent as DBNull so the ISNULL checks in the SQL disable that filter.
        parametros[0].Value = (object)login ?? DBNull.Value;
        parametros[1].Value = (object)departamento ?? DBNull.Value;
        parametros[2].Value = (object)cargo ?? DBNull.Value;
        parametros[3].Value = (object)email ?? DBNull.Value;

        comm.Parameters.AddRange(parametros);

        using (comm)
        {
            var dt = new DataTable();
            csDAL.ExecuteQuery(ref comm, ref dt);

            return dt;
        }
    }

    /// <summary>
    /// IsOnline and LastLoginDate come from the Membership provider. LastLoginDate is stored in a
    /// string column, so it is converted to text on insert.
    /// </summary>
    public DataTable GetUsuariosOnLine()
    {
        DataTable dtUsuarios = new DataTable();
        dtUsuarios.Columns.Add("Usuario", Type.GetType("System.String"));
        dtUsuarios.Columns.Add("LastLoginDate", Type.GetType("System.String"));

        MembershipUserCollection usuarios = Membership.GetAllUsers();

        foreach (MembershipUser user in usuarios)
            if (user.IsOnline && user.UserName != "telmerix_admin")
                dtUsuarios.Rows.Add(user.UserName, user.LastLoginDate);

        return dtUsuarios;
    }

    /// <summary>
    /// The stored procedure receives the search type always and the other three filters only when
    /// they have values. A null int? boxes to null, leaving that parameter without a value.
    /// </summary>
    public DataTable GetUsuariosStatus(Char tipo_pesquisa, string usuario, int? status, int? sistema)
    {
        csDALTelmerix csDAL = new csDALTelmerix();
        DataTable dtParametros = new DataTable();

        DbCommand comm = csDAL.Cria_Comando("GLBSP_USUARIOS_LOGADOS_LISTA");

        comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[4];
        parametros[0] = csDAL.Cria_Parametro("@p_Tipo_Pesq");
        parametros[1] = csDAL.Cria_Parametro("@p_Usuario");
        parametros[2] = csDAL.Cria_Parametro("@p_Status");
        parametros[3] = csDAL.Cria_Parametro("@p_Sistema");

        parametros[1].IsNullable = true;
        parametros[2].IsNullable = true;
        parametros[3].IsNullable = true;

        parametros[0].Value = tipo_pesquisa;
        parametros[1].Value = usuario;
        parametros[2].Value = status;
        parametros[3].Value = sistema;

        comm.Parameters.AddRange(parametros);

        try
        {
            csDAL.ExecuteQuery(ref comm, ref dtParametros);

            return dtParametros;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// The overloads default nome to "" (no name filter) and sistema to 0 (administrator check
    /// without a system argument).
    /// </summary>
    public DataTable GetUsuariosNaoAdm()
    {
        return GetUsuariosNaoAdm("", 0);
    }
    public DataTable GetUsuariosNaoAdm(int sistema)
    {
        return GetUsuariosNaoAdm("", sistema);
    }
    public DataTable GetUsuariosNaoAdm(string nome)
    {
        return GetUsuariosNaoAdm(nome, 0);
    }
    public DataTable GetUsuariosNaoAdm(string nome, int sistema)
    {
        DataTable dtUsuarios = new DataTable();
        dtUsuarios.Columns.Add("Usuario", typeof(string));
        DataRow newRow;

        MembershipUserCollection usuarios = Membership.GetAllUsers();

        foreach (MembershipUser user in usuarios)
        {
            if (user.UserName != "telmerix_admin" &&
                (nome == null || nome.Trim() == "" || user.UserName.ToUpper().Contains(nome.ToUpper())))
            {
                // With sistema 0 the administrator check uses the overload without a system; any
                // other value asks whether the user is an administrator of that specific system.
                var isAdm = false;
                if (sistema == 0)
                    isAdm = BaseUtility.GetUsuarioAdministrador(user.UserName);
                else
                    isAdm = BaseUtility.GetUsuarioAdministrador(user.UserName, sistema);

                if (!isAdm)
                {
                    newRow = dtUsuarios.NewRow();
                    newRow["Usuario"] = user.UserName;
                    dtUsuarios.Rows.Add(newRow);
                }
            }
        }

        return dtUsuarios;
    }

    public string GetNome(string usuario)
    {
        csDALTelmerix dalTelmerix = new csDALTelmerix();

        string sql = string.Format("SELECT nome FROM GoUsuarios WHERE usuario = @p_usuario");

        DbCommand command = dalTelmerix.Cria_Comando(sql);
        command.CommandType = CommandType.Text;

        DbParameter[] parameters = new DbParameter[1];

        parameters[0] = dalTelmerix.Cria_Parametro("@p_usuario", usuario);
        parameters[0].IsNullable = true;

        command.Parameters.AddRange(parameters);

        DataTable dtUsuario = new DataTable();

        try
        {
            dalTelmerix.ExecuteQuery(ref command, ref dtUsuario);
            if (dtUsuario.Rows.Count < 1)
                return string.Empty;

            return dtUsuario.Rows[0]["nome"] as string;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    #region Esqueci senha

    /// <summary>
    /// Any system code of 50 or less returns false. Above that, each supported system needs its
    /// matching Cadastro_* role. A system with no mapping here also returns false.
    /// </summary>
    public bool Verifica_Usuario_Sistema(string usuario, int sistema)
    {
        if (sistema <= 50)
            return false;

        if (sistema == (int)SistemaEnum.Folha && Roles.IsUserInRole(usuario, "Cadastro_Folha")) return true;
        if (sistema == (int)SistemaEnum.Condominio && Roles.IsUserInRole(usuario, "Cadastro_Condo")) return true;
        if (sistema == (int)SistemaEnum.Gosati && Roles.IsUserInRole(usuario, "Cadastro_Gosati")) return true;
        if (sistema == (int)SistemaEnum.Contabil && Roles.IsUserInRole(usuario, "Cadastro_Contabil")) return true;
        if (sistema == (int)SistemaEnum.Notas && Roles.IsUserInRole(usuario, "Cadastro_Notas")) return true;
        if (sistema == (int)SistemaEnum.ImoveisCorretores && Roles.IsUserInRole(usuario, "Cadastro_Imoveis")) return true;

        return false;
    }
    
    public DataTable GetUsuarios_Loockup(string usuario, bool corretor, bool ativo)
    {
        return GetUsuarios_Loockup(usuario, corretor, ativo, 0);
    }
    /// <summary>
    /// Loads every Membership user into a table, optionally limited to those allowed on sistema. It
    /// then applies a DataTable expression built from the three filters. corretor comes from the
    /// "corretor" role and ativo from IsApproved.
    /// </summary>
    public DataTable GetUsuarios_Loockup(string usuario, bool corretor, bool ativo, int sistema)
    {
        string filtro = string.Empty;
        bool isSistema = false;

        DataTable dt = new DataTable("usuarios");
        DataColumn dc = null;

        dc = new DataColumn("usuario", Type.GetType("System.String"));
        dt.Columns.Add(dc);
        dc = new DataColumn("email", Type.GetType("System.String"));
        dt.Columns.Add(dc);
        dc = new DataColumn("corretor", Type.GetType("System.Boolean"));
        dt.Columns.Add(dc);
        dc = new DataColumn("ativo", Type.GetType("System.Boolean"));
        dt.Columns.Add(dc);

        MembershipUserCollection users = Membership.GetAllUsers();

        foreach (MembershipUser user in users)
        {
            // sistema 0 means no system restriction, so every user is kept.
            if (sistema != 0)
            {
                isSistema = Verifica_Usuario_Sistema(user.UserName, sistema);
            }
            else
                isSistema = true;
            if (isSistema)
                dt.Rows.Add(user.UserName, user.Email, Roles.IsUserInRole(user.UserName, "corretor"), user.IsApproved);
        }

        // A null usuario also enters this branch. usuario?.Replace then yields null and the
        // expression becomes LIKE '%%', which matches every name.
        if (usuario != "")
        {
            // Single quotes are doubled so a name such as O'Neil stays inside the DataTable
            // expression literal. With usuario "ana" and corretor true the filter is "usuario LIKE
            // '%ana%' and corretor = true".
            filtro = "usuario LIKE '%" + usuario?.Replace("'", "''") + "%'";
            if (corretor)
            {
                filtro += " and corretor = true";
            }
            if (ativo)
            {
                filtro += " and ativo = true";
            }
        }
        else if (corretor)
        {
            filtro = "corretor = true";
            if (ativo)
            {
                filtro += " and ativo = true";
            }
        }
        else if (ativo)
        {
            filtro = "ativo = true";
        }
        // With no filter at all, the full table is returned unchanged.
        if (filtro != string.Empty)
        {
            DataTable dtFiltro = new DataTable("usuarios_filtro");
            DataColumn dcFiltro = null;
            dcFiltro = new DataColumn("usuario", Type.GetType("System.String"));
            dtFiltro.Columns.Add(dcFiltro);
            dcFiltro = new DataColumn("email", Type.GetType("System.String"));
            dtFiltro.Columns.Add(dcFiltro);
            dcFiltro = new DataColumn("corretor", Type.GetType("System.Boolean"));
            dtFiltro.Columns.Add(dcFiltro);
            dcFiltro = new DataColumn("ativo", Type.GetType("System.Boolean"));
            dtFiltro.Columns.Add(dcFiltro);

            // Select returns an array, so removing matched rows from dt does not disturb this
            // loop. The copied values are strings that dtFiltro converts back to its string and
            // Boolean column types.
            foreach (DataRow dr in dt.Select(filtro))
            {
                string retUsuario = dr["usuario"].ToString();
                string retEmail = dr["email"].ToString();
                string retCorretor = dr["corretor"].ToString();
                string retAtivo = dr["ativo"].ToString();

                dt.Rows.Remove(dr);
                dtFiltro.Rows.Add(retUsuario, retEmail, retCorretor, retAtivo);
            }
            return dtFiltro;
        }
        return dt;
    }

    /// <summary>
    /// An empty usuario leaves the parameter without a value. Whether that means "all users" is
    /// decided by the stored procedure.
    /// </summary>
    public DataTable ListarUsuario(string usuario)
    {
        csDALTelmerix csDAL = new csDALTelmerix();
        DataTable dtParametros = new DataTable();

        DbCommand comm = csDAL.Cria_Comando("CNDSP_USUARIO_SEL");

        comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = csDAL.Cria_Parametro("@p_Usuario");

        parametros[0].IsNullable = true;
        if (usuario != "") parametros[0].Value = usuario;

        comm.Parameters.AddRange(parametros);

        try
        {
            csDAL.ExecuteQuery(ref comm, ref dtParametros);

            return dtParametros;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns an empty string on success or a message on a validation failure. Provider errors
    /// about password rules are converted to GoExceptionOperacional. The password arrives
    /// Base64-encoded and encrypted and is decoded by ValidarSenha.
    /// </summary>
    public string AlterarSenha(string usuario, string senhaCriptografada)
    {
        if (string.IsNullOrWhiteSpace(usuario)) return "Usuário não foi informado";

        string senhaDescriptograda;

        var erroSenha = ValidarSenha(senhaCriptografada, out senhaDescriptograda);
        if (!string.IsNullOrEmpty(erroSenha)) return erroSenha;

        var appName = BaseUtility.GetApplicationName();
        // Both Roles and Membership are pointed at the configured application name before any
        // lookup, so the user is found in the right application.
        Roles.ApplicationName = appName;
        Membership.ApplicationName = appName;

        var userMembership = Membership.GetUser(usuario);
        if (userMembership == null) return "Usuário inválido";

        // ModificarAcoes stamps the current date and reads whether a change was required. When it
        // was, the new password may not equal the current one; ValidateUser succeeding with it
        // means they are the same.
        var acoes = ModificarAcoes(usuario, out var trocarSenha);

        if (trocarSenha && Membership.ValidateUser(usuario, senhaDescriptograda))
            return "A nova senha não pode ser igual a senha anterior";

        try
        {
            // ResetPassword returns a generated password, which is then used as the old password
            // for ChangePassword. This sets the new password without knowing the current one. The
            // account is unlocked first because ResetPassword cannot proceed on a locked-out user.
            if (userMembership.IsLockedOut) userMembership.UnlockUser();
            var senhaAtual = userMembership.ResetPassword();
            userMembership.ChangePassword(senhaAtual, senhaDescriptograda);

            //atualiza as ações
            if (!string.IsNullOrEmpty(acoes))
                AtualizaAcoes(usuario, acoes);

            // The token is cleared only after the password change succeeded, so a failed attempt
            // leaves the emailed link usable.
            ExcluirTokenDefinicaoSenha(usuario);

            var smtpClient = new SmtpClientEx();
            // Without a configured mail account the change still counts as successful; only the
            // confirmation email is skipped.
            if (!smtpClient.ContaConfigurada(userMembership.UserName))
                return string.Empty;


            var stBody = new StringBuilder(SyvaVia.Properties.Resources.senha_alterada);
            stBody.Replace("{nome}", GetNome(userMembership.UserName));
            stBody.Replace("{ano}", DateTime.Today.Year.ToString());

            using (var mail = new MailMessage())
            {
                mail.To.Add(userMembership.Email);
                mail.Subject = "Alertas Talnevan - Alerta de alteração de senha";
                mail.IsBodyHtml = true;
                mail.Body = stBody.ToString();

                smtpClient.Enviar_Com_ContaPadrao(mail);
            }

            return string.Empty;
        }
        catch (Exception ex)
        {
            // Provider messages are matched by exact English text after Trim. Any other wording
            // falls through to the rethrow.
            if (ex.Message.Trim() == "Non alpha numeric characters in 'newPassword' needs to be greater than or equal to '1'.")
            {
                throw new GoExceptionOperacional("Não foi encontrado caracter especial na senha, é necessário informar ao menos 1.");
            }
            else if (ex.Message.Trim() == "The length of parameter 'newPassword' needs to be greater or equal to '7'.")
            {
                throw new GoExceptionOperacional("A senha deve conter ao menos 7 caracteres.");
            }
            else
                throw ex;
        }
    }

    /// <summary>
    /// Rewrites the decrypted "acoes" fields and returns them re-encrypted and joined with "|".
    /// Field 0 becomes today's date in dd/MM/yyyy. If field 1 is "1" it becomes "0" and trocarSenha
    /// is true. For example, "[old date]|1|x" becomes "[today]|0|x". An empty record gives three
    /// fields, so it encodes as "[today]||".
    /// </summary>
    private string ModificarAcoes(string userName, out bool trocarSenha)
    {
        trocarSenha = false;

        var acoes = RetornaAcoesDescriptografadas(userName);

        acoes[0] = string.Format("{0:dd/MM/yyyy}", DateTime.Now);

        if (acoes.Length > 1 && acoes[1] == "1")
        {
            trocarSenha = true;
            acoes[1] = "0";
        }

        return SolvaDex.CryptorEngine.Encrypt(string.Join("|", acoes), false);
    }

    /// <summary>
    /// Returns the first rule that fails, checked in this order: length, uppercase, lowercase,
    /// digit, special character. An empty string means the password is acceptable. For example,
    /// "Abcdefg1" fails only the last rule, while "Abcdef1!" passes. Input that is not valid Base64
    /// throws from Convert.FromBase64String instead of returning a message.
    /// </summary>
    private string ValidarSenha(string senhaCriptografada, out string senhaDescriptograda)
    {
        senhaDescriptograda = string.Empty;

        if (string.IsNullOrWhiteSpace(senhaCriptografada))
            return "A senha não foi informada";

        senhaDescriptograda = Cryptography.Decrypt(Convert.FromBase64String(senhaCriptografada));

        if (senhaDescriptograda.Length < 8)
            return "A senha precisa ter no mínimo 8 caracteres";

        bool uppercase = false;
        bool lowercase = false;
        bool digit = false;
        bool nonAlphaNumerical = false;

        foreach (var c in senhaDescriptograda)
        {
            uppercase = uppercase || char.IsUpper(c);
            lowercase = lowercase || char.IsLower(c);
            digit = digit || char.IsDigit(c);
            // Anything that is not a letter or digit counts as special, including spaces and
            // punctuation.
            nonAlphaNumerical = nonAlphaNumerical || !char.IsLetterOrDigit(c);
        }

        if (!uppercase)
            return "A senha precisa ter ao menos uma letra maiúscula";

        if (!lowercase)
            return "A senha precisa ter ao menos uma letra minúscula";

        if (!digit)
            return "A senha precisa ter ao menos um número";

        if (!nonAlphaNumerical)
            return "A senha precisa ter ao menos um caractere especial";

        return string.Empty; //tudo certo
    }

    /// <summary>
    /// Envia email para criação de acesso ou esqueci senha
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="usuarioInserido"></param>
    public string SolicitarDefinicaoSenha(string userName, bool usuarioInserido = false)
    {
        // Returns an empty string once the email is sent, or a message when the user is blank or
        // unknown or no mail account is configured. A new token is written before the link is
        // built. Calling this again replaces any earlier token, so only the newest link stays
        // valid.
        if (string.IsNullOrWhiteSpace(userName))
            return "Usuário não foi informado";

        var _userMembership = Membership.GetUser(userName);
        if (_userMembership == null) return "Usuário inválido";

        var smtpClient = new SmtpClientEx();
        if (!smtpClient.ContaConfigurada(_userMembership.UserName))
            return "Definições para envio de e-mail não informadas. Contate o administrador.";

        Guid token = CriarTokenDefinicaoSenha(userName);

        string htmlBodyAuxValue;
        string subject;

        // The Guid is URL-encoded before it is appended as the k query value.
        string urlToken = WebUtility.UrlEncode(token.ToString());

        if (usuarioInserido)
        {
            htmlBodyAuxValue = SyvaVia.Properties.Resources.novo_usuario;
            subject = "Alertas Talnevan - Alerta de criação de novo usuário";
        }
        else
        {
            htmlBodyAuxValue = SyvaVia.Properties.Resources.esqueci_senha;
            subject = "Alertas Talnevan - Solicitação de redefinição de senha";
        }

        string linkAcesso;
        // Cloud installs use a fixed panel address plus the client identifier. Other installs
        // derive the page URL from the stored web-service link for system 50, then fall back to
        // the application's own URL.
        if (BaseUtility.AplicacaoNuvem())
        {
            linkAcesso = "https://painel.example/" + DadosLicenca.IdentifCliente + "/DefinicaoAcesso?k=" + urlToken;
        }
        else
        {
            string _urlWsDocumentos = string.Empty;
            DataTable _dtUrl = this.RetornaUrlsAcesso(50);
            if (_dtUrl.Rows.Count > 0)
            {
                // Only the first row is used. Stripping "wsDocumentos.asmx" leaves the folder that
                // hosts DefinicaoAcesso.aspx.
                _urlWsDocumentos = _dtUrl.Rows[0]["valor"].ToString().Replace("wsDocumentos.asmx", "");
            }
            if (!string.IsNullOrWhiteSpace(_urlWsDocumentos))
            {
                linkAcesso = _urlWsDocumentos + "DefinicaoAcesso.aspx?k=" + urlToken;
            }
            else
                linkAcesso = BaseUtility.ApplicationCompleteUrl(null) + "/DefinicaoAcesso.aspx?k=" + urlToken;
        }

        

        //Cria o Corpo do email a ser enviado.
        var stBody = new StringBuilder(htmlBodyAuxValue);
        // The template placeholders {ano}, {link}, {nome} and {usuario} are replaced; any
        // placeholder not listed stays as literal text.
        stBody.Replace("{ano}", DateTime.Today.Year.ToString());
        stBody.Replace("{link}", linkAcesso);
        stBody.Replace("{nome}", GetNome(_userMembership.UserName));
        stBody.Replace("{usuario}", userName);

        //Cria a mensagem de emails e envia
        using (var mail = new MailMessage())
        {
            mail.Body = stBody.ToString();
            mail.IsBodyHtml = true;
            mail.Subject = subject;
            mail.To.Add(_userMembership.Email);

            //Envia eemail
            smtpClient.Enviar_Com_ContaPadrao(mail);
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns a chave/valor table for the link parameter of the given system. A system with no
    /// mapping here asks for an empty key list.
    /// </summary>
    public DataTable RetornaUrlsAcesso(int sistema)
    {
        try
        {
            DataTable _dtParams = new DataTable("ParamSistema");
            _dtParams.Columns.Add("chave", typeof(string));
            _dtParams.Columns.Add("valor", typeof(string));

            ParamSistema _paramSistema = new ParamSistema();
            ArrayList _arParams = null;
            string _paramsSQL = string.Empty;

            if (sistema == (int)SistemaEnum.Config)
                _paramsSQL = "'Link_Config_1'";
            else if (sistema == (int)SistemaEnum.Folha)
                _paramsSQL = "'Link_Fol_1'";
            else if (sistema == (int)SistemaEnum.Condominio)
                _paramsSQL = "'Link_Condo_1'";
            else if (sistema == (int)SistemaEnum.Gerencial)
                _paramsSQL = "'Link_Ger_1'";
            else if (sistema == (int)SistemaEnum.ImoveisCorretores)
                _paramsSQL = "'Link_Imv_1'";

            // ListaParametros is read as a flat list in which a key is followed by its value. So
            // when entry _i equals the unquoted key, entry _i + 1 is taken as its URL.
            _arParams = _paramSistema.ListaParametros(0, _paramsSQL, (int)SistemaEnum.Config);

            for (int _i = 1; _i < _arParams.Count; _i++)
            {
                if (_arParams[_i].ToString() == _paramsSQL.Replace("'", "") && _arParams[_i + 1].ToString() != "")
                {
                    // The chave column keeps the quoted form, for example 'Link_Fol_1', while the
                    // match uses the unquoted name. Empty values are skipped, so callers can test
                    // Rows.Count.
                    _dtParams.Rows.Add(_paramsSQL, _arParams[_i + 1].ToString());
                }

            }

            return _dtParams;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    
    /// <summary>
    /// Stores a new Guid with an expiry one day after the request time; a request at 10:00 is valid
    /// until 10:00 the next day. If no row matches usuario, nothing is updated but the token is
    /// still returned.
    /// </summary>
    public Guid CriarTokenDefinicaoSenha(string usuario)
    {
        var now = DateTime.Now;
        var token = Guid.NewGuid();

        var dalTelmerix = new csDALTelmerix();
        var comm = dalTelmerix.Cria_Comando("UPDATE GoUsuarios SET tokenRedefinicaoSenha = @p_token, tokenRedefinicaoSenhaDtExpira = @p_dtExpira, dtSolicitacaoDefinicaoSenha = @p_dtSolicitacao WHERE usuario = @p_usuario");

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[4];
        parametros[0] = dalTelmerix.Cria_Parametro("@p_token");
        parametros[1] = dalTelmerix.Cria_Parametro("@p_dtExpira");
        parametros[2] = dalTelmerix.Cria_Parametro("@p_dtSolicitacao");
        parametros[3] = dalTelmerix.Cria_Parametro("@p_usuario");

        parametros[0].Value = token;
        parametros[1].Value = now.AddDays(1);
        parametros[2].Value = now;
        parametros[3].Value = usuario;

        comm.Parameters.AddRange(parametros);

        try
        {
            dalTelmerix.ExecuteNonQuery(ref comm);

            return token;
        }
        finally
        {
            // The command is disposed in finally, so it is released whether or not the update
            // throws.
            comm?.Dispose();
        }
    }

    /// <summary>
    /// Verifica se o token de definição de senha é válido
    /// </summary>
    /// <param name="token"></param>
    /// <param name="usuario"></param>
    /// <returns></returns>
    public string VerificaTokenDefinicaoSenha(Guid token, out string usuario)
    {
        // Both the token lookup and the expiry check run in SQL against the application's
        // DateTime.Now, not the database clock. A NULL expiry falls to the ELSE branch and counts
        // as expired.
        var dalTelmerix = new csDALTelmerix();
        var comm = dalTelmerix.Cria_Comando(@"SELECT usuario ,CASE WHEN tokenRedefinicaoSenhaDtExpira >= @p_DataAtual THEN CONVERT(BIT,1) ELSE CONVERT(BIT,0) END AS valido FROM GoUsuarios WHERE tokenRedefinicaoSenha = @p_Token ");

        comm.CommandType = CommandType.Text;

        DbParameter[] parameters = new DbParameter[2];

        parameters[0] = dalTelmerix.Cria_Parametro("@p_Token");
        parameters[1] = dalTelmerix.Cria_Parametro("@p_DataAtual");

        parameters[0].Value = token;
        parameters[1].Value = DateTime.Now;

        comm.Parameters.AddRange(parameters);

        try
        {
            var dt = new DataTable();

            dalTelmerix.ExecuteQuery(ref comm, ref dt);

            if (dt.Rows.Count == 0)
            {
                usuario = string.Empty;
                return "Token inválido";
            }

            DataRow dr = dt.Rows[0];

            // The "as bool?" cast turns DBNull into null, which compares unequal to true, so an
            // unreadable flag is treated as expired.
            bool valido = dr["valido"] as bool? == true;

            if (valido)
            {
                usuario = dr["usuario"] as string;
                return string.Empty;
            }

            usuario = string.Empty;
            return "Solicitação de definição de acesso expirada";

        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Clears the token and its expiry so the emailed link cannot be reused. It also records when
    /// the password was set, using the database clock.
    /// </summary>
    private void ExcluirTokenDefinicaoSenha(string usuario)
    {
        var dalTelmerix = new csDALTelmerix();
        var comm = dalTelmerix.Cria_Comando(@"UPDATE GoUsuarios SET tokenRedefinicaoSenha = NULL, tokenRedefinicaoSenhaDtExpira = NULL, dtDefinicaoSenha = GETDATE() WHERE usuario = @p_usuario");

        comm.CommandType = CommandType.Text;

        DbParameter[] parameters = new DbParameter[1];
        parameters[0] = dalTelmerix.Cria_Parametro("@p_usuario", usuario);
        parameters[0].IsNullable = true;

        comm.Parameters.AddRange(parameters);

        try
        {
            dalTelmerix.ExecuteNonQuery(ref comm);
        }
        finally
        {
            comm?.Dispose();
        }
    }
    #endregion

    /// <summary>
    /// Looks up each name with its own Membership call and keeps the input order. An unknown name
    /// makes GetUser return null, so reading Email throws.
    /// </summary>
    public List<string> GetEmails_Usuarios(List<string> usuarios)
    {
        List<string> _lstEmails = new List<string>();

        for (int i = 0; i < usuarios.Count; i++)
        {
            MembershipUser _user = Membership.GetUser(usuarios[i]);
            _lstEmails.Add(_user.Email);
        }

        return _lstEmails;
    }

    /// <summary>
    /// Uses the currently authenticated Membership user and the current system code. Exceptions are
    /// rewrapped, keeping only the message.
    /// </summary>
    public void AtualizaDataUsuario()
    {
        try
        {
            AtualizaDataUsuario(Membership.GetUser().UserName, BaseUtility.GetCodigoSistema());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    public void AtualizaDataUsuario(string usuario)
    {
        try
        {
            AtualizaDataUsuario(usuario, BaseUtility.GetCodigoSistema());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Maps the system code to its per-system date column and stamps it with the database time. An
    /// unmapped code returns without touching the database. The column name can only be one of
    /// these fixed strings, which is why it is concatenated into the SQL.
    /// </summary>
    public void AtualizaDataUsuario(string usuario, int cod_sistema)
    {
        string _campo = string.Empty;

        switch (cod_sistema)
        {
            case (int)SistemaEnum.Config: _campo = "DT_ADM"; break;
            case (int)SistemaEnum.Condominio: _campo = "DT_Condo"; break;
            case (int)SistemaEnum.Folha: _campo = "DT_Folha"; break;
            case (int)SistemaEnum.ImoveisCorretores: _campo = "DT_Imoveis"; break;
            case (int)SistemaEnum.Gerencial: _campo = "DT_Gerencial"; break;
            case (int)SistemaEnum.Notas: _campo = "DT_Notas"; break;
        }

        if (_campo == string.Empty)
            return;

        var dalTelmerix = new csDALTelmerix();

        DbCommand comm = dalTelmerix.Cria_Comando(@"Update goUsuarios Set " + _campo + " = GetDate() Where usuario = @p_usuario");

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = dalTelmerix.Cria_Parametro("@p_usuario", usuario);

        parametros[0].IsNullable = true;

        comm.Parameters.AddRange(parametros);

        try
        {
            dalTelmerix.ExecuteNonQuery(ref comm);

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Stamps DT_Ult_Login with the database time. If no row matches usuario, the update changes
    /// nothing and does not throw.
    /// </summary>
    public void AtualizaDataLogin(string usuario)
    {
        var dalTelmerix = new csDALTelmerix();

        DbCommand comm = dalTelmerix.Cria_Comando(@"Update goUsuarios Set DT_Ult_Login = GetDate() Where usuario = @p_usuario");

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = dalTelmerix.Cria_Parametro("@p_usuario", usuario);

        parametros[0].IsNullable = true;

        comm.Parameters.AddRange(parametros);

        try
        {
            dalTelmerix.ExecuteNonQuery(ref comm);

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns the stored, still-encrypted "acoes" text. A NULL column becomes "" through ToString,
    /// and a missing user raises GoExceptionOperacional.
    /// </summary>
    public string RetornaAcoes(string usuario)
    {
        csDALTelmerix csDAL = new csDALTelmerix();

        string sql = "Select acoes from GoUsuarios where usuario = @p_usuario";

        DbCommand comm = csDAL.Cria_Comando(sql);

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = csDAL.Cria_Parametro("@p_usuario", usuario);

        parametros[0].IsNullable = true;

        comm.Parameters.AddRange(parametros);

        DataTable dt = new DataTable();

        try
        {
            csDAL.ExecuteQuery(ref comm, ref dt);

            if (dt == null || dt.Rows.Count == 0)
                throw new GoExceptionOperacional("Usuário não encontrado.");

            return dt.Rows[0]["acoes"].ToString();
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Retorna uma tupla com índices: 0-última troca de senha, 1-obrigatoriedade de troca de senha, 2-token em caso de redefinição de senha.
    /// As informações descriptografadas
    /// </summary>
    /// <param name="userName"></param>
    /// <returns></returns>
    private string[] RetornaAcoesDescriptografadas(string userName)
    {
        // Empty stored or decrypted text yields three null fields, so callers can index 0 to 2
        // safely. A non-empty record keeps however many fields the split produces.
        var acoes = RetornaAcoes(userName);

        if (string.IsNullOrEmpty(acoes))
            return new string[3];

        acoes = SolvaDex.CryptorEngine.Decrypt(acoes, false);

        if (string.IsNullOrEmpty(acoes))
            return new string[3];

        return acoes.Split('|');
    }

    /// <summary>
    /// A NULL flag becomes 0, and the bit is read through its text form ("True"/"False"). A user
    /// with no row returns false.
    /// </summary>
    public bool UsuarioPublicacoesWeb(string usuario)
    {
        csDALTelmerix csDAL = new csDALTelmerix();

        string sql = "Select Convert(bit,isnull(usuario_pw,0)) as usuario_pw from GoUsuarios where usuario = @p_usuario";

        DbCommand comm = csDAL.Cria_Comando(sql);

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = csDAL.Cria_Parametro("@p_usuario", usuario);

        parametros[0].IsNullable = true;

        comm.Parameters.AddRange(parametros);

        DataTable dt = new DataTable();

        try
        {
            csDAL.ExecuteQuery(ref comm, ref dt);

            return dt != null && dt.Rows.Count > 0 ? Convert.ToBoolean(dt.Rows[0]["usuario_pw"].ToString()) : false;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Same pattern as UsuarioPublicacoesWeb, but reading the jaldatix column. It is aliased as
    /// usuario_pw so the same row read applies.
    /// </summary>
    public bool UsuarioJaldatix(string usuario)
    {
        csDALTelmerix csDAL = new csDALTelmerix();

        string sql = "Select Convert(bit,isnull(jaldatix,0)) as usuario_pw from GoUsuarios where usuario = @p_usuario";

        DbCommand comm = csDAL.Cria_Comando(sql);

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = csDAL.Cria_Parametro("@p_usuario", usuario);

        parametros[0].IsNullable = true;

        comm.Parameters.AddRange(parametros);

        DataTable dt = new DataTable();

        try
        {
            csDAL.ExecuteQuery(ref comm, ref dt);

            return dt != null && dt.Rows.Count > 0 ? Convert.ToBoolean(dt.Rows[0]["usuario_pw"].ToString()) : false;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Writes acoes exactly as given. AlterarSenha passes the encrypted output of ModificarAcoes,
    /// so callers are expected to supply encrypted text.
    /// </summary>
    public void AtualizaAcoes(string usuario, string acoes)
    {
        csDALTelmerix csDAL = new csDALTelmerix();

        string sql = "Update GoUsuarios set acoes = @p_acoes where usuario = @p_usuario";

        DbCommand comm = csDAL.Cria_Comando(sql);

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[2];
        parametros[0] = csDAL.Cria_Parametro("@p_acoes", acoes);
        parametros[1] = csDAL.Cria_Parametro("@p_usuario", usuario);

        foreach (DbParameter param in parametros)
            param.IsNullable = true;

        comm.Parameters.AddRange(parametros);

        try
        {
            csDAL.ExecuteNonQuery(ref comm);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Lista os usuários pertencentes ao sistema
    /// </summary>
    /// <param name="Sistema">ID do Sistema</param>
    /// <param name="usuario">Nome do usuário</param>
    /// <returns></returns>
    public DataTable ListaUsuarios(int Sistema, string usuario)
    {
        // The system id is always sent. The user name is sent only when usuario is not the empty
        // string, and a null usuario is assigned as null.
        DataTable dtUsuarios = new DataTable();

        csDALTelmerix dalTelmerix = new csDALTelmerix();
        DbCommand command = dalTelmerix.Cria_Comando("GLBSP_MenuUsuario_Lista");

        command.CommandType = CommandType.StoredProcedure;

        var parameters = new DbParameter[2];

        parameters[0] = dalTelmerix.Cria_Parametro("@P_SISTEMA");
        parameters[0].Value = Sistema;
        parameters[1] = dalTelmerix.Cria_Parametro("@p_username");
        parameters[1].IsNullable = true;

        if (usuario != string.Empty)
            parameters[1].Value = usuario;

        command.Parameters.AddRange(parameters);

        try
        {
            dalTelmerix.ExecuteQuery(ref command, ref dtUsuarios);

            return dtUsuarios;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            parameters = null;
            dalTelmerix = null;

            if (dtUsuarios != null)
                dtUsuarios.Dispose();

            if (command != null)
                command.Dispose();
        }
    }

    /// <summary>
    /// Altera nome imagem e nome do perfil do usuario
    /// </summary>
    /// <param name="usuario"></param>
    /// <param name="nome"></param>
    /// <param name="imagem"></param>
    /// <returns></returns>
    public void AlterarPerfilUsuario(string usuario, string nome, byte[] imagem)
    {
        // A non-empty image is re-encoded as JPEG at quality 50 before saving. A null or empty
        // array is saved unchanged.
        if (imagem != null && imagem.Length > 0)
        {
            var sImagem = Convert.ToBase64String(imagem);

            // Recompression is skipped when the Base64 form equals the literal text "none" or
            // "null".
            if (!string.IsNullOrWhiteSpace(sImagem) && sImagem != "none" && sImagem != "null")
            {
                var qualidade = 50;

                using (var ms = new MemoryStream(imagem))
                {
                    var image = Image.FromStream(ms);

                    ImageCodecInfo encoder =
                        ImageCodecInfo.GetImageDecoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    EncoderParameters parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)qualidade);

                    using (var msresized = new MemoryStream())
                    {
                        image.Save(msresized, encoder, parameters);
                        imagem = msresized.ToArray();
                    }
                }
            }
        }

        var dalTelmerix = new csDALTelmerix();

        // The match ignores case on both sides, so "Maria" and "maria" update the same row.
        DbCommand comm = dalTelmerix.Cria_Comando(@"UPDATE goUsuarios Set nome = @p_NOME, imagem = @p_IMAGEM Where lower(usuario) = LOWER(@p_USUARIO)");

        comm.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[3];
        parametros[0] = dalTelmerix.Cria_Parametro("@p_USUARIO");
        parametros[1] = dalTelmerix.Cria_Parametro("@p_NOME");
        parametros[2] = dalTelmerix.Cria_Parametro("@p_IMAGEM");

        parametros[0].Value = usuario;
        parametros[1].Value = nome;
        parametros[2].Value = imagem;

        comm.Parameters.AddRange(parametros);

        try
        {
            // Both checks run before the update. A blank user or a name shorter than two
            // characters raises GoExceptionOperacional and nothing is written.
            if (string.IsNullOrWhiteSpace(usuario))
            {
                throw new GoExceptionOperacional("Usuário não identificado.");
            }

            if (string.IsNullOrWhiteSpace(nome) || nome.Length < 2)
            {
                throw new GoExceptionOperacional("Nome inválido.");
            }

            dalTelmerix.ExecuteNonQuery(ref comm);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

  /// <summary>
  /// Recupera a data de nascimento do usuário informado
  /// </summary>
  /// <param name="usuario"></param>
  /// <returns></returns>
  public DateTime? RecuperarDataNascimento(string usuario)
  {
    // Returns null when the user has no row or when dtnascimento is NULL, because "as DateTime?"
    // turns DBNull into null.
    csDALTelmerix dalTelmerix = new csDALTelmerix();

    var sql = "SELECT dtnascimento FROM GoUsuarios WHERE usuario = @p_usuario";

    DbCommand command = dalTelmerix.Cria_Comando(sql);
    command.CommandType = CommandType.Text;

    var parameters = new DbParameter[1];
    parameters[0] = dalTelmerix.Cria_Parametro("@p_usuario", usuario);
    parameters[0].IsNullable = true;

    command.Parameters.AddRange(parameters);

    DataTable dtUsuario = new DataTable();

    dalTelmerix.ExecuteQuery(ref command, ref dtUsuario);
    if (dtUsuario.Rows.Count < 1)
      return null;

    return dtUsuario.Rows[0]["dtnascimento"] as DateTime?;
  }
  #endregion
}
