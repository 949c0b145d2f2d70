using System;
using System.Data;
using System.Data.Common;
using System.Web.Security;

/// <summary>
/// Data access for the e-mail send queue: every method opens its own data-access object on the
/// connection string chosen in the constructor and calls one stored procedure.
/// </summary>
public class ProcessoEnvio
{
    private int _Sistema;
    private bool _SegPlano;
    private string _StringConexao = string.Empty;
    private string _Usuario = string.Empty;

    /// <summary>
    /// Request-time constructor: reads the connection, user and system from the current web
    /// context, so it needs a logged-in Membership user; if GetUser returns null, the UserName read
    /// throws.
    /// </summary>
    public ProcessoEnvio()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
        _Usuario = Membership.GetUser().UserName;
        _Sistema = BaseUtility.GetCodigoSistema();
        _SegPlano = false;
    }

    /// <summary>
    /// Background constructor for code running outside a web request; it sets the background flag
    /// so the insert/update call passes system and user to the data-access object itself.
    /// </summary>
    public ProcessoEnvio(string StringConexao, string Usuario, int Sistema)
    {
        _StringConexao = StringConexao;
        _Usuario = Usuario;
        _Sistema = Sistema;
        _SegPlano = true;
    }

    /// <summary>
    /// Realiza uma transação de operação para o processo de Envios
    /// </summary>
    /// <param name="Tp">Tipo: I-N = inclui, A-C = altera aut, S = excl, X = cancela</param>
    /// <param name="Id">Id da tabela</param>
    /// <param name="Sistema">Código do Sistema para enviar o Aviso</param>
    /// <param name="Chave">Chave = Categoria de aviso</param>
    /// <param name="Descricao_Funcao">Descrição da função que solicitou o envio</param>
    /// <param name="CodAux1">Código Auxiliar 1</param>
    /// <param name="CodAux2">Código Auxiliar 2</param>
    /// <param name="CodAux3">Código Auxiliar 3</param>
    /// <param name="CodAux4">Código Auxiliar 4</param>
    /// <param name="DescrAux1">Descrição auxiliar 1</param>
    /// <param name="DescrAux2">Descrição auxiliar 2</param>
    /// <param name="DescrAux3">Descrição auxiliar 3</param>
    /// <param name="DescrAux4">Descrição auxiliar 4</param>
    /// <param name="Email">E-mail para enviar o aviso</param>
    /// <param name="Conteudo">Anexo para enviar no e-mail</param>
    /// <param name="usuario">Código do usuário alterando o registro</param>
    /// <param name="Tentativa">Número de tentativas para enviar o e-mail</param>
    /// <param name="Status">Status do Processamento</param>
    /// <param name="Ocorrencia">Descrição da ocorrência</param>
    /// <param name="Corpo">Corpo do e-mail</param>
    /// <returns>Retorna o ID da tabela PROCESSO_ENVIO, quando INCLUSÃO</returns>
    public int ProcessoEnvio_Operacao(string Tp, int? Id, int? Sistema, string Chave, string Descricao_Funcao, string CodAux1, string CodAux2, string CodAux3, string CodAux4, string DescrAux1, string DescrAux2, string DescrAux3, string DescrAux4, string Email, byte[] Conteudo, string usuario,
                                        int? Tentativa, int? Status, string Ocorrencia, byte[] Corpo, string CodAux5, string CodAux6, string DescrAux5, string DescrAux6)
    {
        // Three overloads lead here; the shorter ones pass null for the trailing arguments, which
        // the empty-string checks below let through as null values.
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_OPERACAO");
        com.CommandType = CommandType.StoredProcedure;
        // The 25 slots must match the procedure's parameters by name; index 20 is the output id,
        // and the AUX5/AUX6 parameters come after it in the array.
        DbParameter[] PAR = new DbParameter[25];
        PAR[0] = dal.Cria_Parametro("@P_TP");
        PAR[1] = dal.Cria_Parametro("@P_ID");
        PAR[2] = dal.Cria_Parametro("@P_SISTEMA");
        PAR[3] = dal.Cria_Parametro("@P_CHAVE");
        PAR[4] = dal.Cria_Parametro("@P_DESCRICAO_FUNCAO");
        PAR[5] = dal.Cria_Parametro("@P_CODIGO_AUX1");
        PAR[6] = dal.Cria_Parametro("@P_CODIGO_AUX2");
        PAR[7] = dal.Cria_Parametro("@P_CODIGO_AUX3");
        PAR[8] = dal.Cria_Parametro("@P_CODIGO_AUX4");
        PAR[9] = dal.Cria_Parametro("@P_DESCRICAO_AUX1");
        PAR[10] = dal.Cria_Parametro("@P_DESCRICAO_AUX2");
        PAR[11] = dal.Cria_Parametro("@P_DESCRICAO_AUX3");
        PAR[12] = dal.Cria_Parametro("@P_DESCRICAO_AUX4");
        PAR[13] = dal.Cria_Parametro("@P_EMAIL_PARA_ENVIO");
        PAR[14] = dal.Cria_Parametro("@P_CONTEUDO");
        PAR[15] = dal.Cria_Parametro("@P_USUARIO");
        PAR[16] = dal.Cria_Parametro("@P_TENTATIVA");
        PAR[17] = dal.Cria_Parametro("@P_STATUS");
        PAR[18] = dal.Cria_Parametro("@P_OCORRENCIA");
        PAR[19] = dal.Cria_Parametro("@P_CORPO");
        PAR[20] = dal.Cria_Parametro("@p_ID_OUT");
        PAR[21] = dal.Cria_Parametro("@P_CODIGO_AUX5");
        PAR[22] = dal.Cria_Parametro("@P_CODIGO_AUX6");
        PAR[23] = dal.Cria_Parametro("@P_DESCRICAO_AUX5");
        PAR[24] = dal.Cria_Parametro("@P_DESCRICAO_AUX6");

        // Every parameter is made nullable so that an unset Value, or a null from a nullable int,
        // reaches the procedure as a missing value.
        for (int i = 0; i < PAR.Length; i++) { PAR[i].IsNullable = true; }

        // Entrada
        PAR[0].Value = Tp;
        PAR[1].Value = Id;
        PAR[2].Value = Sistema;
        // Empty strings are left unset so the procedure sees no value rather than ''; a null
        // argument is not equal to string.Empty, so it is assigned and also leaves the value null.
        if (Chave != string.Empty) { PAR[3].Value = Chave; }
        if (Descricao_Funcao != string.Empty) { PAR[4].Value = Descricao_Funcao; }
        if (CodAux1 != string.Empty) { PAR[5].Value = CodAux1; }
        if (CodAux2 != string.Empty) { PAR[6].Value = CodAux2; }
        if (CodAux3 != string.Empty) { PAR[7].Value = CodAux3; }
        if (CodAux4 != string.Empty) { PAR[8].Value = CodAux4; }
        if (DescrAux1 != string.Empty) { PAR[9].Value = DescrAux1; }
        if (DescrAux2 != string.Empty) { PAR[10].Value = DescrAux2; }
        if (DescrAux3 != string.Empty) { PAR[11].Value = DescrAux3; }
        if (DescrAux4 != string.Empty) { PAR[12].Value = DescrAux4; }
        if (Email != string.Empty) { PAR[13].Value = Email; }
        if (Conteudo != null) { PAR[14].Value = Conteudo; }
        if (usuario != string.Empty) { PAR[15].Value = usuario; }
        PAR[16].Value = Tentativa;
        PAR[17].Value = Status;
        if (Ocorrencia != string.Empty) { PAR[18].Value = Ocorrencia; }
        if (Corpo != null) { PAR[19].Value = Corpo; }
        // The output id is typed as Int32 because it carries no input value from which the type
        // could be inferred.
        PAR[20].DbType = DbType.Int32;
        PAR[20].Direction = ParameterDirection.Output;
        if (CodAux5 != string.Empty) { PAR[21].Value = CodAux5; }
        if (CodAux6 != string.Empty) { PAR[22].Value = CodAux6; }
        if (DescrAux5 != string.Empty) { PAR[23].Value = DescrAux5; }
        if (DescrAux6 != string.Empty) { PAR[24].Value = DescrAux6; }

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ParamLog = new DALTelmerix.ParamLog[1];
            // Audit entry for this operation; Convert.ToChar needs Tp to be exactly one character,
            // so a longer or empty code throws here before the procedure runs.
            dal.ParamLog[0] = new DALTelmerix.ParamLog(
                        "ProcessoEnvio",
                        "ID = {0}",
                        ("*"),
                        "Envio de Processos",
                        Convert.ToChar(Tp),
                        "1",
                        "20");

            // Only background instances push system and user into the data-access object;
            // request-time instances leave that to the data-access object's own defaults.
            if (_SegPlano)
            {
                dal.Codigo_Sistema = _Sistema;
                dal.Usuario = _Usuario;
            }

            dal.ExecuteNonQuery(ref com);

            // The procedure fills the id on inserts; for other operations a null or DBNull value
            // returns 0.
            if (PAR[20].Value != null && PAR[20].Value != DBNull.Value) { return Convert.ToInt32(PAR[20].Value); }
            else { return 0; }
        }
        catch (Exception e)
        {
            // Rethrowing with only the message drops the original exception type and stack trace,
            // so callers see a plain Exception.
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            PAR = null;
            dal = null;
        }
    }

    public int ProcessoEnvio_Operacao(string Tp, int? Id, int Sistema, string Chave, string Descricao_Funcao, string CodAux1, string CodAux2, string CodAux3, string CodAux4, string DescrAux1, string DescrAux2, string DescrAux3, string DescrAux4, string Email, byte[] Conteudo, string usuario,
                                        int Tentativa, int Status, string Ocorrencia, byte[] Corpo)
    {
        return ProcessoEnvio_Operacao(Tp, Id, Sistema, Chave, Descricao_Funcao, CodAux1, CodAux2, CodAux3, CodAux4, DescrAux1, DescrAux2, DescrAux3, DescrAux4, Email, Conteudo, usuario,
                                        Tentativa, Status, Ocorrencia, Corpo, null, null, null, null);
    }

    public int ProcessoEnvio_Operacao(string Tp, int? Id, int Sistema, string Chave, string Descricao_Funcao, string CodAux1, string CodAux2, string CodAux3, string CodAux4, string DescrAux1, string DescrAux2, string DescrAux3, string DescrAux4, string Email, byte[] Conteudo, string usuario,
                                        int Tentativa, int Status, string Ocorrencia)
    {
        return ProcessoEnvio_Operacao(Tp, Id, Sistema, Chave, Descricao_Funcao, CodAux1, CodAux2, CodAux3, CodAux4, DescrAux1, DescrAux2, DescrAux3, DescrAux4, Email, Conteudo, usuario,
                                        Tentativa, Status, Ocorrencia, null, null, null, null, null);
    }

    /// <summary>
    /// Recupera os dados da Rastreabilidade de e-mail
    /// </summary>
    /// <param name="sCodigo">Chave de Rastreabilidade</param>
    public static void ProcessoEnvio_RastreabilidadeEmail(string sCodigo)
    {
        // Descriptografa o Código
        sCodigo = Cryptography.Decrypt(Convert.FromBase64String(sCodigo));

        // Decoded tracking code looks like "system|function|code1|code2|code3|identifCliente=X";
        // the client suffix is split off first so it does not end up in the fields.
        if (sCodigo.Contains("identifCliente="))
        {
            // The offset of 15 is the length of "identifCliente=", so everything after the marker
            // becomes the client id, for example "...|identifCliente=42" gives "42".
            SaasUtility.AddCliente(sCodigo.Substring(sCodigo.IndexOf("identifCliente=") + 15), string.Empty);

            // This looks for the marker with its leading '|'; if the text holds the marker without
            // a pipe, IndexOf returns -1 and Substring throws.
            sCodigo = sCodigo.Replace(sCodigo.Substring(sCodigo.IndexOf("|identifCliente=")), string.Empty);
        }

        //Recupera os campos
        string[] Vet = sCodigo.Split('|');
        // Missing trailing fields become null, so a code with only "system|function" still logs,
        // with null codes.
        string Sistema = Vet.Length > 0 ? Vet[0] : null;
        string Funcao = Vet.Length > 1 ? Vet[1] : null;
        string Codigo1 = Vet.Length > 2 ? Vet[2] : null;
        string Codigo2 = Vet.Length > 3 ? Vet[3] : null;
        string Codigo3 = Vet.Length > 4 ? Vet[4] : null;
        //

        //Realiza o Log Seguro no Banco de Dados
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);
        // Static method with no instance state, so it takes its connection from the request
        // context; it is reached from a tracked link, where no instance exists.
        DbCommand com = dal.Cria_Comando("GLBSP_RASTREABILIDADE_EMAIL_OPERACAO");
        com.CommandType = CommandType.StoredProcedure;

        //Parâmetros
        DbParameter[] PAR = new DbParameter[5];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");
        PAR[1] = dal.Cria_Parametro("@P_FUNCAO");
        PAR[2] = dal.Cria_Parametro("@P_CODIGO1");
        PAR[3] = dal.Cria_Parametro("@P_CODIGO2");
        PAR[4] = dal.Cria_Parametro("@P_CODIGO3");
        PAR[0].Value = Sistema;
        PAR[1].Value = Funcao;
        PAR[2].Value = Codigo1;
        PAR[3].Value = Codigo2;
        PAR[4].Value = Codigo3;
        //
        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteNonQuery(ref com);
            return;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            com = null;
            dal = null;
        }
    }

    /// <summary>
    /// Lista o acompanhamento dos processos de Envio
    /// </summary>
    /// <param name="Dt_Solit_Ini">Data Inicial da Data da Solicitação</param>
    /// <param name="Dt_Solit_Fin">Data Final da Data da Solicitação</param>
    /// <param name="Dt_Env_Ini">Data Inicial da Data do Envio</param>
    /// <param name="Dt_Env_Fin">Data Final Data da Envio</param>
    /// <returns>Retorna o DataSet da consulta</returns>
    public DataSet Acompanhamento_Lista(string Chave, string Descricao_Funcao, string Codigo_Aux1, string Codigo_Aux2, string Codigo_Aux3, string Codigo_Aux4, bool Listar_Somente_Do_Usr,
                                        int? Status, DateTime? Dt_Solit_Ini, DateTime? Dt_Solit_Fin, DateTime? Dt_Env_Ini, DateTime? Dt_Env_Fin, bool ListarHistorico)
    {
        // Returns a DataSet with a single result table named "table".
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_ACOMPANHAMENTO_LISTA");
        com.CommandType = CommandType.StoredProcedure;
        DataSet RES = new DataSet();
        DbParameter[] PAR = new DbParameter[16];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");           // Sistema que executou o processo
        PAR[1] = dal.Cria_Parametro("@P_CHAVE");             // Chave processo
        PAR[2] = dal.Cria_Parametro("@P_DESCRICAO_FUNCAO");  // Descrição da Função que originou a solicitação do processo
        PAR[3] = dal.Cria_Parametro("@P_CODIGO_AUX1");       // CodAux1
        PAR[4] = dal.Cria_Parametro("@P_CODIGO_AUX2");       // CodAux2
        PAR[5] = dal.Cria_Parametro("@P_CODIGO_AUX3");       // CodAux3
        PAR[6] = dal.Cria_Parametro("@P_CODIGO_AUX4");       // CodAux4
        PAR[7] = dal.Cria_Parametro("@P_USUARIO");           // Usuário que solicitou o processo
        PAR[8] = dal.Cria_Parametro("@p_LIST_APENAS_DO_USR");// Listar somente do usuário
        PAR[9] = dal.Cria_Parametro("@P_STATUS");            // Status que deseja consultar
        PAR[10] = dal.Cria_Parametro("@P_DT_SOLIT_INI");     // Data da solicitação inicial
        PAR[11] = dal.Cria_Parametro("@P_DT_SOLIT_FIN");     // Data da solicitação final
        PAR[12] = dal.Cria_Parametro("@P_DT_ENV_INI");       // Data do envio incial
        PAR[13] = dal.Cria_Parametro("@P_DT_ENV_FIN");       // Data do envio final
        PAR[14] = dal.Cria_Parametro("@P_USUARIO_SISTEMA");  // Usuário do sistema
        PAR[15] = dal.Cria_Parametro("@P_LISTAR_HISTORICO");  // Listar pelo histórico de envio

        // The loop covers indices 0 to 14, so @P_LISTAR_HISTORICO keeps its default nullability;
        // that parameter always gets a bool value anyway.
        for (int i = 0; i < 15; i++) { PAR[i].IsNullable = true; }

        // The system always comes from the instance; callers cannot filter on another system here.
        PAR[0].Value = _Sistema;
        if (Chave != "") { PAR[1].Value = Chave; }
        if (Descricao_Funcao != "") { PAR[2].Value = Descricao_Funcao; }
        if (Codigo_Aux1 != "") { PAR[3].Value = Codigo_Aux1; }
        if (Codigo_Aux2 != "") { PAR[4].Value = Codigo_Aux2; }
        if (Codigo_Aux3 != "") { PAR[5].Value = Codigo_Aux3; }
        if (Codigo_Aux4 != "") { PAR[6].Value = Codigo_Aux4; }
        PAR[7].Value = _Usuario;
        PAR[8].Value = Listar_Somente_Do_Usr;
        PAR[9].Value = Status;
        PAR[10].Value = Dt_Solit_Ini;
        PAR[11].Value = Dt_Solit_Fin;
        PAR[12].Value = Dt_Env_Ini;
        PAR[13].Value = Dt_Env_Fin;
        PAR[15].Value = ListarHistorico;
        // Administrators leave the system-user parameter unset and so see every user's sends;
        // other users are limited to their own.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, _Sistema, _StringConexao))
            PAR[14].Value = _Usuario;
        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref RES, "table");
            return RES;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            // Clearing the local in finally does not affect the value already returned.
            RES = null;
        }
    }

    /// <summary>
    /// Retorna o histórico dos envios realizados de um determinado processo
    /// </summary>
    /// <param name="Id">Id do Processo</param>
    /// <returns>DataTable com os dados do histórico de envio</returns>
    public DataTable Acompanhamento_Historico_Lista(int Id)
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_ACOMP_HISTORICO_LISTA");
        com.CommandType = CommandType.StoredProcedure;
        DataTable _Dt = new DataTable();
        DbParameter[] PAR = new DbParameter[1];
        PAR[0] = dal.Cria_Parametro("@P_ID");

        PAR[0].Value = Id;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref _Dt);
            return _Dt;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            _Dt = null;
        }
    }

    /// <summary>
    /// Recupera os códigos do registro de envio para DataBase
    /// </summary>
    /// <param name="Sistema">Código do Sistema</param>
    /// <param name="Chave">Chave da Categoria</param>
    public DataTable Lista_Envio(int Sistema, string Chave)
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_LISTA");
        com.CommandType = CommandType.StoredProcedure;
        DataTable _Dt = new DataTable();
        DbParameter[] PAR = new DbParameter[2];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");
        PAR[1] = dal.Cria_Parametro("@P_CHAVE");

        PAR[0].Value = Sistema;
        PAR[1].Value = Chave;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref _Dt);
            return _Dt;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            _Dt = null;
        }
    }

    /// <summary>
    /// Retorna o Conteudo de um Processo Envio
    /// </summary>
    /// <param name="Id"> Id do Processo Envio</param>
    public DataTable Lista_Conteudo(int Id)
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_LISTA_CONTEUDO");
        com.CommandType = CommandType.StoredProcedure;
        DataTable _Dt = new DataTable();
        DbParameter[] PAR = new DbParameter[1];
        PAR[0] = dal.Cria_Parametro("@P_ID");

        PAR[0].Value = Id;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref _Dt);
            return _Dt;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            _Dt = null;
        }
    }

    /// <summary>
    /// Retorna o Corpo do E-mail de um Processo Envio
    /// </summary>
    /// <param name="Id"> Id do Processo Envio</param>
    public DataTable Lista_CorpoEmail(int Id)
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_LISTA_CORPO");
        com.CommandType = CommandType.StoredProcedure;
        DataTable _Dt = new DataTable();
        DbParameter[] PAR = new DbParameter[1];
        PAR[0] = dal.Cria_Parametro("@P_ID");

        PAR[0].Value = Id;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref _Dt);
            return _Dt;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            _Dt = null;
        }
    }

    /// <summary>
    /// Lista as Funções que já utilizaram o controle de e-mail
    /// </summary>
    public DataTable Lista_Funcoes()
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_FUNCOES_LISTA");
        com.CommandType = CommandType.StoredProcedure;
        DataTable _Dt = new DataTable();
        DbParameter[] PAR = new DbParameter[1];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");

        PAR[0].Value = _Sistema;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref _Dt);
            return _Dt;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            _Dt = null;
        }
    }

    /// <summary>
    /// Lista as Chaves que já utilizaram o controle de e-mail
    /// </summary>
    public DataTable Lista_Chaves()
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_CHAVES_LISTA");
        com.CommandType = CommandType.StoredProcedure;
        DataTable _Dt = new DataTable();
        DbParameter[] PAR = new DbParameter[1];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");

        PAR[0].Value = _Sistema;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref _Dt);
            return _Dt;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            _Dt = null;
        }
    }

    /// <summary>
    /// Lista todos os processos que não foram cancelados pelo e-mail
    /// </summary>
    /// <param name="codigo_sistema"> Código do sistema</param>
    /// <param name="Chave">Chave</param>
    /// <param name="Codigo_Aux1">COD_AUX1</param>
    /// <param name="Codigo_Aux2">COD_AUX2</param>
    /// <param name="Codigo_Aux3">COD_AUX3</param>
    /// <param name="Codigo_Aux4">COD_AUX4</param>
    /// <param name="Codigo_Aux5">COD_AUX5</param>
    /// <param name="Codigo_Aux6">COD_AUX6</param>
    /// <returns>Retorna DataTable com os dados</returns>
    public DataTable Lista_NaoCancelados(int codigo_sistema, string Chave, string Codigo_Aux1, string Codigo_Aux2, string Codigo_Aux3, string Codigo_Aux4, string Codigo_Aux5, string Codigo_Aux6)
    {
        // Returns queued sends for one record identified by system, key and aux codes, regardless
        // of the method's name.
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_PROCESSO_ENVIO_ACOMPANHAMENTO_NAOENVIADOS_LISTA");
        com.CommandType = CommandType.StoredProcedure;
        DataTable _Dt = new DataTable();
        DbParameter[] PAR = new DbParameter[8];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");
        PAR[1] = dal.Cria_Parametro("@P_CHAVE");
        PAR[2] = dal.Cria_Parametro("@P_CODIGO_AUX1");
        PAR[3] = dal.Cria_Parametro("@P_CODIGO_AUX2");
        PAR[4] = dal.Cria_Parametro("@P_CODIGO_AUX3");
        PAR[5] = dal.Cria_Parametro("@P_CODIGO_AUX4");
        PAR[6] = dal.Cria_Parametro("@P_CODIGO_AUX5");
        PAR[7] = dal.Cria_Parametro("@P_CODIGO_AUX6");

        // Only the first six parameters are marked nullable; AUX5 and AUX6 may get null from the
        // six-argument overload.
        for (int i = 0; i < 6; i++) { PAR[i].IsNullable = true; }

        PAR[0].Value = codigo_sistema;
        PAR[1].Value = Chave;
        PAR[2].Value = Codigo_Aux1;
        PAR[3].Value = Codigo_Aux2;
        PAR[4].Value = Codigo_Aux3;
        PAR[5].Value = Codigo_Aux4;
        PAR[6].Value = Codigo_Aux5;
        PAR[7].Value = Codigo_Aux6;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref _Dt);
            return _Dt;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            com = null;
            dal = null;
            _Dt = null;
        }
    }

    /// <summary>
    /// Lista todos os processos que não foram cancelados pelo e-mail
    /// </summary>
    /// <param name="codigo_sistema">Código do sistema</param>
    /// <param name="Chave">Chave</param>
    /// <param name="Codigo_Aux1">COD_AUX1</param>
    /// <param name="Codigo_Aux2">COD_AUX2</param>
    /// <param name="Codigo_Aux3">COD_AUX3</param>
    /// <param name="Codigo_Aux4">COD_AUX4</param>
    public DataTable Lista_NaoCancelados(int codigo_sistema, string Chave, string Codigo_Aux1, string Codigo_Aux2, string Codigo_Aux3, string Codigo_Aux4)
    {
        // Shorter overload for callers that track only four aux codes; AUX5 and AUX6 go through as
        // null.
        return Lista_NaoCancelados(codigo_sistema, Chave, Codigo_Aux1, Codigo_Aux2, Codigo_Aux3, Codigo_Aux4, null, null);
    }

    /// <summary>
    /// Lista os registos da Rastreabilidade
    /// </summary>
    /// <param name="SISTEMA">Código do Sistema de consulta</param>
    /// <param name="FUNCAO">Descrição da Função de consulta</param>
    /// <param name="CODIGO1">Código Nº 1 da consulta</param>
    /// <param name="CODIGO2">Código Nº 2 da consulta</param>
    /// <param name="CODIGO3">Código Nº 3 da consulta</param>
    /// <returns>Retorna DataTable com os resultados da consulta</returns>
    public DataTable ProcessoEnvio_RastreabilidadeEmail_Lista(int SISTEMA, int? FUNCAO, string CODIGO1, string CODIGO2, string CODIGO3)
    {
        // The table is disposed in finally after it has been returned; callers receive a disposed
        // DataTable, which is still readable because Dispose does not clear its rows.
        DataTable Tb = new DataTable();
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand com = dal.Cria_Comando("GLBSP_RASTREABILIDADE_EMAIL_LISTA");

        com.CommandType = CommandType.StoredProcedure;
        DbParameter[] PAR = new DbParameter[5];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");
        PAR[1] = dal.Cria_Parametro("@P_FUNCAO");
        PAR[2] = dal.Cria_Parametro("@P_CODIGO1");
        PAR[3] = dal.Cria_Parametro("@P_CODIGO2");
        PAR[4] = dal.Cria_Parametro("@P_CODIGO3");

        PAR[0].Value = SISTEMA;
        PAR[1].Value = FUNCAO;
        PAR[2].Value = CODIGO1;
        PAR[3].Value = CODIGO2;
        PAR[4].Value = CODIGO3;
        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref Tb);
            return Tb;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            com = null;
            dal = null;
            if (Tb != null)
                Tb.Dispose();
        }
    }

    /// <summary>
    /// Lista os registos da Rastreabilidade
    /// </summary>
    /// <param name="SISTEMA">Código do Sistema de consulta</param>
    /// <param name="FUNCAO">Descrição da Função de consulta</param>
    /// <param name="CODIGO1">Código Nº 1 da consulta</param>
    /// <param name="CODIGO2">Código Nº 2 da consulta</param>
    /// <param name="CODIGO3">Código Nº 3 da consulta</param>
    /// <param name="CLIENTE">Código do Cliente do SaaS</param>
    /// <returns>Retorna DataTable com os resultados da consulta</returns>
    public DataTable ProcessoEnvio_RastreabilidadeEmail_Cliente_Lista(int SISTEMA, int? FUNCAO, string CODIGO1, string CODIGO2, string CODIGO3, int? CLIENTE)
    {
        DataTable Tb = new DataTable();
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Same procedure as the plain list, plus @P_CLIENTE to filter on the SaaS client recorded
        // from the tracking code.
        DbCommand com = dal.Cria_Comando("GLBSP_RASTREABILIDADE_EMAIL_LISTA");

        com.CommandType = CommandType.StoredProcedure;
        DbParameter[] PAR = new DbParameter[6];
        PAR[0] = dal.Cria_Parametro("@P_SISTEMA");
        PAR[1] = dal.Cria_Parametro("@P_FUNCAO");
        PAR[2] = dal.Cria_Parametro("@P_CODIGO1");
        PAR[3] = dal.Cria_Parametro("@P_CODIGO2");
        PAR[4] = dal.Cria_Parametro("@P_CODIGO3");
        PAR[5] = dal.Cria_Parametro("@P_CLIENTE");

        PAR[0].Value = SISTEMA;
        PAR[1].Value = FUNCAO;
        PAR[2].Value = CODIGO1;
        PAR[3].Value = CODIGO2;
        PAR[4].Value = CODIGO3;
        PAR[5].Value = CLIENTE;
        
        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref Tb);
            return Tb;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            com = null;
            dal = null;
            if (Tb != null)
                Tb.Dispose();
        }
    }
}
