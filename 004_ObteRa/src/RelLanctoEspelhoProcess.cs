/*
 * Builds a payable-entries mirror report as a PDF. Imprimir or GerarPdf call ImprimirBase, which
 * picks one system or runs all three, each with the same steps: run that system's stored
 * procedure, rename the returned tables, load a template into a Stimulsoft report, rewrite
 * document links and, for the embedded template, catalogue one PDF per entry. The fields are
 * shared state across these calls. _RelLanctoEspelho.Ds holds the last result set, _Report and oSR
 * hold the last loaded report and its export wrapper, and _Mensagem_Retorno_SemConteudo holds the
 * last status text. Relatorio only returns bytes after Imprimir has loaded a report.
 */
using DALTelmerix;
using SyvaVia;
using ObteRa;
using SolvaDex;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.UI;

/// <summary>
/// The constructor receives every filter in a parameter object; the fields below keep the report,
/// export wrapper, system code and status text of the most recent run.
/// </summary>
public class RelLanctoEspelhoProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
  /// <summary>
  /// Replaced by each template or model load; GerarPdf disposes it after writing the file, and
  /// Catalogo_Lancamentos always sets it to null.
  /// </summary>
  private StiReport _Report;
  /// <summary>
  /// Export wrapper around _Report, created right after each load; Imprimir clears it when no
  /// connection string was given.
  /// </summary>
  private StimulReportProcess oSR;
  //
  private RelLanctoEspelho _RelLanctoEspelho;
  //
  private int _IdSolicitacao = 0;
  /// <summary>
  /// Stays 0 until a caller sets it or a ProcessaQuery method fills its own default; each query
  /// method runs its result checks only when this matches its code.
  /// </summary>
  private int _CodigoSistema = 0;
  //
  private string _ArquivoGerado = string.Empty;
  //
  private string _StringConexao = string.Empty;
  /// <summary>
  /// Read and written only through its property here; no method in this class assigns it.
  /// </summary>
  private string _Mensagem_Retorno_ComConteudo = string.Empty;
  /// <summary>
  /// Set by the query checks and by the catalogue step; it is only assigned, never reset, so in a
  /// run over several systems the last assignment wins.
  /// </summary>
  private string _Mensagem_Retorno_SemConteudo = string.Empty;
  //
  #region (+) Construtor e Destrutor
  public RelLanctoEspelhoProcess(object oRelLanctoEspelho)
  {
    // Casting null gives null without an exception, so the object is only rejected later when a
    // member is read; a wrong type is rethrown as a plain Exception with only its message.
    try
    {
      RelLanctoEspelho oIpu = (RelLanctoEspelho)oRelLanctoEspelho;
      _RelLanctoEspelho = oIpu;
    }
    catch (Exception ex)
    {
      throw new Exception(ex.Message);
    }
  }
  /// <summary>
  /// Cleanup runs only when a connection string was set. It disposes the report, drops the
  /// references and calls Dispose, which only suppresses finalization.
  /// </summary>
  ~RelLanctoEspelhoProcess()
  {
    if (!string.IsNullOrWhiteSpace(_StringConexao))
    {
      if (_Report != null)
      {
        _Report.Dispose();
      }
      if (oSR != null)
      {
        oSR = null;
      }
      if (_RelLanctoEspelho != null)
      {
        _RelLanctoEspelho = null;
      }
      Dispose();
    }
  }
  #endregion (-) Construtor e Destrutor
  /// <summary>
  /// Releases nothing itself; the report is disposed only by GerarPdf or by the finalizer.
  /// </summary>
  public void Dispose()
  {
    GC.SuppressFinalize(this);
  }
  public int TipoArquivoSaida()
  {
    return 2;
  }
  /// <summary>
  /// Fixed name, unlike GerarPdf, which builds a timestamped file name.
  /// </summary>
  public string NomeArqSaida()
  {
    return "RelLanctoEspelho.pdf";
  }
  /// <summary>
  /// Código do sistema - 85 -> Condomínios // 90 -> Imóveis // 88 -> Sollalin
  /// </summary>
  public int CodigoSistema
  {
    get { return _CodigoSistema; }
    set { _CodigoSistema = value; }
  }
  /// <summary>
  /// String de conexão
  /// </summary>
  public string StringConexao
  {
    get { return _StringConexao; }
    set { _StringConexao = value; }
  }
  public string Mensagem_Retorno_ComConteudo
  {
    get { return _Mensagem_Retorno_ComConteudo; }
    set { _Mensagem_Retorno_ComConteudo = value; }
  }
  public string Mensagem_Retorno_SemConteudo
  {
    get { return _Mensagem_Retorno_SemConteudo; }
    set { _Mensagem_Retorno_SemConteudo = value; }
  }
  /// <summary>
  /// Call after Imprimir. Once Catalogo_Lancamentos has run, _Report is null, so this returns null
  /// even though rows were found.
  /// </summary>
  public Byte[] Relatorio()
  {
    // For the built-in template oSR is built by the load step, and again here when Imprimir has
    // cleared it; for a user template a new wrapper is made from _Report. Either way, null means
    // nothing was produced.
    if (_RelLanctoEspelho._TipoRelatorio == 0)
    {
      if (_Report != null)
      {
        if (oSR == null)
        {
          oSR = new StimulReportProcess(_Report);
        }
        return oSR.ExportaPdf();
      }
    }
    else
    {
      if (_Report != null)
      {
        // A new wrapper is always made here, so any wrapper made when the model was loaded is
        // discarded.
        oSR = new StimulReportProcess(_Report);
        return oSR.ExportaPdf();
      }
    }
    // Reached when no report was loaded, for example when the entries table came back empty or the
    // system code matched nothing.
    return null;
  }
  public string ArquivoGerado
  {
    get { return _ArquivoGerado; }
  }
  public int Codigo_Empresa
  {
    get { throw new Exception("The method or operation is not implemented."); }
  }
  public int IdSolicitacao
  {
    set { _IdSolicitacao = value; }
    get { return _IdSolicitacao; }
  }
  #region (+) Métodos Relatorios
  /// <summary>
  /// Imprimir o relatorio utilizado a camada de negócio
  /// </summary>
  public object Imprimir() //Processo
  {
    // Returns the StiReport itself as object, so the caller can render it; Relatorio can
    // afterwards export it to bytes.
    try
    {
      ImprimirBase();
      if (_Report != null)
      {
        return _Report;
      }
      else
      {
        return null;
      }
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
      // Runs after success and failure alike, but only when no connection string was given;
      // Relatorio then rebuilds the wrapper for the embedded template.
      if (string.IsNullOrWhiteSpace(_StringConexao))
      {
        oSR = null;
      }
    }
  }
  public void GerarPdf() //Processo
  {
    try
    {
      // Name is the prefix, then the current time as ddMMyyHHmmss, then milliseconds padded by
      // "00#" to three digits (7 becomes "007", 45 becomes "045"). DateTime.Now is read twice, so
      // the milliseconds come from a second reading.
      string str_FileHtml = "RelLanctoEspelho_" + System.DateTime.Now.ToString("ddMMyyHHmmss") + System.DateTime.Now.Millisecond.ToString("00#") + ".pdf";
      ImprimirBase();
      if (_Report != null)
      {
        // Uses the wrapper made during the load, joins the directory and the name with a
        // backslash, and stores only the bare file name in ArquivoGerado. When cataloguing ran,
        // _Report is already null and no file is written.
        oSR.ExportaPdf(_RelLanctoEspelho.DiretorioGerado + @"\" + str_FileHtml);
        _ArquivoGerado = str_FileHtml;
        _Report.Dispose();
      }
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
  #region (+) Métodos Auxiliares
  /// <summary>
  /// The connection falls back to BaseUtility.Retorna_StringConexao when none was given; the system
  /// code defaults to 85. The stored procedure takes twenty parameters, and its result set is
  /// stored in the parameter object's Ds for the print step.
  /// </summary>
  private void ProcessaQuery_Condo()
  {
    System.Data.DataSet oDataSet = new System.Data.DataSet();
    string str_ConexaoSpace = string.Empty;
    //
    if (string.IsNullOrWhiteSpace(_StringConexao))
    {
      str_ConexaoSpace = BaseUtility.Retorna_StringConexao();
    }
    else
    {
      str_ConexaoSpace = _StringConexao;
    }
    //
    if (_CodigoSistema == 0)
    {
      // Only a zero code is replaced. A caller-set code is kept, so with, say, 90 the checks after
      // the query (which test for 85) are skipped.
      _CodigoSistema = 85;
    }
    //
    csDALTelmerix oCSDALTelmerix = new csDALTelmerix(str_ConexaoSpace, "System.Data.SqlClient", false);
    DbCommand oDbCommand = oCSDALTelmerix.Cria_Comando("CNDSP_RELATORIO_LANCTO_CONTAS_PAGAR");
    //
    oDbCommand.CommandType = CommandType.StoredProcedure;
    //
    DbParameter[] arr_parameters = new DbParameter[20];
    //
    #region (-) Definição dos Parâmetros
    arr_parameters[0] = oCSDALTelmerix.Cria_Parametro("@p_TpRelatorio");
    arr_parameters[1] = oCSDALTelmerix.Cria_Parametro("@p_Data_Inclusao");
    arr_parameters[2] = oCSDALTelmerix.Cria_Parametro("@p_Nro_Lancto_Ini");
    arr_parameters[3] = oCSDALTelmerix.Cria_Parametro("@p_Nro_Lancto_Fin");
    arr_parameters[4] = oCSDALTelmerix.Cria_Parametro("@p_Codigo_Inicial");
    arr_parameters[5] = oCSDALTelmerix.Cria_Parametro("@p_Codigo_Final");
    arr_parameters[6] = oCSDALTelmerix.Cria_Parametro("@p_Vencto_Ini");
    arr_parameters[7] = oCSDALTelmerix.Cria_Parametro("@p_Vencto_Fin");
    arr_parameters[8] = oCSDALTelmerix.Cria_Parametro("@p_Gerente");
    arr_parameters[9] = oCSDALTelmerix.Cria_Parametro("@p_Usuario");
    arr_parameters[10] = oCSDALTelmerix.Cria_Parametro("@p_Tipo_Lancamento");
    arr_parameters[11] = oCSDALTelmerix.Cria_Parametro("@p_Tipo_pagamento");
    arr_parameters[12] = oCSDALTelmerix.Cria_Parametro("@p_Conta_Contabil");
    arr_parameters[13] = oCSDALTelmerix.Cria_Parametro("@p_UserName");
    arr_parameters[14] = oCSDALTelmerix.Cria_Parametro("@p_Pagto_Ini");
    arr_parameters[15] = oCSDALTelmerix.Cria_Parametro("@p_Pagto_Fin");
    arr_parameters[16] = oCSDALTelmerix.Cria_Parametro("@p_Chave");
    arr_parameters[17] = oCSDALTelmerix.Cria_Parametro("@p_Lote_PE");
    arr_parameters[18] = oCSDALTelmerix.Cria_Parametro("@p_UsuarioCatalogo");
    arr_parameters[19] = oCSDALTelmerix.Cria_Parametro("@p_Stimul");
    //
    for (int i = 0; i < arr_parameters.Length; i++)
    {
      //setando todos os parametros como nulos 
      arr_parameters[i].IsNullable = true;
    }
    #endregion (-) Definição dos Parâmetros
    //
    #region (-) Setando Valores nos Parametros
    arr_parameters[0].Value = _RelLanctoEspelho._TipoRelatorio;
    arr_parameters[1].Value = _RelLanctoEspelho._DataInclusao;
    arr_parameters[2].Value = _RelLanctoEspelho._Nro_Lancto_Ini;
    arr_parameters[3].Value = _RelLanctoEspelho._Nro_Lancto_Fin;
    arr_parameters[4].Value = _RelLanctoEspelho._CondominioInicial;
    arr_parameters[5].Value = _RelLanctoEspelho._CondominioFinal;
    arr_parameters[6].Value = _RelLanctoEspelho._Vencto_Ini;
    arr_parameters[7].Value = _RelLanctoEspelho._Vencto_Fin;
    arr_parameters[8].Value = _RelLanctoEspelho._Gerente;
    arr_parameters[9].Value = _RelLanctoEspelho._Usuario;
    arr_parameters[10].Value = _RelLanctoEspelho._TipoLancamento;
    arr_parameters[11].Value = _RelLanctoEspelho._TipoPagto;
    arr_parameters[12].Value = _RelLanctoEspelho._ContaContabil;
    // @p_UserName is only filled for non-administrators. With no connection string the
    // administrator check uses the parameterless call; otherwise the given user is checked for
    // system 85 on that connection. For an administrator the parameter keeps no value.
    if (string.IsNullOrWhiteSpace(_StringConexao))
    {
      if (!(BaseUtility.GetUsuarioAdministrador()))
      {
        arr_parameters[13].Value = _RelLanctoEspelho._UsuarioSegPlano;
      }
    }
    else
    {
      if (!(BaseUtility.GetUsuarioAdministrador(_RelLanctoEspelho._UsuarioSegPlano, 85, _StringConexao)))
      {
        arr_parameters[13].Value = _RelLanctoEspelho._UsuarioSegPlano;
      }
    }
    arr_parameters[14].Value = _RelLanctoEspelho._Pagto_Ini;
    arr_parameters[15].Value = _RelLanctoEspelho._Pagto_Fin;
    arr_parameters[16].Value = _RelLanctoEspelho._Chave;
    arr_parameters[17].Value = _RelLanctoEspelho._Lote_PE;
    arr_parameters[18].Value = _RelLanctoEspelho._UsuarioSegPlano;
    // @p_Stimul is always sent as null.
    arr_parameters[19].Value = null;
    #endregion (-) Setando Valores nos Parametros
    //
    oDbCommand.Parameters.AddRange(arr_parameters);
    //
    try
    {
      // The filled data set must contain at least four tables, since indexes 1 and 3 are read
      // below without a count check.
      oCSDALTelmerix.ExecuteQuery(ref oDbCommand, ref oDataSet, "table");
      _RelLanctoEspelho.Ds = oDataSet;
      //
      if (_CodigoSistema == 85)
      {
        // With a key above zero, entries found (say 5 rows in table 1) and no catalogue rows in
        // table 3, the status asks the user to check the payable parameters. The same text is set
        // when neither table has rows and a nonzero batch was requested.
        if (oDataSet.Tables[1].Rows.Count > 0 && oDataSet.Tables[3].Rows.Count == 0)
        {
          if (_RelLanctoEspelho._Chave > 0)
          {
            _Mensagem_Retorno_SemConteudo = "Processamento não efetuado! Verifique parâmetros contas a pagar";
          }
        }
        if (oDataSet.Tables[1].Rows.Count == 0 && _CodigoSistema == 85 && oDataSet.Tables[3].Rows.Count == 0)
        {
          if (_RelLanctoEspelho._Lote_PE != 0)
          {
            _Mensagem_Retorno_SemConteudo = "Processamento não efetuado! Verifique parâmetros contas a pagar";
          }
        }
      }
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

  private void ProcessaQuery_Imoveis()
  {
    System.Data.DataSet oDataSet = new System.Data.DataSet();
    string str_ConexaoSpace = string.Empty;
    //
    if (string.IsNullOrWhiteSpace(_StringConexao))
    {
      str_ConexaoSpace = BaseUtility.Retorna_StringConexao();
    }
    else
    {
      str_ConexaoSpace = _StringConexao;
    }
    //
    if (_CodigoSistema == 0)
    {
      // Only a zero code becomes 90; ImprimirBase restores the caller's value before this runs, so
      // this default still applies after the previous method set 85.
      _CodigoSistema = 90;
    }
    //
    csDALTelmerix oCSDALTelmerix = new csDALTelmerix(str_ConexaoSpace, "System.Data.SqlClient", false);
    DbCommand oDbCommand = oCSDALTelmerix.Cria_Comando("IMVSP_RELATORIO_LANCAMENTO_ESPELHO");
    //
    oDbCommand.CommandType = CommandType.StoredProcedure;
    //
    DbParameter[] arr_parameters = new DbParameter[19];
    //
    #region (-) Definição dos Parâmetros
    arr_parameters[0] = oCSDALTelmerix.Cria_Parametro("@p_TpRelatorio");
    arr_parameters[1] = oCSDALTelmerix.Cria_Parametro("@p_Data_Inclusao");
    arr_parameters[2] = oCSDALTelmerix.Cria_Parametro("@p_Nro_Lancto_Ini");
    arr_parameters[3] = oCSDALTelmerix.Cria_Parametro("@p_Nro_Lancto_Fin");
    arr_parameters[4] = oCSDALTelmerix.Cria_Parametro("@p_Codigo_Inicial");
    arr_parameters[5] = oCSDALTelmerix.Cria_Parametro("@p_Codigo_Final");
    arr_parameters[6] = oCSDALTelmerix.Cria_Parametro("@p_Vencto_Ini");
    arr_parameters[7] = oCSDALTelmerix.Cria_Parametro("@p_Vencto_Fin");
    arr_parameters[8] = oCSDALTelmerix.Cria_Parametro("@p_Gerente");
    arr_parameters[9] = oCSDALTelmerix.Cria_Parametro("@p_Usuario");
    arr_parameters[10] = oCSDALTelmerix.Cria_Parametro("@p_Tipo_Lancamento");
    arr_parameters[11] = oCSDALTelmerix.Cria_Parametro("@p_Tipo_pagamento");
    arr_parameters[12] = oCSDALTelmerix.Cria_Parametro("@p_UserName");
    arr_parameters[13] = oCSDALTelmerix.Cria_Parametro("@p_Pagto_Ini");
    arr_parameters[14] = oCSDALTelmerix.Cria_Parametro("@p_Pagto_Fin");
    arr_parameters[15] = oCSDALTelmerix.Cria_Parametro("@p_Chave");
    arr_parameters[16] = oCSDALTelmerix.Cria_Parametro("@p_Lote_PE");
    arr_parameters[17] = oCSDALTelmerix.Cria_Parametro("@p_UsuarioCatalogo");
    arr_parameters[18] = oCSDALTelmerix.Cria_Parametro("@p_Stimul");
    //
    for (int i = 0; i < arr_parameters.Length; i++)
    {
      //setando todos os parametros como nulos 
      arr_parameters[i].IsNullable = true;
    }
    #endregion (-) Definição dos Parâmetros
    //
    #region (-) Setando Valores nos Parametros
    arr_parameters[0].Value = _RelLanctoEspelho._TipoRelatorio;
    arr_parameters[1].Value = _RelLanctoEspelho._DataInclusao;
    arr_parameters[2].Value = _RelLanctoEspelho._Nro_Lancto_Ini;
    arr_parameters[3].Value = _RelLanctoEspelho._Nro_Lancto_Fin;
    arr_parameters[4].Value = _RelLanctoEspelho._CondominioInicial;
    arr_parameters[5].Value = _RelLanctoEspelho._CondominioFinal;
    arr_parameters[6].Value = _RelLanctoEspelho._Vencto_Ini;
    arr_parameters[7].Value = _RelLanctoEspelho._Vencto_Fin;
    arr_parameters[8].Value = _RelLanctoEspelho._Gerente;
    arr_parameters[9].Value = _RelLanctoEspelho._Usuario;
    arr_parameters[10].Value = _RelLanctoEspelho._TipoLancamento;
    arr_parameters[11].Value = _RelLanctoEspelho._TipoPagto;
    if (string.IsNullOrWhiteSpace(_StringConexao))
    {
      if (!(BaseUtility.GetUsuarioAdministrador()))
      {
        arr_parameters[12].Value = _RelLanctoEspelho._UsuarioSegPlano;
      }
    }
    else
    {
      // The administrator check names system 90 here; a non-administrator is passed as @p_UserName
      // at index 12.
      if (!(BaseUtility.GetUsuarioAdministrador(_RelLanctoEspelho._UsuarioSegPlano, 90, _StringConexao)))
      {
        arr_parameters[12].Value = _RelLanctoEspelho._UsuarioSegPlano;
      }
    }
    arr_parameters[13].Value = _RelLanctoEspelho._Pagto_Ini;
    arr_parameters[14].Value = _RelLanctoEspelho._Pagto_Fin;
    arr_parameters[15].Value = _RelLanctoEspelho._Chave;
    arr_parameters[16].Value = _RelLanctoEspelho._Lote_PE;
    arr_parameters[17].Value = _RelLanctoEspelho._UsuarioSegPlano;
    arr_parameters[18].Value = null;
    #endregion (-) Setando Valores nos Parametros
    //
    oDbCommand.Parameters.AddRange(arr_parameters);
    //
    try
    {
      // Tables 1 and 3 are read below, so the procedure must return at least four tables.
      oCSDALTelmerix.ExecuteQuery(ref oDbCommand, ref oDataSet, "table");
      _RelLanctoEspelho.Ds = oDataSet;
      //
      if (_CodigoSistema == 90)
      {
        if (oDataSet.Tables[1].Rows.Count > 0 && oDataSet.Tables[3].Rows.Count == 0)
        {
          if (_RelLanctoEspelho._Chave > 0)
          {
            _Mensagem_Retorno_SemConteudo = "Processamento não efetuado! Verifique parâmetros contas a pagar";
          }
        }
        if (oDataSet.Tables[1].Rows.Count == 0 && oDataSet.Tables[3].Rows.Count == 0)
        {
          if (_RelLanctoEspelho._Lote_PE != 0)
          {
            _Mensagem_Retorno_SemConteudo = "Processamento não efetuado! Verifique parâmetros contas a pagar";
          }
        }
      }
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

  private void ProcessaQuery_Ger()
  {
    System.Data.DataSet oDataSet = new System.Data.DataSet();
    string str_ConexaoSpace = string.Empty;
    //
    if (string.IsNullOrWhiteSpace(_StringConexao))
    {
      str_ConexaoSpace = BaseUtility.Retorna_StringConexao();
    }
    else
    {
      str_ConexaoSpace = _StringConexao;
    }
    //
    if (_CodigoSistema == 0)
    {
      _CodigoSistema = 88;
    }
    //
    csDALTelmerix oCSDALTelmerix = new csDALTelmerix(str_ConexaoSpace, "System.Data.SqlClient", false);
    DbCommand oDbCommand = oCSDALTelmerix.Cria_Comando("GERSP_RELATORIO_LANCTO_CONTAS_PAGAR");
    //
    oDbCommand.CommandType = CommandType.StoredProcedure;
    //
    DbParameter[] arr_parameters = new DbParameter[18];
    //
    #region (-) Definição dos Parâmetros
    arr_parameters[0] = oCSDALTelmerix.Cria_Parametro("@p_TpRelatorio");
    arr_parameters[1] = oCSDALTelmerix.Cria_Parametro("@p_Data_Inclusao");
    arr_parameters[2] = oCSDALTelmerix.Cria_Parametro("@p_Nro_Lancto_Ini");
    arr_parameters[3] = oCSDALTelmerix.Cria_Parametro("@p_Nro_Lancto_Fin");
    arr_parameters[4] = oCSDALTelmerix.Cria_Parametro("@p_Codigo_Inicial");
    arr_parameters[5] = oCSDALTelmerix.Cria_Parametro("@p_Codigo_Final");
    arr_parameters[6] = oCSDALTelmerix.Cria_Parametro("@p_Vencto_Ini");
    arr_parameters[7] = oCSDALTelmerix.Cria_Parametro("@p_Vencto_Fin");
    arr_parameters[8] = oCSDALTelmerix.Cria_Parametro("@p_Usuario");
    arr_parameters[9] = oCSDALTelmerix.Cria_Parametro("@p_Tipo_Lancamento");
    arr_parameters[10] = oCSDALTelmerix.Cria_Parametro("@p_Tipo_pagamento");
    arr_parameters[11] = oCSDALTelmerix.Cria_Parametro("@p_UserName");
    arr_parameters[12] = oCSDALTelmerix.Cria_Parametro("@p_Pagto_Ini");
    arr_parameters[13] = oCSDALTelmerix.Cria_Parametro("@p_Pagto_Fin");
    arr_parameters[14] = oCSDALTelmerix.Cria_Parametro("@p_Chave");
    arr_parameters[15] = oCSDALTelmerix.Cria_Parametro("@p_Lote_PE");
    arr_parameters[16] = oCSDALTelmerix.Cria_Parametro("@p_UsuarioCatalogo");
    arr_parameters[17] = oCSDALTelmerix.Cria_Parametro("@p_Stimul");
    //
    for (int i = 0; i < arr_parameters.Length; i++)
    {
      //setando todos os parametros como nulos 
      arr_parameters[i].IsNullable = true;
    }
    #endregion (-) Definição dos Parâmetros
    //
    #region (-) Setando Valores nos Parametros
    arr_parameters[0].Value = _RelLanctoEspelho._TipoRelatorio;
    arr_parameters[1].Value = _RelLanctoEspelho._DataInclusao;
    arr_parameters[2].Value = _RelLanctoEspelho._Nro_Lancto_Ini;
    arr_parameters[3].Value = _RelLanctoEspelho._Nro_Lancto_Fin;
    arr_parameters[4].Value = _RelLanctoEspelho._CondominioInicial;
    arr_parameters[5].Value = _RelLanctoEspelho._CondominioFinal;
    arr_parameters[6].Value = _RelLanctoEspelho._Vencto_Ini;
    arr_parameters[7].Value = _RelLanctoEspelho._Vencto_Fin;
    arr_parameters[8].Value = _RelLanctoEspelho._Usuario;
    arr_parameters[9].Value = _RelLanctoEspelho._TipoLancamento;
    arr_parameters[10].Value = _RelLanctoEspelho._TipoPagto;
    if (string.IsNullOrWhiteSpace(_StringConexao))
    {
      if (!(BaseUtility.GetUsuarioAdministrador()))
      {
        arr_parameters[11].Value = _RelLanctoEspelho._UsuarioSegPlano;
      }
    }
    else
    {
      // The administrator check names system 88; a non-administrator is passed at index 11.
      if (!(BaseUtility.GetUsuarioAdministrador(_RelLanctoEspelho._UsuarioSegPlano, 88, _StringConexao)))
      {
        arr_parameters[11].Value = _RelLanctoEspelho._UsuarioSegPlano;
      }
    }
    arr_parameters[12].Value = _RelLanctoEspelho._Pagto_Ini;
    arr_parameters[13].Value = _RelLanctoEspelho._Pagto_Fin;
    arr_parameters[14].Value = _RelLanctoEspelho._Chave;
    arr_parameters[15].Value = _RelLanctoEspelho._Lote_PE;
    arr_parameters[16].Value = _RelLanctoEspelho._UsuarioSegPlano;
    arr_parameters[17].Value = null;
    #endregion (-) Setando Valores nos Parametros
    //
    oDbCommand.Parameters.AddRange(arr_parameters);
    //
    try
    {
      // This procedure's results are later renamed as five tables, with the catalogue list at
      // index 4.
      oCSDALTelmerix.ExecuteQuery(ref oDbCommand, ref oDataSet, "table");
      _RelLanctoEspelho.Ds = oDataSet;
      //
      if (_CodigoSistema == 88)
      {
        // The key check counts table 4, the one later renamed Catalogos; the batch check counts
        // tables 1 and 3 and requires a batch above zero.
        if (oDataSet.Tables[1].Rows.Count > 0 && oDataSet.Tables[4].Rows.Count == 0)
        {
          if (_RelLanctoEspelho._Chave > 0)
          {
            _Mensagem_Retorno_SemConteudo = "Processamento não efetuado! Verifique parâmetros contas a pagar";
          }
        }
        if (oDataSet.Tables[1].Rows.Count == 0 && oDataSet.Tables[3].Rows.Count == 0)
        {
          if (_RelLanctoEspelho._Lote_PE > 0)
          {
            _Mensagem_Retorno_SemConteudo = "Processamento não efetuado! Verifique parâmetros contas a pagar";
          }
        }
      }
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
  #endregion (-) Métodos Auxiliares
  /// <summary>
  /// With a key or batch above zero, all three systems run in turn: Condo, then Imoveis, then Ger.
  /// Each overwrites Ds, and each replaces the report only when its entries table has rows.
  /// Otherwise _Sistema picks a single system; any value other than 85, 90 or 88 runs nothing, and
  /// Imprimir returns null.
  /// </summary>
  private void ImprimirBase()
  {
    try
    {
      if (_RelLanctoEspelho._Chave > 0 || _RelLanctoEspelho._Lote_PE > 0)// Chamar as três propriedades de processamento quando for chave
      {
        // Saves the caller's code. If it was 0, the Condo run sets 85; restoring 0 lets the
        // Imoveis run default to 90 instead of keeping 85 and skipping its checks. No restore
        // follows the last call, so 88 remains afterwards.
        int int_CodigoSistema = _CodigoSistema;
        ImprimeBase_Condo();
        _CodigoSistema = int_CodigoSistema;
        ImprimirBase_Imoveis();
        _CodigoSistema = int_CodigoSistema;
        ImprimirBase_Ger();
      }
      else
      {
        if (_RelLanctoEspelho._Sistema == 85)
        {
          ImprimeBase_Condo();
        }
        else if (_RelLanctoEspelho._Sistema == 90)
        {
          ImprimirBase_Imoveis();
        }
        else if (_RelLanctoEspelho._Sistema == 88)
        {
          ImprimirBase_Ger();
        }
      }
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
  #region (+) Impressão Condo
  private void ImprimeBase_Condo()
  {
    try
    {
      ProcessaQuery_Condo();
      // Nothing is printed or catalogued unless the entries table has rows; the tables are then
      // renamed to the names the templates bind to.
      if (_RelLanctoEspelho.Ds.Tables.Count > 0 && _RelLanctoEspelho.Ds.Tables[1].Rows.Count > 0)
      {
        _RelLanctoEspelho.Ds.Tables[0].TableName = "Logo";
        _RelLanctoEspelho.Ds.Tables[1].TableName = "Lancto";
        _RelLanctoEspelho.Ds.Tables[2].TableName = "Imposto";
        _RelLanctoEspelho.Ds.Tables[3].TableName = "Catalogos";
        // Zero selects the embedded template; any other value loads the user model through
        // ImprimirBaseModelo.
        if (_RelLanctoEspelho._TipoRelatorio == 0)
        {
          ImprimirBaseStimul_Condo();
        }
        else
        {
          ImprimirBaseModelo();
        }
        // For each entry with a document count above zero, the link becomes: base link +
        // AbrirDoctos.aspx?LANCTO= + encrypted entry number + &TIPO= + encrypted "P", passed
        // through AddIdentifClienteUrl. Both encrypted values are escaped for the query string,
        // and a null tem_docto would make Convert.ToInt32 throw.
        foreach (DataRow dr in _RelLanctoEspelho.Ds.Tables[1].Rows)
        {
          if (Convert.ToInt32(dr["tem_docto"]) > 0)
          {
            dr["link"] = BaseUtility.AddIdentifClienteUrl(dr["link"].ToString() + "AbrirDoctos.aspx?LANCTO=" + Uri.EscapeDataString(CryptorEngine.Encrypt(dr["nrolancto"].ToString(), true)) + "&TIPO=" + Uri.EscapeDataString(CryptorEngine.Encrypt("P", true)));
          }
        }
        //
        if (_RelLanctoEspelho._TipoRelatorio == 0)
        {
          // Cataloguing happens only with the embedded template and only when the Catalogos table
          // has rows. The success text replaces any earlier status, but only when a connection
          // string was given.
          if (_RelLanctoEspelho.Ds.Tables["Catalogos"].Rows.Count > 0)
          {
            Catalogo_Lancamentos();
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
              _Mensagem_Retorno_SemConteudo = "Solicitação para catalogar lançamento espelho processado com sucesso";
            }
          }
        }
      }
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
  #endregion (-) Impressão Condo

  #region (+) Impressão Imóveis
  private void ImprimirBase_Imoveis()
  {
    try
    {
      ProcessaQuery_Imoveis();
      if (_RelLanctoEspelho.Ds.Tables.Count > 0 && _RelLanctoEspelho.Ds.Tables[1].Rows.Count > 0)
      {
        // This template binds the first table as upper-case LOGO, unlike the other two systems.
        _RelLanctoEspelho.Ds.Tables[0].TableName = "LOGO";
        _RelLanctoEspelho.Ds.Tables[1].TableName = "Lancto";
        _RelLanctoEspelho.Ds.Tables[2].TableName = "Imposto";
        _RelLanctoEspelho.Ds.Tables[3].TableName = "Catalogos";
        // The same choice as the Condo path: zero selects the embedded template for this system.
        if (_RelLanctoEspelho._TipoRelatorio == 0)
        {
          ImprimirBaseStimul_Imoveis();
        }
        else
        {
          ImprimirBaseModelo();
        }
        //
        foreach (DataRow dr in _RelLanctoEspelho.Ds.Tables[1].Rows)
        {
          if (Convert.ToInt32(dr["tem_docto"]) > 0)
          {
            dr["link"] = BaseUtility.AddIdentifClienteUrl(dr["link"].ToString() + "AbrirDoctos.aspx?LANCTO=" + Uri.EscapeDataString(CryptorEngine.Encrypt(dr["nrolancto"].ToString(), true)) + "&TIPO=" + Uri.EscapeDataString(CryptorEngine.Encrypt("P", true)));
          }
        }
        //
        if (_RelLanctoEspelho._TipoRelatorio == 0)
        {
          if (_RelLanctoEspelho.Ds.Tables["Catalogos"].Rows.Count > 0)
          {
            Catalogo_Lancamentos();
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
              _Mensagem_Retorno_SemConteudo = "Solicitação para catalogar lançamento espelho processado com sucesso";
            }
          }
        }
      }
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
  #endregion (-) Impressão Imóveis

  #region (+) Impressão Sollalin
  private void ImprimirBase_Ger()
  {
    try
    {
      ProcessaQuery_Ger();
      // Five tables are renamed here, so this procedure must return at least five; the catalogue
      // list is the fifth.
      if (_RelLanctoEspelho.Ds.Tables.Count > 0 && _RelLanctoEspelho.Ds.Tables[1].Rows.Count > 0)
      {
        _RelLanctoEspelho.Ds.Tables[0].TableName = "Logo";
        _RelLanctoEspelho.Ds.Tables[1].TableName = "Lancto";
        _RelLanctoEspelho.Ds.Tables[2].TableName = "Imposto";
        _RelLanctoEspelho.Ds.Tables[3].TableName = "Lancto_Contab";
        _RelLanctoEspelho.Ds.Tables[4].TableName = "Catalogos";
        if (_RelLanctoEspelho._TipoRelatorio == 0)
        {
          ImprimirBaseStimul_Ger();
        }
        else
        {
          ImprimirBaseModelo();
        }

        //
        foreach (DataRow dr in _RelLanctoEspelho.Ds.Tables[1].Rows)
        {
          if (Convert.ToInt32(dr["tem_docto"]) > 0)
          {
            dr["link"] = BaseUtility.AddIdentifClienteUrl(dr["link"].ToString() + "AbrirDoctos.aspx?LANCTO=" + Uri.EscapeDataString(CryptorEngine.Encrypt(dr["nrolancto"].ToString(), true)) + "&TIPO=" + Uri.EscapeDataString(CryptorEngine.Encrypt("P", true)));
          }
        }
        //
        if (_RelLanctoEspelho._TipoRelatorio == 0)
        {
          if (_RelLanctoEspelho.Ds.Tables["Catalogos"].Rows.Count > 0)
          {
            Catalogo_Lancamentos();
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
              _Mensagem_Retorno_SemConteudo = "Solicitação para catalogar lançamento espelho processado com sucesso";
            }
          }
        }
      }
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
  #endregion (-) Impressão Sollalin
  /// <summary>
  /// For each Catalogos row, limits DataBand1 to that entry, exports the filtered report to PDF
  /// bytes and, when Id_Catalogo is nonzero, stores the bytes in that catalogue. This relies on the
  /// embedded template having a data band named DataBand1, which is why it is only called for
  /// report type 0.
  /// </summary>
  protected void Catalogo_Lancamentos()
  {
    Catalogo_Documentos oCatalogo_Doctos = null;
    try
    {
      Byte[] arr_Doctos = null;
      foreach (DataRow dr in _RelLanctoEspelho.Ds.Tables["Catalogos"].Rows)
      {
        // Unused below; the filter takes the raw lancamento text, trimmed.
        int nrolancto = Convert.ToInt32(dr["lancamento"]);
        //para filtrar os lancto
        (_Report.GetComponentByName("DataBand1") as Stimulsoft.Report.Components.StiDataBand).Filters.Add(
        new Stimulsoft.Report.Components.StiFilter("nrolancto", Stimulsoft.Report.Components.StiFilterCondition.EqualTo, dr["lancamento"].ToString().Trim(), Stimulsoft.Report.Components.StiFilterDataType.Numeric));
        // Export runs for every row, even one whose Id_Catalogo is 0, whose bytes are then
        // dropped.
        arr_Doctos = oSR.ExportaPdf_MultiplosArquivos();
        //catalgo
        if (Convert.ToInt32(dr["Id_Catalogo"]) != 0)
        {
          if (!string.IsNullOrWhiteSpace(_StringConexao))
          {
            // With a connection string, the catalogue writer gets that connection, the user and
            // the current system code; otherwise its parameterless constructor is used.
            oCatalogo_Doctos = new Catalogo_Documentos(_StringConexao, _RelLanctoEspelho._UsuarioSegPlano, _CodigoSistema);
          }
          else
          {
            oCatalogo_Doctos = new Catalogo_Documentos();
          }
          oCatalogo_Doctos.Inserir_Documento_Catalogo(Convert.ToInt32(dr["Id_Catalogo"]), "LancamentoEspelho.pdf", arr_Doctos, ".PDF", 0, Convert.ToInt32(dr["Id_Docto"]), false); //inserir catalogo
        }
        (_Report.GetComponentByName("DataBand1") as Stimulsoft.Report.Components.StiDataBand).Filters.Clear();
      }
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
      // Runs even after an exception. Relatorio and Imprimir then return null, and GerarPdf skips
      // its export.
      _Report = null;
    }
  }
  #region (+) Imprimir Base Stimul
  /// <summary>
  /// Loads the embedded template for this system, wraps it for export and registers the renamed
  /// data set. The three methods in this region differ only in the template resource.
  /// </summary>
  private void ImprimirBaseStimul_Condo()
  {
    _Report = new StiReport();
    _Report.Load(ObteRa.Properties.Resource_Stimul.RelLancamentoEspelho);
    oSR = new StimulReportProcess(_Report);
    _Report.RegData(_RelLanctoEspelho.Ds, false);
  }
  /// <summary>
  /// Same steps with the Imoveis template, which expects the table names set in
  /// ImprimirBase_Imoveis.
  /// </summary>
  private void ImprimirBaseStimul_Imoveis()
  {
    _Report = new StiReport();
    _Report.Load(ObteRa.Properties.Resource_Stimul.RelLanctoEspelho_Imoveis);
    oSR = new StimulReportProcess(_Report);
    _Report.RegData(_RelLanctoEspelho.Ds, false);
  }
  /// <summary>
  /// Same steps with the Ger template, which also has the Lancto_Contab table available.
  /// </summary>
  private void ImprimirBaseStimul_Ger()
  {
    _Report = new StiReport();
    _Report.Load(ObteRa.Properties.Resource_Stimul.RelLancamentoEspelho_Ger);
    oSR = new StimulReportProcess(_Report);
    _Report.RegData(_RelLanctoEspelho.Ds, false);
  }
  #endregion (-) Imprimir Base Stimul
  /// <summary>
  /// Builds the report from the user model chosen by _Id_Modelo, with the data set and the report
  /// variables. The connection string is passed as-is, even when empty.
  /// </summary>
  private void ImprimirBaseModelo()
  {
    Reports oReport = new Reports(_StringConexao);
    _Report = oReport.ExecutarRel(Convert.ToInt32(_RelLanctoEspelho._Id_Modelo), _RelLanctoEspelho.Ds, _RelLanctoEspelho._Variaveis);
    // For the user model, Relatorio replaces this wrapper with a new one before exporting.
    oSR = new StimulReportProcess(_Report);
  }
  #endregion (-) Métodos Relatorios
}
