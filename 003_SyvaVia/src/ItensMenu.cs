/*
 * Builds stored-procedure calls through csDALTelmerix to read a user's menu items, a profile's
 * functions, whether a user may run a function on a URL, and whether a URL and function have a
 * customized item, and looks up a page id by class or URL. Overloads without a system code take it
 * from BaseUtility.GetCodigoSistema and pass it to the full overload. Every call opens a new
 * csDALTelmerix on the instance's connection string. No state is shared between calls, so they can
 * be made in any order.
 */
using System;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using DALTelmerix;
using System.Security.Principal;
using System.Collections.Generic;




public class ItensMenu    {

    bool _SemUrl;   
    /// <summary>
    /// Every query method opens its csDALTelmerix with this string, so one instance always targets
    /// one database.
    /// </summary>
    string _StringConexao = string.Empty;    

    /// <summary>
    /// Uses the default connection string from BaseUtility, which the admin shortcut in
    /// ExecutaFuncao compares against.
    /// </summary>
    public ItensMenu()    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }

    public ItensMenu(string StringConexao)
    {
        _StringConexao = StringConexao;
    }

    public bool SemUrl
    {
        get { return (_SemUrl); }
        set { _SemUrl = value; }
    }
   
    #region "Itens do Menu"
    /// <summary>
    /// These overloads fill in the system code, the page id or both and pass them to the
    /// four-argument Itens. Failures are rethrown as a plain Exception that carries only the
    /// original message.
    /// </summary>
    public DataTable Itens(string nomeUsuario) {
              
        try       {
            return (Itens(BaseUtility.GetCodigoSistema(), nomeUsuario));
        }
        catch (Exception ex)        {
            throw new Exception(ex.Message.ToString());
        }
    }

    public DataTable Itens(string nomeUsuario, int? PaginaID)
    {

        try
        {
            return (Itens(BaseUtility.GetCodigoSistema(), nomeUsuario, PaginaID));
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    public DataTable Itens(int Sistema, string nomeUsuario)
    {

        try
        {
            return (Itens(Sistema, nomeUsuario, null));
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Runs FOLSP_MenuUsuario_Lista and returns all its rows as one DataTable.
    /// </summary>
    public DataTable Itens(int Sistema, string nomeUsuario, int? PaginaID) {
        csDALTelmerix objct = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        string strQuery ="FOLSP_MenuUsuario_Lista";
        DbCommand objCmd = objct.Cria_Comando(strQuery);
        objCmd.CommandType = CommandType.StoredProcedure;

        // The parameter order here has to match what the procedure expects: system, user name,
        // page id.
        DbParameter[] param = new DbParameter[3];
        param[0] = objct.Cria_Parametro("@P_SISTEMA");
        param[0].Value = Sistema;    
       
        param[1] = objct.Cria_Parametro("@p_username");
        param[1].IsNullable = true;
        // An empty user name leaves the parameter value unset instead of sending an empty string.
        if (nomeUsuario!=string.Empty)  {
            param[1].Value = nomeUsuario;
        }

        param[2] = objct.Cria_Parametro("@P_PAGINA_ID");
        param[2].IsNullable = true;
        param[2].Value = PaginaID;

        objCmd.Parameters.AddRange(param);
        DataTable dtbMenu = new DataTable();

        try  {
            objct.ExecuteQuery(ref objCmd, ref dtbMenu);
            return (dtbMenu);
        }
        catch (Exception ex) {
            throw new Exception(ex.Message.ToString());
        }
        finally  {
            // Nulling the locals in the finally block does not affect the table already returned
            // to the caller.
            objCmd = null;
            dtbMenu = null;
        }
    }


    /// <summary>
    /// Uses the current system code and passes the call to the two-argument overload.
    /// </summary>
    public DataSet MenuPerfil(int perfil)    {
        try {
            return (MenuPerfil(BaseUtility.GetCodigoSistema(), perfil));
        }
        catch (Exception ex)  {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Runs FOLSP_FUNCOESPERFIL_LISTA for a system and profile id and returns the results in a
    /// DataSet.
    /// </summary>
    public DataSet MenuPerfil(int Sistema, int perfil)
    {
            csDALTelmerix objct = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
            string strQuery ="FOLSP_FUNCOESPERFIL_LISTA";
            DbCommand objCmd = objct.Cria_Comando(strQuery);
            objCmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] param = new DbParameter[2];
            param[0] = objct.Cria_Parametro("@P_SISTEMA");
            param[0].Value = Sistema;

            param[1] = objct.Cria_Parametro("@P_PERFILID");
            param[1].Value = perfil;

            objCmd.Parameters.AddRange(param);
            DataSet resultDataSet = new DataSet();

            try    {
                // The result is loaded under the table name "table", which callers can use to find
                // it in the DataSet.
                objct.ExecuteQuery(ref objCmd, ref resultDataSet, "table");
                return (resultDataSet);
            }
            catch (Exception ex)      {
                throw new Exception(ex.Message.ToString());
            }
            finally   {
                objCmd = null;
                resultDataSet = null;
            }
    }

    ///<sumary>
    /// verificar se um usuario pode executar uma determinada funcao
    ///</sumary>
    public bool ExecutaFuncao(string nomeUsuario, string url, int iFuncao) {       
        try   {
            return ExecutaFuncao(nomeUsuario, url, iFuncao, BaseUtility.GetCodigoSistema());
        }
        catch (Exception ex)     {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Passes an empty user name, so the full overload uses the logged-in user's admin check.
    /// </summary>
    public bool ExecutaFuncao( string url, int iFuncao)    {
        try  {
            return ExecutaFuncao(string.Empty, url, iFuncao, BaseUtility.GetCodigoSistema());
        }
        catch (Exception ex)    {
            throw new Exception(ex.Message.ToString());
        }
    }
    
    public bool ExecutaFuncao(string nomeUsuario, string url, int iFuncao, int Sistema)
    {
        // An administrator gets every function without a query. With no user name, the logged-in
        // user's admin check is made only on the default connection; with a user name, it is
        // checked against that user, system and connection.
        if ((_StringConexao == BaseUtility.Retorna_StringConexao() && string.IsNullOrWhiteSpace(nomeUsuario) && BaseUtility.GetUsuarioAdministrador()) || (!string.IsNullOrWhiteSpace(nomeUsuario) && BaseUtility.GetUsuarioAdministrador(nomeUsuario,Sistema, _StringConexao)))
        {
            return true;
        }

        csDALTelmerix objct = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Only reached for non-administrators, and it costs one database round trip.
        DbCommand objCmd = objct.Cria_Comando("FOLSP_FuncaoPermitada_Bool");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[4];
        param[0] = objct.Cria_Parametro("@P_SISTEMA");
        param[1] = objct.Cria_Parametro("@p_username");
        param[2] = objct.Cria_Parametro("@P_url");
        param[3] = objct.Cria_Parametro("@P_FuncaoID");

        param[0].Value = Sistema;

        // As in Itens, an empty name is left unset; a name made only of spaces is still sent, even
        // though the admin check above treats it as blank.
        param[1].IsNullable = true;
        if (nomeUsuario!=string.Empty)  {
            param[1].Value = nomeUsuario;
        }

        param[2].Value = url;
        param[3].Value = iFuncao;

        objCmd.Parameters.AddRange(param);
        DataTable dtbRet = new DataTable();

        try
        {
            objct.ExecuteQuery(ref objCmd, ref dtbRet);

            // Reads the "permite" column of the first row; only 0 denies access, so a value of 1
            // or 2 both allow it. An empty result has no row 0 and raises an error, which the
            // catch block rethrows.
            if (Convert.ToInt32(dtbRet.Rows[0]["permite"])==0)     {
                return(false);
            }

            return (true);
        }
        catch (Exception ex)        {
            throw new Exception(ex.Message.ToString());
        }
        finally        {
            objCmd = null;
        }

    
    }

    /// <summary>
    /// Uses the current system code and passes the call to the three-argument overload.
    /// </summary>
    public bool Tem_Item_Personalizado(string url, int funcao)    {

        try   {
            return Tem_Item_Personalizado(url, funcao, BaseUtility.GetCodigoSistema());
        }
        catch (Exception ex)     {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Asks GLBSP_ITEM_PERSONALIZADO_BOOL whether a customized item exists for this system, URL and
    /// function.
    /// </summary>
    public bool Tem_Item_Personalizado(string url, int funcao, int cod_sistema)    {

        csDALTelmerix objct = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand objCmd = objct.Cria_Comando("GLBSP_ITEM_PERSONALIZADO_BOOL");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[3];
        param[0] = objct.Cria_Parametro("@P_SISTEMA");
        param[1] = objct.Cria_Parametro("@P_URL");
        param[2] = objct.Cria_Parametro("@P_FUNCAOID");
        
        param[0].Value = cod_sistema;
        param[1].Value = url;
        param[2].Value = funcao;
        
        objCmd.Parameters.AddRange(param);
        

        try        {
            string result = string.Empty;
            // This ExecuteQuery overload fills a single string, which is the procedure's scalar
            // answer.
            objct.ExecuteQuery(ref objCmd, ref result);

            // A blank result or "0" gives false, and any other integer such as "3" gives true. A
            // non-numeric value fails in Convert.ToInt32 and is rethrown by the catch block.
            if (String.IsNullOrWhiteSpace(result) ||  Convert.ToInt32(result) == 0)
                return false;

            return true;
        }
        catch (Exception ex)   {
            throw new Exception(ex.Message.ToString());
        }
        finally     {
            objCmd = null;
        }
    }
    #endregion

    /// <summary>
    /// Returns the PaginaId from gofolha_funcao for the current system. It matches on the class
    /// name when one is given and on the URL otherwise.
    /// </summary>
    public string IdPagina_Get(string nomeClasse, string url = null)
    {
        string ret = null;
        string sql = string.Empty;

        // This uses the connection string held by this instance.
        DALTelmerix.csDALTelmerix banco = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        if (string.IsNullOrEmpty(nomeClasse))
        {
            // Turns the URL into an app-relative path: "Pages/A.aspx" and "/Pages/A.aspx" both
            // become "~/Pages/A.aspx", while "~/Pages/A.aspx" stays as it is.
            if (!url.StartsWith("~/"))
                url = "~" + (url.StartsWith("/") ? "" : "/") + url;

            // The system code is an int and is written straight into the SQL text; the URL is
            // passed as a parameter.
            sql = "SELECT PaginaId FROM gofolha_funcao WHERE sistema = " + BaseUtility.GetCodigoSistema().ToString() + " AND url = @p_url ";
        }
        else
        {
            sql = "SELECT PaginaId FROM gofolha_funcao WHERE sistema = " + BaseUtility.GetCodigoSistema().ToString() + " AND classe = @p_nomeClasse ";
        }
                                      
        DbCommand Comando = banco.Cria_Comando(sql);
        Comando.CommandType = CommandType.Text;

        // Both parameters are always added, but each query text refers to only one of them, and
        // the other stays null.
        DbParameter[] param = new DbParameter[2];
        param[0] = banco.Cria_Parametro("@p_url", url);
        param[1] = banco.Cria_Parametro("@p_nomeClasse", nomeClasse);

        for (int i = 0; i < param.Length; i++)
            param[i].IsNullable = true;

        Comando.Parameters.AddRange(param);

        try
        {
            // Unlike the other methods, errors here reach the caller unwrapped, since there is
            // only a finally block.
            banco.ExecuteQuery(ref Comando, ref ret);
            return ret;
        }
        finally
        {
            banco = null;
            Comando = null;
        }
    }


}
