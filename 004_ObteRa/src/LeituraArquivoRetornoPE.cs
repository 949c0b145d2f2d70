using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Text;

using DALTelmerix;
using SyvaVia;

/// <summary>
/// A serializable job description for reading a bank return file of electronic payments. It runs
/// through the class named in NomeClasse, and its output is zipped.
/// </summary>
[Serializable]
public class LeituraArquivoRetornoPE : Processo
{
    protected internal int _Lote;
    protected internal string _Nome_Arquivo;
    protected internal string _BancoLog;
    protected internal bool _UtilizarDataArq;
    protected internal DateTime? _DataBaixa;
    protected internal bool _Comprovantes;
    protected internal bool _ListagemArquivo;
    protected internal bool _SomenteRejeicoes;
    protected internal bool? _SomenteRastreamento;
    protected internal bool _SepararPagina;
    protected internal int? _Id_Modelo;
    protected internal string _NomeModelo;
    protected internal List<Reports_Variaveis> _Variaveis;
    protected internal string _Usuario;
    protected internal bool _Vincular_Comprovantes;
    protected internal bool _Ignorar_Baixa;
    protected internal bool? _AcompRetorno;

    /// <summary>
    /// This constructor sets nothing, so ProcessoTipo, Zipar and NomeClasse stay unset.
    /// </summary>
    public LeituraArquivoRetornoPE()
    {
    }

    /// <summary>
    /// Follow-up of returns and tracking-only are passed as null here, which is not the same as
    /// false for fields declared bool?.
    /// </summary>
    public LeituraArquivoRetornoPE(int Lote, string nome_arquivo,
        string banco_log, bool UtilizarDataArq, DateTime? data_baixa,
        bool comprovantes, bool listagem_arquivo, bool somente_rejeicoes, bool separar_pagina,
        int? IdModelo, string nome_modelo, List<Reports_Variaveis> _Variaveis, string usuario)
    {
        Construtor(Lote, nome_arquivo, banco_log, UtilizarDataArq, data_baixa, comprovantes,
            listagem_arquivo, somente_rejeicoes, separar_pagina, IdModelo, nome_modelo, _Variaveis, usuario, false, false, null, null);
    }

    public LeituraArquivoRetornoPE(int Lote, string nome_arquivo,
        string banco_log, bool UtilizarDataArq, DateTime? data_baixa,
        bool comprovantes, bool listagem_arquivo, bool somente_rejeicoes, bool separar_pagina,
        int? IdModelo, string nome_modelo, List<Reports_Variaveis> _Variaveis, string usuario, bool acompRetorno)
    {
        Construtor(Lote, nome_arquivo, banco_log, UtilizarDataArq, data_baixa, comprovantes,
            listagem_arquivo, somente_rejeicoes, separar_pagina, IdModelo, nome_modelo, _Variaveis, usuario, false, false, acompRetorno, false);
    }

    /// <summary>
    /// The short form used for linking receipts to the document catalogue. It uses the file's
    /// dates, lists the file, links receipts, skips the settlement step, and turns on follow-up and
    /// tracking-only.
    /// </summary>
    public LeituraArquivoRetornoPE(int Lote, string nome_arquivo,
        string banco_log, string usuario)
    {
        Construtor(Lote, nome_arquivo, banco_log, true, null, false,
            true, false, false, null, null, null, usuario, true, true, true, true);
    }

