using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web.Configuration;
using DALTelmerix;

/// <summary>
/// Writes audit entries through procedure GLB_LOG_OPERACAO and reads them through GLB_LOG_LISTA.
/// _Antes and _Depois hold the formatted before and after text between a PrepararLog call and a
/// Gravar overload that uses them. One instance therefore holds one pending entry.
/// </summary>
public class GoLOG
{
    private object _Antes;
    private object _Depois;
    private bool _SegPlano;
    private string _StringConexao = string.Empty;

    /// <summary>
    /// The foreground instance uses the log connection string from BaseUtility and looks up the
    /// host on every write.
    /// </summary>
    public GoLOG()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao_Log();
        _SegPlano = false;
    }

    /// <summary>
    /// parâmetros para gravação em segundo plano (thread)
    /// </summary>
    public GoLOG(string StringConexao)
    {
        _StringConexao = StringConexao;
        _SegPlano = true;
    }

    //Operações simples (INCLUIR, ALTERAR, EXCLUIR, LOGON, LOGOFF)

    /// <summary>
    /// Gravação de log para operações simples (INCLUIR, ALTERAR, EXCLUIR, LOGON, LOGOFF) 
    /// </summary>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="Valor_anterior">Usado apenas em ALTERAR.Valores anteriores no campo, separados por ';' ou vazio se operação INCLUIR</param>
    /// <param name="Valor_atual">Usado apenas em ALTERAR. Valores posteriores no campo, separados por ';'  ou vazio se operação EXCLUIR
    /// Montar nomes dos campos e valores separados por '\n' e valores pré-formatados. Ex. antes.Append("Preço" &amp; lblPreco.Text.toDouble().Format('N') &amp; "\n")
    /// PrepararLog prepara os aspectos gerais de formatação
    /// </param>
    /// <returns>Retorna 0 (zero) caso não tenha gravado (valores não alterados)</returns>
    public int Gravar(string Funcao, char Operacao, string Valor_anterior, string Valor_atual)
    {
        try
        {
            return Gravar(Funcao, Operacao, Valor_anterior, Valor_atual, null);
        }
        catch (GoException ex)
        {
            // Each catch throws a new exception of the same type that carries only the message.
            // The original stack trace and inner exception do not reach the caller.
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
    /// Gravação de log para operações simples (INCLUIR, ALTERAR, EXCLUIR, LOGON, LOGOFF)
    /// Utilizado quando a operação for somente inserir.  O ID referente ao LOG_AUTENTICACAO deve vir preenchido com valor diferente de nulo e maior que zero(0).
    /// </summary>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="Valor_anterior">Usado apenas em ALTERAR.Valores anteriores no campo, separados por ';' ou vazio se operação INCLUIR</param>
    /// <param name="Valor_atual">Usado apenas em ALTERAR. Valores posteriores no campo, separados por ';'  ou vazio se operação EXCLUIR
    /// Montar nomes dos campos e valores separados por '\n' e valores pré-formatados. Ex. antes.Append("Preço" &amp; lblPreco.Text.toDouble().Format('N') &amp; "\n")
    /// PrepararLog prepara os aspectos gerais de formatação
    /// </param>
    /// <returns>Retorna 0 (zero) caso não tenha gravado (valores não alterados)</returns>
    public int Gravar(string Funcao, char Operacao, string Valor_anterior, string Valor_atual, int? idLog)
    {
        try
        {
            // The user name comes from Membership.GetUser(), so this needs a logged-on user in the
            // current request. Overloads that take Sistema and Usuario do not read Membership.
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, Funcao, Operacao.ToString(), Valor_anterior, Valor_atual, 0, null, null, string.Empty, string.Empty, string.Empty, string.Empty, null, null, string.Empty, idLog);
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
    /// Gravação do log utilizando os valores contidos no GoLOG pela última chamada a PrepararLog
    /// </summary>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <returns>Retorna 0 (zero) caso não tenha gravado (valores não alterados).</returns>
    public int Gravar(string Funcao, char Operacao)
    {
        try
        {
            // This stores whatever the last PrepararLog call left in _Antes and _Depois. If that
            // call had no rows, both are null and this returns 0.
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, Funcao, Operacao.ToString(), _Antes, _Depois, 0, null, null, string.Empty, string.Empty, string.Empty, string.Empty, null, null, string.Empty, null);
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
    /// Gravação do log utilizando os valores contidos no GoLOG pela última chamada a PrepararLog
    /// </summary>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="idLog">(int?) - Campo responsável por identificar se será uma inserção ou uma alteração.</param>
    /// <returns>Retorna 0 (zero) caso não tenha gravado (valores não alterados).</returns>
    public int Gravar(string Funcao, char Operacao, int? idLog)
    {
        try
        {
            // Like Gravar(Funcao, Operacao), but idLog is passed through: a positive id is sent to
            // the procedure as input, otherwise a new id is returned.
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, Funcao, Operacao.ToString(), _Antes, _Depois, 0, null, null, string.Empty, string.Empty, string.Empty, string.Empty, null, null, string.Empty, idLog);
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
    /// Gravação de log para operações específicas. (ex: Gravação do código Genérico no cliente, Gravação de Preço do comboio)
    /// </summary>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="origem">tipos pré-definidos para discriminar a origem do LOG</param>
    /// <param name="codigo1">código da entidade/cliente</param>
    /// <param name="codigo2">código da cidade/empresa</param>
    /// <param name="codigo3">equipamento</param>
    /// <param name="codigo4">tanque</param>
    /// <param name="codigo5">chave diferenciadora de valores_anterior/valores_atual</param>
    public int Gravar(string Funcao, char Operacao, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia)
    {
        try
        {
            // Before and after come from the last PrepararLog. The codes, dates and occurrence go
            // straight to the procedure, and no idLog is sent.
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, Funcao, Operacao.ToString(), _Antes, _Depois, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, null);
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
    /// Gravação de log para operações específicas. (ex: Gravação do código Genérico no cliente, Gravação de Preço do comboio)
    /// </summary>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="origem">tipos pré-definidos para discriminar a origem do LOG</param>
    /// <param name="codigo1">código da entidade/cliente</param>
    /// <param name="codigo2">código da cidade/empresa</param>
    /// <param name="codigo3">equipamento</param>
    /// <param name="codigo4">tanque</param>
    /// <param name="codigo5">chave diferenciadora de valores_anterior/valores_atual</param>
    public int Gravar(string Funcao, char Operacao, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia, int? idLog)
    {
        try
        {
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, Funcao, Operacao.ToString(), _Antes, _Depois, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, idLog);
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
    /// Gravar
    /// </summary>
    public int Gravar(string Funcao, char Operacao, string Valor_anterior, string Valor_atual, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia)
    {
        try
        {
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, Funcao, Operacao.ToString(), Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, null);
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
    /// Gravar
    /// </summary>
    public int Gravar(string Funcao, char Operacao, string Valor_anterior, string Valor_atual, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia, int? idLog)
    {
        try
        {
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, Funcao, Operacao.ToString(), Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, idLog);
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
    /// Gravação de log para operações específicas. (ex: Gravação do código Genérico no cliente, Gravação de Preço do comboio)
    /// </summary>
    /// <param name="Sistema">codigo do sistema para identificar origem da operação</param>
    /// <param name="Usuario">nome do usuário que executou a operação</param>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="origem">tipos pré-definidos para discriminar a origem do LOG</param>
    /// <param name="codigo1">código da entidade/cliente</param>
    /// <param name="codigo2">código da cidade/empresa</param>
    /// <param name="codigo3">equipamento</param>
    /// <param name="codigo4">tanque</param>
    /// <param name="codigo5">chave diferenciadora de valores_anterior/valores_atual</param>
    public int Gravar(int Sistema, string Usuario, string Funcao, char Operacao, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia)
    {
        try
        {
            // The caller supplies the system and user, so this overload does not depend on
            // BaseUtility or Membership for them.
            return Gravar(Sistema, Usuario, Funcao, Operacao.ToString(), _Antes, _Depois, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia);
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
    /// Gravação de log para operações específicas. (ex: Gravação do código Genérico no cliente, Gravação de Preço do comboio)
    /// </summary>
    /// <param name="Sistema">codigo do sistema para identificar origem da operação</param>
    /// <param name="Usuario">nome do usuário que executou a operação</param>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="origem">tipos pré-definidos para discriminar a origem do LOG</param>
    /// <param name="codigo1">código da entidade/cliente</param>
    /// <param name="codigo2">código da cidade/empresa</param>
    /// <param name="codigo3">equipamento</param>
    /// <param name="codigo4">tanque</param>
    /// <param name="codigo5">chave diferenciadora de valores_anterior/valores_atual</param>
    /// <param name="idLog">id de log</param>
    public int Gravar(int Sistema, string Usuario, string Funcao, char Operacao, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia, int? idLog)
    {
        try
        {
            return Gravar(Sistema, Usuario, Funcao, Operacao.ToString(), _Antes, _Depois, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, idLog);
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
    /// Gravação de log para operações específicas. (ex: Gravação do código Genérico no cliente, Gravação de Preço do comboio)
    /// </summary>
    /// <param name="Sistema">codigo do sistema para identificar origem da operação</param>
    /// <param name="Usuario">nome do usuário que executou a operação</param>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="PrepararAntesDepois">só prepara os parâmetros _Antes e _Depois se este parâmetro estiver true</param>
    /// <param name="origem">tipos pré-definidos para discriminar a origem do LOG</param>
    /// <param name="codigo1">código da entidade/cliente</param>
    /// <param name="codigo2">código da cidade/empresa</param>
    /// <param name="codigo3">equipamento</param>
    /// <param name="codigo4">tanque</param>
    /// <param name="codigo5">chave diferenciadora de valores_anterior/valores_atual</param>
    public int Gravar(int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, bool PrepararAntesDepois, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia)
    {
        try
        {
            // When true, the two values go through the line comparison first, and the highlighted
            // text from _Antes and _Depois is what gets stored. Both values must be non-null here,
            // because ToString is called on them.
            if (PrepararAntesDepois)
            {
                PrepararLogComString(Valor_anterior.ToString(), Valor_atual.ToString());
                // _Antes and _Depois are also left set on the instance, so a later Gravar that
                // reads them reuses this result.
                Valor_anterior = _Antes.ToString();
                Valor_atual = _Depois.ToString();
            }

            return Gravar(Sistema, Usuario, Funcao, Operacao.ToString(), Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia);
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
    /// Gravação de log para operações específicas. (ex: Gravação do código Genérico no cliente, Gravação de Preço do comboio)
    /// </summary>
    /// <param name="Sistema">codigo do sistema para identificar origem da operação</param>
    /// <param name="Usuario">nome do usuário que executou a operação</param>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteração= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="PrepararAntesDepois">só prepara os parâmetros _Antes e _Depois se este parâmetro estiver true</param>
    /// <param name="origem">tipos pré-definidos para discriminar a origem do LOG</param>
    /// <param name="codigo1">código da entidade/cliente</param>
    /// <param name="codigo2">código da cidade/empresa</param>
    /// <param name="codigo3">equipamento</param>
    /// <param name="codigo4">tanque</param>
    /// <param name="codigo5">chave diferenciadora de valores_anterior/valores_atual</param>
    public int Gravar(int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, bool PrepararAntesDepois, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia, int? idLog)
    {
        try
        {
            if (PrepararAntesDepois)
            {
                PrepararLogComString(Valor_anterior.ToString(), Valor_atual.ToString());
                Valor_anterior = _Antes.ToString();
                Valor_atual = _Depois.ToString();
            }

            return Gravar(Sistema, Usuario, Funcao, Operacao.ToString(), Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, idLog);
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
    /// Gravar
    /// </summary>
    public int Gravar(int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia)
    {
        try
        {
            return Gravar(Sistema, Usuario, Funcao, Operacao.ToString(), Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, null);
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
    /// Gravar
    /// </summary>
    public int Gravar(int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia, int? idLog)
    {
        try
        {
            return Gravar(Sistema, Usuario, Funcao, Operacao.ToString(), Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia, idLog);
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
    /// Utilizado para iniciar uma transação e inserir na tabela GLB_LOG_AUTENTICACAO. Com valores mínimos e retornar id referente na coluna LOG_ID
    /// </summary>
    public int GerarIdLog()
    {
        try
        {
            // This writes a placeholder entry: Funcao " ", Operacao ' ', before " " and after
            // null, with every code left empty. The id comes back through the output parameter,
            // because idLog is null. Later Gravar calls can pass that id to attach to this entry.
            return Gravar(BaseUtility.GetCodigoSistema(), System.Web.Security.Membership.GetUser().UserName, " ", ' ', (object)" ", (object)null, 0, null, null, null, null, null, null, null, null, null, null);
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
    /// Utilizado para iniciar uma transação e inserir na tabela GLB_LOG_AUTENTICACAO. Com valores mínimos e retornar id referente na coluna LOG_ID
    /// </summary>
    /// <param name="Sistema"> (int) - codigo do sistema para identificar origem da operação.</param>
    public int GerarIdLog(int Sistema)
    {
        try
        {
            // Same placeholder as GerarIdLog(), but for the given system code. The user is still
            // read from Membership.
            return Gravar(Sistema, System.Web.Security.Membership.GetUser().UserName, " ", ' ', (object)" ", (object)null, 0, null, null, null, null, null, null, null, null, null, null);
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
    /// Utilizado para iniciar uma transação e inserir na tabela GLB_LOG_AUTENTICACAO. Com valores mínimos e retornar id referente na coluna LOG_ID
    /// </summary>
    /// <param name="Sistema"> (int) - codigo do sistema para identificar origem da operação.</param>
    /// <param name="Usuario">(string) - espera receber o ( USER NAME ) do usuário.</param>
    public int GerarIdLog(int Sistema, string Usuario)
    {
        try
        {
            // Same placeholder entry. Neither Membership nor BaseUtility is read here, so it does
            // not depend on the web request.
            return Gravar(Sistema, Usuario, " ", ' ', (object)" ", (object)null, 0, null, null, null, null, null, null, null, null, null, null);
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
    /// Gravação de log para operações específicas. (ex: Gravação do código Genérico no cliente, Gravação de Preço do comboio)
    /// </summary>
    /// <param name="Sistema">codigo do sistema para identificar origem da operação</param>
    /// <param name="Usuario">nome do usuário que executou a operação</param>
    /// <param name="Funcao">Em TELMERIX, corresponde ao nome do form</param>
    /// <param name="Operacao">Inclusão= 'I'; Exclusão= 'E', Alteracao= 'A', Logon= 'N', LogOff= 'S'</param>
    /// <param name="origem">tipos pré-definidos para discriminar a origem do LOG</param>
    /// <param name="codigo1">código da entidade/cliente</param>
    /// <param name="codigo2">código da cidade/empresa</param>
    /// <param name="codigo3">equipamento</param>
    /// <param name="codigo4">tanque</param>
    /// <param name="codigo5">chave diferenciadora de valores_anterior/valores_atual</param>
    public int Gravar(int Sistema, string Usuario, string Funcao, string Operacao, object Valor_anterior, object Valor_atual, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia, int? idLog = null)
    {
        // Both values null or empty means nothing to record: it returns 0 without opening a
        // connection. Callers treat 0 as "not written". GerarIdLog passes " " as the before value
        // so that this check does not skip it.
        if ((Valor_anterior == null || Valor_anterior.ToString() == string.Empty) && (Valor_atual == null || Valor_atual.ToString() == string.Empty))
            return 0;

        // Each write opens its own DAL object on this instance's connection string. No transaction
        // is shared with the caller's work.
        csDALTelmerix objDal = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand objCommand = objDal.Cria_Comando("GLB_LOG_OPERACAO");
        objCommand.CommandType = CommandType.StoredProcedure;
        DbParameter[] Vetor_Parametros = new DbParameter[19];
        Vetor_Parametros[0] = objDal.Cria_Parametro("@P_SISTEMA");
        Vetor_Parametros[1] = objDal.Cria_Parametro("@P_USUARIO");
        Vetor_Parametros[2] = objDal.Cria_Parametro("@P_FUNCAO");
        Vetor_Parametros[3] = objDal.Cria_Parametro("@P_OPERACAO");
        Vetor_Parametros[4] = objDal.Cria_Parametro("@P_VALOR_ANTERIOR");
        Vetor_Parametros[5] = objDal.Cria_Parametro("@P_VALOR_ATUAL");
        Vetor_Parametros[6] = objDal.Cria_Parametro("@P_HOST");
        Vetor_Parametros[7] = objDal.Cria_Parametro("@P_CODIGO1");
        Vetor_Parametros[8] = objDal.Cria_Parametro("@P_CODIGO2");
        Vetor_Parametros[9] = objDal.Cria_Parametro("@P_CODIGO3");
        Vetor_Parametros[10] = objDal.Cria_Parametro("@P_CODIGO4");
        Vetor_Parametros[11] = objDal.Cria_Parametro("@P_CODIGO5");
        Vetor_Parametros[12] = objDal.Cria_Parametro("@P_CODIGO6");
        Vetor_Parametros[13] = objDal.Cria_Parametro("@P_ORIGEM");
        Vetor_Parametros[14] = objDal.Cria_Parametro("@P_DT_INI");
        Vetor_Parametros[15] = objDal.Cria_Parametro("@P_DT_FIN");
        Vetor_Parametros[16] = objDal.Cria_Parametro("@P_OCORRENCIA");
        Vetor_Parametros[17] = objDal.Cria_Parametro("@P_QS");
        Vetor_Parametros[18] = objDal.Cria_Parametro("@p_ID");
        // Both host slots default to empty strings. host[0] goes to @P_HOST and host[1] to @P_QS.
        string[] host = new string[2] { string.Empty, string.Empty };
        // Only foreground instances look up the host. Instances built with an explicit connection
        // string send empty host values.
        if (!_SegPlano)
            host = BaseUtility.Recupera_Host();
        Vetor_Parametros[0].Value = (object)Sistema;
        Vetor_Parametros[1].Value = (object)Usuario;
        Vetor_Parametros[2].Value = (object)Funcao;
        Vetor_Parametros[3].Value = (object)Operacao;
        // A null before or after value leaves the parameter Value unassigned rather than set to
        // null.
        if (Valor_anterior != null)
            Vetor_Parametros[4].Value = Valor_anterior;
        if (Valor_atual != null)
            Vetor_Parametros[5].Value = Valor_atual;
        Vetor_Parametros[6].Value = (object)host[0];
        if (codigo1.HasValue)
            Vetor_Parametros[7].Value = (object)codigo1;
        if (codigo2.HasValue)
            Vetor_Parametros[8].Value = (object)codigo2;
        // Only string.Empty leaves a code unset. A null code is assigned as a null Value.
        if (codigo3 != string.Empty)
            Vetor_Parametros[9].Value = (object)codigo3;
        if (codigo4 != string.Empty)
            Vetor_Parametros[10].Value = (object)codigo4;
        if (codigo5 != string.Empty)
            Vetor_Parametros[11].Value = (object)codigo5;
        if (codigo6 != string.Empty)
            Vetor_Parametros[12].Value = (object)codigo6;
        // origem is always sent; 0 is the value the simple overloads use.
        Vetor_Parametros[13].Value = (object)origem;
        if (data_ini.HasValue)
            Vetor_Parametros[14].Value = (object)data_ini;
        if (data_fin.HasValue)
            Vetor_Parametros[15].Value = (object)data_fin;
        if (ocorrencia != string.Empty)
            Vetor_Parametros[16].Value = (object)ocorrencia;
        Vetor_Parametros[17].Value = (object)host[1];
        // A positive idLog is sent as an input value, so the procedure gets an existing entry id.
        // Null, zero or a negative id turns @p_ID into an Int32 output parameter instead, and the
        // procedure supplies the new id.
        if (idLog.HasValue && idLog > 0)
        {
            Vetor_Parametros[18].Value = (object)idLog;
        }
        else
        {
            Vetor_Parametros[18].DbType = System.Data.DbType.Int32;
            Vetor_Parametros[18].Direction = System.Data.ParameterDirection.Output;
        }
        objCommand.Parameters.AddRange((Array)Vetor_Parametros);
        try
        {
            objDal.ExecuteNonQuery(ref objCommand);
            // This reads @p_ID after the call. In the output case it is the id the procedure
            // generated. In the input case it is the idLog passed in, so callers get back the same
            // number they sent, e.g. 57 in gives 57 out.
            int idLog_I = Convert.ToInt32(Vetor_Parametros[18].Value);
            return idLog_I;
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
            objCommand = null;
            objDal = null;
        }
    }

    /// <summary>
    /// Prepara formatação do LOG, comparando os valores do DATATABLE, todos considerados new, caso a chamada seja antes de Ok()
    /// e old, se depois de Ok(), montando os conteúdos _Antes e _Depois
    /// * set não mais necessario *
    ///         Gerenciador.Add NOT Ok().         ->.. _old -> Preenchido    - '_new' -> Empty
    ///         Traz registro no Gerenciador.     ->.. _old -> Preenchido    - '_new' -> Preenchido
    ///         Edita registro e chama Ok().      ->.. _old -> Preenchido    - '_new' -> Preenchidos
    ///         Traz registro e chama Remove().   ->.. _old -> Preenchido    - '_new' -> Empty
    /// </summary>
    /// <param name="table">DataTable preenchido pelo método windows do datanavigator Ok()(depois efetuada a operação)
    ///                 ou PreparaLog() antes da operação, mas os valores presentes já são os novos
    /// </param>
    public void PrepararLog(DataTable table)
    {
        // Both fields are cleared first, so an empty or null table never leaves values from an
        // earlier call. Gravar(Funcao, Operacao) then returns 0.
        _Antes = null;
        _Depois = null;

        if (table == null || table.Rows.Count == 0)
            return;

        int comp = 0;
        string t = string.Empty;
        DataRow old = null;
        DataRow New = null;
        System.Text.StringBuilder _antes = new System.Text.StringBuilder();
        System.Text.StringBuilder _depois = new System.Text.StringBuilder();
        string aspasPadrao = "<b>{0}</b>: {1}";
        string aspasComp = "<b class='alt'>{0}</b>: {1}";

        try
        {
            // Row 0 is taken as the old state and row 1, when present, as the new one. Any further
            // rows are ignored.
            if (table.Rows.Count > 0)
                old = table.Rows[0];
            if (table.Rows.Count > 1)
                New = table.Rows[1];

            foreach (DataColumn c in old.Table.Columns)
            {
                t = string.Empty;
                // Columns of type byte[] are shown as "<objeto>" instead of their contents. This
                // holds in both before and after, so they never show as changed.
                if (c.DataType.ToString() == "System.Byte[]")
                    t = "<objeto>";
                else
                    t = string.Empty;

                // With a single row comp stays 0. Nothing is marked 'alt', and _Depois ends up
                // null, so only the before text is stored.
                if (New == null)
                    comp = 0;
                else
                    comp = old[c.ColumnName].ToString().Replace("\r\n", "\n").CompareTo(New[c.ColumnName].ToString().Replace("\r\n", "\n"));

                // A changed column gets the 'alt' class on its name in both before and after, so
                // the two texts line up field by field. Each field ends with "<br>".
                _antes.AppendFormat(comp != 0 ? aspasComp : aspasPadrao, c.ColumnName, t == string.Empty ? old[c.ColumnName].ToString() : t);
                _antes.AppendFormat("<br>");

                if (New != null)
                {
                    _depois.AppendFormat(comp != 0 ? aspasComp : aspasPadrao, c.ColumnName, t == string.Empty ? New[c.ColumnName].ToString() : t);
                    _depois.AppendFormat("<br>");
                }
            }

            if (_antes.ToString() != string.Empty)
                _Antes = _antes.ToString();
            if (_depois.ToString() != string.Empty)
                _Depois = _depois.ToString();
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
            _antes = null;
            _depois = null;
            old = null;
            New = null;
            // The table passed in is always disposed, even when formatting throws. Callers must
            // not use it after this call.
            if (table != null)
                table.Dispose();
        }
    }

    /// <summary>
    /// Seleciona log a partir do id ou código. Utilizado para selecionar o log do objetivo
    /// </summary>
    /// <param name="id">Seleciona com base no id do Log</param>
    public DataTable Listar(int id)
    {
        try
        {
            // Only the id filter is set. The system falls back to the current one, and every flag
            // is false.
            return Listar(string.Empty, null, string.Empty, null, null, string.Empty, id, null, null, string.Empty, string.Empty, null, false, null, null, false, false, false, null, string.Empty);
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
    /// Listar
    /// </summary>
    public DataTable Listar(string Usuario, int? Sistema, string Funcao, DateTime? DataIni, DateTime? DataFin, string Operacao,
                    int? origem, int? codigo1, string codigo3, string codigo4, bool log, DateTime? HoraIni, DateTime? HoraFin,
                    bool criterio1, bool criterio3, bool criterio5)
    {
        try
        {
            // In this overload the codigo4 argument fills the codigo5 filter, and id and codigo6
            // are sent as null.
            return Listar(Usuario, Sistema, Funcao, DataIni, DataFin, Operacao, null, origem, codigo1, codigo3, codigo4,
                null, log, HoraIni, HoraFin, criterio1, criterio3, criterio5, null, string.Empty);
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
    /// Listar
    /// </summary>
    public DataTable Listar(string Usuario, int? Sistema, string Funcao, DateTime? DataIni, DateTime? DataFin, string Operacao,
                    int? origem, int? codigo1, string codigo3, string codigo4, bool log, DateTime? HoraIni, DateTime? HoraFin,
                    bool criterio1, bool criterio3, bool criterio5, string SelecaoAdicional)
    {
        try
        {
            return Listar(Usuario, Sistema, Funcao, DataIni, DataFin, Operacao, null, origem, codigo1, codigo3, codigo4,
                null, log, HoraIni, HoraFin, criterio1, criterio3, criterio5, null, SelecaoAdicional);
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
    /// Listar
    /// </summary>
    public DataTable Listar(string Usuario, int? Sistema, string Funcao, DateTime? DataIni, DateTime? DataFin, string Operacao,
                    int? id, int? origem, int? codigo1, string codigo3, string codigo5, bool log, DateTime? HoraIni, DateTime? HoraFin,
                    bool criterio1, bool criterio3, bool criterio5, string SelecaoAdicional)
    {
        // The codigo5 argument fills @p_CODIGO5, and codigo6 is null.
        return Listar(Usuario, Sistema, Funcao, DataIni, DataFin, Operacao,
                    id, origem, codigo1, codigo3, codigo5, null, log, HoraIni, HoraFin,
                    criterio1, criterio3, criterio5, null, SelecaoAdicional);
    }

    /// <summary>
    /// Listar
    /// </summary>
    public DataTable Listar(string Usuario, int? Sistema, string Funcao, DateTime? DataIni, DateTime? DataFin, string Operacao,
                    int? id, int? origem, int? codigo1, string codigo3, string codigo5, string codigo6, bool log, DateTime? HoraIni, DateTime? HoraFin,
                    bool criterio1, bool criterio3, bool criterio5, bool? criterio6, string SelecaoAdicional)
    {


        // With no system given, the current system code is used, so a search never covers all
        // systems.
        if (!Sistema.HasValue)
            Sistema = BaseUtility.GetCodigoSistema();

        DataTable table = new DataTable();
        csDALTelmerix objDal = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand objCommand = objDal.Cria_Comando("GLB_LOG_LISTA");
        objCommand.CommandType = CommandType.StoredProcedure;
        DbParameter[] Vetor_Parametros = new DbParameter[20];
        Vetor_Parametros[0] = objDal.Cria_Parametro("@p_USUARIO");
        Vetor_Parametros[1] = objDal.Cria_Parametro("@p_SISTEMA");
        Vetor_Parametros[2] = objDal.Cria_Parametro("@p_FUNCAO");
        Vetor_Parametros[3] = objDal.Cria_Parametro("@p_DATAINI");
        Vetor_Parametros[4] = objDal.Cria_Parametro("@p_DATAFIN");
        Vetor_Parametros[5] = objDal.Cria_Parametro("@p_OPERACAO");
        Vetor_Parametros[6] = objDal.Cria_Parametro("@p_ID");
        Vetor_Parametros[7] = objDal.Cria_Parametro("@p_CODIGO1");
        Vetor_Parametros[8] = objDal.Cria_Parametro("@p_CODIGO3");
        Vetor_Parametros[9] = objDal.Cria_Parametro("@p_CODIGO5");
        Vetor_Parametros[10] = objDal.Cria_Parametro("@p_CODIGO6");
        Vetor_Parametros[11] = objDal.Cria_Parametro("@p_ORIGEM");
        Vetor_Parametros[12] = objDal.Cria_Parametro("@p_LOG");
        Vetor_Parametros[13] = objDal.Cria_Parametro("@p_HORAINI");
        Vetor_Parametros[14] = objDal.Cria_Parametro("@p_HORAFIN");
        Vetor_Parametros[15] = objDal.Cria_Parametro("@p_CRITERIO1");
        Vetor_Parametros[16] = objDal.Cria_Parametro("@p_CRITERIO3");
        Vetor_Parametros[17] = objDal.Cria_Parametro("@p_CRITERIO5");
        Vetor_Parametros[18] = objDal.Cria_Parametro("@p_CRITERIO6");
        Vetor_Parametros[19] = objDal.Cria_Parametro("@p_ADICIONAIS");

        // The text filters are left unset when empty. Dates, hours, id and criterio6 are assigned
        // even when null.
        if (Usuario != string.Empty)
            Vetor_Parametros[0].Value = (object)Usuario;
        Vetor_Parametros[1].Value = (object)Sistema;
        if (Funcao != string.Empty)
            Vetor_Parametros[2].Value = (object)Funcao;
        Vetor_Parametros[3].Value = (object)DataIni;
        Vetor_Parametros[4].Value = (object)DataFin;
        if (Operacao != string.Empty)
            Vetor_Parametros[5].Value = (object)Operacao;
        Vetor_Parametros[6].Value = (object)id;
        if (codigo1.HasValue)
            Vetor_Parametros[7].Value = (object)codigo1;
        if (codigo3 != string.Empty)
            Vetor_Parametros[8].Value = (object)codigo3;
        if (codigo5 != string.Empty)
            Vetor_Parametros[9].Value = (object)codigo5;
        // codigo6 is checked against null, not empty, so an empty string is sent as a filter
        // value.
        if (codigo6 != null)
            Vetor_Parametros[10].Value = (object)codigo6;
        if (origem.HasValue)
            Vetor_Parametros[11].Value = (object)origem;
        Vetor_Parametros[12].Value = (object)log;
        Vetor_Parametros[13].Value = (object)HoraIni;
        Vetor_Parametros[14].Value = (object)HoraFin;
        Vetor_Parametros[15].Value = (object)criterio1;
        Vetor_Parametros[16].Value = (object)criterio3;
        Vetor_Parametros[17].Value = (object)criterio5;
        Vetor_Parametros[18].Value = (object)criterio6;
        Vetor_Parametros[19].Value = (object)(string)(SelecaoAdicional);

        objCommand.Parameters.AddRange((Array)Vetor_Parametros);
        try
        {
            // The DAL fills the table passed in by reference, and that table is returned.
            objDal.ExecuteQuery(ref objCommand, ref table);
            return table;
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
            // The command is disposed and the connection closed even when the query fails. The
            // returned table is already filled, so it stays usable.
            objCommand.Dispose();
            objDal.FechaConexao();
            Vetor_Parametros = null;
            objCommand = null;
            objDal = null;
        }
    }

    /// <summary>
    /// Prepara formatação do LOG, comparando os valores da string pAntes e pDepois (quase um diff), montando os conteúdos _Antes e _Depois
    /// </summary>
    /// <param name="pAntes">texto escrito antes</param>
    /// <param name="pDepois">texto com modificação</param>
    private void PrepararLogComString(string pAntes, string pDepois)
    {
        _Antes = null;
        _Depois = null;

        // If either side is null, empty or whitespace, both strings are stored as given, with no
        // line comparison or highlighting.
        if (string.IsNullOrWhiteSpace(pAntes) || string.IsNullOrWhiteSpace(pDepois))
        {
            _Antes = pAntes;
            _Depois = pDepois;
            return;
        }

        int comp = 0;
        string t = string.Empty;
        string t2 = string.Empty;
        System.Text.StringBuilder _antes = null;
        System.Text.StringBuilder _depois = null;
        System.IO.StringReader reader = null;
        System.IO.StringReader reader2 = null;

        try
        {
            _antes = new System.Text.StringBuilder();
            _depois = new System.Text.StringBuilder();
            reader = new System.IO.StringReader(pAntes);
            reader2 = new System.IO.StringReader(pDepois);

            // Both texts are read one line at a time, side by side, until both run out. When one
            // text is longer, the shorter side reads null, comp is 0, and the remaining lines are
            // appended unmarked.
            while (true)
            {
                t = reader.ReadLine();
                t2 = reader2.ReadLine();

                if (t == null && t2 == null)
                    break;
                // Blank lines on either side count as unchanged. Only two non-blank lines are
                // compared, ordinally by culture via CompareTo.
                if (!string.IsNullOrWhiteSpace(t) && !string.IsNullOrWhiteSpace(t2))
                    comp = t.CompareTo(t2);
                else
                    comp = 0;

                if (comp != 0)
                {
                    // The tag test looks only at the before line. If it holds <b> or <strong>, the
                    // class is added inside the existing tag on both sides. Otherwise each whole
                    // line is wrapped in a span with class 'alt'.
                    if (t.Contains("<b>") || t.Contains("<strong>"))
                    {
                        _antes.AppendLine(t.Replace("<b>", "<b class='alt'>").Replace("<strong>", "<strong class='alt'>"));
                        _depois.AppendLine(t2.Replace("<b>", "<b class='alt'>").Replace("<strong>", "<strong class='alt'>"));
                    }
                    else
                    {
                        _antes.AppendLine("<span class='alt'>" + t + "</span>");
                        _depois.AppendLine("<span class='alt'>" + t2 + "</span>");
                    }
                }
                else
                {
                    _antes.AppendLine(t);
                    _depois.AppendLine(t2);
                }
            }

            if (_antes.ToString() != string.Empty)
                _Antes = _antes.ToString();
            if (_depois.ToString() != string.Empty)
                _Depois = _depois.ToString();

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
            _antes = null;
            _depois = null;
            if (reader != null)
            {
                reader.Close();
                reader.Dispose();
            }
            if (reader2 != null)
            {
                reader2.Close();
                reader2.Dispose();
            }
        }
    }
}
