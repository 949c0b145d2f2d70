/*
 * Runs stored procedures for economic indexes: the list methods fill and return a DataTable, and
 * the write methods run a non-query. Each method builds a command, creates its parameters through
 * the DAL, marks them nullable, sets their values in creation order and then executes. The two
 * Operacao methods take a one-character operation code. The Incluir, Alterar and Exclui wrappers
 * fix that code at 'I', 'U' or 'D' and forward their arguments. Before each write, a ParamLog
 * array is assigned to the same dal instance that then runs ExecuteNonQuery.
 */
#region Imports
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using System.Data.SqlClient;
using SyvaVia;

#endregion

/// <summary>
/// Data access for economic indexes: a header per index and dated values under it. Every method
/// builds its own csDALTelmerix, so no connection state is shared between calls.
/// </summary>
public class IndicesEconomicos
{

    /// <summary>
    /// Holds no fields and the constructor does nothing, so one instance can serve any number of
    /// calls.
    /// </summary>
    public IndicesEconomicos()
    { }

    /// <summary>
    /// Retorna todos os inidices economicos
    /// </summary>

    public DataTable ListarTodosIndicesEconomicos()
    {
        // Passes null for all three filters, so neither a code range nor a description narrows the
        // listing.
        try
        {
            return ListarIndicesEconomicos(null, null, null);
        }
        catch (GoException ex)
        {
            // Each catch throws a new exception of the same type built from the message alone, so
            // callers get the type and text but not the original stack trace or inner exception.
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            // Any other exception type is flattened to a plain Exception in this method and in
            // ListarIndicesEconomicos.
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Retorna os inidices economicos de acordo com parâmetros de busca.
    /// </summary>

    public DataTable ListarIndicesEconomicos(int? Codigo_Ini, int? Codigo_Fin, string Descricao)
    {
        // Created empty and passed by ref so ExecuteQuery can fill it; the same instance is
        // returned.
        DataTable dtResultado = new DataTable();
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

        DbCommand Comando = dal.Cria_Comando("CNDSP_INDICES_ECONOMICOS_LISTA");
        Comando.CommandType = CommandType.StoredProcedure;

        // The array length must match the three parameters created below, because AddRange adds
        // every slot in this order.
        DbParameter[] parametros = new DbParameter[3];

        parametros[0] = dal.Cria_Parametro("@p_CODIGO_INI");
        parametros[1] = dal.Cria_Parametro("@p_CODIGO_FIN");
        parametros[2] = dal.Cria_Parametro("@p_DESCRICAO");

        // Every filter may be null, so each slot is marked nullable before a value is set.
        parametros[0].IsNullable = true;
        parametros[1].IsNullable = true;
        parametros[2].IsNullable = true;

        // A null int? or string argument is stored as a null reference, not DBNull.Value.
        parametros[0].Value = Codigo_Ini;
        parametros[1].Value = Codigo_Fin;
        parametros[2].Value = Descricao;

        Comando.Parameters.AddRange(parametros);

        try
        {
            dal.ExecuteQuery(ref Comando, ref dtResultado);
            return dtResultado;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }


    // Retorna Header
    public DataTable ListaIndiceEconomico_Header(int? Codigo_ini, int? Codigo_fin, string Descricao, decimal? Valor)
    {
        DataTable dt = new DataTable();
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

        DbCommand Comando = dal.Cria_Comando("CNDSP_INDICES_ECONOM_HEADER_LISTA");
        Comando.CommandType = CommandType.StoredProcedure;

        // There are four slots: a code range, a description, and Valor, a decimal?, placed in the
        // @p_TP_VALOR slot.
        DbParameter[] parametros = new DbParameter[4];

        parametros[0] = dal.Cria_Parametro("@p_CODIGO_INICIAL");
        parametros[1] = dal.Cria_Parametro("@p_CODIGO_FINAL");
        parametros[2] = dal.Cria_Parametro("@p_DESCRICAO");
        parametros[3] = dal.Cria_Parametro("@p_TP_VALOR");

        // Marks every slot nullable in a loop, with the same effect as the per-line form in
        // ListarIndicesEconomicos.
        for (int i = 0; i < parametros.Length; i++)
        {
            parametros[i].IsNullable = true;
        }

        parametros[0].Value = Codigo_ini;
        parametros[1].Value = Codigo_fin;
        parametros[2].Value = Descricao;
        parametros[3].Value = Valor;

        Comando.Parameters.AddRange(parametros);

        try
        {
            dal.ExecuteQuery(ref Comando, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            // Unlike ListarIndicesEconomicos, any other exception here is rethrown as
            // GoExceptionOperacional rather than Exception.
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    // Inserir / Alterar / Deletar
    public void OperacaoIndiceEconomico_Header(char Tp, int Codigo, string Descricao, char? Tp_Valor, char? Conv_Moeda, int? Deflacao, bool? Tjrj)
    {

        // Tp selects the operation, and the wrappers below send 'I', 'U' or 'D'. For 'D', every
        // field except Codigo arrives as null.
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

        DbCommand Comando = dal.Cria_Comando("CNDSP_INDICES_ECONOM_HEADER_OPERACAO");
        Comando.CommandType = CommandType.StoredProcedure;

        // There are seven slots in creation order. Tp_Valor and Conv_Moeda are char? and Tjrj is
        // bool?, so each is boxed or left null.
        DbParameter[] parametros = new DbParameter[7];

        parametros[0] = dal.Cria_Parametro("@p_tp");
        parametros[1] = dal.Cria_Parametro("@p_CODIGO");
        parametros[2] = dal.Cria_Parametro("@p_DESCRICAO ");
        parametros[3] = dal.Cria_Parametro("@p_TP_VALOR");
        parametros[4] = dal.Cria_Parametro("@p_CONV_MOEDA");
        parametros[5] = dal.Cria_Parametro("@p_DEFLACAO");
        parametros[6] = dal.Cria_Parametro("@p_TJRJ");

        for (int i = 0; i < parametros.Length; i++)
        {
            parametros[i].IsNullable = true;
        }

        parametros[0].Value = Tp;
        parametros[1].Value = Codigo;
        parametros[2].Value = Descricao;
        parametros[3].Value = Tp_Valor;
        parametros[4].Value = Conv_Moeda;
        parametros[5].Value = Deflacao;
        parametros[6].Value = Tjrj;

        Comando.Parameters.AddRange(parametros);

        try
        {
            var cat = string.Empty;
            // System code 85 gives the CND category and 90 the IMV one. Any other code leaves cat
            // as string.Empty. GetCodigoSistema is called once per branch.
            if (BaseUtility.GetCodigoSistema() == 85)
            {
                cat = "CND@IndiceEconomico";
            }
            else if (BaseUtility.GetCodigoSistema() == 90)
            {
                cat = "IMV@IndiceEconomico";
            }

            // The log descriptor is set on this dal instance before ExecuteNonQuery, so that call
            // sees it. It carries the operation code Tp together with the category chosen above.
            dal.ParamLog = new ParamLog[]
            {
                new ParamLog("ATBIND",
                    "codigo = {0}",
                    "*",
                    cat,
                    Tp,
                    "1",
                    "1")
            };
            // No result is read; a write counts as done when no exception is thrown.
            dal.ExecuteNonQuery(ref Comando);
            return;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        finally
        {
            // Clears the local references on both the success and failure paths. Nothing is
            // disposed here.
            parametros = null;
            dal = null;
            Comando = null;
        }
    }

    /// <summary>
    /// Inserts a header by calling OperacaoIndiceEconomico_Header with 'I'. Tp_Valor and Conv_Moeda
    /// are non-nullable here, although the operation accepts null.
    /// </summary>
    public void IncluirIndiceEconomico_Header(int Codigo, string Descricao, char Tp_Valor, char Conv_Moeda, int? Deflacao, bool? Tjrj)
    {
        try
        {
            OperacaoIndiceEconomico_Header('I', Codigo, Descricao, Tp_Valor, Conv_Moeda, Deflacao, Tjrj);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    /// <summary>
    /// Same arguments as the insert wrapper but with 'U'.
    /// </summary>
    public void AlterarIndiceEconomico_Header(int Codigo, string Descricao, char Tp_Valor, char Conv_Moeda, int? Deflacao, bool? Tjrj)
    {
        try
        {
            OperacaoIndiceEconomico_Header('U', Codigo, Descricao, Tp_Valor, Conv_Moeda, Deflacao, Tjrj);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }

    }

    /// <summary>
    /// Sends 'D' with Codigo and null for every other field.
    /// </summary>
    public void ExcluiIndiceEconomico_Header(int Codigo)
    {
        try
        {
            OperacaoIndiceEconomico_Header('D', Codigo, null, null, null, null, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }

    }


    // Detalhes

    // Retorna detalhes
    public DataTable ListaIndiceEconomico_Detalhes(int? Codigo, int? Dfrecnum)
    {

        // Either filter may be null. Codigo and Dfrecnum are passed to the listing procedure as
        // given, and the rows come back in a new DataTable.
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();
        DataTable dt = new DataTable();

        DbCommand Comando = dal.Cria_Comando("CNDSP_INDICES_ECONOM_DETALHES_LISTA");
        Comando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[2];

        parametros[0] = dal.Cria_Parametro("@p_CODIGO");
        parametros[1] = dal.Cria_Parametro("@p_DFRECNUM");

        for (int i = 0; i < parametros.Length; i++)
        {
            parametros[i].IsNullable = true;
        }

        parametros[0].Value = Codigo;
        parametros[1].Value = Dfrecnum;

        Comando.Parameters.AddRange(parametros);

        try
        {
            dal.ExecuteQuery(ref Comando, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }

    }

    // Inserir / Alterar / Deletar
    public void OperacaoIndiceEconomico_Detalhes(char Tp, int? Codigo, DateTime? Dt_Vigencia, decimal? Valor, int? Dfrecnum)
    {

        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

        DbCommand Comando = dal.Cria_Comando("CNDSP_INDICES_ECONOM_DETALHES_OPERACAO");
        Comando.CommandType = CommandType.StoredProcedure;

        // Six slots: five inputs plus @p_Id_out, whose direction and DbType are set after the
        // input values.
        DbParameter[] parametros = new DbParameter[6];

        parametros[0] = dal.Cria_Parametro("@p_tp");
        parametros[1] = dal.Cria_Parametro("@p_CODIGO");
        parametros[2] = dal.Cria_Parametro("@p_DT_VIGENCIA ");
        parametros[3] = dal.Cria_Parametro("@p_VALOR");
        parametros[4] = dal.Cria_Parametro("@p_DFRECNUM");
        parametros[5] = dal.Cria_Parametro("@p_Id_out");

        for (int i = 0; i < parametros.Length; i++)
        {
            parametros[i].IsNullable = true;
        }

        parametros[0].Value = Tp;
        parametros[1].Value = Codigo;
        parametros[2].Value = Dt_Vigencia;
        parametros[3].Value = Valor;
        parametros[4].Value = Dfrecnum;
        // Output slot: only direction and Int32 type are set, and no input value is assigned.
        parametros[5].Direction = ParameterDirection.Output;
        parametros[5].DbType = DbType.Int32;

        Comando.Parameters.AddRange(parametros);

        try
        {
            // As with the header, the log descriptor is set on this dal before the call. Here the
            // category is a fixed string and does not depend on the system code.
            dal.ParamLog = new ParamLog[]
            {
                new ParamLog("ATBVRIND",
                    "dfrecnum = {0}",
                    "codigo, Convert(varchar(10),data_vigencia,103) as data_vigencia, valor, dfrecnum",
                    "Índices Econômicos - Valores",
                    Tp,
                    "4",
                    "5")
            };
            dal.ExecuteNonQuery(ref Comando);
            return;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        finally
        {
            parametros = null;
            dal = null;
            Comando = null;
        }
    }

    public void IncluirIndiceEconomico_Detalhes(int Codigo, DateTime? Dt_Vigencia, decimal? Valor, int? Dfrecnum)
    {
        try
        {
            OperacaoIndiceEconomico_Detalhes('I', Codigo, Dt_Vigencia, Valor, null);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    /// <summary>
    /// Calls the operation with 'U' and forwards all four values, including Dfrecnum.
    /// </summary>
    public void AlterarIndiceEconomico_Detalhes(int Codigo, DateTime? Dt_Vigencia, decimal? Valor, int? Dfrecnum)
    {
        try
        {
            OperacaoIndiceEconomico_Detalhes('U', Codigo, Dt_Vigencia, Valor, Dfrecnum);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }

    }

    /// <summary>
    /// Calls the operation with 'D' and sends only Dfrecnum; code, date and value go as null.
    /// </summary>
    public void ExcluiIndiceEconomico_Detalhes(int? Dfrecnum, int? Codigo)
    {
        try
        {
            OperacaoIndiceEconomico_Detalhes('D', null, null, null, Dfrecnum);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }

    }

}
