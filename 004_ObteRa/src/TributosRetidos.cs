/*
 * Lists and writes per-plan values for ISSQN, INSS, IRRF and CSLL through stored procedures. The
 * procedure family depends on the system code held in _sistema, which comes either from
 * BaseUtility or from the caller. The listing returns a DataTable. The write sends an operation
 * code, a plan and four optional integers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web.Configuration;
using DALTelmerix;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SyvaVia;

public class TributosRetidos
{
    #region Variáveis
    /// <summary>
    /// Only the values 85 and 88 select a procedure. Any other value leaves the procedure name
    /// empty in both methods.
    /// </summary>
    private int _sistema;
    private string _StringConexao = string.Empty;
    #endregion Variáveis

    #region Construtores
    /// <summary>
    /// Takes both the connection string and the system code from BaseUtility.
    /// </summary>
    public TributosRetidos()
    { 
        _StringConexao = BaseUtility.Retorna_StringConexao();

        _sistema = BaseUtility.GetCodigoSistema();
    }
    public TributosRetidos(string StringConexao, int sistema)
    {
        _StringConexao = StringConexao;

        _sistema = sistema;
    }
    #endregion Construtores

    #region Métodos
    #region Métodos específicos de Condomínio
    public DataTable TributosRetidos_Contas_Lista()
    {
        DataTable tabela = new DataTable();

        string s_storedProc = string.Empty;

        // 85 picks the CND procedure and 88 picks the GER one. For any other value s_storedProc
        // stays empty, and that empty name is what Cria_Comando receives.
        if (_sistema == 85)
        {
            s_storedProc = "CNDSP_TRIBUTOS_CONTAS_CONTABEIS_LISTA";
        }
        else if (_sistema == 88)
        {
            s_storedProc = "GERSP_TRIBUTOS_CONTAS_CONTABEIS_LISTA";
        }
        
        // Passes the stored connection string and the SqlClient provider name to the data access
        // object explicitly.
        csDALTelmerix objDal = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        DbCommand objCmd = objDal.Cria_Comando(s_storedProc);

        objCmd.CommandType = CommandType.StoredProcedure;

        try
        {
            objDal.ExecuteQuery(ref objCmd, ref tabela);

            return tabela;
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

    public void TributosRetidos_Contas_Operacao(string oper, int plano, int? issqn, int? inss, int? irrf, int? csll)
    {
        csDALTelmerix objDal = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        string s_storedProc = string.Empty;

        if (_sistema == 85)
        {
            s_storedProc = "CNDSP_TRIBUTOS_CONTAS_CONTABEIS_OPERACAO";
        }
        else if (_sistema == 88)
        {
            s_storedProc = "GERSP_TRIBUTOS_CONTAS_CONTABEIS_OPERACAO";
        }

        DbCommand objCmd = objDal.Cria_Comando(s_storedProc);

        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParam = new DbParameter[6];

        objParam[0] = objDal.Cria_Parametro("@p_Tp");
        objParam[1] = objDal.Cria_Parametro("@p_PLANO");
        objParam[2] = objDal.Cria_Parametro("@p_ISSQN");
        objParam[3] = objDal.Cria_Parametro("@p_INSS");
        objParam[4] = objDal.Cria_Parametro("@p_IRRF");
        objParam[5] = objDal.Cria_Parametro("@p_CSLL");

        // The loop starts at 1, so every parameter except @p_Tp is marked nullable.
        for (int i = 1; i < objParam.Length; ++i) { objParam[i].IsNullable = true; }

        objParam[0].Value = oper;
        objParam[1].Value = plano;
        // Casting to object boxes a null int? as null, which ?? then turns into DBNull.Value.
        // Example: issqn null sends DBNull, and issqn 12 sends 12.
        objParam[2].Value = (object)issqn ?? DBNull.Value;
        objParam[3].Value = (object)inss ?? DBNull.Value;
        objParam[4].Value = (object)irrf ?? DBNull.Value;
        objParam[5].Value = (object)csll ?? DBNull.Value;

        objCmd.Parameters.AddRange(objParam);

        try
        {
            objDal.ExecuteNonQuery(ref objCmd);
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
            // Clears the local references after the call, whether it succeeded or threw.
            objDal = null;
            objCmd = null;
        }
    }
    #endregion Métodos específicos de Condomínio
    #endregion Métodos
}
