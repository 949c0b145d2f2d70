/*
 * Loads the pages related to a URL for the logged-in user from the GLBSP_FUNCAORELACIONA_LISTA
 * stored procedure, and wraps each row as a FuncaoRelaciona that shares the same parameter array.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using DALTelmerix;

/// <summary>
/// Summary description for FuncaoRelacionaLista
/// </summary>

public class FuncaoRelacionaLista
{
    public FuncaoRelacionaLista()
    {
    }

    public List<FuncaoRelaciona> ListaRelacao(string url, FuncaoParametros[] obj)
    {

        List<FuncaoRelaciona> ret = new List<FuncaoRelaciona>();

        // With no logged-in member, an empty list is returned without touching the database.
        if (System.Web.Security.Membership.GetUser() == null) return ret;

        csDALTelmerix DAL = new csDALTelmerix();
        DbCommand cmd = DAL.Cria_Comando("GLBSP_FUNCAORELACIONA_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DataTable dt = new DataTable();

        DbParameter[] parms = new DbParameter[]
              { 
                DAL.Cria_Parametro("@P_SISTEMA"),
                DAL.Cria_Parametro("@P_URL"),
                DAL.Cria_Parametro("@P_USERNAME")
              };

        parms[0].Value = BaseUtility.GetCodigoSistema();
        parms[1].Value = url;
        // Administrators leave @P_USERNAME without a value; other users send their username.
        if (!BaseUtility.GetUsuarioAdministrador())
            parms[2].Value = System.Web.Security.Membership.GetUser().UserName;

        cmd.Parameters.AddRange(parms);

        try
        {
            DAL.ExecuteQuery(ref cmd, ref dt);

            foreach (DataRow rw in dt.Rows)
            {
                // Each row must supply paginaid, url, titulo and parametros, and every item
                // receives the same obj array.
                ret.Add(new FuncaoRelaciona(Convert.ToInt32(rw["paginaid"]), rw["url"].ToString(), rw["titulo"].ToString(), rw["parametros"].ToString(), obj));
            }

            return ret;
        }
        catch (GoException ex)
        {
            // Errors are rethrown as new exceptions of the same type that carry only the message.
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exOperacional)
        {
            throw new GoExceptionOperacional(exOperacional.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cmd = null;
            DAL = null;
            if (dt != null) dt.Dispose();
            // The return statement has already handed the list to the caller before this finally
            // runs, so nulling the local does not empty the result. The table is disposed after
            // its rows have been copied.
            ret = null;
        }
    }
}
