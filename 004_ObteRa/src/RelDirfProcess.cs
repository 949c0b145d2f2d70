/*
 * Builds a DIRF report. ProcessaQuery runs the stored procedure GLBSP_DIRF_RELATORIO with the
 * filters held by the RelDirf object and stores the resulting DataSet back on that object.
 * ImprimirBase then names the first two tables, loads one of two embedded Stimulsoft templates and
 * binds the data. Callers take the StiReport from Imprimir, write a PDF file with GerarPdf, or get
 * PDF bytes from Relatorio. The report and its StimulReportProcess wrapper stay in fields between
 * calls, so Relatorio yields bytes only after a report has been built.
 */
using DALTelmerix;
using System;
using System.Data;
using System.Data.Common;
using Stimulsoft.Report;
using SyvaVia;

public class RelDirfProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{

    /// <summary>
    /// Holds only the file name, without the directory, and is set by GerarPdf after a successful
    /// export.
    /// </summary>
    private string _ArquivoGerado = string.Empty;

    /// <summary>
    /// When this is empty, ProcessaQuery uses BaseUtility's default connection string and the plain
    /// administrator check, and Imprimir drops oSR after each call.
    /// </summary>
    private string _StringConexao = string.Empty;
    private string _Mensagem_Retorno_ComConteudo = string.Empty;
    private string _Mensagem_Retorno_SemConteudo = string.Empty;

    private StiReport _Report;
    private StimulReportProcess oSR;
    private RelDirf _RelDirf;

    private int _IdSolicitacao;
    private int _CodigoSistema;

