/*
 * Assigns functions to profiles per page and lists functions, running stored procedures through
 * the csDALTelmerix data layer. The insert and delete overloads pass type code "I" or "D" to
 * FuncaoPerfil_Operacao. Overloads without a system code take it from
 * BaseUtility.GetCodigoSistema() and forward to the version that builds and runs the command.
 * Failures while running the query are rethrown as a plain Exception carrying only the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALTelmerix;
using System.Data.Common;

public class FuncaoPerfil
{

    public void InsereFuncaoPerfil(int PerfilId, int PaginaId, int FuncaoID)
    {
        FuncaoPerfil_Operacao("I", PerfilId, PaginaId, FuncaoID);
    }

    public void ExclueFuncaoPerfil(int PerfilId, int PaginaId, int FuncaoID)
    {
        FuncaoPerfil_Operacao("D", PerfilId, PaginaId, FuncaoID);
    }

    public void InsereFuncaoPerfil(int PerfilId, int PaginaId, int FuncaoID, int Sistema)
    {
        FuncaoPerfil_Operacao("I", PerfilId, PaginaId, FuncaoID, Sistema);
    }

    public void ExclueFuncaoPerfil(int PerfilId, int PaginaId, int FuncaoID, int Sistema)
    {
        FuncaoPerfil_Operacao("D", PerfilId, PaginaId, FuncaoID, Sistema);
    }

    public DataTable FuncaoPerfil_Operacao(String stipo, int PerfilID, int PaginaId, int FuncaoID)
    {
        try
        {
            return FuncaoPerfil_Operacao(stipo, PerfilID, PaginaId, FuncaoID, BaseUtility.GetCodigoSistema());
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
    }
    /// <summary>
    /// Binds the type code, system, profile, page and function as five named parameters of
    /// FOLSP_FuncoesdePerfis_Operacao. It returns the table filled by ExecuteQuery, so a procedure
    /// that yields no rows gives an empty table rather than null.
    /// </summary>
    public DataTable FuncaoPerfil_Operacao(String stipo, int PerfilID, int PaginaId, int FuncaoID, int Sistema)
    {
        csDALTelmerix objDados = new csDALTelmerix();
        DbCommand Cmd = objDados.Cria_Comando("FOLSP_FuncoesdePerfis_Operacao");
        Cmd.CommandType = CommandType.StoredProcedure;
        DataTable objTb = new DataTable();

        DbParameter[] Param = new DbParameter[5];
        Param[0] = objDados.Cria_Parametro("@p_Tp");
        Param[1] = objDados.Cria_Parametro("@p_sistema");
        Param[2] = objDados.Cria_Parametro("@p_perfilID");
        Param[3] = objDados.Cria_Parametro("@p_paginaId");
        Param[4] = objDados.Cria_Parametro("@p_FuncaoID");

        Param[0].Value = stipo;
        Param[1].Value = Sistema;
        Param[2].Value = PerfilID;
        Param[3].Value = PaginaId;
        Param[4].Value = FuncaoID;

        Cmd.Parameters.AddRange(Param);

        try
        {
            objDados.ExecuteQuery(ref Cmd, ref objTb);
            return objTb;
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally
        {
            // Clearing these locals does not affect the caller, because the return value was
            // already captured before finally runs.
            Cmd = null;
            Param = null;
            objDados = null;
            objTb = null;
        }
    }

    public DataTable ListarFuncoes(string funcao)
    {
        try
        {
            return ListarFuncoes(funcao, BaseUtility.GetCodigoSistema());
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
    }

    public DataTable ListarFuncoes(string funcao, int? sistema)
    {
        csDALTelmerix objDados = new csDALTelmerix();
        DbCommand Cmd = objDados.Cria_Comando("FOLSP_FUNCOES_SEL_LISTA");
        Cmd.CommandType = CommandType.StoredProcedure;
        DataTable objTb = new DataTable();

        DbParameter[] Param = new DbParameter[2];
        Param[0] = objDados.Cria_Parametro("@p_funcao");
        // Both parameters are marked nullable so that a null filter or a null system code can be
        // passed to FOLSP_FUNCOES_SEL_LISTA.
        Param[0].IsNullable = true;
        Param[0].Value = funcao;
        Param[1] = objDados.Cria_Parametro("@p_sistema");
        Param[1].IsNullable = true;
        Param[1].Value = sistema;
        Cmd.Parameters.AddRange(Param);

        try
        {
            objDados.ExecuteQuery(ref Cmd, ref objTb);
            return objTb;
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally
        {
            Cmd = null;
            objDados = null;
        }
    }

    public DataTable ListarTodasFuncoes()
    {
        try
        {
            // Sends an empty string, not null, as the filter, and the one-argument overload
            // supplies the current system code.
            return ListarFuncoes("");
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
    }
}