    public LeituraArquivoRetornoPE(int Lote, string nome_arquivo,
        string banco_log, bool UtilizarDataArq, DateTime? data_baixa, bool comprovantes,
        bool listagem_arquivo, bool somente_rejeicoes, bool separar_pagina, int? IdModelo,
        string nome_modelo, List<Reports_Variaveis> _Variaveis, string usuario, bool vincular_comprovantes, bool ignorar_baixa)
    {
        Construtor(Lote, nome_arquivo, banco_log, UtilizarDataArq, data_baixa, comprovantes,
            listagem_arquivo, somente_rejeicoes, separar_pagina, IdModelo, nome_modelo, _Variaveis, usuario, vincular_comprovantes, ignorar_baixa, null, null);
    }
    /// <summary>
    /// Every public constructor goes through here, so ProcessoTipo, Zipar and NomeClasse are always
    /// set the same way.
    /// </summary>
    protected void Construtor(int Lote, string nome_arquivo,
        string banco_log, bool UtilizarDataArq, DateTime? data_baixa, bool comprovantes,
        bool listagem_arquivo, bool somente_rejeicoes, bool separar_pagina,
        int? IdModelo, string nome_modelo, List<Reports_Variaveis> _Variaveis, string usuario, bool vincular_comprovantes, bool ignorar_baixa,
        bool? acompRetorno, bool? somente_rastreamento)
    {
        _Lote = Lote;
        _Nome_Arquivo = nome_arquivo;
        _BancoLog = banco_log;
        _UtilizarDataArq = UtilizarDataArq;
        _DataBaixa = data_baixa;
        _Comprovantes = comprovantes;
        _ListagemArquivo = listagem_arquivo;
        _SomenteRejeicoes = somente_rejeicoes;
        _SomenteRastreamento = somente_rastreamento;
        _SepararPagina = separar_pagina;
        _Id_Modelo = IdModelo;
        _NomeModelo = nome_modelo;
        this._Variaveis = _Variaveis;
        _Usuario = usuario;
        this._Vincular_Comprovantes = vincular_comprovantes;
        this._Ignorar_Baixa = ignorar_baixa;
        _AcompRetorno = acompRetorno;

        this.ProcessoTipo = ProcessoTipo.LerArqRetornoPE;
        this.Zipar = true;
        this.NomeClasse = "LeituraArquivoRetornoPEProcess";
    }

    /// <summary>
    /// HTML summary for the job log. The type line depends on both flags together: only ignoring
    /// settlement while also linking receipts counts as catalogue linking.
    /// </summary>
    public override string ToString()
    {
        StringBuilder resultado = new StringBuilder(String.Empty);

        if (_Ignorar_Baixa && _Vincular_Comprovantes)
        {
            resultado.AppendFormat("<strong>Tipo de processamento:</strong> Vincular comprovantes ao catálogo de documentos");
            resultado.Append("<br />");
        }
        else
        {
            resultado.AppendFormat("<strong>Tipo de processamento:</strong> Vínculo do espelho de pagamentos ao catálogo de documentos");
            resultado.Append("<br />");
        }

        resultado.AppendFormat("<strong>Arquivo:</strong> {0}", this._Nome_Arquivo);
        resultado.Append("<br />");
        resultado.AppendFormat("<strong>Banco:</strong> {0}", this._BancoLog);
        resultado.Append("<br />");
        resultado.AppendFormat("<strong>Utilizar a data da baixa que consta no arquivo:</strong> {0}", this._UtilizarDataArq ? "Sim" : "Não");
        resultado.Append("<br />");

        // The settlement date is shown only when one was given. When the file's own date is used,
        // it is usually null.
        if (this._DataBaixa.HasValue)
        {
            resultado.AppendFormat("<strong>Data da baixa:</strong> {0}", Convert.ToDateTime(this._DataBaixa).ToString("dd/MM/yyyy"));
            resultado.Append("<br />");
        }

        resultado.AppendFormat("<strong>Imprimir comprovantes:</strong> {0}", this._Comprovantes ? "Sim" : "Não");
        resultado.Append("<br />");

        // The model line is skipped for bank 237 or any label containing "Bradesco", matched on
        // text within _BancoLog. A null _BancoLog would throw here once a model name is set.
        if (!String.IsNullOrWhiteSpace(this._NomeModelo) && !this._BancoLog.Contains("237") && !this._BancoLog.Contains("Bradesco"))
        {
            resultado.AppendFormat("<strong>Modelo:</strong> {0}", this._NomeModelo);
            resultado.Append("<br />");
        }

        resultado.AppendFormat("<strong>Imprimir listagem do arquivo:</strong> {0}", this._ListagemArquivo ? "Sim" : "Não");
        resultado.Append("<br />");
        resultado.AppendFormat("<strong>Somente rejeições:</strong> {0}", this._SomenteRejeicoes ? "Sim" : "Não");
        resultado.Append("<br />");
        resultado.AppendFormat("<strong>Separar página por conta bancária:</strong> {0}", this._SepararPagina ? "Sim" : "Não");
        resultado.Append("<br />");
        return resultado.ToString();
    }

