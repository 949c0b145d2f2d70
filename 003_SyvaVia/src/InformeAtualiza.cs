/*
 * Reads and writes update-notice rows in the database, each method building its own csDALTelmerix
 * object and DbCommand, so no state is shared between calls. The first three methods run stored
 * procedures: one returns a DataTable of dates within a range, one fills a DataSet for a single
 * date, and one writes a record without returning anything. ListarInformesPagina instead sends
 * inline SQL that pages rows tied to functions matched by class or URL. The three procedure-based
 * methods treat a cod_sistema of 0 as a request for the current system code from BaseUtility.
 */
using System;
using System.Data;
using System.Data.Common;

public class InformeAtualiza
{
    public DataTable ListaDatas(int cod_sistema, DateTime data_atualizacao_ini, DateTime data_atualizacao_fin)
    {
        // Only exactly 0 triggers the lookup; any other value, including a negative one, reaches
        // the procedure unchanged.
        if (cod_sistema == 0)
        {
            cod_sistema = BaseUtility.GetCodigoSistema();
        }
        DALTelmerix.csDALTelmerix objDados = new DALTelmerix.csDALTelmerix();
        DataTable objTb = new DataTable();
        DbCommand Cmd = objDados.Cria_Comando("INFORMEATUALIZA_DATAS_LISTA");
        Cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] Param = new DbParameter[3];
        Param[0] = objDados.Cria_Parametro("@p_codsistema");
        Param[1] = objDados.Cria_Parametro("@p_data_atualizacao_ini");
        Param[2] = objDados.Cria_Parametro("@p_data_atualizacao_fin");

