/*
 * Reads chart-of-accounts data, with each public method building one DbCommand through a new
 * csDALTelmerix, filling a fresh DataTable with ExecuteQuery and returning it. Two kinds of
 * command are used: stored procedures whose parameters are marked nullable and filled from
 * nullable arguments, and inline parameterised SELECTs against cndplano and cafsbcta keyed by a
 * reduced code. Methods share no state, since each call creates its own csDALTelmerix, command and
 * table, so they can be called in any order. Failures reach the caller as GoException,
 * GoExceptionOperacional or Exception, each rebuilt from the caught message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTelmerix;
using System.Data;
using System.Data.Common;

/// <summary>
/// Descrição resumida de DALCPlanoContas
/// </summary>
public class PlanoDeContas
{
    public PlanoDeContas()
    {
    }

    public DataTable ListarPlanoDeContas(int? Condominio, int? Cod_Plano)
    {
        try
        {
            return ListarPlanoDeContas("", Condominio, Cod_Plano);
        }
        catch (GoException ex1)
        {
            // Each catch throws a new exception of the same type built from the message alone, so
            // callers can still tell GoException from GoExceptionOperacional; every method below
            // repeats this pattern.
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    /// <summary>
    /// Runs CNDSP_PLADO_DE_CONTAS_LISTA with type, condominium and plan arguments, any of which may
    /// be absent.
    /// </summary>
    public DataTable ListarPlanoDeContas(string Tipo, int? Condominio, int? Cod_Plano)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_PLADO_DE_CONTAS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[3];
        prms[0] = DALTelmerix.Cria_Parametro("@p_TIPO");
        prms[1] = DALTelmerix.Cria_Parametro("@p_CONDOMINIO");
        prms[2] = DALTelmerix.Cria_Parametro("@p_COD_PLANO");
        // All three parameters are flagged nullable because every argument may be missing: Tipo
        // can be empty or null, and the two int? values can be null.
        prms[0].IsNullable = true;
        prms[1].IsNullable = true;
        prms[2].IsNullable = true;

        // Only the exact empty string skips the assignment, so a null Tipo passes the check and is
        // assigned as null. For example, "" from the two-argument overload leaves Value untouched,
        // while "T" is sent as given.
        if (Tipo != "") { prms[0].Value = Tipo; }
        // A null int? boxes to a null reference, not DBNull.Value, so the provider's handling of a
        // null Value decides how a missing Condominio or Cod_Plano reaches the procedure.
        prms[1].Value = Condominio;
        prms[2].Value = Cod_Plano;

        // Parameters are attached only after their values are set, in the same order as the array.
        cmd.Parameters.AddRange(prms);

        try
        {
            // ExecuteQuery takes both the command and the table by ref, so the method returns
            // whatever table the call leaves in dt.
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    /// <summary>
    /// Runs CNDSP_CONTAS_GRAU_UM_LISTA with plan, reduced code and account-name filters, where
    /// Nome_Conta is passed through exactly as given.
    /// </summary>
    public DataTable ListarContasGrauUm(int? Cod_Plano, int? Cod_Red, string Nome_Conta)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_CONTAS_GRAU_UM_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[3];
        prms[0] = DALTelmerix.Cria_Parametro("@p_COD_PLANO");
        prms[1] = DALTelmerix.Cria_Parametro("@P_COD_REDUZIDO");
        prms[2] = DALTelmerix.Cria_Parametro("@p_NOME");
        prms[0].IsNullable = true;
        prms[1].IsNullable = true;

        prms[0].Value = Cod_Plano;
        prms[1].Value = Cod_Red;
        prms[2].Value = Nome_Conta;

        cmd.Parameters.AddRange(prms);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    /// <summary>
    /// Looks up name, account, sub-account and level for one reduced code in cndplano; if the code
    /// is unknown, the query matches no rows.
    /// </summary>
    public DataTable RetornaNomeContabil(int contabil)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        // contabil is bound as @p_COD_REDUZIDO instead of being joined into the SQL text, so only
        // its value reaches the query.
        DbCommand cmd = DALTelmerix.Cria_Comando("Select nome, conta, sub_conta, grau from cndplano where cod_reduzido = @p_COD_REDUZIDO");
        cmd.CommandType = CommandType.Text;
        DbParameter prm = DALTelmerix.Cria_Parametro("@p_COD_REDUZIDO");
        prm.Value = contabil;
        cmd.Parameters.Add(prm);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    /// <summary>
    /// Given the reduced code of an account, returns the level-2 rows that share its account number
    /// and plan.
    /// </summary>
    public DataTable RetornaSubContas(int conta)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        // p is the row whose cod_reduzido equals @p_CONTA, and pl holds the rows with the same
        // conta and codigo_plano at grau 2. When p.sub_conta is 0, every such pl row is returned.
        // Otherwise only the pl row with that same reduced code qualifies. So a parent account
        // code yields all of its level-2 sub-accounts, while a sub-account code yields at most
        // itself.
        DbCommand cmd = DALTelmerix.Cria_Comando("Select pl.cod_reduzido, pl.conta, pl.sub_conta, pl.nome, pl.dfrecnum from cndplano as p Inner join cndplano as pl on pl.conta = p.conta and pl.codigo_plano = p.codigo_plano and p.cod_reduzido = @p_CONTA Where pl.grau = 2 and ( ( p.sub_conta = 0 ) or ( p.sub_conta <> 0 and pl.cod_reduzido = @p_CONTA ) )");
        cmd.CommandType = CommandType.Text;
        DbParameter prm = DALTelmerix.Cria_Parametro("@p_CONTA");
        prm.Value = conta;
        cmd.Parameters.Add(prm);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    /// <summary>
    /// Returns the account name, its codigo_grafico, the matching cafsbcta description, its level
    /// and its conta_grau1 for one reduced code.
    /// </summary>
    public DataTable RetornaNomeContabil_DescricaoAnalise(int contabil)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();

        string strSql = string.Empty;

        strSql = "Select p.nome, p.codigo_grafico, a.descricao, p.grau, p.conta_grau1 ";
        strSql += "From cndplano as p ";
        // The inner join needs a cafsbcta row whose cod_reduzido equals p.codigo_grafico, so an
        // account without that match returns no rows even when it exists in cndplano.
        strSql += "Inner Join cafsbcta as a on a.cod_reduzido = p.codigo_grafico ";
        strSql += "Where p.cod_reduzido = @p_COD_REDUZIDO";

        DbCommand cmd = DALTelmerix.Cria_Comando(strSql);
        cmd.CommandType = CommandType.Text;
        DbParameter prm = DALTelmerix.Cria_Parametro("@p_COD_REDUZIDO");
        prm.Value = contabil;
        cmd.Parameters.Add(prm);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    //Listar Plano de Contas Analise
    public DataTable ListarPlanoDeContasAnalise(int? Condiminio, int? Cod_Plano)
    {
        try
        {
            // Fixes Tipo to "T" and sends a null Cod_Reduzido, so this overload filters only by
            // condominium and plan.
            return ListarPlanoDeContasAnalise("T", Condiminio, Cod_Plano, null);
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    public DataTable ListarPlanoDeContasAnalise(string Tipo, int? Condominio, int? Cod_Plano, int? Cod_Reduzido)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_PLANO_CONTAS_ANALISE_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[4];
        prms[0] = DALTelmerix.Cria_Parametro("@p_TIPO");
        prms[1] = DALTelmerix.Cria_Parametro("@p_CONDOMINIO");
        prms[2] = DALTelmerix.Cria_Parametro("@p_COD_PLANO");
        prms[3] = DALTelmerix.Cria_Parametro("@p_COD_REDUZIDO");

        // Marks all four parameters nullable, because Tipo and the three int? arguments may each
        // be missing.
        for (int i = 0; i < prms.Length; i++)
        {
            prms[i].IsNullable = true;
        }

        if (Tipo != "") { prms[0].Value = Tipo; }
        prms[1].Value = Condominio;
        prms[2].Value = Cod_Plano;
        prms[3].Value = Cod_Reduzido;

        cmd.Parameters.AddRange(prms);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    //Listar Plano de Contas Analise
    public DataTable ListarPlanoDeContasAnalise(int Cod_Reduzido)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        // Calls a different procedure from the four-argument overload. Because Cod_Reduzido is a
        // plain int here, the parameter always receives a value despite its nullable flag.
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_PLANO_CONTAS_ANALISE");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[1];
        prms[0] = DALTelmerix.Cria_Parametro("@p_COD_REDUZIDO");

        for (int i = 0; i < prms.Length; i++)
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = Cod_Reduzido;

        cmd.Parameters.AddRange(prms);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    public DataTable RetornaDescricaoAnalise(int analise)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        // Reads only the descricao column of cafsbcta for one reduced code; an unknown code
        // matches no rows.
        DbCommand cmd = DALTelmerix.Cria_Comando("Select descricao From cafsbcta Where cod_reduzido = @p_COD_REDUZIDO");
        cmd.CommandType = CommandType.Text;
        DbParameter prm = DALTelmerix.Cria_Parametro("@p_COD_REDUZIDO");
        prm.Value = analise;
        cmd.Parameters.Add(prm);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    /// <summary>
    /// Overloads are resolved by argument count and type. For example, ListarPlanoDeContas(5) binds
    /// to this one-argument version, which runs CNDSP_PLANO_DE_CONTAS_VERIFICA, not the listing
    /// procedure.
    /// </summary>
    public DataTable ListarPlanoDeContas(int? Cod_Red)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_PLANO_DE_CONTAS_VERIFICA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[1];
        prms[0] = DALTelmerix.Cria_Parametro("@P_COD_REDUZIDO");

        for (int i = 0; i < prms.Length; i++)
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = Cod_Red;

        cmd.Parameters.AddRange(prms);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    public DataTable ListarPlanoContas(int? cod_red, int? cod_condo)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        // Calls CNDSP_VERIFICA_PLANO_DE_CONTAS with a reduced code and a condominium code, either
        // of which may be null.
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_VERIFICA_PLANO_DE_CONTAS");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[2];
        prms[0] = DALTelmerix.Cria_Parametro("@P_COD_REDUZIDO");
        prms[1] = DALTelmerix.Cria_Parametro("@P_COD_CONDO");

        // With no braces, the loop body is only the IsNullable assignment, so both parameters are
        // flagged before their values are set.
        for (int i = 0; i < prms.Length; i++)
            prms[i].IsNullable = true;

        prms[0].Value = cod_red;
        prms[1].Value = cod_condo;

        cmd.Parameters.AddRange(prms);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }
}