    // Lista os comprovantes padrões gerenciais
    public DataTable Modelos_Comprovantes_Lista()
    {
        string diretorioSistema = BaseUtility.GetSiglaSistema();
        // Accounting shares the management templates, so CTB is looked up as GER.
        if (diretorioSistema == "CTB")
            diretorioSistema = "GER";

        // Cria Ojeto Telmerix e DataTable
        csDALTelmerix objTelmerix = new csDALTelmerix();
        DataTable dtDados = new DataTable();

        // Prepara o objeto DbCommand com os dados da procedure
        DbCommand dbCommand = objTelmerix.Cria_Comando("Select id, titulo From glbReports where classe = @p_Classe and chave = 'MODELO' Order By padrao desc");
        dbCommand.CommandType = CommandType.Text;
        dbCommand.Parameters.Add(objTelmerix.Cria_Parametro("@p_Classe", diretorioSistema + "@LeituraArquivoRetornoPE"));

        try
        {
            // Executa o procedure o e armazena o resultado na DataTable
            objTelmerix.ExecuteQuery(ref dbCommand, ref dtDados);
            return dtDados;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns the template's variables with Valor_Padrao filled from the system settings. Each
    /// variable's default is stored under the key LEITURA_ARQ_RETORNO_VARIAVEL_&lt;id&gt;.
    /// </summary>
    public DataTable Variaveis_Comprovante_Lista(int Id_Modelo, string StringConexao)
    {
        DataTable dtVarModelo = null;
        DataTable dtVarParametros = null;
        ParamSistema paramSistema = null;

        // Recebe e armazena em memoria a String de Conexão atual com o database caso esta venha nula
        if (String.IsNullOrWhiteSpace(StringConexao))
            StringConexao = BaseUtility.Retorna_StringConexao();

        // Cria objeto Telmerix
        csDALTelmerix objTelmerix = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);

        // Prepara o objeto DbCommand com os dados da procedure
        DbCommand dbCommand = objTelmerix.Cria_Comando("Select * From glbReports_Variaveis Where id_Report = @p_id_Modelo");
        dbCommand.CommandType = CommandType.Text;

        // Prepara os paramtetros que serão passados em tempo de execução
        DbParameter[] dbParameters = new DbParameter[] { objTelmerix.Cria_Parametro("@p_id_Modelo", Id_Modelo) };

        // Prepara a possibilidade de nulidade dos paramenros externos da procedure
        dbParameters[0].IsNullable = true;

        // Adiciona os paramtetros no objeto
        dbCommand.Parameters.AddRange(dbParameters);

        try
        {
            dtVarModelo = new DataTable();
            dtVarParametros = new DataTable();
            paramSistema = new ParamSistema(StringConexao);
            String ChaveWHERE = String.Empty;

            // Lista as variaveis do modelo de comprovantes selecionado
            objTelmerix.ExecuteQuery(ref dbCommand, ref dtVarModelo);

            // Verificando se não existem variaveis para o modelo, não faz a pesquisa dos parametros
            if (dtVarModelo.Rows.Count > 0)
            {
                // Prepara a Chave Where com as Chaves para pegar os parametros de cada variavel
                foreach (DataRow rowVar in dtVarModelo.Rows)
                {
                    // This builds a quoted, comma-separated key list for an IN clause. For
                    // example, ids 5 and 12 give
                    // 'LEITURA_ARQ_RETORNO_VARIAVEL_5','LEITURA_ARQ_RETORNO_VARIAVEL_12'.
                    if (ChaveWHERE == "")
                        ChaveWHERE = "'LEITURA_ARQ_RETORNO_VARIAVEL_" + rowVar["id"] + "'";
                    else
                        ChaveWHERE += ",'LEITURA_ARQ_RETORNO_VARIAVEL_" + rowVar["id"] + "'";
                }

                // Lista os parametros das variaveis
                dtVarParametros = paramSistema.ListaValoresParametros(0, ChaveWHERE);

                // Verifica se a lista com os parametros das variaveis a serem impressas não veio vazia
                if (dtVarParametros.Rows.Count > 0)
                    // Percorre as variaveis do modelo Armazenadas e preenche com o valor padrão na coluna destinada
                    foreach (DataRow rowVar in dtVarModelo.Rows)
                        // Busca pelo valor padrão armazenado no parametro desta variavel especficia com o mesmo ID
                        if (dtVarParametros.Select("chave like '%_" + rowVar["id"].ToString() + "'").Length > 0)
                            rowVar["Valor_Padrao"] = dtVarParametros.Select("chave like '%_" + rowVar["id"].ToString() + "'")[0]["VALOR"];
            }
            return dtVarModelo;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally // Trata finalização e liberação de memoria
        {
            paramSistema = null;

            if (dtVarModelo != null)
                dtVarModelo.Dispose();

            if (dtVarParametros != null)
                dtVarParametros.Dispose();
        }
    }

    /// <summary>
    /// Removes the stored variable defaults for company code 0. The settings table is chosen by the
    /// system acronym: CND, IMV or CTB.
    /// </summary>
    public void Deleta_Variaveis_Parametros()
    {
        String _Database = String.Empty;

        // Caso seja gerencial
        if (BaseUtility.GetSiglaSistema() == "CND")
            _Database = "paramsistema_condo";
        // Caso seja imoveis
        else if (BaseUtility.GetSiglaSistema() == "IMV")
            _Database = "paramsistema_imoveis";
        // Caso seja contabil
        else if (BaseUtility.GetSiglaSistema() == "CTB")
            _Database = "paramsistema_contabil";

        // Cria Ojeto Telmerix e DataTable
        csDALTelmerix objTelmerix = new csDALTelmerix();

        // Prepara o objeto DbCommand com os dados da procedure
        DbCommand dbCommand = objTelmerix.Cria_Comando("Delete " + _Database + " where codigo = 0 and chave like 'LEITURA_ARQ_RETORNO_VARIAVEL_%'");
        dbCommand.CommandType = CommandType.Text;

        try
        {
            objTelmerix.ExecuteNonQuery(ref dbCommand);
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Lists return follow-up between two dates. A null bank is sent as a null parameter, since
    /// every parameter is made nullable.
    /// </summary>
    public DataTable Acomp_Retorno_PagtoEletronico(DateTime Inicio, DateTime Final, int? Banco)
    {
        // Cria Ojeto Telmerix e DataTable
        csDALTelmerix objTelmerix = new csDALTelmerix();
        DataTable dtDados = new DataTable();

        // Prepara o objeto DbCommand com os dados da procedure
        DbCommand dbCommand = objTelmerix.Cria_Comando("GLB_PAGTO_ELETR_RETORNO_ACOMP_LISTA");
        dbCommand.CommandType = CommandType.StoredProcedure;

        // Prepara os paramtetros que serão passados em tempo de execução
        DbParameter[] dbParameters = new DbParameter[3];
        dbParameters[0] = objTelmerix.Cria_Parametro("@p_DATA_INICIAL");
        dbParameters[1] = objTelmerix.Cria_Parametro("@p_DATA_FINAL");
        dbParameters[2] = objTelmerix.Cria_Parametro("@P_Banco");

        foreach (DbParameter prParam in dbParameters)
            prParam.IsNullable = true;

        // Preenche os paramtetros que seram passados em tempo de execução
        dbParameters[0].Value = Inicio;
        dbParameters[1].Value = Final;
        dbParameters[2].Value = Banco.HasValue ? (object)Banco.Value : DBNull.Value;

        // Adiciona os paramtetros no objeto
        dbCommand.Parameters.AddRange(dbParameters);

        try
        {
            // Executa o procedure o e armazena o resultado na DataTable
            objTelmerix.ExecuteQuery(ref dbCommand, ref dtDados);
            return dtDados;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milefiscalizaçãolhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objTelmerix = null;
            dtDados.Dispose();
            dbCommand.Dispose();
        }
    }
}
