/*
 * Builds a Stimulsoft summary report from a PIX return file. Imprimir parses the file held by
 * ResumoRetornoPix into _odsBaixa: as a CNAB file through Bancos when a line length is given,
 * otherwise as XML. ImprimirBase then copies a logo table and the Resumo and Emissoes_Rejeitadas
 * tables into _odsResumo and binds them to the report template. Processar skips the parsing and
 * takes a DataSet that was already read. GerarPdf builds only when nothing is built yet and
 * exports to PDF. Rejected entries' receipt numbers are saved as a selection list, and a stored
 * procedure looks them up to add a Compl_Registros_Rejeitados table.
 */
using Stimulsoft.Report;
using DALTelmerix;
using BancosTelmerix;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Collections.Generic;
using SyvaVia;

public class ResumoRetornoPixProcess : IRelatorioObjProcess
{
    private StiReport _Report;
    private StimulReportProcess oCR;
    private ResumoRetornoPix _ResumoRetorno;
    private int _IdSolicitacao;
    private string _ArquivoGerado = string.Empty;
    private string _StringConexao;
    private int _Sistema;
    private bool _SomenteOcorrencias;
    /// <summary>
    /// Created empty so GerarPdf's Tables.Count checks work before any parsing or building has
    /// happened.
    /// </summary>
    DataSet _odsResumo = new DataSet();
    DataSet _odsBaixa = new DataSet();
    DataSet _odsDescricaoBoletos = new DataSet();

