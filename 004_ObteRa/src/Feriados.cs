using System;
using System.Data;
using System.Web.Security;
using System.Text;
using System.Data.Common;
using SyvaVia;

public class Feriados
{
    private string _StringConexao = string.Empty;
	public Feriados()
	{
        // Without an argument, the connection string comes from the application's configuration
        // helper. It is used only by the two Dia_Util overloads; the other methods build their
        // data-access object without it.
        _StringConexao = BaseUtility.Retorna_StringConexao();
	}
    
    public Feriados(string StringConexao)
    {
        _StringConexao = StringConexao;
    }

    public DataTable AllFeriados()
    {
        return this.ListarFeriados(null, null, "", null, null, null);
    }

    /// <summary>
    /// Realiza a listagem de Feriados
    /// </summary>
    /// <param name="data_inicial">Data de inicio de pesquisa (Se não for passado, usa a data Atual)</param>
    /// <param name="data_final">Data de fim de pesquisa (se não passado, usa a data atual)</param>
    /// <param name="descricao">Descrição do Feriado (se não passado, usa nulo)</param>
    /// <param name="estado">Sigla de Estado (se não passado, usa nulo)</param>
    /// <param name="codMunicipio">Código de Município (se não passado, usa nulo)</param>
    /// <returns>DataTable com os registros pesquisados</returns>
    public DataTable ListarFeriados(DateTime? data_inicial, DateTime? data_final, string descricao,
        string estado, int? codMunicipio, int? id)
    {
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
        DataTable dtbFeriados = new DataTable();
        DbCommand cmdSelectFeriados = objDAL.Cria_Comando("CNDSP_FERIADOS_LISTA");
        cmdSelectFeriados.CommandType = System.Data.CommandType.StoredProcedure;
        // Parametros da Procedure
        DbParameter[] arrayParametros = new DbParameter[] { 
            objDAL.Cria_Parametro("@p_Data_Inicial"),
            objDAL.Cria_Parametro("@p_Data_Final"),
            objDAL.Cria_Parametro("@p_Descricao"),
            objDAL.Cria_Parametro("@p_Estado"),
            objDAL.Cria_Parametro("@p_Cod_Municipio"),
             objDAL.Cria_Parametro("@p_ID")
        };
        arrayParametros[0].Value = data_inicial;
        arrayParametros[1].Value = data_final;
        arrayParametros[2].Value = descricao;
        arrayParametros[3].Value = estado;
        arrayParametros[4].Value = codMunicipio;
        arrayParametros[5].Value = id;

        cmdSelectFeriados.Parameters.AddRange(arrayParametros);

        try
        {
            objDAL.ExecuteQuery(ref cmdSelectFeriados, ref dtbFeriados);
            return dtbFeriados;
        }
        catch (GoException objException)
        {
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // Clearing these locals has no effect on the DataTable already returned to the caller.
            cmdSelectFeriados = null;
            objDAL = null;
            dtbFeriados = null;
        }
    }

