/*
 * Produces the receipt report for a RecibosNotasFiscais request by running
 * NFSSP_RECIBOS_NOTAS_FISCAIS_RELAT and loading the result into a Stimulsoft report. Imprimir and
 * GerarPdf both go through ImprimirBase, which runs ProcessaQuery and stores the data set on the
 * request's Ds. It then names the tables and builds the report from an embedded template or from a
 * stored model. Relatorio exports the built report to PDF bytes, and GerarPdf writes it under the
 * request's DiretorioGerado. StringConexao chooses the connection and how the administrator checks
 * are made.
 */
using System;
using System.Data.Common;
using System.Data;
using DALTelmerix;
using SyvaVia;
using ObteRa;

public class RecibosNotasFiscaisProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    /// <summary>
    /// Null until ImprimirBase builds a report; it stays null when there are no rows or no model
    /// id.
    /// </summary>
    private Stimulsoft.Report.StiReport _Report;
    private StimulReportProcess oSR;
    private RecibosNotasFiscais _RecibosNotas;
    private int _IdSolicitacao;
    private int _CodigoSistema;
    private string _ArquivoGerado = string.Empty;
    private string _StringConexao = string.Empty;
    private string _Mensagem_Retorno_ComConteudo = string.Empty;
    private string _Mensagem_Retorno_SemConteudo = string.Empty;


    #region "Construtor"

    /// <summary>
    /// The argument must be a RecibosNotasFiscais: another type fails the cast and is rethrown as a
    /// plain Exception with the same message.
    /// </summary>
    public RecibosNotasFiscaisProcess(object RecibosNotas)
    {
        try
        {
            _RecibosNotas = (RecibosNotasFiscais)RecibosNotas;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    #endregion


    #region "Desstrutor"

    /// <summary>
    /// Cleanup runs only when _StringConexao is set, the opposite condition from
    /// RelLanctosBloqueadosProcess; Dispose itself only suppresses finalization.
    /// </summary>
    ~RecibosNotasFiscaisProcess()
    {
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            if (_Report != null)
                _Report.Dispose();

            if (oSR != null)
                oSR = null;

            if (_RecibosNotas != null)
                _RecibosNotas = null;

            Dispose();
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    #endregion


    #region IRelatoriosApp Members

    public string NomeArqSaida()
    {
        return "RelRecibosNotasFiscais.pdf";
    }
    public string StringConexao
    {
        get { return _StringConexao; }
        set { _StringConexao = value; }
    }
    public int CodigoSistema
    {
        get { return _CodigoSistema; }
        set { _CodigoSistema = value; }
    }
    public int TipoArquivoSaida()
    {
        return 2;
    }
    /// <summary>
    /// Builds a new export wrapper on each call and returns null when no report exists.
    /// </summary>
    public byte[] Relatorio()
    {
        if (_Report != null)
        {
            oSR = new StimulReportProcess(_Report);
            return oSR.ExportaPdf();
        }

        return null;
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

    #endregion

    #region IRelatorioObjProcess Members

    private void ProcessaQuery()
    {

        DataSet oDs = new DataSet();
        string psConnect = string.Empty;

        if (_StringConexao == string.Empty)
        {
            psConnect = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            psConnect = _StringConexao;
        }



        DALTelmerix.csDALTelmerix oDAl = new DALTelmerix.csDALTelmerix(psConnect, "System.Data.SqlClient", false);





        DbCommand oComm;
        oComm = oDAl.Cria_Comando("NFSSP_RECIBOS_NOTAS_FISCAIS_RELAT");
        oComm.CommandType = CommandType.StoredProcedure;
        DbParameter[] oParam = new DbParameter[14];
        oParam[0] = oDAl.Cria_Parametro("@p_EMPRESA");
        oParam[1] = oDAl.Cria_Parametro("@p_NOTA_INI");
        oParam[2] = oDAl.Cria_Parametro("@p_NOTA_FIN");
        oParam[3] = oDAl.Cria_Parametro("@p_NATUREZA_OPERACAO");
        oParam[4] = oDAl.Cria_Parametro("@p_PREST_SERVICO");
        oParam[5] = oDAl.Cria_Parametro("@p_COND_PAGAMENTO");
        oParam[6] = oDAl.Cria_Parametro("@p_TIPO");
        oParam[7] = oDAl.Cria_Parametro("@p_USERNAME");
        oParam[8] = oDAl.Cria_Parametro("@p_STIMUL");
        oParam[9] = oDAl.Cria_Parametro("@p_RPS_GERADAS");
        oParam[10] = oDAl.Cria_Parametro("@p_DT_INICIAL");
        oParam[11] = oDAl.Cria_Parametro("@p_DT_FINAL");
        oParam[12] = oDAl.Cria_Parametro("@p_CPF_CNPJ");
        oParam[13] = oDAl.Cria_Parametro("@p_UserName_Notas");

        for (int i = 0; i < oParam.Length; i++)
        {
            oParam[i].IsNullable = true;
        }


        oParam[0].Value = _RecibosNotas._Empresa;
        oParam[1].Value = _RecibosNotas._Nota_Ini;
        oParam[2].Value = _RecibosNotas._Nota_Fin;
        oParam[3].Value = _RecibosNotas._Nat_Operacao;
        oParam[4].Value = _RecibosNotas._Prest_Servicos;
        oParam[5].Value = _RecibosNotas._Cond_Pagamento;
        oParam[6].Value = _RecibosNotas._Tipo;
        oParam[8].Value = false;
        oParam[9].Value = _RecibosNotas._Rps_Geradas;
        oParam[10].Value = _RecibosNotas._DtInicial;
        oParam[11].Value = _RecibosNotas._DtFinal;
        oParam[12].Value = _RecibosNotas._CPF_CNPJ;


        // Each user parameter is set only for a non-administrator, by separate checks. @p_USERNAME
        // is checked against the request's system code, or with the parameterless check when there
        // is no connection string. @p_UserName_Notas is always checked against code 89.
        if (string.IsNullOrWhiteSpace(_StringConexao))
        {
            if (!BaseUtility.GetUsuarioAdministrador())
                oParam[7].Value = _RecibosNotas._UsuarioSegPlano;

            if (!BaseUtility.GetUsuarioAdministrador(_RecibosNotas._UsuarioSegPlano, 89))
                oParam[13].Value = _RecibosNotas._UsuarioSegPlano;
        }
        else
        {
            if (!BaseUtility.GetUsuarioAdministrador(_RecibosNotas._UsuarioSegPlano, _RecibosNotas._CodigoSistema, _StringConexao))
                oParam[7].Value = _RecibosNotas._UsuarioSegPlano;

            if (!BaseUtility.GetUsuarioAdministrador(_RecibosNotas._UsuarioSegPlano, 89, _StringConexao))
                oParam[13].Value = _RecibosNotas._UsuarioSegPlano;

        }


        oComm.Parameters.AddRange(oParam);

        try
        {
            oDAl.ExecuteQuery(ref oComm, ref oDs, "table");
            // Stores the result on the request object, where ImprimirBase and the report read it.
            _RecibosNotas.Ds = oDs;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exGo)
        {
            throw new GoExceptionOperacional(exGo.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            oComm = null;
            oDAl = null;
            oDs = null;
        }
    }

    /// <summary>
    /// Parameters come only from the request object; this class has no overload that takes them
    /// directly.
    /// </summary>
    public object Imprimir()
    {
        try
        {
            this.ImprimirBase();

            if (_Report != null)
                return _Report;
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exGo)
        {
            throw new GoExceptionOperacional(exGo.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (string.IsNullOrWhiteSpace(_StringConexao))
                oSR = null;
        }
        return null;
    }

    public void GerarPdf()
    {
        try
        {
            string arq = string.Empty;
            // Prefix choice: _Tipo 0 with a non-empty _Rps_Geradas gives GeracaoNotasFiscais_,
            // _Tipo 0 with an empty one gives RecibosNotasFiscais_, and any other _Tipo gives
            // ReciboQuitacao-. A null _Rps_Geradas compares unequal to empty and takes the first.
            if (_RecibosNotas._Tipo == 0)
                arq = _RecibosNotas._Rps_Geradas != "" ? "GeracaoNotasFiscais_" : "RecibosNotasFiscais_";
            else
                arq = "ReciboQuitacao-";

            string sArq = string.Empty;
            

            this.ImprimirBase();
            // Takes the time stamp after the query; milliseconds padded by 00# turn 7 into 007.
            sArq = arq + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

            if (_Report != null)
            {
                // ArquivoGerado keeps only the name, and _Report is not disposed here.
                oSR.ExportaPdf(_RecibosNotas.DiretorioGerado + "\\" + sArq);
                _ArquivoGerado = sArq;

            }

        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exGo)
        {
            throw new GoExceptionOperacional(exGo.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            oSR = null;
        }
    }

    /// <summary>
    /// Runs the query and stops with no report when the second table has no rows. Otherwise it
    /// names the tables Empresa, Notas and Itens by position, then builds the report according to
    /// _Tipo.
    /// </summary>
    private void ImprimirBase()
    {
        try
        {
            this.ProcessaQuery();
            if (_RecibosNotas.Ds.Tables[1].Rows.Count == 0)
                return;


            _RecibosNotas.Ds.Tables[0].TableName = "Empresa";
            _RecibosNotas.Ds.Tables[1].TableName = "Notas";
            _RecibosNotas.Ds.Tables[2].TableName = "Itens";

            // _Tipo 0 uses the embedded RecibosNotasFiscais template, registers the data set and
            // synchronizes the dictionary; any other value uses a stored model.
            if (_RecibosNotas._Tipo == 0)
            {
                _Report = new Stimulsoft.Report.StiReport();
                _Report.Load(global::ObteRa.Properties.Resource_Stimul.RecibosNotasFiscais);
                oSR = new StimulReportProcess(_Report);
                _Report.RegData(_RecibosNotas.Ds, false);
                _Report.Dictionary.Synchronize(Stimulsoft.Report.Dictionary.StiDataSourceSynchronizationMode.Clear);
            }
            else
            {
                // A null or 0 model id means no report. Otherwise Reports, given the same
                // connection string, builds the report from the model id, the data set and
                // _Variaveis.
                if (_RecibosNotas._Id_Modelo == null || _RecibosNotas._Id_Modelo == 0)
                    return;

                Reports oReport = new Reports(_StringConexao);
                _Report = oReport.ExecutarRel(Convert.ToInt32(_RecibosNotas._Id_Modelo), _RecibosNotas.Ds, _RecibosNotas._Variaveis);
                oSR = new StimulReportProcess(_Report);

            }
        }
        catch (GoException exG)
        {
            throw new GoException(exG.Message);
        }
        catch (GoExceptionOperacional exGo)
        {
            throw new GoExceptionOperacional(exGo.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }


    #endregion

    #region IRelatoriosApp Members

    public int IdSolicitacao
    {
        get
        {
            return _IdSolicitacao;
        }
        set
        {
            _IdSolicitacao = value;
        }
    }

    /// <summary>
    /// Every read throws.
    /// </summary>
    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    #endregion

   
}