    /// <summary>
    /// Connection string and system code come from BaseUtility; the other constructors take them as
    /// arguments.
    /// </summary>
    public ResumoRetornoPixProcess(object ResumoRetorno)
    {
        try
        {
            _ResumoRetorno = (ResumoRetornoPix)ResumoRetorno;
            _StringConexao = BaseUtility.Retorna_StringConexao();
            _Sistema = BaseUtility.GetCodigoSistema();
            _SomenteOcorrencias = false;
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    public ResumoRetornoPixProcess(object ResumoRetorno, string StringConexao, int Sistema)
    {
        try
        {
            _ResumoRetorno = (ResumoRetornoPix)ResumoRetorno;
            _StringConexao = StringConexao;
            _Sistema = Sistema;
            _SomenteOcorrencias = false;
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// With SomenteOcorrencias true, ImprimirBase skips the parameter read, so analytic mode stays
    /// off.
    /// </summary>
    public ResumoRetornoPixProcess(object ResumoRetorno, string StringConexao, int Sistema, bool SomenteOcorrencias)
    {
        try
        {
            _ResumoRetorno = (ResumoRetornoPix)ResumoRetorno;
            _StringConexao = StringConexao;
            _Sistema = Sistema;
            _SomenteOcorrencias = SomenteOcorrencias;
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    #region "IRelatorioObjProcess"

    public object Imprimir()
    {
        try
        {
            Ler_Retorno();
            ImprimirBase();

            return _Report;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// odsBx must carry at least Resumo and Emissoes_Rejeitadas tables, plus Liquidacoes,
    /// Emissoes_Confirmadas and Emissoes_Canceladas when analytic mode is on.
    /// </summary>
    public StiReport Processar(DataSet odsBx)
    {
        try
        {
            _odsBaixa = odsBx;
            ImprimirBase();

            return _Report;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Adding a table name already in _odsResumo throws, so this runs at most once per instance;
    /// GerarPdf's Tables.Count check keeps it from running twice.
    /// </summary>
    private void ImprimirBase()
    {
        bool imprimiranalitico = false;
        try
        {
            if (!_SomenteOcorrencias)
            {
                imprimiranalitico = Retorna_Parametro_Resumo();
            }

            // In analytic mode the liquidated, confirmed and cancelled rows are merged into
            // Emissoes_Rejeitadas, so that table then lists every movement, not only rejections.
            if (imprimiranalitico)
            {
                _odsBaixa.Tables["Emissoes_Rejeitadas"].Merge(_odsBaixa.Tables["Liquidacoes"]);
                _odsBaixa.Tables["Emissoes_Rejeitadas"].Merge(_odsBaixa.Tables["Emissoes_Confirmadas"]);
                _odsBaixa.Tables["Emissoes_Rejeitadas"].Merge(_odsBaixa.Tables["Emissoes_Canceladas"]);
            }

            // Copy gives _odsResumo its own tables; otherwise Tables.Add would reject a table that
            // still belongs to _odsBaixa.
            _odsResumo.Tables.Add(Logotipo());
            _odsResumo.Tables.Add(_odsBaixa.Tables["Resumo"].Copy());
            _odsResumo.Tables.Add(_odsBaixa.Tables["Emissoes_Rejeitadas"].Copy());
            // The complement lookup runs only when there are rejected rows, which is also the only
            // case where Compl_Registros_Rejeitados fills _odsDescricaoBoletos.
            if (_odsResumo.Tables["Emissoes_Rejeitadas"].Rows.Count > 0)
            {
                Compl_Registros_Rejeitados();
                _odsResumo.Tables.Add(_odsDescricaoBoletos.Tables["Compl_Registros_Rejeitados"].Copy());
            }

            // An empty Resumo leaves _Report null, so Imprimir returns null and GerarPdf writes no
            // file.
            if (_odsResumo.Tables["Resumo"].Rows.Count == 0)
            {
                return;
            }

            _Report = new StiReport();
            _Report.Load(ObteRa.Properties.Resource_Stimul.ResumoRetornoPix);
            oCR = new StimulReportProcess(_Report);

            // Data is registered and the dictionary synchronized before the two variables are
            // added for the template to read.
            _Report.RegData(_odsResumo, false);
            _Report.Dictionary.Synchronize();
            _Report.Dictionary.Variables.Add("nomeArquivo", _ResumoRetorno._nomeArquivo);
            _Report.Dictionary.Variables.Add("ParamAnalitico", imprimiranalitico);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Copies file date, credit date, bank code and line length into Bancos; a nonzero line length
    /// selects the CNAB reader, zero selects XML parsing.
    /// </summary>
    private void Ler_Retorno()
    {
        try
        {
            Bancos oBanco = new Bancos();
            oBanco.Data_Arquivo = _ResumoRetorno._dataArquivo;
            oBanco.Data_Credito = _ResumoRetorno._dataCredito;
            oBanco.Codigo_Banco = _ResumoRetorno._codigoBanco;
            oBanco.Tamanho_Linha = _ResumoRetorno._tamanhoLinha;
            if (_ResumoRetorno._tamanhoLinha != 0) // retorno PIX CNAB tradicional
            {
                _odsBaixa = oBanco.LerRetorno_PIX_QRCode(_ResumoRetorno._arquivo);
            }
            else
            {
                // The XML branch reads into a local DataSet, which then becomes _odsBaixa.
                System.Data.DataSet dsPix = new System.Data.DataSet();
                // The text is turned into bytes with Encoding.Default, so ReadXml sees it in the
                // system's default encoding.
                MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.Default.GetBytes(_ResumoRetorno._arquivo));
                dsPix.ReadXml(memoryStream);
                _odsBaixa = dsPix;
            }
        }
        catch (BancosTelmerix.GoException Ex)
        {
            // Exceptions of the BancosTelmerix types are rethrown as this code's types of the same
            // kind, keeping only the message.
            throw new GoException(Ex.Message);
        }
        catch (BancosTelmerix.GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    public void GerarPdf()
    {
        try
        {
            // The name holds ddMMyyHHmmss plus a three-digit millisecond suffix: 7 ms gives "007"
            // and 45 ms gives "045".
            string pdfFileName = "ResumoArqRetorno-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

            if (_odsResumo.Tables.Count == 0)
            {
                // _odsBaixa is reread only when empty, so a DataSet set by Processar is reused.
                if (_odsBaixa.Tables.Count == 0)
                    Ler_Retorno();
                ImprimirBase();
            }
            if (_Report != null)
            {
                oCR = new StimulReportProcess(_Report);
                // The directory and file name are joined with a backslash.
                oCR.ExportaPdf(_ResumoRetorno.DiretorioGerado + @"\" + pdfFileName);
                _ArquivoGerado = pdfFileName;
            }
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            oCR = null;
        }
    }

    #endregion

    #region "IRelatoriosApp"

    public int IdSolicitacao
    {
        get { return _IdSolicitacao; }
        set { _IdSolicitacao = value; }
    }

    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    #endregion

    /// <summary>
    /// Builds a single-row "Logo" table with code 0 from the system parameters LOGO1, LOGOPOSICAO
    /// and LOGORODAPE.
    /// </summary>
    private DataTable Logotipo()
    {
        try
        {
            DataTable dt_LogoTipo = new DataTable();
            dt_LogoTipo.TableName = "Logo";

            dt_LogoTipo.Columns.Add("codigo_logo", Type.GetType("System.Int32"));
            dt_LogoTipo.Columns.Add("logo", Type.GetType("System.Byte[]"));
            dt_LogoTipo.Columns.Add("posicao_logo", Type.GetType("System.Int32"));
            dt_LogoTipo.Columns.Add("logorodape", Type.GetType("System.Byte[]"));
            dt_LogoTipo.Columns.Add("temrodape", Type.GetType("System.Boolean"));

            ParamSistema Parametro = new ParamSistema(_StringConexao);
            ArrayList listaParam = Parametro.ListaParametros(0, "'LOGO1','LOGOPOSICAO','LOGORODAPE'", _Sistema);

            byte[] _ImgRodape1 = null;
            int _Posicao = 0;
            byte[] _ImgRodape103 = null;
            bool _TemRodape = false;

            // The parameter list is read as consecutive groups of four: entry 1 is the name, entry
            // 2 the numeric value and entry 3 the binary value.
            for (int ll = 0; ll < listaParam.Count; ll += 4)
            {
                if (listaParam[ll + 1].ToString() == "LOGO1")
                {
                    _ImgRodape1 = (byte[])listaParam[ll + 3];
                }
                if (listaParam[ll + 1].ToString() == "LOGOPOSICAO")
                {
                    _Posicao = Convert.ToInt32(listaParam[ll + 2]);
                }
                if (listaParam[ll + 1].ToString() == "LOGORODAPE")
                {
                    _ImgRodape103 = (byte[])listaParam[ll + 3];
                    // temrodape becomes true whenever a LOGORODAPE entry exists, even if its image
                    // value is null.
                    _TemRodape = true;
                }
            }

            dt_LogoTipo.Rows.Add(new object[] { 0, _ImgRodape1, _Posicao, _ImgRodape103, _TemRodape });

            return dt_LogoTipo;
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    //Identifica boletos que vieram no arquivo da CNAB e nao existem no SigAdm
    public DataSet IdentComplResumo(int? chave, bool fitbank)
    {
        // Runs GLBSP_ORIGEM_BOLETO_RESUMO on the default connection, not _StringConexao, and names
        // the result table Compl_Registros_Rejeitados. chave is the selection-list id written by
        // Compl_Registros_Rejeitados.
        DataSet odsResult = new DataSet();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand cmd = oDAL.Cria_Comando("GLBSP_ORIGEM_BOLETO_RESUMO");
        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] parms = new System.Data.Common.DbParameter[2];

        parms[0] = oDAL.Cria_Parametro("@p_Chave");
        parms[1] = oDAL.Cria_Parametro("@p_FitBank");

        for (int ii = 0; ii < parms.Length; ii++)
        {
            parms[ii].IsNullable = true;
        }

        parms[0].Value = chave;
        parms[1].Value = fitbank;

        cmd.Parameters.AddRange(parms);

        try
        {
            oDAL.ExecuteQuery(ref cmd, ref odsResult, "Compl_Registros_Rejeitados");
            return odsResult;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            // The return value was already taken when finally clears these locals, so the caller
            // still receives the DataSet.
            odsResult = null;
            oDAL = null;
            cmd = null;
            parms = null;
        }
    }

    //Utilizado para a impressão do Resumo
    public void Compl_Registros_Rejeitados()
    {
        // Collects the Recibo value of every rejected row as a string, saves the list through
        // ListaSelecao.Gravar and looks the saved id up with the flag set to false.
        DataSet oResult = null;
        List<String>[] arrayNC = new List<String>[1];
        int? idLista = null;

        try
        {
            for (int NC = 0; NC < arrayNC.Length; NC++)
                arrayNC[NC] = new List<String>();

            if (_odsResumo.Tables["Emissoes_Rejeitadas"].Rows.Count > 0)
                foreach (DataRow lRow in _odsResumo.Tables["Emissoes_Rejeitadas"].Rows)
                    arrayNC[0].Add(lRow["Recibo"].ToString());

            // With no receipts, _odsDescricaoBoletos keeps its earlier contents and no list is
            // saved.
            if (arrayNC[0].Count > 0)
            {
                ListaSelecao oLs = new ListaSelecao();
                idLista = oLs.Gravar(arrayNC[0]);
                oResult = IdentComplResumo(idLista, false);
                _odsDescricaoBoletos = oResult;
            }
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Reads GLB_RESUMO_PIX_IMPRIMIR_ANALIT_MOV; the first row's VALOR is converted with
    /// Convert.ToBoolean, and no rows means false.
    /// </summary>
    public bool Retorna_Parametro_Resumo()
    {
        bool imprimiranalitico = false;
        ParamSistema oParam = null;

        try
        {
            // A blank connection string falls back to the parameterless ParamSistema.
            if (string.IsNullOrWhiteSpace(_StringConexao))
                oParam = new ParamSistema();
            else
                oParam = new ParamSistema(_StringConexao);

            DataTable oResult = new DataTable();

            oResult = oParam.ListaValoresParametros(0, "'GLB_RESUMO_PIX_IMPRIMIR_ANALIT_MOV'", 50);
            if (oResult.Rows.Count != 0)
                imprimiranalitico = Convert.ToBoolean(oResult.Rows[0]["VALOR"]);

            return imprimiranalitico;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }
}