    /// <summary>
    ///     Realiza a pesquisa do estado pelo código do municipio
    /// </summary>
    /// <param name="codMunicipio">Código do Municipio</param>
    /// <returns>Retorna o Estado pertencente ao Municipio</returns>
    public string pesquisarEstado(int codMunicipio)
    {
        
        string varEstado = "";

        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
        // The code is an int, so only a number can be concatenated into this SQL. If no
        // municipality matches, the empty initial value is what is returned.
        DbCommand cmdPesquisarEstado = objDAL.Cria_Comando("Select estado from ilmunic where codigo = " + codMunicipio);

        cmdPesquisarEstado.CommandType = System.Data.CommandType.Text;

        try
        {
            objDAL.ExecuteQuery(ref cmdPesquisarEstado, ref varEstado);
            return varEstado;
        }
        catch (GoException objException)
        {
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    ///     Realiza a pesquisa do município pelo código do municipio
    /// </summary>
    /// <param name="codMunicipio">Código do Municipio</param>
    /// <returns>Retorna o nome do Municipio</returns>
    public string pesquisarCidade(int codMunicipio)
    {
        string varCidade = "";

        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
        // Same lookup as pesquisarEstado, on the city column; an unmatched code leaves the result
        // as an empty string.
        DbCommand cmdPesquisarCidade = objDAL.Cria_Comando("Select cidade from ilmunic where codigo = " + codMunicipio);

        cmdPesquisarCidade.CommandType = System.Data.CommandType.Text;

        try
        {
            objDAL.ExecuteQuery(ref cmdPesquisarCidade, ref varCidade);
            return varCidade;
        }
        catch (GoException objException)
        {
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    ///     Realiza a inclusão de um registro na tabela tsidfd (feriados)
    /// </summary>
    /// <param name="data">DateTime - Data do Feriado</param>
    /// <param name="descricao">String - Descrição do Feriado (Padrão Nacional)</param>
    /// <param name="estado">String - Estado do Feriado (Padrão Municipal)</param>
    /// <param name="codMunicipio">String - Código Municipio do Feriado (Padrão Municipal)</param>
    public void Inserir(DateTime data, string descricao, string estado, int? codMunicipio)
    {
        try
        {
            FeriadosOperacao('I', data, descricao, estado, codMunicipio, null);
        }
        catch (GoException objException)
        {
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }
    
    /// <summary>
    ///     Realiza a edição de um registro na tabela tsidfd (feriados)
    /// </summary>
    /// <param name="data">DateTime - Data do Feriado</param>
    /// <param name="descricao">String - Descrição do Feriado (Padrão Nacional)</param>
    /// <param name="estado">String - Estado do Feriado (Padrão Municipal)</param>
    /// <param name="codMunicipio">String - Código Municipio do Feriado (Padrão Municipal)</param>
    public void Alterar(DateTime data, string descricao, string estado, int? codMunicipio, int? id)
    {
        try
        {
            FeriadosOperacao('U', data, descricao, estado, codMunicipio, id);
        }
        catch (GoException objException)
        {
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    ///     Realiza a exclusão de um registro na tabela tsidfd (feriados)
    /// </summary>
    /// <param name="id">Identificador do Feriado</param>
    public void Excluir(int? id)
    {
        try
        {
            FeriadosOperacao('D', null, "", null, null, id);
        }
        catch (GoException objException)
        {
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }    

    /// <summary>
    ///     Realiza a operação de um registro na tabela tsidfd (feriados)
    /// </summary>
    public void FeriadosOperacao(char cTp, DateTime? data, string descricao, string estado, int? codMunicipio, int? id)
    {
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
        DbCommand cmdFeriadosOperacao = objDAL.Cria_Comando("CNDSP_FERIADOS_OPERACAO");

        cmdFeriadosOperacao.CommandType = System.Data.CommandType.StoredProcedure;
        // Parametros da Procedure
        DbParameter[] arrayParametros = new DbParameter[] {   
            objDAL.Cria_Parametro("@p_Tp"),
            objDAL.Cria_Parametro("@p_Data"),
            objDAL.Cria_Parametro("@p_Descricao"),
            objDAL.Cria_Parametro("@p_Estado"),
            objDAL.Cria_Parametro("@p_Cod_Municipio"),
            objDAL.Cria_Parametro("@p_ID")
        };
        arrayParametros[0].Value = cTp;
        // A null date or code is assigned as a C# null; whether it reaches the procedure as a
        // database NULL depends on Cria_Parametro.
        arrayParametros[1].Value = data;
        arrayParametros[2].Value = descricao;
        arrayParametros[3].Value = estado;
        arrayParametros[4].Value = codMunicipio;
        arrayParametros[5].Value = id;

        cmdFeriadosOperacao.Parameters.AddRange(arrayParametros);

        try
        {
            objDAL.ExecuteNonQuery(ref cmdFeriadosOperacao);
        }
        catch (GoException objException)
        {
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            arrayParametros = null;
            cmdFeriadosOperacao = null;
            objDAL = null;
        }
    }

    /// <summary>
    ///     Realiza a geração de feriados de um determinado ano que ainda não existam no banco
    /// </summary>
    /// <param name="ano">Ano em que se deseja gerar os feriados</param>
    public void GerarFeriados(int ano)
    {
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
        StringBuilder queryLog = new StringBuilder(string.Empty);

        GoLOG objLOG = new GoLOG();
        DbCommand cmdGeraFeriados = objDAL.Cria_Comando("CNDSP_FERIADOS_NACIONAIS");

        cmdGeraFeriados.CommandType = System.Data.CommandType.StoredProcedure;

        DateTime Inicio = DateTime.Now;
        string Erro = string.Empty;
        string indice = "";

        // Parâmetro de entrada
        DbParameter[] arrayParametros = new DbParameter[] {
            objDAL.Cria_Parametro("@p_ano")
        };
        // Every input parameter is marked nullable before the year is set.
        for (var i = 0; i < arrayParametros.Length; i++)
            arrayParametros[i].IsNullable = true;

        arrayParametros[0].Value = ano;
        
        cmdGeraFeriados.Parameters.AddRange(arrayParametros);

        try
        {
            objDAL.ExecuteNonQuery(ref cmdGeraFeriados);
            // The log text is HTML, because the log viewer renders these tags. It is built only
            // after the procedure succeeds, so a failed run logs an empty description.
            queryLog.AppendFormat("<strong>Geração de feriados para o ano</strong>: {0}", ano);
            queryLog.Append("<br />");

            // The log index depends on which system is running. For any system code other than
            // these three, the index stays empty and the log is still written.
            if (BaseUtility.GetCodigoSistema() == (Int32)EnumTpSistema.Concilia)
            {
                indice = EnumShareTableGoLog.ConciliaFeriados.GetEnum<EnumShareTableGoLog>();
            }
            else if (BaseUtility.GetCodigoSistema() == (Int32)EnumTpSistema.BaixaImovel)
            {
                indice = EnumShareTableGoLog.ConciliaImovelFeriados.GetEnum<EnumShareTableGoLog>();
            }
            else if (BaseUtility.GetCodigoSistema() == (Int32)EnumTpSistema.Folha)
            {
                indice = EnumShareTableGoLog.FolhaFeriados.GetEnum<EnumShareTableGoLog>();
            }
        }
        catch (GoException objException)
        {
            Erro = objException.Message;
            throw new GoException(objException.Message);
        }
        catch (GoExceptionOperacional objExceptionOperacional)
        {
            Erro = objExceptionOperacional.Message;
            throw new GoExceptionOperacional(objExceptionOperacional.Message);
        }
        catch (Exception e)
        {
            Erro = e.Message;
            throw new Exception(e.Message);
        }
        finally
        {
            #region Gravação do Log

            cmdGeraFeriados = null;
            objDAL = null;

            // This runs on success and on failure alike, so each generation attempt is logged with
            // its start time, end time and error message, which stays empty on success.
            // Membership.GetUser() needs an authenticated user; without one it returns null and
            // this call throws from inside the finally block, replacing any earlier exception.
            objLOG.Gravar(BaseUtility.GetCodigoSistema(),
                 Membership.GetUser().UserName,
                 indice,
                 EnumInsercaoLOG.PesquisarProcessar.GetEnum<EnumInsercaoLOG>(),
                 queryLog.ToString(),
                 null, 0, null, null, null, null, null,
                 null,
                 Inicio, DateTime.Now, Erro);
            #endregion
        }
    }

    /// <summary>
    /// Retorna o próximo dia útil da data em relação a data informada
    /// </summary>
    /// <param name="Data">Data informada</param>
    /// <returns>Retorna o próximo dia útil</returns>
    /// <example>
    /// <code>
    ///Feriados objFeriados = new Feriados();
    ///
    /// try
    /// {
    ///     DateTime data = objFeriados.Proximo_Dia_Util(DateTime.Now);
    /// }
    /// catch (Exception e)
    /// { 
    ///     throw new Exception(e.Message);   
    /// }
    /// </code>
    /// </example>
    public DateTime Proximo_Dia_Util(DateTime Data)
    {
        /* Muda para dia útil o próximo dia, caso o dia seja um final de semana
         * ou um feriado nacional, ou um feriado específico cadastrado no sistema */
        return Dia_Util(Data, null, null, false);
    }

    /// <summary>
    /// Retorna o Dia Útil Anterior da data m
    /// </summary>
    /// <returns>Data anterior ao dia passado como parâmetro, verificando se a mesma é um Feriado (Nacional ou
    /// específico do Local ou BD), sábado ou domingo</returns>
    public DateTime Anterior_Dia_Util(DateTime Data)
    {
        /* Muda para dia útil o dia anterior, caso o dia seja um final de semana
         * ou um feriado nacional, ou um feriado específico cadastrado no sistema */
        return Dia_Util(Data, null, null, true);
    }

    public DateTime Dia_Util(DateTime Data, int? Condominio, int? ContaBancaria, bool Dia_Util_Anterior)
    {
        // The placeholders are text-replaced, not bound as parameters, so each token must be
        // unique and no token may be a prefix of another. The date goes inside quotes because it
        // is spliced as a literal string.
        string command = "Select dbo.CNDSF_APURA_PROXIMO_DIA_UTIL('@p_Data',@p_Condominio,@p_ContaBancaria,@p_Diminui)";
        // The date is always written as day/month/year with the time dropped, so the database
        // function must read that format. 5 March 2024 at 14:30 becomes '05/03/2024'.
        command = command.Replace("@p_Data", Data.ToString("dd/MM/yyyy"));
        // A missing condominium or bank account becomes the SQL keyword null, unquoted, so the
        // function receives a real NULL rather than the text "null".
        if (Condominio.HasValue) command = command.Replace("@p_Condominio", Condominio.ToString());
        else command = command.Replace("@p_Condominio", "null");
        if (ContaBancaria.HasValue) command = command.Replace("@p_ContaBancaria", ContaBancaria.ToString());
        else command = command.Replace("@p_ContaBancaria", "null");
        // The flag is sent as 1 to walk backwards to the previous business day and as 0 to walk
        // forwards to the next one.
        command = command.Replace("@p_Diminui", Dia_Util_Anterior ? "1" : "0");
        // Unlike the other methods, this one uses the connection string held by the instance and
        // always the SqlClient provider.
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);

        DbCommand cmdPesquisarProximoDiaUtil = objDAL.Cria_Comando(command);
        cmdPesquisarProximoDiaUtil.CommandType = System.Data.CommandType.Text;

        try
        {
            String prov_Data = "";
            objDAL.ExecuteQuery(ref cmdPesquisarProximoDiaUtil, ref prov_Data);
            // The function's result comes back as text and is parsed with the current culture, so
            // the server's date format and the thread culture must agree, or the parse throws or
            // swaps day and month.
            return Convert.ToDateTime(prov_Data);
        }
        catch (Exception e)
        {
            // Only the message is kept; the original exception type and stack trace are lost here.
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            cmdPesquisarProximoDiaUtil = null;
            objDAL = null;
        }
    }

    /// <summary>
    /// Returns the n-th business day of the given month and year as computed by the database
    /// function. The three integers are concatenated straight into the SQL text, so they always
    /// arrive as numeric literals.
    /// </summary>
    public DateTime Dia_Util(Int32 mes, Int32 ano, Int32 nroDiaUtil)
    {
        string sql = "Select dbo.GLBSF_APURA_DIAUTIL(" + mes + ", " + ano + ", " + nroDiaUtil + ")";

        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);

        DbCommand cmdDiaUtil = objDAL.Cria_Comando(sql);
        cmdDiaUtil.CommandType = System.Data.CommandType.Text;

        try
        {
            String prov_Data = "";
            objDAL.ExecuteQuery(ref cmdDiaUtil, ref prov_Data);
            // As above, the textual result is parsed with the current culture.
            return Convert.ToDateTime(prov_Data);
        }
        catch (Exception e)
        {
            // Rethrowing the caught variable resets its stack trace to this line.
            throw e;
        }
        finally
        {
            cmdDiaUtil = null;
            objDAL = null;
        }
    }
}