    public int Codigo_Empresa
    {
        get
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    public int CodigoSistema
    {
        get
        {
            return this._CodigoSistema;
        }
        set
        {
            this._CodigoSistema = value;
        }
    }

    public int IdSolicitacao
    {
        get
        {
            return this._IdSolicitacao;
        }
        set
        {
            this._IdSolicitacao = value;
        }
    }

    public string ArquivoGerado
    {
        get
        {
            return this._ArquivoGerado;
        }
    }

    public string Mensagem_Retorno_ComConteudo
    {
        get
        {
            return this._Mensagem_Retorno_ComConteudo;
        }
        set
        {
            this._Mensagem_Retorno_ComConteudo = value;
        }
    }

    public string Mensagem_Retorno_SemConteudo
    {
        get
        {
            return this._Mensagem_Retorno_SemConteudo;
        }
        set
        {
            this._Mensagem_Retorno_SemConteudo = value;
        }
    }

    public string StringConexao
    {
        get
        {
            return this._StringConexao;
        }
        set
        {
            this._StringConexao = value;
        }
    }

    /// <summary>
    /// The argument must be a RelDirf, or the cast throws InvalidCastException; every later step
    /// reads its filter fields and its Ds.
    /// </summary>
    public RelDirfProcess(object oRelDirf)
    {
        this._RelDirf = (RelDirf)oRelDirf;
    }

    /// <summary>
    /// Cleans up only when a connection string was supplied; the Dispose call here just suppresses
    /// further finalization.
    /// </summary>
    ~RelDirfProcess()
    {
        if (!string.IsNullOrWhiteSpace(this._StringConexao))
        {
            if (this._Report != null)
            {
                this._Report.Dispose();
            }
            if (this.oSR != null)
            {
                oSR = null;
            }
            if (this._RelDirf != null)
            {
                this._RelDirf = null;
            }
            this.Dispose();
        }

    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The name adds one to _Ano and a zero-padded millisecond, so _Ano 2023 at millisecond 7 gives
    /// "RelDIRF-2024_007.pdf". When the query returns no rows, ImprimirBase creates no new report.
    /// </summary>
    public void GerarPdf()
    {
        // Definindo variável que guarda o nome do arquivo que vai ser gerado.
        string NomeArquivo = "RelDIRF-" + (this._RelDirf._Ano + 1).ToString() + "_" + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

        // Imprimindo relatório.
        this.ImprimirBase();

        // Se o relatório estiver setado, cria pdf.
        if (this._Report != null)
        {
            // Salva como pdf em disco.
            oSR.ExportaPdf(this._RelDirf.DiretorioGerado + @"\" + NomeArquivo);

            // Registra nome do arquivo.
            this._ArquivoGerado = NomeArquivo;
        }
    }

    /// <summary>
    /// Returns the built StiReport as an object, or null when none exists. The finally block runs
    /// even if the query or the load throws.
    /// </summary>
    public object Imprimir()
    {
        try
        {
            ImprimirBase(); // Imprimindo relatório.

            if (this._Report != null)
            {
                return this._Report;
            }
        }
        finally
        {
            if (string.IsNullOrWhiteSpace(this._StringConexao))
            {
                this.oSR = null; // Destruindo objeto.
            }
        }

        return null;
    }

    private void ImprimirBase()
    {
        this.ProcessaQuery();

        // An empty result stops here, before any report is created. Past this check the code reads
        // Tables[1], so the procedure must return at least two result sets.
        if (this._RelDirf.Ds.Tables.Count == 0 || this._RelDirf.Ds.Tables[0].Rows.Count == 0)
            return;

        this._Report = new StiReport();
        this._RelDirf.Ds.Tables[0].TableName = "Logotipo";
        this._RelDirf.Ds.Tables[1].TableName = "Dirf";

        // A value of 0 loads the paying-source template and 1 loads the beneficiary template; any
        // other value leaves the new StiReport without a template.
        if (this._RelDirf._Relatorio == 0)
        {
            this._Report.Load(ObteRa.Properties.Resource_Stimul.RelDirfFontePagadora);
        }
        else if (this._RelDirf._Relatorio == 1)
        {
            this._Report.Load(ObteRa.Properties.Resource_Stimul.RelDirfBeneficiario);
        }

        // The wrapper is created here so that GerarPdf and Relatorio can export this exact report.
        this.oSR = new StimulReportProcess(_Report);
        // RegData registers the DataSet under its renamed tables, and Synchronize then brings the
        // report dictionary in line with the registered data.
        this._Report.RegData(this._RelDirf.Ds, false);
        this._Report.Dictionary.Synchronize();
    }

    /// <summary>
    /// Returns a fixed name, unlike the timestamped name GerarPdf uses.
    /// </summary>
    public string NomeArqSaida()
    {
        return "RelDIRF.pdf";
    }

    private void ProcessaQuery()
    {
        string StringConexao = string.Empty;
        if (this._StringConexao == string.Empty)
        {
            StringConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            StringConexao = this._StringConexao;
        }

        // DataSet que receberá os dados.
        DataSet Ds = new DataSet();

        // Objeto com o data access
        csDALTelmerix oDAL = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);

        // Comando a ser executado
        DbCommand comm = oDAL.Cria_Comando("GLBSP_DIRF_RELATORIO");
        comm.CommandType = CommandType.StoredProcedure;

        // Parametros de entrada
        DbParameter[] parametros = new DbParameter[]
        {
            oDAL.Cria_Parametro("@p_ProcessarCondominio"),
            oDAL.Cria_Parametro("@p_ProcessarImoveis"),
            oDAL.Cria_Parametro("@p_ProcessarContabilidade"),
            oDAL.Cria_Parametro("@p_CondominioInicial"),
            oDAL.Cria_Parametro("@p_CondominioFinal"),
            oDAL.Cria_Parametro("@p_LocadorInicial"),
            oDAL.Cria_Parametro("@p_LocadorFinal"),
            oDAL.Cria_Parametro("@p_EmpresaInicial"),
            oDAL.Cria_Parametro("@p_EmpresaFinal"),
            oDAL.Cria_Parametro("@p_Ano"),
            oDAL.Cria_Parametro("@p_Cod_Beneficiario"),
            oDAL.Cria_Parametro("@p_TemGerencial"),
            oDAL.Cria_Parametro("@p_Sistema"),
            oDAL.Cria_Parametro("@p_UserName")
        };

        // Cria parametros como NULL
        for (int i = 0; i < parametros.Length; i++)
        {
            // Every parameter may be null. The user name parameter is assigned below only for
            // non-administrators, so for an administrator it is sent with no value set.
            parametros[i].IsNullable = true;
        }

        // Alimenta valores dos parametros
        parametros[0].Value = _RelDirf._condominio;
        parametros[1].Value = _RelDirf._imoveis;
        parametros[2].Value = _RelDirf._gerenContab;
        parametros[3].Value = _RelDirf._condominioInicial;
        parametros[4].Value = _RelDirf._condominioFinal;
        parametros[5].Value = _RelDirf._locadorInicial;
        parametros[6].Value = _RelDirf._locadorFinal;
        parametros[7].Value = _RelDirf._empresaInicial;
        parametros[8].Value = _RelDirf._empresaFinal;
        parametros[9].Value = _RelDirf._Ano;
        parametros[10].Value = _RelDirf._Beneficiario;
        parametros[11].Value = _RelDirf._temGerencial;
        parametros[12].Value = _RelDirf._Sistema;

        if (this._StringConexao == string.Empty)
        {
            if (!(BaseUtility.GetUsuarioAdministrador(_RelDirf._Usuario)))
            {
                parametros[13].Value = _RelDirf._Usuario; // Envia usuário caso seja diferente de administrador.
            }
        }
        else
        {
            // This overload checks the user against the supplied connection instead of the default
            // one.
            if (!(BaseUtility.GetUsuarioAdministrador(_RelDirf._Usuario, 85, this._StringConexao)))
            {
                parametros[13].Value = _RelDirf._Usuario; // Envia usuário caso seja diferente de administrador.
            }
        }

        comm.Parameters.AddRange(parametros);

        try
        {
            // Recebe DataSet
            oDAL.ExecuteQuery(ref comm, ref Ds, "table");

            // The result is written onto the shared RelDirf, and ImprimirBase reads it from there.
            _RelDirf.Ds = Ds;
        }
        finally
        {
            // The command is disposed whether or not the query throws; any exception still
            // propagates to the caller.
            if (comm != null) comm.Dispose();
            oDAL = null;
            Ds = null;
        }
    }

    /// <summary>
    /// Exports the last built report to PDF bytes, recreating the wrapper when Imprimir has cleared
    /// it. Returns null when no report was built.
    /// </summary>
    public byte[] Relatorio()
    {
        if (this._Report != null)
        {
            if (this.oSR == null)
            {
                this.oSR = new StimulReportProcess(this._Report);
            }
            return oSR.ExportaPdf();
        }

        return null;
    }

    public int TipoArquivoSaida()
    {
        return 2;
    }

}
