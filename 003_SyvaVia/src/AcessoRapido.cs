/*
 * Keeps a per-user quick-access list of page ids in a system parameter named from the system
 * prefix, "ACESSO_RAPIDO@" and the uppercased login. GravarAcessoRapido stores the caller's
 * comma-separated id string under that name. ListarAcessoRapido reads it back and turns each id
 * into a row of page id, title, url and description taken from the menu items. Both methods
 * rethrow any exception as a new one of the same caught type carrying only its message.
 */
using System;
using System.Data;
using System.Web.Security;
using GoStorage;
using System.Collections;

public class AcessoRapido
{
    #region Construtores

    public AcessoRapido() { }

    #endregion

    #region Métodos Públicos

    /// <summary>
    /// Método responsável por montar os itens para acesso rápido.
    /// </summary>
    public DataTable ListarAcessoRapido()
    {
        try
        {
            // GetUser returns null when no user is signed in, and the resulting exception surfaces
            // as a plain Exception from the last catch.
            string strUsuarioLogin = Membership.GetUser().UserName;
            // Same name as in GravarAcessoRapido, but wrapped in single quotes before the lookup.
            string strNomeParametro = "'" + BaseUtility.GetSiglaSistema() + "ACESSO_RAPIDO@" + strUsuarioLogin.ToUpper() + "'";
            string strPaginas;
            ParamSistema dbParamSistema = new ParamSistema();

            ArrayList listaParametros = dbParamSistema.ListaParametros(0, strNomeParametro);
            // A missing parameter yields null rather than an empty table, and so does an empty
            // stored value below.
            if (listaParametros.Count == 0)
                return null;

            strPaginas = listaParametros[2].ToString();
            if (strPaginas == String.Empty)
                return null;

            // For "12,7," this gives "12", "7" and an empty entry, which the blank check skips.
            string[] strPaginasArray = strPaginas.Split(',');

            DataTable dtAcessoRapido = new DataTable();
            dtAcessoRapido.Columns.Add(new DataColumn("paginaid"));
            dtAcessoRapido.Columns.Add(new DataColumn("titulo"));
            dtAcessoRapido.Columns.Add(new DataColumn("url"));
            dtAcessoRapido.Columns.Add(new DataColumn("descricao"));

            ItensMenu dbItensMenu = new ItensMenu();
            DataTable dtItensMenu = null;
            for (int i = 0; i < strPaginasArray.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(strPaginasArray[i].ToString()))
                {
                    // A non-numeric entry makes Convert.ToInt32 throw, which aborts the whole
                    // list.
                    dtItensMenu = dbItensMenu.Itens(strUsuarioLogin, Convert.ToInt32(strPaginasArray[i]));

                    // Ids with no matching menu row are dropped, and only the first row of a match
                    // is used.
                    if (dtItensMenu.Rows.Count != 0)
                    {
                        DataRow dtRow = dtItensMenu.Rows[0];
                        // Administrators get every found page whatever its "permite" flag says.
                        if (Convert.ToBoolean(dtRow["permite"]) || BaseUtility.GetUsuarioAdministrador())
                        {
                            dtAcessoRapido.Rows.Add(dtRow["PaginaId"]
                                                  , dtRow["Titulo"]
                                                  , dtRow["url"]
                                                  , dtRow["descricao"]);
                        }
                    }
                }
            }

            return dtAcessoRapido;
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
    /// Gravar os ícones de Acesso Rápido
    /// </summary>
    /// <param name="strPaginas"></param>
    public void GravarAcessoRapido(String strPaginas)
    {
        try
        {
            string strUsuarioLogin = Membership.GetUser().UserName;
            // Uppercasing the login makes every casing of one login address the same parameter.
            string strNomeParametro = BaseUtility.GetSiglaSistema() + "ACESSO_RAPIDO@" + strUsuarioLogin.ToUpper();

            ParamSistema dbParamSistema = new ParamSistema();

            dbParamSistema.GravaParametros("D", 0, strNomeParametro, "", null);
            dbParamSistema.GravaParametros("U", 0, strNomeParametro, strPaginas, null);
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

    #endregion
}
