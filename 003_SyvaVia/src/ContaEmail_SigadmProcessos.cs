/*
 * Reads and saves SMTP account settings through csDALTelmerix, and sends a test e-mail with
 * MailKit. Each data method builds a command, adds its parameters, runs it, and in a finally block
 * disposes the command, closes the DAL connection and disposes any table. listarContasEmail and
 * pesquisarDadosContaEmail both go through pesquisar: one passes filters and the other passes an
 * id. Operacao encrypts passwords with CryptorEngine before storing them. PesquisarSenha decrypts
 * them with the same engine, and TestarEmail calls it when no password is typed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTelmerix;
using SolvaDex;
using System.Data;
using MailKit;
using MimeKit;
using MailKit.Security;
using MailKit.Net.Smtp;
using System.Net.Http;
using Newtonsoft.Json;

public class ContaEmail_SigadmProcessos
{
    /// <summary>
    /// Passes null as the id so the procedure is filtered only by server and account.
    /// </summary>
    public DataTable listarContasEmail(string smtp, string conta)
    {
        using (var table = pesquisar(smtp, conta, null))
        {
            return table;
        }
    }

    /// <summary>
    /// Passes null server and account so only the id selects the row.
    /// </summary>
    public DataTable pesquisarDadosContaEmail(int id)
    {
        using (var table = pesquisar(null, null, id))
        {
            return table;
        }
    }

    /// <summary>
    /// The three values are bound as given, so any mix of filters, including all null, reaches
    /// GLBSP_CONTAS_EMAIL_LISTA.
    /// </summary>
    public DataTable pesquisar(string smtp, string conta, int? id)
    {
        DataTable _Table;
        csDALTelmerix _DAL = new csDALTelmerix();
        _Table = new DataTable();
        System.Data.Common.DbCommand _Command;
        _Command = _DAL.Cria_Comando("GLBSP_CONTAS_EMAIL_LISTA");
        _Command.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.Common.DbParameter[] _Parameters;
        _Parameters = new System.Data.Common.DbParameter[3];
        _Parameters[0] = _DAL.Cria_Parametro("@p_SMTP");
        _Parameters[1] = _DAL.Cria_Parametro("@p_Conta");
        _Parameters[2] = _DAL.Cria_Parametro("@p_Id");
        // Marks every parameter nullable because callers leave out whichever filters they do not
        // use.
        foreach (System.Data.Common.DbParameter _Parameter in _Parameters) { _Parameter.IsNullable = true; }
        _Parameters[0].Value = smtp;
        _Parameters[1].Value = conta;
        _Parameters[2].Value = id;
        _Command.Parameters.AddRange(_Parameters);
        try
        {
            // ExecuteQuery fills _Table through its ref argument; the table is returned from
            // inside try, so the finally block still runs afterwards.
            _DAL.ExecuteQuery(ref _Command, ref _Table);
            return _Table;
        }
        finally
        {
            // Runs whether the query succeeds or throws, so the connection is closed on both
            // paths.
            _Command.Dispose();
            _DAL.FechaConexao();
            _Table.Dispose();
        }
    }

    /// <summary>
    /// Reads the pause minutes, messages-per-pause limit and daily limit for one domain through a
    /// parameterized query rather than string concatenation.
    /// </summary>
    public DataTable ListarDominio(string dominio)
    {
        DataTable _Table;
        csDALTelmerix _DAL = new csDALTelmerix();
        _Table = new DataTable();
        System.Data.Common.DbCommand _Command;
        _Command = _DAL.Cria_Comando("Select Pausa_Min, Limite_Msg_Pausa, Limite_Msg_Dia from glbContaEmail_Dominio where Dominio = @p_dominio");
        _Command.CommandType = System.Data.CommandType.Text;
        System.Data.Common.DbParameter[] _Parameters = new System.Data.Common.DbParameter[1];
        _Parameters[0] = _DAL.Cria_Parametro("@p_dominio", dominio);
        _Parameters[0].IsNullable = true;
        _Command.Parameters.AddRange(_Parameters);
        try
        {
            _DAL.ExecuteQuery(ref _Command, ref _Table);
            return _Table;
        }
        finally
        {
            _Command.Dispose();
            _DAL.FechaConexao();
            _Table.Dispose();
        }
    }

    /// <summary>
    /// Returns the decrypted password from the first column of the first matching row, or an empty
    /// string when no account has that id.
    /// </summary>
    private string PesquisarSenha(int id)
    {
        DataTable _Table;
        csDALTelmerix _DAL = new csDALTelmerix();
        _Table = new DataTable();
        System.Data.Common.DbCommand _Command;
        _Command = _DAL.Cria_Comando("Select senha from glbContaEmail where id = @p_id");
        _Command.CommandType = System.Data.CommandType.Text;
        System.Data.Common.DbParameter[] _Parameters = new System.Data.Common.DbParameter[1];
        _Parameters[0] = _DAL.Cria_Parametro("@p_id", id);
        _Command.Parameters.AddRange(_Parameters);
        try
        {
            _DAL.ExecuteQuery(ref _Command, ref _Table);
            if (_Table.Rows.Count > 0)
            {
                // Decrypt is called with true, the same flag Operacao passes to Encrypt, so the
                // stored text round-trips.
                return CryptorEngine.Decrypt(_Table.Rows[0][0].ToString(), true);
            }
            else
            {
                return String.Empty;
            }
        }
        finally
        {
            _Command.Dispose();
            _DAL.FechaConexao();
            _Table.Dispose();
        }
    }

    public void Operacao(char operacao, string smtp, int? porta, string conta, string senha, bool? ssl, bool? tls, string email, string descricao, int? esperaEntreMsg, 
        int? tempoEspera, int? limiteMsg, int? limiteDia, string dominio, int? tempoEsperaDominio, int? limiteMsgDominio, int? limiteDiaDominio, int? id)
    {
        csDALTelmerix _DAL = new csDALTelmerix();
        System.Data.Common.DbCommand _Command;
        _Command = _DAL.Cria_Comando("GLBSP_CONTAS_EMAIL_OPERACAO");
        _Command.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.Common.DbParameter[] _Parameters;
        _Parameters = new System.Data.Common.DbParameter[19];
        _Parameters[0] = _DAL.Cria_Parametro("@p_Operacao");
        _Parameters[1] = _DAL.Cria_Parametro("@p_SMTP");
        _Parameters[2] = _DAL.Cria_Parametro("@p_Porta");
        _Parameters[3] = _DAL.Cria_Parametro("@p_Login");
        _Parameters[4] = _DAL.Cria_Parametro("@p_Senha");
        _Parameters[5] = _DAL.Cria_Parametro("@p_SSL");
        _Parameters[6] = _DAL.Cria_Parametro("@p_Conta");
        _Parameters[7] = _DAL.Cria_Parametro("@p_Descricao");
        _Parameters[8] = _DAL.Cria_Parametro("@p_Espera_Entre_Msg");
        _Parameters[9] = _DAL.Cria_Parametro("@p_Tempo_Espera");
        _Parameters[10] = _DAL.Cria_Parametro("@p_Limite_Msg");
        _Parameters[11] = _DAL.Cria_Parametro("@p_Limite_Dia");
        _Parameters[12] = _DAL.Cria_Parametro("@p_Dominio");
        _Parameters[13] = _DAL.Cria_Parametro("@p_Tempo_Espera_Dominio");
        _Parameters[14] = _DAL.Cria_Parametro("@p_Limite_Msg_Dominio");
        _Parameters[15] = _DAL.Cria_Parametro("@p_Limite_Dia_Dominio");
        _Parameters[16] = _DAL.Cria_Parametro("@p_Id");
        _Parameters[17] = _DAL.Cria_Parametro("@p_TLS");
        _Parameters[18] = _DAL.Cria_Parametro("@p_Id_OutPut");
        // All parameters are nullable, so callers can leave out fields that do not apply to the
        // chosen operation.
        foreach (System.Data.Common.DbParameter _Parameter in _Parameters) { _Parameter.IsNullable = true; }
        _Parameters[0].Value = operacao;
        _Parameters[1].Value = smtp;
        _Parameters[2].Value = porta;
        _Parameters[3].Value = conta;
        // A null password stays null and is not encrypted. Any other value is stored only in
        // encrypted form.
        _Parameters[4].Value = senha == null ? null : CryptorEngine.Encrypt(senha, true);
        _Parameters[5].Value = ssl;
        _Parameters[6].Value = email;
        _Parameters[7].Value = descricao;
        _Parameters[8].Value = esperaEntreMsg;
        _Parameters[9].Value = tempoEspera;
        _Parameters[10].Value = limiteMsg;
        _Parameters[11].Value = limiteDia;
        _Parameters[12].Value = dominio;
        _Parameters[13].Value = tempoEsperaDominio;
        _Parameters[14].Value = limiteMsgDominio;
        _Parameters[15].Value = limiteDiaDominio;
        _Parameters[16].Value = id;
        _Parameters[17].Value = tls;
        // The last parameter is an Int32 output that the procedure can fill. Its value is bound
        // before AddRange, like the others.
        _Parameters[18].Direction = ParameterDirection.Output;
        _Parameters[18].DbType = DbType.Int32;
        _Command.Parameters.AddRange(_Parameters);
        try
        {
            // Two ParamLog entries are set on the DAL before execution. The "16"/"18" and
            // "12"/"12" strings match the array positions of @p_Id, @p_Id_OutPut and @p_Dominio.
            ParamLog[] paramlog = new ParamLog[2];
            paramlog[0] = new ParamLog("glbContaEmail", "id = {0}", "id,Server,Porta,Login,SSL,TLS,Conta,Dominio,Descricao,Espera_Entre_Msg,Pausa_Min,Limite_Msg_Pausa,Limite_Msg_Dia,Qtde_Msg_Env,Qtde_Msg_Env_Dia,Dt_Ultimo_Envio,Qtde_Msg_Total,Dt_Proximo_Envio", "GLB@GP_CadContaEmail", operacao, "16", "18");
            paramlog[1] = new ParamLog("glbContaEmail_Dominio", "dominio = {0}", "Dominio,Pausa_Min,Limite_Msg_Pausa,Limite_Msg_Dia", "GLB@GP_CadContaEmail", operacao, "12", "12");
            _DAL.ParamLog = paramlog;
            _DAL.ExecuteNonQuery(ref _Command);
        }
        finally
        {
            _Command.Dispose();
            _DAL.FechaConexao();
        }
    }

    /// <summary>
    /// Connects to the server, works out the password, and sends a plain-text message from the
    /// given address to the same address. Any connection, authentication or send error comes out as
    /// an exception.
    /// </summary>
    public void TestarEmail(int? id, string host, int porta, bool ssl, bool tls, string contaEmail, string senha, string email)
    {
        using (SmtpClient client = new SmtpClient())
        {
            SecureSocketOptions options = SecureSocketOptions.None;
            // Picks socket security from the two flags. Both true or only tls gives StartTls, only
            // ssl gives SslOnConnect, and neither gives None. For example, ssl=true and tls=false
            // connects with SslOnConnect.
            if (ssl & tls)
            {
                options = SecureSocketOptions.StartTls;
            }
            else if (ssl)
            {
                options = SecureSocketOptions.SslOnConnect;
            }
            else if (tls)
            {
                options = SecureSocketOptions.StartTls;
            }

            client.Connect(host, porta, options);
            
            // A typed password wins. Otherwise, with an id, the stored one is decrypted (senha
            // null and id 7 calls PesquisarSenha(7)). With neither, the password is an empty
            // string.
            var senhaAux = senha ?? (id.HasValue ? PesquisarSenha(Convert.ToInt32(id)) : "");

            System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
            message.From = new System.Net.Mail.MailAddress(email, "");
            System.Net.Mail.MailAddress to = new System.Net.Mail.MailAddress(email, "");
            message.To.Add(to);
            message.IsBodyHtml = false;
            message.Subject = "SIGADM Processos - Teste de envio de email";
            message.Body = "Teste efetuado com sucesso para conta " +
                email + Environment.NewLine + Environment.NewLine +
                "Obrigado," + Environment.NewLine +
                "Contoso" + Environment.NewLine;

            // Removing XOAUTH2 keeps MailKit from choosing token-based login, so the password
            // mechanisms are used.
            client.AuthenticationMechanisms.Remove("XOAUTH2");

            // A blank login skips authentication, which allows testing servers that accept
            // unauthenticated relay.
            if (!string.IsNullOrWhiteSpace(contaEmail))
            {
                client.Authenticate(contaEmail, senhaAux);
            }

            // The System.Net.Mail message is turned into a MimeMessage through MimeKit's explicit
            // conversion just before sending.
            client.Send((MimeMessage)message);
        }
    }
}
