/*
 * Builds the vale-slip report from an ImpressaoFichasVales request. ImprimirBase runs
 * ProcessaQuery, which calls GLBSP_IMPRESSAO_FICHAS_VALES with the request's fields and stores the
 * DataSet in the request's Ds. ImprimirBase then names the tables and loads the Stimulsoft
 * template into _Report. GerarPdf writes that report as a PDF under DiretorioGerado, Imprimir
 * returns it as an object, and Relatorio exports it as bytes. StringConexao and CodigoSistema
 * should be set before either entry point because the query reads them. Relatorio returns null
 * until a report has been built.
 */
using System;
using System.Web.Security;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.UI.WebControls;

using ObteRa.Properties;

using Stimulsoft.Report;

using DALTelmerix;
using SyvaVia;

public class ImpressaoFichasValesProcess : IRelatorioObjProcess, IRelatoriosApp
{
    private ImpressaoFichasVales _ImpressaoFichasVales;
    private StiReport _Report;
    private StimulReportProcess oSR;
    private int _IdSolicitacao;
    private int _CodigoSistema;

    private string _ArquivoGerado = string.Empty;
    private string _StringConexao = string.Empty;
    private string _Mensagem_Retorno_ComConteudo = string.Empty;
    private string _Mensagem_Retorno_SemConteudo = string.Empty;

    /// <summary>
    /// A null argument passes the cast. An object of another type fails it and is rethrown as a
    /// plain Exception that carries only the message.
    /// </summary>
    public ImpressaoFichasValesProcess(object oImpressaoFichasValesProcess)
    {
        try
        {
            _ImpressaoFichasVales = (ImpressaoFichasVales)oImpressaoFichasValesProcess;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// Cleans up only when a connection string was set. It disposes the report and then calls
    /// Dispose, which only suppresses finalization.
    /// </summary>
    ~ImpressaoFichasValesProcess()
    {
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            if (_Report is not null) _Report.Dispose();
            if (oSR is not null) oSR = null;
            if (_ImpressaoFichasVales is not null) _ImpressaoFichasVales = null;
            Dispose();
        }
    }

    #region IRelatorioObjProcess Members

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
    public string NomeArqSaida()
    {
        return "ImpressaoFichasVales.pdf";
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
        return (int)TipoArquivoSaidaSolicitacao.Pdf;
    }
    /// <summary>
    /// Needs a prior Imprimir or GerarPdf to have built _Report. oSR is recreated here because
    /// Imprimir's finally clears it when no connection string is set.
    /// </summary>
    public byte[] Relatorio()
    {
        if (_Report is not null)
        {
            if (oSR is null) oSR = new StimulReportProcess(_Report);
            return oSR.ExportaPdf();
        }
        else
        {
            return null;
        }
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

    #region IRelatoriosApp Members
    public string ArquivoGerado
    {
        get
        {
            return _ArquivoGerado;
        }
    }

    public int Codigo_Empresa
    {
        get
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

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
    public void GerarPdf()
    {
        try
        {
            // The name is fixed, so every run targets the same file name in DiretorioGerado.
            string Arquivo = NomeArqSaida();

            ImprimirBase();

            // On a first call with no slips, _Report stays null, so nothing is written and
            // _ArquivoGerado stays empty.
            if (_Report is not null)
            {
                oSR.ExportaPdf(_ImpressaoFichasVales.DiretorioGerado + "\\" + Arquivo);
                // Atualiza o _ArquivoGerado
                _ArquivoGerado = Arquivo;
            }
        }
        catch (GoException ex)
        {
            // Each handler rethrows a new exception of the same type carrying only the message, so
            // callers can still tell GoException from GoExceptionOperacional.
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

    public object Imprimir()
    {
        try
        {
            ImprimirBase();

            // Returns the StiReport itself so the caller can render it. Execution falls through to
            // the final null when no slips were found.
            if (_Report is not null)
            {
                return _Report;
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
            // Without a connection string, oSR is dropped after each call, and Relatorio rebuilds
            // it from _Report when needed.
            if (string.IsNullOrWhiteSpace(_StringConexao))
            {
                oSR = null;
            }
        }
        return null;
    }

    #endregion

    #region Métodos internos

    /// <summary>
    /// Runs the procedure for the request's vale range, paid flag and copies, and leaves the result
    /// in _ImpressaoFichasVales.Ds for ImprimirBase to read.
    /// </summary>
    private void ProcessaQuery()
    {
        DataSet _DataSet = new DataSet();
        string stringConexao = string.Empty;

        // An empty StringConexao falls back to BaseUtility's connection string.
        if (_StringConexao == string.Empty)
        {
            stringConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            stringConexao = _StringConexao;
        }

        csDALTelmerix DAL = new csDALTelmerix(stringConexao);
        DbCommand cmd = DAL.Cria_Comando("GLBSP_IMPRESSAO_FICHAS_VALES");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prms = new DbParameter[5];
        prms[0] = DAL.Cria_Parametro("@p_Vale_inicial");
        prms[1] = DAL.Cria_Parametro("@p_Vale_final");
        prms[2] = DAL.Cria_Parametro("@p_ImpressaoPagos");
        prms[3] = DAL.Cria_Parametro("@p_Vias");
        prms[4] = DAL.Cria_Parametro("@p_Sistema");

        for (int x = 0; x < prms.Length; x++)
        {
            prms[x].IsNullable = true;
        }

        prms[0].Value = _ImpressaoFichasVales._ValeIni;
        prms[1].Value = _ImpressaoFichasVales._ValeFin;
        prms[2].Value = _ImpressaoFichasVales._cbImpr;
        prms[3].Value = _ImpressaoFichasVales._Vias;
        // Zero means no system code was supplied. For example, CodigoSistema 0 sends
        // BaseUtility.GetCodigoSistema(), while 7 sends 7.
        prms[4].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;

        cmd.Parameters.AddRange(prms);
        try
        {
            DAL.ExecuteQuery(ref cmd, ref _DataSet, "table");
            _ImpressaoFichasVales.Ds = _DataSet;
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
            // Clearing the locals does not drop the DataSet, because the request's Ds still
            // references it.
            cmd = null;
            DAL = null;
            _DataSet = null;
        }
    }

    /// <summary>
    /// Expects the procedure to return three tables in a fixed order: logo, slips, company.
    /// </summary>
    private void ImprimirBase()
    {
        try
        {
            ProcessaQuery();

            // With no tables, or no slip rows in the second table, it returns without touching
            // _Report. Any report from an earlier call on this instance is kept.
            if (_ImpressaoFichasVales.Ds.Tables.Count == 0)
                return;

            if (_ImpressaoFichasVales.Ds.Tables[1].Rows.Count == 0)
                return;

            // These names are what RegData registers the tables under, so they have to match the
            // data sources the template uses.
            _ImpressaoFichasVales.Ds.Tables[0].TableName = "Logo";
            _ImpressaoFichasVales.Ds.Tables[1].TableName = "Fichas";
            _ImpressaoFichasVales.Ds.Tables[2].TableName = "Empresa";

            _Report = new StiReport();
            _Report.Load(Resource_Stimul.ImpressaoFichasVales);
            oSR = new StimulReportProcess(_Report);
            _Report.RegData(_ImpressaoFichasVales.Ds);
            _Report.Dictionary.Synchronize();

            // Passes the requesting user to the template as the variable usuario.
            _Report.Dictionary.Variables.Add("usuario", _ImpressaoFichasVales._Usuario);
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
    #endregion Metodos internos
}