        Param[0].Value = cod_sistema;
        Param[1].Value = data_atualizacao_ini;
        Param[2].Value = data_atualizacao_fin;
        Cmd.Parameters.AddRange(Param);
        // Each catch rebuilds the exception from its message alone, keeping GoException and
        // GoExceptionOperacional as their own types and turning anything else into a plain
        // Exception.
        try
        {
            // ExecuteQuery fills objTb through the ref argument, and that table is what gets
            // returned.
            objDados.ExecuteQuery(ref Cmd, ref objTb);
            return objTb;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            // The return value is already evaluated before finally runs, so nulling these locals
            // does not take the table away from the caller.
            objTb = null;
            Cmd = null;
            objDados = null;
        }
    }

    public DataSet ListaAtualizacao(int cod_sistema, DateTime data_atualizacao)
    {
        if (cod_sistema == 0)
        {
            cod_sistema = BaseUtility.GetCodigoSistema();
        }
        DALTelmerix.csDALTelmerix objDados = new DALTelmerix.csDALTelmerix();
        DataSet objTb = new DataSet();
        DbCommand Cmd = objDados.Cria_Comando("INFORMEATUALIZA_LISTA");
        Cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] Param = new DbParameter[2];
        Param[0] = objDados.Cria_Parametro("@p_codsistema");
        Param[1] = objDados.Cria_Parametro("@p_data_atualizacao");

        Param[0].Value = cod_sistema;
        Param[1].Value = data_atualizacao;

        Cmd.Parameters.AddRange(Param);
        // This method has a single catch, so a GoException raised here reaches callers as a plain
        // Exception.
        try
        {
            objDados.ExecuteQuery(ref Cmd, ref objTb, "tables");
            return objTb;
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally
        {
            objTb = null;
            Cmd = null;
            objDados = null;
        }
    }

    public void GravarInformeAtualiza(int cod_sistema, DateTime data, DateTime data_atualizacao, string versao, string titulo, string descricao, int id_controle)
    {
        if (cod_sistema == 0)
        {
            cod_sistema = BaseUtility.GetCodigoSistema();
        }
        DALTelmerix.csDALTelmerix objDados = new DALTelmerix.csDALTelmerix();
        DbCommand Cmd = objDados.Cria_Comando("INFORMEATUALIZA_OPERACAO");
        Cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] Param = new DbParameter[7];
        Param[0] = objDados.Cria_Parametro("@p_codsistema");
        Param[1] = objDados.Cria_Parametro("@p_data");
        Param[2] = objDados.Cria_Parametro("@p_data_atualizacao");
        Param[3] = objDados.Cria_Parametro("@p_versao");
        Param[4] = objDados.Cria_Parametro("@p_titulo");
        Param[5] = objDados.Cria_Parametro("@p_descricao");
        Param[6] = objDados.Cria_Parametro("@p_id_controle");

        Param[0].Value = cod_sistema;
        Param[1].Value = data;
        Param[2].Value = data_atualizacao;
        Param[3].Value = versao;
        Param[4].Value = titulo;
        Param[5].Value = descricao;
        Param[6].Value = id_controle;

        Cmd.Parameters.AddRange(Param);
        try
        {
            // Nothing is read back, so success is known only from the absence of an exception.
            objDados.ExecuteNonQuery(ref Cmd);
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally
        {
            Cmd = null;
            objDados = null;
        }

    }

    public DataTable ListarInformesPagina(string nomeClasse, int nroLinhas, int ultimoID)
    {
        DataTable objTb = new DataTable();
        DALTelmerix.csDALTelmerix objDados = new DALTelmerix.csDALTelmerix();
        // The inner query turns the comma list in @p_nome_classe into rows by wrapping each entry
        // in an M element and casting the result to XML. An entry matches a function by URL when
        // it contains "~/", and always by classe equality. When @p_ultimo_id is above 0, only rows
        // ordered before that row by (data_atualizacao DESC, id DESC) are kept; an id with no row
        // leaves the result empty. ROW_NUMBER then limits the result to the first @p_nro_linhas
        // rows. For example, ultimoID 0 and nroLinhas 0 return the 10 newest rows.
        DbCommand Cmd = objDados.Cria_Comando(@"SELECT r.*, CASE WHEN ( ISNULL(r.versao,'') = ISNULL(@p_versao,'') AND ISNULL(r.tipo_implementacao,0) = 1 ) THEN CAST(1 AS BIT) ELSE CAST(0 AS BIT) END AS destacar
                                                    FROM (
		                                                    SELECT i.id, i.data_atualizacao, i.versao, i.descricao, i.tipo_implementacao, ROW_NUMBER() OVER (ORDER BY i.data_atualizacao DESC, i.id DESC) AS sequencia
		                                                    FROM dbo.informeatualiza		AS i
		                                                    INNER JOIN dbo.gofolha_funcao	AS f ON f.sistema = i.cod_sistema AND f.paginaid = i.paginaID
			                                                INNER JOIN (
                                                                            SELECT a.value('.', 'varchar(100)') AS funcao FROM (SELECT CAST('<M>' + REPLACE(@p_nome_classe, ',', '</M><M>') + '</M>' AS XML) AS col) AS A CROSS APPLY A.col.nodes ('/M') AS Split(a)
                                                                        )			        AS t ON ( ( CHARINDEX('~/', LTRIM(RTRIM(ISNULL(t.funcao,'')))) > 0 AND LTRIM(RTRIM(ISNULL(f.url,''))) = LTRIM(RTRIM(ISNULL(t.funcao,''))) ) OR ( f.classe = LTRIM(RTRIM(ISNULL(t.funcao,''))) ) )
		                                                    WHERE f.sistema = ISNULL(@p_sys,0)
		                                                      AND ( ISNULL(@p_ultimo_id,0) <= 0 OR EXISTS ( SELECT 1 FROM dbo.informeatualiza AS u WHERE u.id = @p_ultimo_id AND ( i.data_atualizacao < u.data_atualizacao OR ( i.data_atualizacao = u.data_atualizacao AND i.id < u.id ) ) ) )
	                                                     ) AS r
                                                    WHERE r.sequencia BETWEEN 1 AND ISNULL(@p_nro_linhas,10)
                                                    ORDER BY r.data_atualizacao DESC, r.id DESC");
        Cmd.CommandType = CommandType.Text;
        DbParameter[] Param = new DbParameter[5];
        Param[0] = objDados.Cria_Parametro("@p_sys");
        Param[1] = objDados.Cria_Parametro("@p_nome_classe");
        Param[2] = objDados.Cria_Parametro("@p_ultimo_id");
        Param[3] = objDados.Cria_Parametro("@p_nro_linhas");
        Param[4] = objDados.Cria_Parametro("@p_versao");
        // Nullable parameters fit the ISNULL guards in the SQL, which substitute defaults for any
        // null value.
        for (int i = 0; i < Param.Length; i++) { Param[i].IsNullable = true; }

        // The system code always comes from BaseUtility here, because this method takes no system
        // argument.
        Param[0].Value = BaseUtility.GetCodigoSistema();
        // A blank name is replaced so that the split yields one entry, which matches only a
        // function whose classe equals that text.
        Param[1].Value = !string.IsNullOrWhiteSpace(nomeClasse) ? nomeClasse : "NAO_RETORNAR";
        Param[2].Value = ultimoID;
        // Zero or negative values fall back to 10, the same default the SQL applies to a null.
        Param[3].Value = nroLinhas > 0 ? nroLinhas : 10;
        // A blank license version becomes an empty string, and because the SQL wraps both sides in
        // ISNULL, rows with a null versao are still marked destacar when tipo_implementacao is 1.
        Param[4].Value = !string.IsNullOrWhiteSpace(DadosLicenca.Versao) ? DadosLicenca.Versao : string.Empty;
        Cmd.Parameters.AddRange(Param);
        try
        {
            objDados.ExecuteQuery(ref Cmd, ref objTb);
            return objTb;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            objTb = null;
            Cmd = null;
            objDados = null;
        }
    }
}
