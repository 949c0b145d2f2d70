/*
 * Reads, writes and deletes system parameters: rows keyed by a numeric code and a text key,
 * holding a value and an optional image. It works either through stored procedures whose names
 * start with a system prefix or through text queries on a per-system table. Every method creates a
 * new csDALTelmerix from the stored connection string, builds a DbCommand with its parameters and
 * runs it, so no connection state is kept between calls. The int-system overloads turn the code
 * into a prefix with BaseUtility.GetSiglaSistema and forward to the string-prefix versions, while
 * the text queries pick a table name from the system code instead.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Text;
using DALTelmerix;

public class ParamSistema
{
	/// <summary>
	/// Connection string used by every method, passed to each new csDALTelmerix with the provider
	/// System.Data.SqlClient; only ListarParametrosValorDT checks it for blank.
	/// </summary>
	private  string _StringConexao=string.Empty ;

	/// <summary>
	/// The string is read from BaseUtility.Retorna_StringConexao once, at construction, and the
	/// field is never reassigned afterwards.
	/// </summary>
	public ParamSistema()
	{
        _StringConexao = BaseUtility.Retorna_StringConexao();
	}
	public ParamSistema(string StringConexao)
	{
		_StringConexao=StringConexao ;
    }
    #region " ListaParametros "
    public DataTable ListaParametros(int Codigo)
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = DB.Cria_Comando(BaseUtility.GetSiglaSistema() + "SP_PARAMSISTEMA_LISTA");
        cm.CommandType = CommandType.StoredProcedure;
        DataTable ret = new DataTable();
        DbParameter[] pPrm = new DbParameter[2];


        pPrm[0] = DB.Cria_Parametro("@p_CODIGO");
        pPrm[0].Value = Codigo;

        pPrm[1] = DB.Cria_Parametro("@p_CHAVE");
        pPrm[1].IsNullable = true;

        cm.Parameters.AddRange(pPrm);


        try
        {
            DB.ExecuteQuery(ref cm, ref ret);
            return ret;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            // Clearing the locals in finally does not change the result: the return value is taken
            // from ret before finally runs, so the caller still gets the filled table.
            cm = null;
            DB = null;
            ret = null;

        }

    }

    /// <summary>
    /// Forwards with the current system's prefix; the overload below does the same with the prefix
    /// of a given system code.
    /// </summary>
    public ArrayList ListaParametros(int Codigo, string Chave)
    {
        return ListaParametros_Sistema(Codigo, Chave, BaseUtility.GetSiglaSistema());
    }

    public ArrayList ListaParametros(int Codigo, string Chave, int Sistema)
    {
        return ListaParametros_Sistema(Codigo, Chave, BaseUtility.GetSiglaSistema(Sistema));
    }

    /// <summary>
    /// Runs SiglaSistema + SP_PARAMSISTEMA_LISTA and fills an ArrayList through the DAL.
    /// PerfilProcess reads that list as a flat sequence in groups of four entries: the key at
    /// offset 1, the value at offset 2 and the image at offset 3. Chave is sent as one string, such
    /// as 'LOGO1' or a quoted comma list like 'A','B'.
    /// </summary>
    public ArrayList ListaParametros_Sistema(int Codigo, string Chave, string SiglaSistema)
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);


        // The prefix is joined directly to the name: with CND it becomes CNDSP_PARAMSISTEMA_LISTA,
        // the procedure SIGADMServico_CHAVE calls.
        DbCommand cm = DB.Cria_Comando(SiglaSistema + "SP_PARAMSISTEMA_LISTA");
        cm.CommandType = CommandType.StoredProcedure;
        ArrayList ret = new ArrayList();
        DbParameter[] pPrm = new DbParameter[2];


        pPrm[0] = DB.Cria_Parametro("@p_CODIGO");
        pPrm[1] = DB.Cria_Parametro("@p_CHAVE");
        pPrm[1].IsNullable = true;
        pPrm[0].Value = Codigo;

        // An empty Chave leaves @p_CHAVE without a value; a null Chave passes this test and
        // assigns null.
        if (Chave != "")
        {
            pPrm[1].Value = Chave;
        }
        cm.Parameters.AddRange(pPrm);


        try
        {
            DB.ExecuteQuery(ref cm, ref ret, true);
            return ret;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cm = null;
            DB = null;
            ret = null;

        }

    }

    /// <summary>
    /// Forwards with the current code from BaseUtility.GetCodigoSistema, which the next overload
    /// converts into a prefix.
    /// </summary>
    public ArrayList ListaParametrosValor(int Codigo, string Chave)
    {
        return ListaParametrosValor(Codigo, Chave, BaseUtility.GetCodigoSistema());
    }

    /// <summary>
    /// Same parameter handling as ListaParametros_Sistema, but it calls prefix +
    /// SP_PARAMSISTEMA_VALOR_LISTA.
    /// </summary>
    public ArrayList ListaParametrosValor(int Codigo, string Chave, int Sistema)
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);


        DbCommand cm = DB.Cria_Comando(BaseUtility.GetSiglaSistema(Sistema) + "SP_PARAMSISTEMA_VALOR_LISTA");

        cm.CommandType = CommandType.StoredProcedure;
        ArrayList ret = new ArrayList();
        DbParameter[] pPrm = new DbParameter[2];


        pPrm[0] = DB.Cria_Parametro("@p_CODIGO");
        pPrm[0].Value = Codigo;

        pPrm[1] = DB.Cria_Parametro("@p_CHAVE");
        pPrm[1].IsNullable = true;

        if (Chave != "")
        {
            pPrm[1].Value = Chave;
        }
        cm.Parameters.AddRange(pPrm);


        try
        {
            DB.ExecuteQuery(ref cm, ref ret, true);
            return ret;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cm = null;
            DB = null;
            ret = null;

        }

    }
    /// <summary>
    /// Método para listar parametros do sistemas em DataTable
    /// </summary>
    /// <param name="codigo"></param>
    /// <param name="chave"></param>
    /// <returns></returns>
    public DataTable ListarParametrosValorDT(int codigo, string chave)
    {
        return ListarParametrosValorDT(codigo, chave, BaseUtility.GetCodigoSistema());
    }

    /// <summary>
    /// Método para listar parametros do sistemas em DataTable
    /// </summary>
    /// <param name="codigo"></param>
    /// <param name="chave"></param>
    /// <param name="sistema"></param>
    /// <returns></returns>
    public DataTable ListarParametrosValorDT(int codigo, string chave, int sistema)
    {
        DataTable ret = new DataTable();
        csDALTelmerix DB = null;

        // A blank connection string makes the DAL use its parameterless constructor instead.
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        }
        else
        {
            DB = new csDALTelmerix();
        }
        string tabela_parametro = string.Empty;
        //Pegar a sigla do sistema
        if (sistema == 0)
        {
            // Zero stands for the current system, so callers can pass 0 instead of looking up the
            // code.
            sistema = BaseUtility.GetCodigoSistema();
        }
        // This mapping matches PegaTabelaParamSistema except that code 99 is not listed.
        // STM_GOADMIN_ASSISTENTE, STM_PORTAL, STM_GOSIST and any unlisted code leave
        // tabela_parametro empty, and that empty name goes into the FROM clause below.
        switch (sistema)
        {
            case Sigla.STM_ADM:
                tabela_parametro = "paramsistema_adm";
                break;
            case Sigla.STM_GOADMIN:
                tabela_parametro = "paramsistema";
                break;
            case Sigla.STM_CONDO:
                tabela_parametro = "paramsistema_condo";
                break;
            case Sigla.STM_CONTABIL:
                tabela_parametro = "paramsistema_contabil";
                break;
            case Sigla.STM_NOTASLIVROS:
                tabela_parametro = "paramsistema_notas";
                break;
            case Sigla.STM_IMOVEIS:
                tabela_parametro = "paramsistema_imoveis";
                break;
            case Sigla.STM_GOADMIN_ASSISTENTE:
                break;
            case Sigla.STM_PORTAL:
                break;
            case Sigla.STM_GOSIST:
                break;
            case Sigla.STM_SIGADM:
                tabela_parametro = "paramsistema";
                break;
        }

        List<DbParameter> pChaves = new List<DbParameter>();
        string nomesChaves = string.Empty;
        string colunasPivot = string.Empty;
        // chave must not be null, because Split is called on it. Each item is trimmed and stripped
        // of single quotes, so 'A', 'B' yields the keys A and B. Names are numbered from
        // pChaves.Count before each add, giving @p_CHAVE0, @p_CHAVE1 in order.
        foreach (string item in chave.Split(','))
        {
            string valorChave = item.Trim().Trim('\'');
            string nomeParametro = "@p_CHAVE" + pChaves.Count;
            DbParameter pChave = DB.Cria_Parametro(nomeParametro);
            pChave.Value = valorChave;
            pChaves.Add(pChave);
            nomesChaves += (nomesChaves.Length > 0 ? "," : "") + nomeParametro;
            // Each key also becomes a bracketed pivot column with any ] doubled, so the name stays
            // one identifier; for A and B this gives [A],[B], while nomesChaves is
            // @p_CHAVE0,@p_CHAVE1.
            colunasPivot += (colunasPivot.Length > 0 ? "," : "") + "[" + valorChave.Replace("]", "]]") + "]";
        }

        //Consulta dinamica para consultas de parametros por PIVOT
        DbCommand cm = DB.Cria_Comando(
                                                    @"SELECT p.*
                            FROM(SELECT chave
                                         , valor
                                   FROM " + tabela_parametro + @"
                                   WHERE codigo = '" + codigo + @"'
                                     AND chave IN(" + nomesChaves + @")) AS i
                            PIVOT(MAX(i.valor) FOR chave IN(" + colunasPivot + ")) as p");

        // The inner query selects only chave and valor, so PIVOT has no grouping column and
        // returns one row with a column per requested key. Each column holds MAX(valor) for its
        // key, or NULL where that key has no row for codigo. codigo is written into the text as a
        // quoted literal; the keys are bound through the parameters added next.
        cm.CommandType = CommandType.Text;
        cm.Parameters.AddRange(pChaves.ToArray());

        try
        {
            DB.ExecuteQuery(ref cm, ref ret);
            return ret;
        }
        catch (Exception ex)
        {
            // Unlike the other methods, this rethrows the caught exception object itself rather
            // than a new one built from its message.
            throw ex;
        }

    }
    public DataTable ListaValoresParametros(int Codigo, string Chave)
    {
        return ListaValoresParametros(Codigo, Chave, BaseUtility.GetCodigoSistema());
    }

    /// <summary>
    /// Same procedure and key handling as ListaParametrosValor, but it fills and returns a
    /// DataTable instead of an ArrayList.
    /// </summary>
    public DataTable ListaValoresParametros(int Codigo, string Chave, int Sistema)
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);


        DbCommand cm = DB.Cria_Comando(BaseUtility.GetSiglaSistema(Sistema) + "SP_PARAMSISTEMA_VALOR_LISTA");

        cm.CommandType = CommandType.StoredProcedure;
        DataTable ret = new DataTable();
        DbParameter[] pPrm = new DbParameter[2];


        pPrm[0] = DB.Cria_Parametro("@p_CODIGO");
        pPrm[0].Value = Codigo;

        pPrm[1] = DB.Cria_Parametro("@p_CHAVE");
        pPrm[1].IsNullable = true;

        if (Chave != "")
        {
            pPrm[1].Value = Chave;
        }
        cm.Parameters.AddRange(pPrm);


        try
        {
            DB.ExecuteQuery(ref cm, ref ret);
            return ret;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cm = null;
            DB = null;
            ret = null;
        }

    }

    /// <summary>
    /// Builds the quoted key list that the string overload expects from the dictionary keys; the
    /// dictionary values are ignored.
    /// </summary>
    public DataTable ListaValoresParametros(int codigo, Dictionary<string, string> prm, int sistema)
    {

        try
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in prm)
            {
                sb.Append("'" + item.Key + "',");
            }

            // For keys A and B the builder holds 'A','B', and the final comma becomes a space. An
            // empty dictionary makes the index -1, so Replace throws and the error comes back as a
            // plain Exception.
            sb.Replace(',', ' ', sb.Length - 1, 1);

            return ListaValoresParametros(codigo, sb.ToString(), sistema);
        }
        catch (Exception ex)
        {

            throw new Exception(ex.Message);
        }

    }


    #endregion
    #region " GravaParametros "


    /// <summary>
    /// Rejects a blank Chave with GoExceptionOperacional before anything is sent, then forwards
    /// with the current system's prefix. The int-system overload repeats this check; the
    /// string-prefix and dictionary overloads do not.
    /// </summary>
    public void GravaParametros(string Tp, int Codigo, string Chave, string Valor, byte[] Img)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(Chave))
            {
                throw new GoExceptionOperacional("A chave de identificação do registro não foi informada");
            }
            GravaParametros(Tp, Codigo, Chave, Valor, Img, BaseUtility.GetSiglaSistema());
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message.ToString());
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Same check as above, with the prefix taken from the given system code.
    /// </summary>
    public void GravaParametros(string Tp, int Codigo, string Chave, string Valor, byte[] Img, int sistema)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(Chave))
            {
                throw new GoExceptionOperacional("A chave de identificação do registro não foi informada");
            }
            GravaParametros(Tp, Codigo, Chave, Valor, Img, BaseUtility.GetSiglaSistema(sistema));
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message.ToString());
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    public void GravaParametros(string Tp, int Codigo, string Chave, string Valor, byte[] Img, string sigla_sistema)
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = null;

        cm = DB.Cria_Comando(sigla_sistema + "SP_PARAMSISTEMA_OPERACAO");
        cm.CommandType = CommandType.StoredProcedure;
        DbParameter[] pPrm = new DbParameter[5];

        pPrm[0] = DB.Cria_Parametro("@p_Tp");
        pPrm[0].Value = Tp;

        pPrm[1] = DB.Cria_Parametro("@p_CODIGO");
        pPrm[1].Value = Codigo;

        pPrm[2] = DB.Cria_Parametro("@p_CHAVE");
        pPrm[2].IsNullable = true;
        if (Chave != "")
        {
            pPrm[2].Value = Chave;
        }

        pPrm[3] = DB.Cria_Parametro("@p_VALOR");
        pPrm[3].IsNullable = true;
        pPrm[3].Value = Valor;

        pPrm[4] = DB.Cria_Parametro("@p_IMAGEM");
        pPrm[4].IsNullable = true;
        pPrm[4].Value = Img;

        cm.Parameters.AddRange(pPrm);

        try
        {
            DB.ExecuteNonQuery(ref cm);
            return;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message.ToString());
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cm = null;
            DB = null;
        }
    }

    /// <summary>
    /// Writes each pair as its own procedure call with no image, and no transaction spans the loop
    /// here. A failure therefore stops the loop after the pairs already sent. Keys are not checked
    /// for blank on this path.
    /// </summary>
    public void GravaParametros(string Tp, int Codigo, Dictionary<string, string> prm, int sistema)
    {
        try
        {
            foreach (var item in prm)
            {
                GravaParametros(Tp, Codigo, item.Key, item.Value, null, BaseUtility.GetSiglaSistema(sistema));
            }
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Runs prefix + SP_PARAMSISTEMA_GRAVAR_LICENCIADO with no parameters.
    /// </summary>
    public void GravarLicenciados(string sigla_sistema)
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = null;

        cm = DB.Cria_Comando(sigla_sistema + "SP_PARAMSISTEMA_GRAVAR_LICENCIADO");
        cm.CommandType = CommandType.StoredProcedure;

        try
        {
            DB.ExecuteNonQuery(ref cm);
            return;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message.ToString());
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cm = null;
            DB = null;
        }
    }

    public bool ExisteParametrosLicenciado()
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = DB.Cria_Comando(BaseUtility.GetSiglaSistema() + "SP_EXISTE_PARAMETROS_LICENCIADO");
        cm.CommandType = CommandType.StoredProcedure;

        try
        {
            string check = "";
            DB.ExecuteQuery(ref cm, ref check);
            // Convert.ToBoolean accepts True or False text in any letter case, and a null result
            // gives false. A result such as 1, or an empty string, raises FormatException, which
            // is rethrown as a plain Exception.
            return Convert.ToBoolean(check);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cm = null;
            DB = null;
        }
    }

    #endregion
    #region " CNDSigadm "
   
    /// <summary>
    /// Lists a fixed key set for code 0 through CNDSP_PARAMSISTEMA_LISTA, whose name does not
    /// depend on the current system. The result comes back in the DAL's flat ArrayList form.
    /// </summary>
    public ArrayList SIGADMServico_CHAVE()
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);


        DbCommand cm = DB.Cria_Comando("CNDSP_PARAMSISTEMA_LISTA");
        cm.CommandType = CommandType.StoredProcedure;
        ArrayList ret = new ArrayList();
        DbParameter[] pPrm = new DbParameter[2];


        pPrm[0] = DB.Cria_Parametro("@p_CODIGO");
        pPrm[0].Value = 0;

        pPrm[1] = DB.Cria_Parametro("@p_CHAVE");
        pPrm[1].IsNullable = true;
        pPrm[1].Value = "'ALERTA_SEGUROS','SIGADMSERVICO','BOLETOSPDF','GOMINIOENVIO','CONTRIBSINDICALENVIOEMAIL','LEITURAEXTRATOCC'";

        cm.Parameters.AddRange(pPrm);


        try
        {
            DB.ExecuteQuery(ref cm, ref ret, true);
            return ret;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            cm = null;
            DB = null;
            ret = null;

        }

    }
    #endregion
    #region " Lista_Param "
    /// <summary>
    /// Consulta de parametros por codigo e chave
    /// </summary>
    /// <param name="codigoIni">Codigo inicial</param>
    /// <param name="codigoFin">Codigo final</param>
    /// <param name="chave">chave de filtro</param>
    /// <param name="desc_valor">Valor descritivo</param>
    /// <returns></returns>
    public DataTable Lista_Param(int? codigoIni, int? codigoFin, string chave, string desc_valor)
    {
        DataTable ret = new DataTable();

        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        string sWherePerido = null;
              
        // Only codigoIni is checked. A null codigoFin leaves the range open at the top.
        if (codigoIni != null )
        {
            // For codigoIni 10 and codigoFin 20 this appends and codigo between 10 and 20; the
            // bounds are written into the text, not bound as parameters.
            sWherePerido = codigoFin != null ? " and codigo between "+codigoIni+" and "+codigoFin : " and codigo >= "+codigoIni;
        }

        if (desc_valor != null)
        {
            // The value is bound as a parameter and wrapped in % on the SQL side, so it matches
            // anywhere in valor. An empty desc_valor still adds the clause.
            sWherePerido = sWherePerido + " and valor like '%' + @p_VALOR + '%'";
        }

        // The table comes from PegaTabelaParamSistema for the current system.
        DbCommand cm = DB.Cria_Comando(@"Select codigo, chave, valor From "+PegaTabelaParamSistema()+" Where chave like '%' + @p_CHAVE + '%' " + sWherePerido);

        cm.CommandType = CommandType.Text;

        DbParameter pChave = DB.Cria_Parametro("@p_CHAVE");
        // A null chave becomes an empty string, so the filter becomes LIKE '%%' and keeps every
        // row whose chave is not null.
        pChave.Value = chave ?? string.Empty;
        cm.Parameters.Add(pChave);
        if (desc_valor != null)
        {
            DbParameter pValor = DB.Cria_Parametro("@p_VALOR");
            pValor.Value = desc_valor;
            cm.Parameters.Add(pValor);
        }

        try
        {
            DB.ExecuteQuery(ref cm, ref ret);
            return ret;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    #endregion
    #region " Excluir_Param "
    /// <summary>
    /// Exclui Parametro
    /// </summary>
    /// <param name="codigo">codigo</param>
    /// <param name="chave">Chave</param>
    public void Excluir_Param(int codigo, string chave)
    {
        //Chamada para método de execução 
        try
        {
            // A null system makes PegaTabelaParamSistema pick the current system's table.
            Excluir_Param(codigo, chave, null);
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// Exclui parametro por sistema
    /// </summary>
    /// <param name="codigo">codigo</param>
    /// <param name="chave">chave</param>
    /// <param name="sistema">Saber em qual tabela exclui</param>
    public void Excluir_Param(int codigo, string chave, int? sistema)
    {
        csDALTelmerix DB = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        // The key filter is an exact match, so only the key equal to chave is deleted for that
        // code.
        DbCommand cm = DB.Cria_Comando("Delete " + PegaTabelaParamSistema(sistema) + " Where chave = @p_CHAVE and codigo = " + codigo.ToString());

        cm.CommandType = CommandType.Text;

        DbParameter pChave = DB.Cria_Parametro("@p_CHAVE");
        // A null chave becomes an empty string, so only rows with an empty key would match.
        pChave.Value = chave ?? string.Empty;
        cm.Parameters.Add(pChave);

        try
        {
            DB.ExecuteNonQuery(ref cm);
            return;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exO)
        {
            throw new GoExceptionOperacional(exO.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            DB = null;
            cm = null;
        }
    }

    #endregion
    #region " Cria consulta do sistema Padrao"
    /// <summary>
    /// Até o momento que houver troca de sistema o paramsistema será diferente envolvendo o empresa e outra coisa . 
    /// </summary>
    /// <returns></returns>
    private string PegaTabelaParamSistema()
    {
        return PegaTabelaParamSistema(null);
    }

    /// <summary>
    /// A null code falls back to BaseUtility.GetCodigoSistema. STM_GOADMIN, STM_SIGADM and 99 share
    /// paramsistema. Any code not listed returns an empty string, which callers put into their SQL
    /// as it is.
    /// </summary>
    private string PegaTabelaParamSistema(int? iSistema)
    {
        int _SiglaSistema =iSistema.HasValue ?(int) iSistema: BaseUtility.GetCodigoSistema();
        

        switch (_SiglaSistema)
        {
            case Sigla.STM_GOADMIN:
            case Sigla.STM_SIGADM:
            case 99:
                return "paramsistema";

            case Sigla.STM_CONDO:

                return "paramsistema_condo";

            case Sigla.STM_NOTASLIVROS:
                return "paramsistema_notas";

            case Sigla.STM_CONTABIL:
                return "paramsistema_contabil";

            case Sigla.STM_IMOVEIS:
                return "paramsistema_imoveis";

            case Sigla.STM_ADM:
                return "paramsistema_adm";
        }
        return "";
    }
    #endregion
}
