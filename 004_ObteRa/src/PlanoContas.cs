/*
 * Runs the stored procedures and two inline SQL queries behind account plans and their accounts,
 * plus one list procedure in PlanoContasImoveis, and returns DataTable or DataSet results or runs
 * writes. Each method that touches the database builds a DbCommand through a new csDALTelmerix,
 * fills a positional DbParameter array, and hands it to ExecuteQuery or ExecuteNonQuery. The
 * public insert, update and delete methods forward to two private Operacao methods. Each Operacao
 * method sends a one-letter action code ('I', 'U' or 'D') to one procedure and attaches a ParamLog
 * describing the change. The shorter list overloads fill the omitted filters with null or empty
 * strings and forward to the fullest form.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Data access for account plans and their accounts. Each call opens its own csDALTelmerix and
/// drops it when done, so instances hold no state between calls.
/// </summary>
public class PlanoContas
{
    public PlanoContas()
    {

    }
    
    #region Mét¢dos PLANO
  
    /// <summary>
    /// Lists plans filtered by codigo and nome. Plano_Lista() calls this with null and an empty
    /// string, so neither parameter gets a value.
    /// </summary>
    public DataTable Plano_Lista(int? codigo, string nome)
    {
        DataTable datResultado = new DataTable();

        DALTelmerix.csDALTelmerix pDAL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = pDAL.Cria_Comando("GERSP_PLANO_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParam = new DbParameter[2];

        arrParam[0] = pDAL.Cria_Parametro("@p_CODIGO");
        arrParam[1] = pDAL.Cria_Parametro("@p_NOME");

        // Both parameters are flagged nullable because either one may be left without a value.
        for (int i = 0; i < arrParam.Length; i++)
            arrParam[i].IsNullable = true;

        arrParam[0].Value = codigo;

        // Only a non-empty nome is assigned. An empty string leaves Value unset, and a null nome
        // passes the check and assigns null, so in both cases @p_NOME carries no value.
        if (nome != string.Empty)
            arrParam[1].Value = nome;

        cmd.Parameters.AddRange(arrParam);

        // Each catch rethrows a new GoException, GoExceptionOperacional or Exception built from
        // the message alone, so callers get one of those three types without the original stack
        // trace or inner exception. The other methods here repeat the same pattern.
        try
        {
            // ExecuteQuery fills datResultado through the ref argument, and that same table is
            // returned.
            pDAL.ExecuteQuery(ref cmd, ref datResultado);
            return datResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            pDAL = null;
        }
    }

    public DataTable Plano_Lista()
    {
        try
        {
            return this.Plano_Lista(null, string.Empty);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Shared writer for plans. Tipo chooses the action inside GERSP_PLANO_OPERACAO, and the same
    /// character goes into the log entry. padrao is null when called from Plano_Alterar and
    /// Plano_Excluir.
    /// </summary>
    private void Plano_Operacao(char Tipo, int codigo, string nome, bool? padrao)
    {
        csDALTelmerix pDAL = new csDALTelmerix();
        DbCommand cmd = pDAL.Cria_Comando("GERSP_PLANO_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParam = new DbParameter[4];

        arrParam[0] = pDAL.Cria_Parametro("@p_TP");
        arrParam[1] = pDAL.Cria_Parametro("@p_CODIGO");
        arrParam[2] = pDAL.Cria_Parametro("@p_NOME");
        arrParam[3] = pDAL.Cria_Parametro("@p_PADRAO");
        // The loop starts at 1, so @p_TP is left out of the nullable set because the action code
        // is always supplied.
        for (int i = 1; i < arrParam.Length; i++)
            arrParam[i].IsNullable = true;

        arrParam[0].Value = Tipo;
        arrParam[1].Value = codigo;

        // Same empty-string rule as in the list methods. Plano_Excluir passes "", so deletes leave
        // @p_NOME without a value.
        if (nome != string.Empty)
            arrParam[2].Value = nome;
        arrParam[3].Value = padrao;

        cmd.Parameters.AddRange(arrParam);
        try
        {
            // Describes the change for the DAL's log: table ger_Plano, a key filter with one
            // placeholder, all columns (*), a caption and the action code. It has to be assigned
            // before ExecuteNonQuery runs.
            pDAL.ParamLog = new ParamLog[]{
                new ParamLog("ger_Plano", "codigo = {0}", "*", "Cadastro de Plano", Tipo, "1", "1")
            };
            pDAL.ExecuteNonQuery(ref cmd);
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            pDAL = null;
        }
    }

    /// <summary>
    /// Insert is the only plan action that sends a real padrao flag.
    /// </summary>
    public void Plano_Inserir(int codigo, string nome, bool padrao)
    {

        try
        {
            this.Plano_Operacao('I', codigo, nome, padrao);
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Update sends codigo and nome, with padrao as null.
    /// </summary>
    public void Plano_Alterar(int codigo, string nome)
    {

        try
        {
            this.Plano_Operacao('U', codigo, nome, null);
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    public void Plano_Excluir(int codigo)
    {

        try
        {
            this.Plano_Operacao('D', codigo, "", null);
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    #endregion

    #region Mét¢dos PLANO DE CONTAS

    /// <summary>
    /// Six-filter form that forwards with grupo as null.
    /// </summary>
    public DataTable PlanoContas_Lista(int? plano, int? cod_reduzido, string conta, string titulo, string natureza, bool? movimento)
    {
        try
        {
            return this.PlanoContas_Lista(plano, cod_reduzido, conta, titulo, natureza, movimento, null);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    public DataTable PlanoContas_Lista(int? plano, int? cod_reduzido, string conta, string titulo, string natureza, bool? movimento, int? grupo)
    {
        DataTable datResultado = new DataTable();

        DALTelmerix.csDALTelmerix pDAL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = pDAL.Cria_Comando("GERSP_PLANO_DE_CONTAS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParam = new DbParameter[8];

        arrParam[0] = pDAL.Cria_Parametro("@p_PLANO");
        arrParam[1] = pDAL.Cria_Parametro("@p_COD_REDUZIDO");
        arrParam[2] = pDAL.Cria_Parametro("@p_CONTA");
        arrParam[3] = pDAL.Cria_Parametro("@p_TITULO");
        arrParam[4] = pDAL.Cria_Parametro("@p_NATUREZA");
        arrParam[5] = pDAL.Cria_Parametro("@p_MOVIMENTO");
        arrParam[6] = pDAL.Cria_Parametro("@p_TRAZ_LOGO");
        arrParam[7] = pDAL.Cria_Parametro("@p_GRUPO");

        for (int i = 0; i < arrParam.Length; i++)
            arrParam[i].IsNullable = true;

        arrParam[0].Value = plano;
        arrParam[1].Value = cod_reduzido;

        // Null strings are not equal to string.Empty, so they pass these checks and assign null,
        // which gives the same no-value result as "".
        if (conta != string.Empty)
            arrParam[2].Value = conta;
        if (titulo != string.Empty)
            arrParam[3].Value = titulo;
        if (natureza != string.Empty)
            arrParam[4].Value = natureza;
        arrParam[5].Value = movimento;
        arrParam[7].Value = grupo;

        cmd.Parameters.AddRange(arrParam);

        try
        {
            pDAL.ExecuteQuery(ref cmd, ref datResultado);
            return datResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            pDAL = null;
        }
    }

    public DataSet PlanoContasLogo_Lista(int? plano, string _StringConexao)
    {
        DataSet datResultado    = new DataSet();
        string strStringConexao = string.Empty;

        // Only an exact empty string falls back to BaseUtility.Retorna_StringConexao(). A null
        // argument is not equal to string.Empty and goes to the constructor as is.
        if (_StringConexao == string.Empty)
            strStringConexao = BaseUtility.Retorna_StringConexao();
        else
            strStringConexao = _StringConexao;

        // Built with an explicit connection string and the System.Data.SqlClient provider name,
        // instead of the parameterless constructor the other methods use.
        DALTelmerix.csDALTelmerix pDAL = new DALTelmerix.csDALTelmerix(strStringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = pDAL.Cria_Comando("GERSP_PLANO_DE_CONTAS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParam = new DbParameter[8];

        arrParam[0] = pDAL.Cria_Parametro("@p_PLANO");
        arrParam[1] = pDAL.Cria_Parametro("@p_COD_REDUZIDO");
        arrParam[2] = pDAL.Cria_Parametro("@p_CONTA");
        arrParam[3] = pDAL.Cria_Parametro("@p_TITULO");
        arrParam[4] = pDAL.Cria_Parametro("@p_NATUREZA");
        arrParam[5] = pDAL.Cria_Parametro("@p_MOVIMENTO");
        arrParam[6] = pDAL.Cria_Parametro("@p_TRAZ_LOGO");
        arrParam[7] = pDAL.Cria_Parametro("@p_GRUPO");

        for (int i = 0; i < arrParam.Length; i++)
            arrParam[i].IsNullable = true;

        arrParam[0].Value = plano;
        arrParam[6].Value = true;

        cmd.Parameters.AddRange(arrParam);

        try
        {
            pDAL.ExecuteQuery(ref cmd, ref datResultado, "Tables");
            return datResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            // The return statement has already produced the DataSet reference, so clearing these
            // locals does not change what the caller receives.
            datResultado = null;
            pDAL = null;
            cmd = null;
        }
    }

    public DataTable PlanoContas_Lista(int plano)
    {
        try
        {
            return this.PlanoContas_Lista(plano, null, "", "", "", null, null);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Looks up one account by cod_reduzido. A null plano leaves that filter empty, so the match
    /// can span plans.
    /// </summary>
    public DataTable PlanoContas_Lista(int? plano, int Cod_Reduzido)
    {
        try
        {
            return this.PlanoContas_Lista(plano, Cod_Reduzido, "", "", "", null, null);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Counts the accounts matching plano and cod_reduzido through an inner join to ger_Plano. An
    /// account whose plano has no ger_Plano row therefore counts as missing. Any count above zero
    /// returns true.
    /// </summary>
    public Boolean VerificaContaExiste(int plano, int codReduzido)
    {

        DALTelmerix.csDALTelmerix pDAL = new DALTelmerix.csDALTelmerix();
        string strResultado = "";

        string strSQL = string.Empty;

        strSQL = "Select COUNT(1) ";
        strSQL += "From ger_PlanoContas as pc ";
        strSQL += "Inner   Join ger_Plano as P on P.codigo = PC.plano ";
        strSQL += "Where   pc.plano = @p_PLANO ";
        strSQL += "and     PC.cod_reduzido = @p_COD_REDUZIDO";

        // Cria_Comando receives raw SQL here. CommandType.Text makes it run as a query rather than
        // as a procedure name.
        DbCommand cmd = pDAL.Cria_Comando(strSQL);
        cmd.CommandType = CommandType.Text;

        // These parameters are not flagged nullable, since both always receive int values.
        DbParameter[] arrParam = new DbParameter[2];

        arrParam[0] = pDAL.Cria_Parametro("@p_PLANO");
        arrParam[1] = pDAL.Cria_Parametro("@p_COD_REDUZIDO");

        arrParam[0].Value = plano;
        arrParam[1].Value = codReduzido;

        cmd.Parameters.AddRange(arrParam);

        try
        {
            // The string overload of ExecuteQuery fills strResultado with the result as text.
            // Convert.ToInt32 parses it, and non-numeric text throws FormatException, which ends
            // in the generic catch.
            pDAL.ExecuteQuery(ref cmd, ref strResultado);
            if (Convert.ToInt32(strResultado) == 0)
                return false;
            return true;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }

    }

    /// <summary>
    /// Reads the movimento column of one account and turns it into a bool.
    /// </summary>
    public Boolean VerificaContaMovimetacao(int plano, int codReduzido)
    {

        DALTelmerix.csDALTelmerix pDAL = new DALTelmerix.csDALTelmerix();
        string strResultado    = "";
        string strSQL          = string.Empty;

        strSQL = "Select movimento ";
        strSQL += "From ger_PlanoContas ";
        strSQL += "Where   plano = @p_PLANO ";
        strSQL += "and     cod_reduzido = @p_COD_REDUZIDO";

        DbCommand cmd = pDAL.Cria_Comando(strSQL);
        cmd.CommandType = CommandType.Text;

        DbParameter[] arrParam = new DbParameter[2];

        arrParam[0] = pDAL.Cria_Parametro("@p_PLANO");
        arrParam[1] = pDAL.Cria_Parametro("@p_COD_REDUZIDO");

        arrParam[0].Value = plano;
        arrParam[1].Value = codReduzido;

        cmd.Parameters.AddRange(arrParam);

        try
        {
            pDAL.ExecuteQuery(ref cmd, ref strResultado);
            // Convert.ToBoolean(string) accepts only True or False text, in any case and with
            // surrounding whitespace. Text such as "1", "0" or "" throws FormatException, which
            // the last catch rethrows as a plain Exception. A null string gives false.
            return Convert.ToBoolean(strResultado);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    private void PlanoContas_Operacao(char Tipo, int? plano, int? cod_reduzido, string conta, string titulo, string natureza, bool? movimento, string conta_mae, string classificacao, string conta_referencial,
                                      string conta_exportacao,string centro_custo_externo)
    {
        csDALTelmerix pDAL = new csDALTelmerix();
        DbCommand cmd = pDAL.Cria_Comando("GERSP_PLANO_DE_CONTAS_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParam = new DbParameter[13];

        arrParam[0] = pDAL.Cria_Parametro("@p_TP");
        arrParam[1] = pDAL.Cria_Parametro("@p_PLANO");
        arrParam[2] = pDAL.Cria_Parametro("@p_COD_REDUZIDO");
        arrParam[3] = pDAL.Cria_Parametro("@p_CONTA");
        arrParam[4] = pDAL.Cria_Parametro("@p_TITULO");
        arrParam[5] = pDAL.Cria_Parametro("@p_NATUREZA");
        arrParam[6] = pDAL.Cria_Parametro("@p_MOVIMENTO");
        arrParam[7] = pDAL.Cria_Parametro("@p_CONTA_MAE");
        arrParam[8] = pDAL.Cria_Parametro("@p_CLASSIFICACACO");
        arrParam[9] = pDAL.Cria_Parametro("@p_CONTA_REFERENCIA");
        // conta_exportacao is sent as @p_CONTA_AUXILIADORA. The log column list reads it back as
        // "conta_auxiliadora as conta_exportacao".
        arrParam[10] = pDAL.Cria_Parametro("@p_CONTA_AUXILIADORA");
        arrParam[11] = pDAL.Cria_Parametro("@p_CENTRO_CUSTO_EXTERNO");
        arrParam[12] = pDAL.Cria_Parametro("@p_COD_REDUZIDO_OUT");

        // The loop starts at 1, so every parameter except the always-set @p_TP is nullable,
        // including the output one.
        for (int i = 1; i < arrParam.Length; i++)
            arrParam[i].IsNullable = true;

        arrParam[0].Value = Tipo;
        arrParam[1].Value = plano;
        arrParam[2].Value = cod_reduzido;

        if (conta != string.Empty)
            arrParam[3].Value = conta;
        if (titulo != string.Empty)
            arrParam[4].Value = titulo;
        if (natureza != string.Empty)
            arrParam[5].Value = natureza;

        arrParam[6].Value = movimento;

        if (conta_mae!= string.Empty)
            arrParam[7].Value = conta_mae;

        if (classificacao != string.Empty)
            arrParam[8].Value = classificacao;
        if (conta_referencial != string.Empty)
            arrParam[9].Value = conta_referencial;

        // These two are assigned without the empty-string check, so "" is sent as an empty string
        // instead of leaving the parameter unset.
        arrParam[10].Value = conta_exportacao;
        arrParam[11].Value = centro_custo_externo;

        // Output direction with an explicit Int32 type, because no input value is set for the
        // procedure to infer a type from.
        arrParam[12].Direction = ParameterDirection.Output;
        arrParam[12].DbType = DbType.Int32;

        cmd.Parameters.AddRange(arrParam);
        // This call sits outside the try, so an exception from it reaches the caller without the
        // rewrapping below.
        int iCodSistema = BaseUtility.GetCodigoSistema();
        try
        {
            // The key string differs only for inserts, where 2 becomes 12. In arrParam, index 1 is
            // @p_PLANO, 2 is @p_COD_REDUZIDO and 12 is the output @p_COD_REDUZIDO_OUT. These match
            // the two placeholders of the filter.
            string strChaves = (Tipo == 'I' ? "1;12" : "1;2");
            // The caption depends on the system code: 90 gives IMV@PlanoContas, 85 gives
            // CND@PlanoContas, and any other value gives GER@PlanoContas. Tipo and the key string
            // are passed twice.
            pDAL.ParamLog = new ParamLog[]{
                new ParamLog("ger_PlanoContas", "plano = {0} and cod_reduzido = {1}", "plano,conta,titulo,natureza,movimento,cod_reduzido,nivel,cod_reduzido_mae,classificacao,conta_referencial,grupo,conta_auxiliadora as conta_exportacao,centro_custo_externo", (iCodSistema==90?"IMV@PlanoContas":(iCodSistema==85?"CND@PlanoContas":"GER@PlanoContas")), Tipo, strChaves, strChaves)
            };

            pDAL.ExecuteNonQuery(ref cmd);
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            pDAL = null;
        }
    }

    /// <summary>
    /// Forwards every field with 'I'. cod_reduzido may be null on insert, and the log then keys on
    /// the output parameter.
    /// </summary>
    public void PlanoContas_Inserir(int plano, int? cod_reduzido, string conta, string titulo, string natureza, bool? movimento, string conta_mae, string classificacao, string conta_referencial, string conta_exportacao,
                                    string centro_custo_externo)
    {
        try
        {
            this.PlanoContas_Operacao('I', plano, cod_reduzido, conta, titulo, natureza, movimento, conta_mae, classificacao, conta_referencial, conta_exportacao, centro_custo_externo);
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Forwards every field with 'U', so each update sends the full record. Empty text fields leave
    /// their parameters unset, except the last two.
    /// </summary>
    public void PlanoContas_Alterar(int plano, int? cod_reduzido, string conta, string titulo, string natureza, bool? movimento, string conta_mae, string classificacao, string conta_referencial, string conta_exportacao,
                                    string centro_custo_externo)
    {
        try
        {
            this.PlanoContas_Operacao('U', plano, cod_reduzido, conta, titulo, natureza, movimento, conta_mae, classificacao, conta_referencial, conta_exportacao, centro_custo_externo);
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Delete passes only plano and cod_reduzido with meaningful values.
    /// </summary>
    public void PlanoContas_Excluir(int plano, int cod_reduzido)
    {
        try
        {
            this.PlanoContas_Operacao('D', plano, cod_reduzido, "", "", "", null, "", "", "", "", "");
            return;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }
    #endregion
}
/// <summary>
/// Reads the list behind IMVSP_PLANO_CONTAS_IMOVEIS_SEL, with the same DAL and error pattern as
/// PlanoContas.
/// </summary>
public class PlanoContasImoveis
{
    public PlanoContasImoveis()
    {
        
    }

    /// <summary>
    /// All six filters are assigned as they come, including descricao. There is no empty-string
    /// check here, so "" is sent as a value rather than left unset, and null values leave the
    /// parameter without one.
    /// </summary>
    public DataTable ListarPlanoContasImoveis(int? iCodigo_ini, int? iCodigo_fin, string descricao, int? tipo, bool? conta_aluguel, bool? incide_ir)
    {
        DALTelmerix.csDALTelmerix pDAL = new DALTelmerix.csDALTelmerix();

        DataTable datResultado = new DataTable();

        DbCommand cmd = pDAL.Cria_Comando("IMVSP_PLANO_CONTAS_IMOVEIS_SEL");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParam = new DbParameter[6];

        arrParam[0] = pDAL.Cria_Parametro("@p_codigo_ini");
        arrParam[1] = pDAL.Cria_Parametro("@p_codigo_fin");
        arrParam[2] = pDAL.Cria_Parametro("@p_descricao");
        arrParam[3] = pDAL.Cria_Parametro("@p_tipo");
        arrParam[4] = pDAL.Cria_Parametro("@p_conta_aluguel");
        arrParam[5] = pDAL.Cria_Parametro("@p_incide_ir");

        for (int i = 0; i < arrParam.Length; i++)
            arrParam[i].IsNullable = true;

        arrParam[0].Value = iCodigo_ini;
        arrParam[1].Value = iCodigo_fin;
        arrParam[2].Value = descricao;
        arrParam[3].Value = tipo;
        arrParam[4].Value = conta_aluguel;
        arrParam[5].Value = incide_ir;

        cmd.Parameters.AddRange(arrParam);

        try
        {
            pDAL.ExecuteQuery(ref cmd, ref datResultado);

            return datResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Forwards with conta_aluguel and incide_ir as null.
    /// </summary>
    public DataTable ListarPlanoContasImoveis(int? iCodigo_ini, int? iCodigo_fin, string descricao, int? tipo)
    {
        try
        {
            return this.ListarPlanoContasImoveis(iCodigo_ini, iCodigo_fin, descricao, tipo, null, null);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }
}
