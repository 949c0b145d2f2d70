/*
 * Wraps stored procedures and ad-hoc SQL queries that list and check condominiums, blocks, units,
 * payment sheets and accounting entries, each scoped to a user name. Each querying method builds a
 * new csDALTelmerix and creates a DbCommand through Cria_Comando. It attaches parameters made by
 * Cria_Parametro and calls the ExecuteQuery overload that matches the type of its result variable
 * (DataTable, DataSet, ArrayList or string). The user name comes from an argument, the _Usuario
 * field or the Membership current user. It is replaced by null or left unset when
 * BaseUtility.GetUsuarioAdministrador returns true. Errors inside the try blocks are rethrown as
 * new exceptions of the same three kinds, carrying only the message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using System.Collections;
using System.Web.Security;
using SyvaVia;


/// <summary>
/// Holds only the optional user name in _Usuario; each query method creates its own csDALTelmerix,
/// DbCommand and parameter array, so none of those objects is reused between calls.
/// </summary>
public class AcessoCondominios
{
    /// <summary>
    /// User name read by ListaCondo, ListarBlocos, ListarUnidade, FichaPagto_ProcessaQuery,
    /// Verifica_Condo and VerificaNrContasPagar. It starts empty. The first of those calls that
    /// finds it null, empty or whitespace stores the Membership current user name here, and later
    /// calls on the same instance reuse that value.
    /// </summary>
    private string _Usuario = string.Empty;

    /// <summary>
    /// Leaves _Usuario empty, so the methods that read it fall back to the Membership current user
    /// on first use.
    /// </summary>
    public AcessoCondominios()
    { }

    /// <summary>
    /// Fixes the user for the _Usuario-based methods; a null, empty or whitespace value acts like
    /// the parameterless constructor because those methods test it with IsNullOrWhiteSpace.
    /// </summary>
    public AcessoCondominios(string usuario)
    {
        _Usuario = usuario;
    }

    /// <summary>
    /// Lists for the Membership current user with no other filters, passing down the overload chain
    /// to the five-argument version; it needs an authenticated Membership user because UserName is
    /// read from the returned object.
    /// </summary>
    public DataTable ListaCondominios()
    {
        return ListaCondominios(Membership.GetUser().UserName);
    }
    /// <summary>
    /// Passes a null Ativa and an empty Nome; the five-argument overload sends these on unchanged,
    /// so any filtering on them is left to the stored procedure.
    /// </summary>
    public DataTable ListaCondominios(string usuario)
    {
        return ListaCondominios(usuario, null, "");
    }

    /// <summary>
    /// Lista de condominios de acordo com o usuario e os filtros passados
    /// </summary>
    /// <param name="usuario"></param>
    /// <param name="Ativa"></param>
    /// <param name="Nome"></param>
    /// <returns>DataTable (codigo, nome)</returns>
    public DataTable ListaCondominios(string usuario, bool? Ativa, string Nome)
    {
        return ListaCondominios(usuario, Ativa, Nome, null, null);
    }
    /// <summary>
    /// Runs CNDSP_CONDOMINIOSACESSADOS_LISTA with five positional parameters and returns the table
    /// it fills. The other DataTable-returning ListaCondominios overloads all funnel into this one,
    /// so a change to its user handling affects every one of them.
    /// </summary>
    public DataTable ListaCondominios(string usuario, bool? Ativa, string Nome, int? cta_vinc, int? cod_plano)
    {
        // A null, empty or whitespace-only usuario is replaced by the Membership current user
        // before the administrator check, so that check always receives a name.
        if (usuario == null || usuario.Trim() == "")
            usuario = Membership.GetUser().UserName;

        // When GetUsuarioAdministrador(usuario, 85) returns true, @p_USERNAME is sent as null
        // instead of the name; the same test with 85 reappears in the _Usuario-based methods
        // below.
        if (BaseUtility.GetUsuarioAdministrador(usuario, 85))
            usuario = null;

        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CONDOMINIOSACESSADOS_LISTA");
        dbComando.CommandType = CommandType.StoredProcedure;
        DataTable resultado = new DataTable();

        // Array positions tie each argument to its parameter name. Nullable arguments box to null
        // when they have no value: Ativa = null gives a null parms[1].Value, while Ativa = false
        // sends false.
        DbParameter[] parms = new DbParameter[5];
        parms[0] = objQuery.Cria_Parametro("@p_USERNAME");
        parms[1] = objQuery.Cria_Parametro("@p_ATIVA");
        parms[2] = objQuery.Cria_Parametro("@p_NOME");
        parms[3] = objQuery.Cria_Parametro("@p_CONTA_VINC");
        parms[4] = objQuery.Cria_Parametro("@p_plano_Contas");

        parms[0].Value = usuario;
        parms[1].Value = Ativa;
        parms[2].Value = Nome;
        parms[3].Value = cta_vinc;
        parms[4].Value = cod_plano;


        dbComando.Parameters.AddRange(parms);
        // Each catch builds a new exception of the same kind from the message alone, so callers
        // can still tell GoException and GoExceptionOperacional apart; the generic Exception
        // handler must come after the more specific ones.
        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref resultado);
            return resultado;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message.ToString());
        }
        finally
        {
            // The return statement has already evaluated the returned reference, so clearing these
            // locals does not change what the caller receives.
            dbComando = null;
            objQuery = null;
            resultado = null;
        }
    }

    /// <summary>
    /// Runs CNDSP_CONDOMINIOSNAOACESSADOS_Lista for one user and returns its table. Unlike
    /// ListaCondominios, it has no Membership fallback and no administrator check; the name is
    /// passed through as given.
    /// </summary>
    public DataTable CondominiosNaoAcessado(string usuario)
    {
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CONDOMINIOSNAOACESSADOS_Lista");
        dbComando.CommandType = CommandType.StoredProcedure;
        DataTable resultado = new DataTable();

        DbParameter[] parms = new DbParameter[1];
        parms[0] = objQuery.Cria_Parametro("@p_USERNAME");
        // With IsNullable set, an empty usuario leaves Value unassigned instead of sending an
        // empty string. A null usuario is not equal to "", so it is assigned as null.
        parms[0].IsNullable = true;
        if (usuario != "")
            parms[0].Value = usuario;

        dbComando.Parameters.AddRange(parms);
        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref resultado);
            return resultado;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message.ToString());
        }
        finally
        {
            dbComando = null;
            objQuery = null;
            resultado = null;
        }
    }

    public DataTable UsuariosCondominios(string stipo, string usuario, int Cod)
    {
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CondominioAcessado_Operacao");
        dbComando.CommandType = CommandType.StoredProcedure;
        DataTable resultado = new DataTable();

        DbParameter[] parms = new DbParameter[3];
        parms[0] = objQuery.Cria_Parametro("@p_TP");
        parms[1] = objQuery.Cria_Parametro("@p_USERNAME");
        parms[2] = objQuery.Cria_Parametro("@p_CONDOMINIO");

        parms[0].Value = stipo;
        parms[1].IsNullable = true;
        parms[2].IsNullable = true;
        // An empty usuario and a Cod of 0 both mean not given, and their parameters are left
        // without a Value. For example, UsuariosCondominios(t, "", 0) gives a value only to @p_TP,
        // while Cod = 12 sends 12.
        if (usuario != "")
            parms[1].Value = usuario;
        if (Cod != 0)
            parms[2].Value = Cod;

        dbComando.Parameters.AddRange(parms);
        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref resultado);
            return resultado;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message.ToString());
        }
        finally
        {
            dbComando = null;
            parms = null;
            objQuery = null;
            resultado = null;
        }
    }

    /// <summary>
    /// Asks CNDSP_CONDOMINIOSACESSADOS_BOOL about one user and the pair CondominioIni,
    /// CondominioFin through the string overload of ExecuteQuery, then turns the returned text into
    /// a bool.
    /// </summary>
    public bool GetUsuarioProcessaCondominios(string Usuario, int CondominioIni, int CondominioFin)
    {

        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CONDOMINIOSACESSADOS_BOOL");
        dbComando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parms = new DbParameter[3];

        parms[0] = objQuery.Cria_Parametro("@p_USERNAME");
        // An empty Usuario leaves @p_USERNAME without a value, as in the other methods here; this
        // method has no Membership fallback.
        parms[0].IsNullable = true;
        if (Usuario != "")
            parms[0].Value = Usuario;

        parms[1] = objQuery.Cria_Parametro("@p_CONDO_INI");
        parms[1].Value = CondominioIni;

        parms[2] = objQuery.Cria_Parametro("@p_CONDO_FIN");
        parms[2].Value = CondominioFin;

        dbComando.Parameters.AddRange(parms);
        try
        {
            // Pre-set to "0", which maps to false below.
            String result = "0";
            objQuery.ExecuteQuery(ref dbComando, ref result);

            // The comparison is exact text, so only "1" yields true; "0", "True", " 1" or an empty
            // string all give false.
            return (result == "1" ? true : false);

        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message.ToString());
        }
        finally
        {
            dbComando = null;
            objQuery = null;
        }
    }

    /// <summary>
    /// Lista de condominios do usuario passado, com os códigos filtrados de acordo com as partes do IN
    /// </summary>
    /// <param name="Usuario"></param>
    /// <param name="CondominioIni"></param>
    /// <param name="CondominioFin"></param>
    public ArrayList ListaCondominios(string Usuario, int? CondominioIni, int? CondominioFin)
    {
        // Returns codes as an ArrayList filled by the ArrayList overload of ExecuteQuery from
        // CNDSP_CONDOMINIOSACESSADOSCOD_LISTA. The nullable bounds box to null when absent, so
        // CondominioIni = null sends null while 0 sends 0.
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CONDOMINIOSACESSADOSCOD_LISTA");
        dbComando.CommandType = CommandType.StoredProcedure;
        ArrayList resultado = new ArrayList();

        DbParameter[] parms = new DbParameter[3];
        parms[0] = objQuery.Cria_Parametro("@p_USERNAME");
        parms[0].IsNullable = true;
        if (Usuario != "")
            parms[0].Value = Usuario;

        parms[1] = objQuery.Cria_Parametro("@p_CONDO_INI");
        parms[1].Value = CondominioIni;

        parms[2] = objQuery.Cria_Parametro("@p_CONDO_FIN");
        parms[2].Value = CondominioFin;

        dbComando.Parameters.AddRange(parms);
        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref resultado);
            return resultado;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message.ToString());
        }
        finally
        {
            dbComando = null;
            objQuery = null;
            resultado = null;
        }
    }
    /// <summary>
    /// Uses the same empty-string user handling, but calls
    /// CNDSP_CONDOMINIOSACESSADOS_PARAMSISTEMA_LISTA. Both condominium codes are plain ints, so
    /// they are always sent; a 0 goes through as 0 despite IsNullable.
    /// </summary>
    public System.Data.DataTable ListaCondominiosParamSistema(string usuario, int condominioInicial, int condominioFinal)
    {
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CONDOMINIOSACESSADOS_PARAMSISTEMA_LISTA");
        dbComando.CommandType = CommandType.StoredProcedure;
        System.Data.DataTable resultado = new System.Data.DataTable();

        DbParameter[] parms = new DbParameter[3];
        parms[0] = objQuery.Cria_Parametro("@p_USERNAME");
        parms[1] = objQuery.Cria_Parametro("@p_CondominioInicial");
        parms[2] = objQuery.Cria_Parametro("@p_CondominioFinal");

        parms[0].IsNullable = true;
        parms[1].IsNullable = true;
        parms[2].IsNullable = true;

        if (usuario != "")
            parms[0].Value = usuario;

        parms[1].Value = condominioInicial;
        parms[2].Value = condominioFinal;

        dbComando.Parameters.AddRange(parms);
        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref resultado);
            return resultado;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message.ToString());
        }
        finally
        {
            dbComando = null;
            objQuery = null;
            resultado = null;
        }
    }

    /// <summary>
    /// Monta lista liveKey de condominios do Usuario
    /// </summary>
    /// <param name="nome">Nome Parcial do Condominio</param>
    /// <param name="somente_ativos">Somente ativos</param>
    /// <param name="endereco">Endereco</param>
    /// <param name="sindico">Nome Parcial do Sindico</param>
    /// <param name="tipo_gestao">Tipo Gestao: 1-Proprio, 2-Contabilidade</param>
    /// <param name="plano_contas">plano de contas referencia do sindico</param>
    /// <returns></returns>
    public DataTable ListarCondominiosLK(string nome, bool somente_ativos, string endereco, string sindico, int tipo_gestao, int? plano_contas, int? tipo_inscricao, bool? somente_iz)
    {
        // Builds the lookup list from CNDSP_CONDOMINIOS_LK with nine parameters in fixed order.
        // Unlike the _Usuario-based methods, the user here is always the Membership current user,
        // read twice, and the administrator test uses the overload without the 85 argument.
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CONDOMINIOS_LK");
        dbComando.CommandType = CommandType.StoredProcedure;
        DataTable tableResult = new DataTable();

        DbParameter[] parms = new DbParameter[9];
        parms[0] = objQuery.Cria_Parametro("@p_Nome");
        parms[1] = objQuery.Cria_Parametro("@p_Somente_Ativos");
        parms[2] = objQuery.Cria_Parametro("@p_Endereco");
        parms[3] = objQuery.Cria_Parametro("@p_Sindico");
        parms[4] = objQuery.Cria_Parametro("@p_Tipo_Gestao");
        parms[5] = objQuery.Cria_Parametro("@p_Plano_Contas");
        parms[6] = objQuery.Cria_Parametro("@p_UserName");
        parms[7] = objQuery.Cria_Parametro("@p_Tipo_Inscricao");
        parms[8] = objQuery.Cria_Parametro("@p_Somente_Iz");

        // Marks all nine parameters nullable, so plano_contas, tipo_inscricao and somente_iz can
        // go through as null and @p_UserName can stay unset.
        for (int i = 0; i < parms.Length; i++) parms[i].IsNullable = true;

        parms[0].Value = nome;
        parms[1].Value = somente_ativos;
        parms[2].Value = endereco;
        parms[3].Value = sindico;
        parms[4].Value = tipo_gestao;
        parms[5].Value = plano_contas;

        // For administrators @p_UserName keeps no value, and for others it gets the name.
        // somente_ativos is a plain bool and is always sent, as true or false.
        if (!BaseUtility.GetUsuarioAdministrador(Membership.GetUser().UserName)) parms[6].Value = Membership.GetUser().UserName;

        parms[7].Value = tipo_inscricao;
        parms[8].Value = somente_iz;

        dbComando.Parameters.AddRange(parms);

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref tableResult);
            return tableResult;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message.ToString());
        }
        finally
        {
            dbComando = null;
            objQuery = null;
            tableResult = null;
        }

    }

    /// <summary>
    /// Runs CNDSP_CONDOMINIOS_LISTA for the codes CondoIni and CondoFin, passing the user only when
    /// the 85 administrator test returns false.
    /// </summary>
    public DataTable ListaCondo(int CondoIni, int CondoFin)
    {
        DataTable tableResult = new DataTable();
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_CONDOMINIOS_LISTA");
        dbComando.CommandType = CommandType.StoredProcedure;
        DbParameter[] parms = new DbParameter[3];
        parms[0] = objQuery.Cria_Parametro("@p_CONDO_INI");
        parms[1] = objQuery.Cria_Parametro("@p_CONDO_FIN");
        parms[2] = objQuery.Cria_Parametro("@p_UserName");

        parms[0].Value = CondoIni;
        parms[1].Value = CondoFin;

        // Lazily fills _Usuario. The value stays in the field, so later calls on this instance
        // skip the Membership lookup.
        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = Membership.GetUser().UserName;

        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
            parms[2].Value = _Usuario;

        dbComando.Parameters.AddRange(parms);

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref tableResult);
            return tableResult;
        }
        catch (GoException ex)
        { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex)
        { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex)
        { throw new System.Exception(ex.Message); }
        finally
        {
            parms = null;
            objQuery = null;
            if (dbComando != null)
                dbComando.Dispose();
            if (tableResult != null)
                tableResult.Dispose();
        }

    }
    /// <summary>
    /// Selects blocks of one condominium through CNDSP_BLOCO_SEL. Bloco and Nome are passed as
    /// given, so null strings go through as null values and the procedure decides how to filter on
    /// them.
    /// </summary>
    public DataTable ListarBlocos(int Condominio, string Bloco, string Nome)
    {
        System.Data.DataTable resultado = new DataTable();
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_BLOCO_SEL");
        dbComando.CommandType = CommandType.StoredProcedure;
        DbParameter[] parms = new DbParameter[4];
        parms[0] = objQuery.Cria_Parametro("@p_condominio");
        parms[1] = objQuery.Cria_Parametro("@p_bloco");
        parms[2] = objQuery.Cria_Parametro("@p_nome");
        parms[3] = objQuery.Cria_Parametro("@p_usuario");

        parms[0].IsNullable = true;
        parms[1].IsNullable = true;
        parms[2].IsNullable = true;
        parms[3].IsNullable = true;

        parms[0].Value = Condominio;
        parms[1].Value = Bloco;
        parms[2].Value = Nome;

        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = Membership.GetUser().UserName;

        // Same administrator rule as ListaCondo: @p_usuario is filled only when the 85 test
        // returns false.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
            parms[3].Value = _Usuario;

        dbComando.Parameters.AddRange(parms);

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref resultado);
            return resultado;
        }
        catch (GoException ex)
        { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex)
        { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex)
        { throw new System.Exception(ex.Message); }
        finally
        {
            parms = null;
            objQuery = null;
            if (resultado != null)
                resultado.Dispose();
            if (dbComando != null)
                dbComando.Dispose();
        }
    }

    /// <summary>
    /// Selects units through CNDSP_UNIDADE_SEL with the same pattern as ListarBlocos plus a Unidade
    /// filter; the loop bound 5 must match the array length if parameters are added.
    /// </summary>
    public DataTable ListarUnidade(int Condominio, string Bloco, string Unidade, string Nome)
    {
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.DataTable resultado = new DataTable();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_UNIDADE_SEL");
        dbComando.CommandType = CommandType.StoredProcedure;
        DbParameter[] parms = new DbParameter[5];
        parms[0] = objQuery.Cria_Parametro("@p_condominio");
        parms[1] = objQuery.Cria_Parametro("@p_bloco");
        parms[2] = objQuery.Cria_Parametro("@p_unidade");
        parms[3] = objQuery.Cria_Parametro("@p_nome");
        parms[4] = objQuery.Cria_Parametro("@p_usuario");

        for (int i = 0; i < 5; i++)
            parms[i].IsNullable = true;

        parms[0].Value = Condominio;
        parms[1].Value = Bloco;
        parms[2].Value = Unidade;
        parms[3].Value = Nome;

        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = Membership.GetUser().UserName;

        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
            parms[4].Value = _Usuario;

        dbComando.Parameters.AddRange(parms);
        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref resultado);
            return resultado;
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
            throw new System.Exception(ex.Message);
        }
    }

    /// <summary>
    /// Fetches payment-sheet data from CNDSP_FICHAS_PAGAMENTOS into a DataSet, using the
    /// ExecuteQuery overload that also takes the table name "table". Of the nine parameters, only
    /// the bank account, the user and the complement user receive values. The other six are marked
    /// nullable and left unassigned.
    /// </summary>
    public DataSet FichaPagto_ProcessaQuery(int ContaBancaria)
    {
        DataSet tableResult = new DataSet();
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando("CNDSP_FICHAS_PAGAMENTOS");
        dbComando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parms = new DbParameter[9];
        parms[0] = objQuery.Cria_Parametro("@p_DataEmissao");
        parms[1] = objQuery.Cria_Parametro("@p_CopiaInicial");
        parms[2] = objQuery.Cria_Parametro("@p_CopiaFinal");
        parms[3] = objQuery.Cria_Parametro("@p_CodigoContaBancaria");
        parms[4] = objQuery.Cria_Parametro("@p_TipoContaBancaria");
        parms[5] = objQuery.Cria_Parametro("@p_Vias");
        parms[6] = objQuery.Cria_Parametro("@p_Lancamentos");
        parms[7] = objQuery.Cria_Parametro("@p_UserName");
        parms[8] = objQuery.Cria_Parametro("@p_UserName_Complementos");

        for (int i = 0; i < parms.Length; i++)
            parms[i].IsNullable = true;

        parms[3].Value = ContaBancaria;

        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = Membership.GetUser().UserName;

        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
            parms[7].Value = _Usuario;

        // @p_UserName_Complementos always gets the resolved _Usuario, even for administrators,
        // while @p_UserName above stays empty for them, so the two parameters can differ.
        parms[8].Value = _Usuario;

        dbComando.Parameters.AddRange(parms);

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref tableResult, "table");
            return tableResult;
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
            throw new System.Exception(ex.Message);
        }
        finally
        {
            parms = null;
            objQuery = null;
            if (tableResult != null)
                tableResult.Dispose();
            if (dbComando != null)
                dbComando.Dispose();
        }
    }

    /// <summary>
    /// Returns the bool read from the scalar SQL function CNDSF_VERIFICA_ACESSO_CONDOMINIO for this
    /// condominium and user, run as a text SELECT rather than a stored procedure.
    /// </summary>
    public bool Verifica_Condo(int condominio)
    {
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        string tableResult = string.Empty;
        System.Data.Common.DbCommand dbComando = null;

        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = Membership.GetUser().UserName;

        // Non-administrators get the user as a parameter. Administrators get a literal null in the
        // third argument, so no parameter is attached in that branch. The code is an int, so 42
        // produces "(42, 0, @p_UserName)".
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
        {
            dbComando = objQuery.Cria_Comando("select dbo.CNDSF_VERIFICA_ACESSO_CONDOMINIO(" + condominio.ToString() + ", 0, @p_UserName)");
            DbParameter parmUsuario = objQuery.Cria_Parametro("@p_UserName");
            parmUsuario.Value = _Usuario;
            dbComando.Parameters.Add(parmUsuario);
        }
        else
            dbComando = objQuery.Cria_Comando("select dbo.CNDSF_VERIFICA_ACESSO_CONDOMINIO(" + condominio.ToString() + ", 0, null)");

        dbComando.CommandType = CommandType.Text;

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref tableResult);

            // A null or empty result gives false; otherwise the text must be one that
            // Convert.ToBoolean accepts, such as "True" or "false".
            return (!String.IsNullOrEmpty(tableResult) ? Convert.ToBoolean(tableResult) : false);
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
            throw new System.Exception(ex.Message);
        }
        finally
        {
            objQuery = null;
            if (dbComando != null)
                dbComando.Dispose();
        }
    }

    /// <summary>
    /// Looks up the first condominium whose cgc column starts with the digits of Inscricao and
    /// returns its codigo and nome as a two-item list, or null when no row matches.
    /// </summary>
    public List<string> Pesquisa_Condominio(long Inscricao)
    {
        DataTable tableResult = new DataTable();
        string sQuery = string.Empty;

        // Prefix match: Inscricao 1234 produces where cgc like '1234%'. Leading zeros are lost
        // when the long is converted to text, so 0123 searches for '123%'.
        sQuery = "Select codigo,nome From cndcondo (NoLock) where cgc like '" + Inscricao.ToString() + "%'";

        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando(sQuery);
        dbComando.CommandType = CommandType.Text;

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref tableResult);

            // Only the first row is used when several match, and the query has no ORDER BY, so the
            // row order is whatever the server returns.
            if ((tableResult != null) && (tableResult.Rows.Count > 0))
            { return new List<string>() { tableResult.Rows[0][0].ToString(), tableResult.Rows[0][1].ToString() }; }
            else
                return null;
        }
        catch (GoException ex)
        { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex)
        { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex)
        { throw new System.Exception(ex.Message); }
        finally
        {
            objQuery = null;
            if (dbComando != null)
                dbComando.Dispose();
        }
    }

    /// <summary>
    /// Returns the nome of the condominium with the given codigo through the string overload of
    /// ExecuteQuery; the local starts as an empty string before the call.
    /// </summary>
    public string Pesquisa_Condo(int codigo)
    {
        string tableResult = string.Empty;
        string sQuery = string.Empty;

        sQuery = "Select nome From cndcondo (NoLock) where codigo = " + codigo.ToString();

        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando(sQuery);
        dbComando.CommandType = CommandType.Text;

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref tableResult);

            return tableResult;
        }
        catch (GoException ex)
        { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex)
        { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex)
        { throw new System.Exception(ex.Message); }
        finally
        {
            objQuery = null;
            if (dbComando != null)
                dbComando.Dispose();
        }
    }
    /// <summary>
    /// Finds the condominium an accounting entry belongs to and returns one row per match with the
    /// columns condominio, nome_condo, qtde_vinculo, fechado, termino_adm and acesso_condo. The
    /// rows come from an ad-hoc T-SQL batch with two parameters.
    /// </summary>
    public DataTable VerificaNrContasPagar(decimal nrolancto, string tipo)
    {
        DALTelmerix.csDALTelmerix objQuery = new DALTelmerix.csDALTelmerix();
        DataTable retorno = new DataTable();
        string sSQL = string.Empty;
        // Stays null for administrators under the 85 test. It later becomes DBNull in @p_UserName
        // and reaches the access function as NULL.
        string sUser = null;

        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = Membership.GetUser().UserName;

        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
            sUser = _Usuario;

        // Copies both parameters into local T-SQL variables once at the top of the batch, so the
        // SELECTs below refer to @NrLancto and @UserName. @NrLancto is declared Int, so the server
        // converts the decimal nrolancto to int.
        sSQL += "Declare @NrLancto Int = @p_NrLancto, @UserName Varchar(256) = @p_UserName ";
        // The comparison is case-sensitive: only "P" takes this branch, and "p", "L", null or
        // anything else uses cndespes below.
        if (tipo == "P")
        {
            // qtde_vinculo counts the glbCatalogo_Lcto rows with tipo_lcto 'P' for the entry
            // number.
            sSQL += "Select c.codigo as condominio, c.nome as nome_condo, (Select COUNT(1) From glbCatalogo_Lcto as l Where l.id_lcto = p.nrolancto and l.tipo_lcto = 'P' ) as qtde_vinculo, ";
            // fechado is 1 when the condominium has a data_saldo and the vencimento is on or
            // before it; otherwise it is 0.
            sSQL += "Case When(c.data_saldo is not null and p.vencimento <= c.data_saldo ) Then 1 Else 0 End as fechado, ";
            // termino_adm is 1 when Dt_Termino_Adm is set and vencimento falls after it.
            sSQL += "Case When(c.Dt_Termino_Adm is not null and p.vencimento > c.Dt_Termino_Adm) Then 1 Else 0 End as termino_adm, ";
            sSQL += "(Select dbo.CNDSF_VERIFICA_ACESSO_CONDOMINIO(c.codigo, 0, @UserName)) as acesso_condo ";
            sSQL += "From cndpagar as p ";
            sSQL += "Inner Join cndcondo as c on c.codigo = p.condominio ";
            sSQL += "Where p.nrolancto = @NrLancto ";
            // UNION merges the same projection from cndpagar and cndlanch on nrolancto and drops
            // duplicate rows, so an entry found in both with identical values appears once.
            sSQL += "Union ";
            sSQL += "Select c.codigo as condominio, c.nome as nome_condo, (Select COUNT(1) From glbCatalogo_Lcto as l Where l.id_lcto = p.nrolancto and l.tipo_lcto = 'P' ) as qtde_vinculo,   ";
            sSQL += "Case When(c.data_saldo is not null and p.vencimento <= c.data_saldo ) Then 1 Else 0 End as fechado, ";
            sSQL += "Case When(c.Dt_Termino_Adm is not null and p.vencimento > c.Dt_Termino_Adm) Then 1 Else 0 End as termino_adm, ";
            sSQL += "(Select dbo.CNDSF_VERIFICA_ACESSO_CONDOMINIO(c.codigo, 0, @UserName)) as acesso_condo ";
            sSQL += "From cndlanch as p ";
            sSQL += "Inner Join cndcondo as c on c.codigo = p.condominio ";
            sSQL += "Where p.nrolancto = @NrLancto ";
        }
        else
        {
            // Here the entry number is matched against cndespes.numero and catalog rows of type
            // 'L', and fechado compares the data column instead of vencimento.
            sSQL += "Select c.codigo as condominio, c.nome as nome_condo, (Select COUNT(1) From glbCatalogo_Lcto as l Where l.id_lcto = p.numero and l.tipo_lcto = 'L' ) as qtde_vinculo, ";
            sSQL += "Case When(c.data_saldo is not null and p.data <= c.data_saldo ) Then 1 Else 0 End as fechado, ";
            // This branch has no end-date test; a constant 0 keeps the same column set as the "P"
            // branch.
            sSQL += "0 as termino_adm, ";
            sSQL += "(Select dbo.CNDSF_VERIFICA_ACESSO_CONDOMINIO(c.codigo, 0, @UserName)) as acesso_condo ";
            sSQL += "From cndespes as p ";
            sSQL += "Inner Join cndcondo as c on c.codigo = p.condominio ";
            sSQL += "Where p.numero = @NrLancto ";
        }

        System.Data.Common.DbCommand dbComando = objQuery.Cria_Comando(sSQL);
        dbComando.CommandType = CommandType.Text;

        DbParameter[] parms = new DbParameter[2];
        parms[0] = objQuery.Cria_Parametro("@p_NrLancto");
        parms[1] = objQuery.Cria_Parametro("@p_UserName");
        parms[0].Value = nrolancto;
        parms[1].IsNullable = true;
        // The object cast is needed because ?? has no common type for string and DBNull; a null
        // sUser becomes DBNull.Value.
        parms[1].Value = (object)sUser ?? DBNull.Value;
        dbComando.Parameters.AddRange(parms);

        try
        {
            objQuery.ExecuteQuery(ref dbComando, ref retorno);

            return retorno;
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
            throw new System.Exception(ex.Message);
        }
        finally
        {
            objQuery = null;
            dbComando = null;
            if (retorno != null)
                retorno.Dispose();
        }
    }
}
